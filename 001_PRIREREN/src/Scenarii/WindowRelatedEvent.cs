/*
 * Describes an event about opening or closing windows, identified by a list of window type names,
 * and decides whether another such event matches it. It loads from a scenarioEvent node carrying a
 * windowClosingEvent flag and a windowNames list, and StaticXMLConvert writes the same shape back.
 * IsCorresponding compares a tested event with this one, and PrintEvent gives a short text form.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class WindowRelatedEvent : ScenarioEvent, ISerializationViaXML
    {
        private List<string> _windowTypeNames;
        private bool _isWindowClosingEvent;

        public WindowRelatedEvent(List<string> windowTypeNames,bool isWindowClosingEvent)
        {
            _isWindowClosingEvent = isWindowClosingEvent;
            // The names are copied into a new list, so later changes to the caller's list do not
            // reach this event.
            _windowTypeNames = new List<string>();
            foreach(string s in windowTypeNames)
            {
                _windowTypeNames.Add(s);
            }
        }

        #region XML related

        public WindowRelatedEvent(XmlNode currentNode) {
            this._isWindowClosingEvent = (currentNode.Attributes.GetNamedItem("windowClosingEvent").InnerText.CompareTo("1") == 0);
            this._windowTypeNames = new List<string>();
            XmlNode _windowNamesNode = currentNode.SelectSingleNode("windowNames");
            // The inner text of each child is taken as a name, whatever the child element is
            // called.
            for (XmlNode _currentWindowName = _windowNamesNode.FirstChild; _currentWindowName != null; _currentWindowName = _currentWindowName.NextSibling)
                this._windowTypeNames.Add(_currentWindowName.InnerText);
        }

        public List<string> WindowTypeNames {
            get { return this._windowTypeNames; }
        }

        public bool IsWindowClosingEvent {
            get { return this._isWindowClosingEvent; }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode _windowRelatedEventNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute _typeAttribute = baseDocument.CreateAttribute("type");
            // The type is written as a fixed string, not the runtime type name, so a subclass
            // would still be saved under this type.
            _typeAttribute.InnerText = "WindowRelatedEvent";
            _windowRelatedEventNode.Attributes.Append(_typeAttribute);

            XmlAttribute _windowClosingEventAttribute = baseDocument.CreateAttribute("windowClosingEvent");
            _windowClosingEventAttribute.InnerText = this._isWindowClosingEvent ? "1" : "0";
            _windowRelatedEventNode.Attributes.Append(_windowClosingEventAttribute);

            XmlNode _windowNamesNode = baseDocument.CreateNode(XmlNodeType.Element, "windowNames", string.Empty);
            foreach (string _currentName in this._windowTypeNames)
            {
                XmlElement _currentWindowNameElement = baseDocument.CreateElement("name");
                _currentWindowNameElement.InnerText = _currentName;
                _windowNamesNode.AppendChild(_currentWindowNameElement);
            }

            _windowRelatedEventNode.AppendChild(_windowNamesNode);
            upperNode.AppendChild(_windowRelatedEventNode);
        }
        #endregion

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // A match needs the base check to pass, the same opening or closing kind, and at
                // least one window name shared by both lists; for example {"A","B"} closing
                // matches {"B"} closing but not {"B"} opening, and an empty list on either side
                // never matches.
                if ((testedEvent as WindowRelatedEvent).IsWindowClosingEvent == this._isWindowClosingEvent)
                {
                    foreach (string _testedWindowName in (testedEvent as WindowRelatedEvent).WindowTypeNames)
                    {
                        foreach (string _currentWindowName in this._windowTypeNames)
                        {
                            if (_currentWindowName.CompareTo(_testedWindowName) == 0) return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        public override string PrintEvent()
        {
            string returnstring = string.Empty;
            // Output looks like "WindowRelatedEvent: closing:A,B," with a comma after each name,
            // the last one included.
            returnstring += this.GetType().Name + ": " + (this._isWindowClosingEvent ? "closing" : "opening") + ":";
            foreach (string _windowName in this._windowTypeNames) { returnstring += _windowName + ","; }
            return returnstring;
        }
    }
}
