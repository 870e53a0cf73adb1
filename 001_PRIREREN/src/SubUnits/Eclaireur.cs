/*
 * Eclaireur sub-unit: it requires the Rapide token, like Cavalerie, but has battle rank 5. It is
 * built either for a civilization, starting at full hit points, or from a saved XML node. It
 * writes itself back as a subUnit element whose type attribute is "Eclaireur".
 */
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using System.Xml;

namespace PRIREREN.SubUnits
{
    public class Eclaireur : SubUnit
    {
        public Eclaireur(CivilizationType civilization) : base(civilization)
        {
            // Hit points are set to the maximum only on this path; the XML constructor leaves them
            // to the base.
            _hitPoints = RealMaxHitPoints;
        }

        public Eclaireur(XmlNode currentNode) : base(currentNode)
        {
            Logger.Log("[Eclaireur] creation via xml, node: " + currentNode.LocalName);
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.Rapide; }
        }

        public override int BattleRank
        {
            get { return 5; }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "subUnit", string.Empty);
            XmlAttribute atNodeType = baseDocument.CreateAttribute("type");
            atNodeType.InnerText = "Eclaireur";
            node.Attributes.Append(atNodeType);

            // The base fills the element before it is attached to the parent node.
            SubUnitXmlCreation(baseDocument, node);

            upperNode.AppendChild(node);
        }

        public override SubUnit Clone()
        {
            // Makes a new Eclaireur of the same civilization, passes it to deepCopy, and returns
            // the result.
            return deepCopy(new Eclaireur(Civilization));
        }
    }
}
