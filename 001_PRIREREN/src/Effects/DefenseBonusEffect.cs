/*
 * Holds one defense bonus value as an effect that can be written to and read back from XML;
 * committing it changes nothing in the game. The XML constructor lets the base constructor load
 * the selectors first, then reads the value from the "defenseValue" attribute. StaticXMLConvert
 * writes that same attribute, a "type" attribute naming this class and the base selector list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PRIREREN;
using System.Xml;

namespace PRIREREN.Effects
{

    /** this is an effect that holds a defense bonus value, it does nothing when committed
     * */
    public class DefenseBonusEffect : Effect, ISerializationViaXML
    {
        //for serialization
        private float _defenseValue;


        /** basic constructor
         * 
         * */
        public DefenseBonusEffect(float defenseValue)
        {
            _defenseValue = defenseValue;
        }


        /** xml constructor
		 * 
		 * */
        public DefenseBonusEffect(XmlNode currentNode)
            : base(currentNode)
        {
            Logger.Log("[DefenseBonusEffect] creation via xml, node: " + currentNode.LocalName);

            // Parsed with the current culture, which matches the float ToString used when this
            // attribute is written.
            _defenseValue = Convert.ToSingle(currentNode.Attributes.GetNamedItem("defenseValue").InnerText);
        }


        /** get defense value
         * 
         * */
        private float DefenseValue
        {
            get { return _defenseValue; }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);

            XmlAttribute effectTypeAttribute = baseDocument.CreateAttribute("type");
            // Records which effect class produced this node.
            effectTypeAttribute.InnerText = "DefenseBonusEffect";
            currentNode.Attributes.Append(effectTypeAttribute);

            XmlAttribute defenseValueAttribute = baseDocument.CreateAttribute("defenseValue");
            defenseValueAttribute.InnerText = _defenseValue.ToString();
            currentNode.Attributes.Append(defenseValueAttribute);

            // Selectors go into a "selectors" child node, which the base XML constructor reads
            // back.
            EffectXMLCreation(baseDocument, currentNode);
            
            upperNode.AppendChild(currentNode);
        }

        /** 
         * ok, this is really just a filler
         */
        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> affectedTargets)
        {
            // No triggered effects are produced, and null is returned instead of an empty list.
            return null;
        }

        public override string PrintEffect()
        {
            return string.Empty;
        }
        

    }//DefenseBonusEffect
}//namespace
