/*
 * Describes units being selected on a given region. The region is saved as a regionID attribute on
 * a scenarioEvent element and reloaded by the XmlNode constructor, and IsCorresponding tests a
 * live selection against the stored region.
 */
using System;
using System.Xml;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class UnitSelectionOnRegionEvent : ScenarioEvent, ISerializationViaXML
    {
        // The associated region
        private int _regionID;



        public UnitSelectionOnRegionEvent(int regionID)
        {
            this._regionID = regionID;
        }

        public UnitSelectionOnRegionEvent(XmlNode currentNode)
        {
            // Expects the regionID attribute that StaticXMLConvert writes; non-numeric text makes
            // Convert.ToInt32 throw.
            this._regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
        }


        public int RegionID
        {
            get { return this._regionID; }
        }


        #region Specific Event Implementation

        #region ISerialization implementation

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            // event type attribute
            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "UnitSelectionOnRegionEvent";
            currentNode.Attributes.Append(evtTypeNode);

            // Region attribute
            XmlAttribute turnEndNode = baseDocument.CreateAttribute("regionID");
            turnEndNode.InnerText = this._regionID.ToString();
            currentNode.Attributes.Append(turnEndNode);

            upperNode.AppendChild(currentNode);
        }
        #endregion


        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            UnitSelectionOnRegionEvent scenEvent = testedEvent as UnitSelectionOnRegionEvent;

            // Unlike the territory and displacement events, region 0 gets no wildcard treatment
            // here: the regions must be exactly equal.
            return base.IsCorresponding(testedEvent) &&
                (this._regionID == scenEvent.RegionID);
        }

        #endregion
    }
}
