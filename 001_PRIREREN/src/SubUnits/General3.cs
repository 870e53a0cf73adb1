/*
 * General3, a concrete general that adds only XML saving and cloning to General. It saves as a
 * subUnit element whose type attribute is "General3", filled by PersonnageXMLCreation before it is
 * attached to the parent. Cloning copies the held items as well as the sub-unit.
 */
using UnityEngine;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    public class General3 : General, ISerializationViaXML
    {
        public General3(CivilizationType civilization) : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
        }

        public General3(XmlNode currentNode) : base(currentNode)
        {
            Logger.Log("[General3] creation via xml, node: " + currentNode.LocalName);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "subUnit", string.Empty);
            XmlAttribute atNodeType = baseDocument.CreateAttribute("type");
            atNodeType.InnerText = "General3";
            node.Attributes.Append(atNodeType);


            PersonnageXMLCreation(baseDocument, node);

            upperNode.AppendChild(node);
        }

        public override SubUnit Clone()
        {
            // deepCopy works on a new General3 of the same civilization; the as cast yields null
            // if its result is not a General3.
            General3 clonedSubUnit = (deepCopy(new General3(Civilization)) as General3);

            for (int i = 0; i < (ItemInventory.Length); ++i)
            {
                // Each held item is cloned into the same slot, so the copy owns separate item
                // objects; empty slots stay null.
                clonedSubUnit.ItemInventory[i] = (ItemInventory[i] == null) ? null : ItemInventory[i].Clone();
            }

            return clonedSubUnit;
        }
    }
}
