/*
 * Picks at most one sub-unit from a list by its position. A line of zero or more counts from the
 * front and a negative line counts from the back. When the position falls outside the list, the
 * lessIfUnavailable flag decides between clamping to the nearest end and returning nothing. Both
 * values are stored by either constructor, exposed read-only, and written back as "line" and
 * "lessIfUnavailable" attributes for the XML constructor to read.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class LineNumberSelector : UnitSelector, ISerializationViaXML {
        /// <summary>
        /// Zero-based position from the front when zero or above; below zero it counts from the
        /// end, so -1 is the last sub-unit.
        /// </summary>
        int _line;
        bool _lessIfUnavailable;

        #region constructors
        public LineNumberSelector(int lineNumbers, bool lessIfUnavailable) {
            _line = lineNumbers;
            _lessIfUnavailable = lessIfUnavailable;
        }

        public LineNumberSelector(XmlNode currentNode) : base(currentNode) {
            Logger.Log("[LineNumberSelector] creation via xml, node: " + currentNode.LocalName);
            _line = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("line").InnerText);
            // Only "1" enables clamping; any other text disables it.
            _lessIfUnavailable = currentNode.Attributes.GetNamedItem("lessIfUnavailable").InnerText.CompareTo("1") == 0 ? true : false;
        }

        public int Line {
            get {
                return _line;
            }
        }

        public bool LessIfUnavailable {
            get {
                return _lessIfUnavailable;
            }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "LineNumberSelector";
            ownNode.Attributes.Append(typeAttribute);
            XmlAttribute lineAtt = baseDocument.CreateAttribute("line");
            lineAtt.InnerText = _line.ToString();
            ownNode.Attributes.Append(lineAtt);
            XmlAttribute lessIfUnavailableAtt = baseDocument.CreateAttribute("lessIfUnavailable");
            lessIfUnavailableAtt.InnerText = _lessIfUnavailable ? "1" : "0";
            ownNode.Attributes.Append(lessIfUnavailableAtt);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
            // The result is a new list, so callers can change it without touching the input.
            IList<SubUnit> resList = new List<SubUnit>();
            if (listToRefine.Count == 0) {
                //empty, can't do anyting
                return resList;
            }
            if (_line >= 0) {
                if (_line < listToRefine.Count) {
                    //well sized 
                    resList.Add(listToRefine[_line]);
                }//well sized 
                else {
                    //out of bounds
                    if (_lessIfUnavailable) {
                        //make it less then...
                        resList.Add(listToRefine[listToRefine.Count - 1]);
                    }//lessIfUnavailable
                }//else, out of bounds
            }//positive indexes
            else {
                //negative index (last in first out)
                if ((listToRefine.Count + _line) >= 0) {
                    //well sized 
                    resList.Add(listToRefine[listToRefine.Count + _line]);
                }//well sized 
                else {
                    //out of bounds
                    if (_lessIfUnavailable) {
                        //make it less then...
                        resList.Add(listToRefine[0]);
                    }//lessIfUnavailable
                }//else, out of bounds            
            }//negative indexes
            // The returned list holds zero or one sub-unit.
            return resList;
        }

        public override string PrintFilter() {
            // Shows the raw line value, so negative positions appear with their minus sign.
            return "ligne " + _line.ToString();
        }
        #endregion
    }//class
}//namespace
