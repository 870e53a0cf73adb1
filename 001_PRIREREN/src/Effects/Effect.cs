using System.Collections.Generic;
using System.Xml;
using System;

namespace PRIREREN.Effects
{
    /** This abstract class holds the basic attributes any effect should have, and is standart effect
     * Effects can be differents things when put into subUnit, item, personnages, and so on
     * 
     * Should never be empty or at least use all of her filters to do its basic job
     * */
    public abstract class Effect : ISerializationViaXML, IEffect
    {
        //for serialization purposes
        protected List<UnitSelector> _unitSelectors;

        /** basic constructor
         * 
         * */
        public Effect()
        {
            // An empty selector list means the effect targets every subunit of the chosen unit.
            _unitSelectors = new List<UnitSelector>();
        }

        /** xml constructor no default
         * 
         * */
        public Effect(XmlNode currentNode)
        {
            Logger.Log("[Effect] creation via xml, node: " + currentNode.LocalName);

            _unitSelectors = new List<UnitSelector>();
            // The "selectors" child is required; if it is missing, selectorsNode is null and
            // reading FirstChild throws.
            XmlNode selectorsNode = currentNode.SelectSingleNode("selectors");
            for (XmlNode child = selectorsNode.FirstChild; child != null; child = child.NextSibling)
            {
                // Children with any other name are skipped without error.
                if (child.LocalName.CompareTo("unitSelector") == 0)
                {
                    UnitSelector loadedSelector = null;
                    string type = child.Attributes.GetNamedItem("type").InnerText;
                    // The type strings must match exactly what each selector writes when it saves,
                    // including the spelling "Hightest".
                    if (type.CompareTo("HightestPowerValueUnitSelector") == 0)
                    {
                        loadedSelector = new HightestPowerValueUnitSelector(child);
                    }
                    else if (type.CompareTo("LineNumberSelector") == 0)
                    {
                        loadedSelector = new LineNumberSelector(child);
                    }
                    else if (type.CompareTo("PerSubUnitClassSelector") == 0)
                    {
                        loadedSelector = new PerSubUnitClassSelector(child);
                    }
                    else if (type.CompareTo("RandomSubUnitSelector") == 0)
                    {
                        loadedSelector = new RandomSubUnitSelector(child);
                    }
                    else if (type.CompareTo("RandomSubUnitTypeSelector") == 0)
                    {
                        loadedSelector = new RandomSubUnitTypeSelector(child);
                    }
                    else if (type.CompareTo("WeakestSubUnitSelector") == 0)
                    {
                        loadedSelector = new WeakestSubUnitSelector(child);
                    }
                    else if (type.CompareTo("WoundedSubUnitsSelector") == 0)
                    {
                        loadedSelector = new WoundedSubUnitsSelector(child);
                    }
                    else
                    {
                        // An unknown selector type aborts loading the whole effect rather than
                        // dropping that one selector.
                        throw new Exception("[effect] unknown selector type for xml loading: " + type);
                    }

                    // Selectors keep their file order, which matters because each filters the
                    // previous one's output.
                    _unitSelectors.Add(loadedSelector);
                }
            }
        }

        /** I can write the effect in the document via static xml convertion
         * 
         * */
        public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);

        /** this function will do all the work
         * it contains filters
         * it causes things to happen
         * 
         * some effects doesn't do anything
         * it returns the effects triggered to the item that owns this personnage
         * 
         * returns wich effects are to be applied, not the effect itself
         * see SubUnit.NextTurn()
         * */
        public abstract IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);
        
        /** convert the object to string to write in the DamageMarker
         * */
        public abstract string PrintEffect();


        #region properties
        /** get - set targets manager
         * 
         * */
        public List<UnitSelector> UnitSelectors
        {
            get { return _unitSelectors; }
            // The setter replaces the list by reference, so later changes made through the
            // caller's list affect this effect too.
            set { _unitSelectors = value; }
        }
        #endregion properties

        /// <summary>
        /// Subclasses call this to append their selectors under "selectors", the child the XML
        /// constructor requires.
        /// </summary>
        protected void EffectXMLCreation(XmlDocument baseDocument, XmlNode currentNode)
        {
            XmlNode selectorsNode = baseDocument.CreateNode(XmlNodeType.Element, "selectors", string.Empty);
            foreach (UnitSelector currentUS in _unitSelectors)
            {
                currentUS.StaticXMLConvert(baseDocument, selectorsNode);
            }
            currentNode.AppendChild(selectorsNode);
        }


        /** add a selector to the effect
         * 
         * */
        public void AddSelector(UnitSelector us)
        {
            _unitSelectors.Add(us);
        }

    }//Effect
}//namespace
