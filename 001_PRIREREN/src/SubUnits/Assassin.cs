/*
 * Assassin sub-unit: it requires the CorpsACorps token and has battle rank 4. It is built either
 * for a civilization, starting at full hit points, or from a saved XML node. It writes itself back
 * as a subUnit element whose type attribute is "Assassin".
 */
using UnityEngine;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    public class Assassin : SubUnit, ISerializationViaXML
    {
        public Assassin(CivilizationType civilization) : base(civilization)
        {
            // Hit points are set to the maximum only on this path; the XML constructor leaves them
            // to the base.
            _hitPoints = RealMaxHitPoints;
        }

        public Assassin(XmlNode currentNode) : base(currentNode)
        {
            Logger.Log("[Assassin] creation via xml, node: " + currentNode.LocalName);
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.CorpsACorps; }
        }

        public override int BattleRank
        {
            get { return 4; }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "subUnit", string.Empty);
            XmlAttribute atNodeType = baseDocument.CreateAttribute("type");
            atNodeType.InnerText = "Assassin";
            node.Attributes.Append(atNodeType);


            // The base fills the element before it is attached to the parent node.
            SubUnitXmlCreation(baseDocument, node);

            upperNode.AppendChild(node);
        }

        public override SubUnit Clone()
        {
            // Makes a new Assassin of the same civilization, passes it to deepCopy, and returns
            // the result.
            return deepCopy(new Assassin(Civilization));
        }
        
    }
}
