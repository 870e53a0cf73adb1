/*
 * Filters sub-units by class, keeping each one whose runtime type is a listed type or derives from
 * one. The list is filled from constructor arguments, from AddUnitClass, or from "class" child
 * nodes in XML, where fixed names map to sub-unit types. StaticXMLConvert writes each type's short
 * name back as such a child, so saved selectors reload by the same names. PrintFilter lists the
 * names for display.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects
{
    public class PerSubUnitClassSelector : UnitSelector, ISerializationViaXML
    {
        /// <summary>
        /// Types to match; their order is kept and duplicates are allowed.
        /// </summary>
        private List<Type> _unitClassList;
        
        #region constructors
        public PerSubUnitClassSelector()
        {
            _unitClassList = new List<Type>();
        }

        public PerSubUnitClassSelector(XmlNode currentNode)
            : base(currentNode)
        {
            Logger.Log("[PerSubUnitClassSelector] creation via xml, node: " + currentNode.LocalName);
            _unitClassList = new List<Type>();
            // Children are walked in document order; nodes with another local name are ignored.
            for (XmlNode unitClassNode = currentNode.FirstChild; unitClassNode != null; unitClassNode = unitClassNode.NextSibling)
            {					
				if (unitClassNode.LocalName.CompareTo("class") == 0)
				{
                    Type unitClass = null;
                    string classString = unitClassNode.InnerText;
                    // Names must match exactly; each accepted name in this chain maps to one
                    // sub-unit type.
                    if (classString.CompareTo("Artillerie") == 0)
                    {
                        unitClass = typeof(Artillerie);
                    }
                    else if (classString.CompareTo("Assassin") == 0)
                    {
                        unitClass = typeof(Assassin);
                    }
                    else if (classString.CompareTo("Cavalerie") == 0)
                    {
                        unitClass = typeof(Cavalerie);
                    }
                    else if (classString.CompareTo("Eclaireur") == 0)
                    {
                        unitClass = typeof(Eclaireur);
                    }
                    else if (classString.CompareTo("General0") == 0)
                    {
                        unitClass = typeof(General0);
                    }
                    else if (classString.CompareTo("General1") == 0)
                    {
                        unitClass = typeof(General1);
                    }
                    else if (classString.CompareTo("General2") == 0)
                    {
                        unitClass = typeof(General2);
                    }
                    else if (classString.CompareTo("General3") == 0)
                    {
                        unitClass = typeof(General3);
                    }
                    else if (classString.CompareTo("General4") == 0)
                    {
                        unitClass = typeof(General4);
                    }
                    else if (classString.CompareTo("Hero") == 0)
                    {
                        unitClass = typeof(Hero);
                    }
                    else if (classString.CompareTo("Infanterie") == 0)
                    {
                        unitClass = typeof(Infanterie);
                    }
                    else if (classString.CompareTo("Monster") == 0)
                    {
                        unitClass = typeof(Monster);
                    }
                    else if (classString.CompareTo("Mythique") == 0)
                    {
                        unitClass = typeof(Mythique);
                    }
                    else if (classString.CompareTo("Personnage") == 0)
                    {
                        unitClass = typeof(Personnage);
                    }
                    else if (classString.CompareTo("Pretre") == 0)
                    {
                        unitClass = typeof(Pretre);
                    }
                    else if (classString.CompareTo("Special") == 0)
                    {
                        unitClass = typeof(Special);
                    }
                    else if (classString.CompareTo("Tir") == 0)
                    {
                        unitClass = typeof(Tir);
                    }
                    else
                    {
                        // Any name outside the chain aborts loading with an exception, so one
                        // unknown entry stops the whole selector from being built.
                        throw new System.Exception("[perSubUnitClassSelector] unknow defense SU filter type for xml loading: " + classString);
                    }
                    _unitClassList.Add(unitClass);
                }
            }            
        }

        /// <summary>
        /// Copies the entries into a new list, so later changes to the caller's list do not alter
        /// this selector.
        /// </summary>
        public PerSubUnitClassSelector(List<Type> unitClassList)
        {
            _unitClassList = new List<Type>();
            foreach (Type baseClass in unitClassList)
            {
                _unitClassList.Add(baseClass);
            }
        }
        #endregion

        #region interface methods implementation
        /// <summary>
        /// The inner loop has no break, so a sub-unit matching two entries, such as a type and its
        /// base class both listed, is added once per match and appears twice. An empty type list
        /// gives an empty result.
        /// </summary>
        public override IList<PRIREREN.SubUnit> FilterSubUnitList(IList<PRIREREN.SubUnit> listToRefine)
        {
            List<PRIREREN.SubUnit> retList = new List<PRIREREN.SubUnit>();
            foreach (PRIREREN.SubUnit curSub in listToRefine)
            {
                foreach (Type baseClass in _unitClassList)
                {
                    // IsSubclassOf is false for the type itself, hence the separate equality test.
                    if (curSub.GetType().IsSubclassOf(baseClass) || curSub.GetType() == baseClass)
                    {
                        retList.Add(curSub);
                    }
                }
            }
            return retList;
        }

        public override string PrintFilter()
        {
            string retString = "classes d'unités: ";
            // Joins names with ", ", so types Tir and Hero give "classes d'unités: Tir, Hero".
            for (int i = 0; i < _unitClassList.Count; i++)
            {
                retString += _unitClassList[i].Name;
                if (i < _unitClassList.Count - 1) {
                    retString += ", ";
                }
            }
            return retString;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode selectorNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute attribute = baseDocument.CreateAttribute("type");
            attribute.InnerText = "PerSubUnitClassSelector";
            selectorNode.Attributes.Append(attribute);
            foreach (Type unitClass in _unitClassList)
            {
                XmlElement element = baseDocument.CreateElement("class");
                // Type.Name carries no namespace, which is the form the XML constructor compares
                // against.
                element.InnerText = unitClass.Name;
                selectorNode.AppendChild(element);
            }
            upperNode.AppendChild(selectorNode);
        }
        #endregion

        /// <summary>
        /// Appends without checking for duplicates.
        /// </summary>
        public void AddUnitClass(Type newClass) {
            _unitClassList.Add(newClass);
        }
    }
}
