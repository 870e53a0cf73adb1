using System.Xml;
using PRIREREN.Effects;
using PRIREREN.Enums;

namespace PRIREREN
{
    /// <summary>
    /// Class of monster unit. Monster are unit that have power points
    /// </summary>
    public class MonsterUnit : Unit
    {
        #region constructors
        /// <summary>
        /// Construct a Monster unit with a given name and civilization
        /// </summary>
        /// <param name="name">The unit's name</param>
        /// <param name="civilization">The unit's civilization</param>
        public MonsterUnit(string name, CivilizationType civilization)
            : base(name, civilization)
        {
        }

        public MonsterUnit(XmlNode currentNode) : base(currentNode)
        {
            Logger.Log("[MonsterUnit] creation via xml, node: " + currentNode.LocalName);
        }
        #endregion
        
        /// <summary>
        /// Write this unit as a monster unit xml node
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // Configure the unit node
            XmlNode curNode = baseDocument.CreateNode(XmlNodeType.Element, "unit", string.Empty);

            // Add type for unit creation as difference
            XmlAttribute attr = baseDocument.CreateAttribute("type");
            // Every unit kind is written as a "unit" element, so this value is the only thing in
            // the node marking it as a monster unit.
            attr.InnerText = "monsterUnit";
            // The attribute goes on before the shared unit content is written. The node is
            // attached to upperNode only after it is complete.
            curNode.Attributes.Append(attr);

            // Call everything we have to
            generalUnitXmlCreation(baseDocument, curNode);

            // Then we add the node to the structure
            upperNode.AppendChild(curNode);
        }


        #region movements management

        /// <summary>
        /// Do nothing
        /// </summary>
        public override void OnMove()
        {
        }
        
        /// <summary>
        /// Do nothing
        /// </summary>
        public override void OnNextTurn()
        {
        }

        /// <summary>
        /// Always 0 (not movable)
        /// </summary>
        public override int MovementPoints
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Always 0 (not buyable)
        /// </summary>
        public override int Cost
        {
            get
            {
                return 0;
            }
        }
        #endregion movements management

        #region cloning

        /// <summary>
        /// Create the clone of the specified unit
        /// </summary>
        /// <returns>A new unit identical to this one</returns>
        public override Unit Clone()
        {
            // The copy receives only the label, the civilization and the sub-units. Each sub-unit
            // is added as the result of its own Clone(), not as su itself.
            MonsterUnit u = new MonsterUnit(Label, _civilization);
            foreach (SubUnit su in _subUnits)
            {
                u.AddSubUnit(su.Clone());
            }
            return u;
        }
        #endregion
    }
}
