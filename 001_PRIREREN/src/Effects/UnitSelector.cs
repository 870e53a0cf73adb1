/*
 * Abstract base for sub-unit filters: each subclass narrows a list in FilterSubUnitList, writes
 * itself to XML in StaticXMLConvert and describes itself through PrintFilter.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    //abstract
    public abstract class UnitSelector : ISerializationViaXML {
        protected UnitSelector() { }

        protected UnitSelector(XmlNode currentNode) {
            Logger.Log("[UnitSelector] creation via xml, node: " + currentNode.LocalName);
        }

        public abstract IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine);

        public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);

        public abstract string PrintFilter();
    }
}
