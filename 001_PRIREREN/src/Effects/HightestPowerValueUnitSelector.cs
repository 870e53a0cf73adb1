/*
 * Keeps only the sub-units whose current power points equal the highest value in the list, and can
 * narrow those ties down to one random pick. The flag is set by either constructor.
 * StaticXMLConvert writes it back as a "uniqueRandomSubUnit" attribute of "1" or "0", so a saved
 * selector reloads through the XML constructor with the same behaviour.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Effects
{
    public class HightestPowerValueUnitSelector : UnitSelector, ISerializationViaXML
    {
        private bool _uniqueRandomSubUnit;

        #region constructors
        public HightestPowerValueUnitSelector(bool uniqueRandomSubUnit)
        {
            _uniqueRandomSubUnit = uniqueRandomSubUnit;
        }

        public HightestPowerValueUnitSelector(XmlNode currentNode)
            : base(currentNode)
        {
            Logger.Log("[HightestPowerValueUnitSelector] creation via xml, node: " + currentNode.LocalName);
            // Only the exact text "1" turns the flag on; any other value, such as "true", leaves
            // it off.
            _uniqueRandomSubUnit = currentNode.Attributes.GetNamedItem("uniqueRandomSubUnit").InnerText.CompareTo("1") == 0 ? true : false;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "HightestPowerValueUnitSelector";
            ownNode.Attributes.Append(typeAttribute);
            XmlAttribute attributeOne = baseDocument.CreateAttribute("uniqueRandomSubUnit");
            attributeOne.InnerText = _uniqueRandomSubUnit ? "1" : "0";
            ownNode.Attributes.Append(attributeOne);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<PRIREREN.SubUnit> FilterSubUnitList(IList<PRIREREN.SubUnit> listToRefine)
        {
            // An empty list is rejected with an exception rather than giving back an empty result.
            if (listToRefine.Count <= 0)
            {
                throw new System.Exception("[HPVUS] empty inner list!");
            }
            // The first pass records the highest value and the second keeps every sub-unit equal
            // to it, so points 3, 7 and 7 return both sub-units at 7.
            float maxValue = 0f;
            foreach (PRIREREN.SubUnit sub in listToRefine)
            {
                if (sub.CurrentPowerPoints >= maxValue)
                {
                    maxValue = sub.CurrentPowerPoints;
                }
            }
            List<PRIREREN.SubUnit> retList = new List<PRIREREN.SubUnit>();
            foreach (PRIREREN.SubUnit sub in listToRefine)
            {
                // The exact comparison works because maxValue was copied from one of these same
                // sub-units.
                if (sub.CurrentPowerPoints == maxValue)
                {
                    retList.Add(sub);
                }
            }
            if (_uniqueRandomSubUnit == false)
            {
                return retList;
            }
            else
            {
                List<PRIREREN.SubUnit> retListTest = new List<PRIREREN.SubUnit>();
                // With ties, one is chosen by index from the shared random generator, so points 3,
                // 7 and 7 yield a single sub-unit at 7.
                retListTest.Add(retList[RandomGenerator.Instance.Next(retList.Count)]);
                return retListTest;
            }
        }

        public override string PrintFilter()
        {
            return "sous-unité qui a le plus de PP";
        }
        
        #endregion

    }
}
