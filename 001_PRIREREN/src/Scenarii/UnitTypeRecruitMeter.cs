/*
 * Counts sub-units of one type recruited by one civilization and succeeds once the count reaches a
 * limit. The type is kept only by its name, and each displaced entry of a UnitRecruitEvent carries
 * a string that is compared with that name. The count and the settings round-trip through XML
 * attributes; TestPlayState plays no part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class UnitTypeRecruitMeter : ScenarioMeter, ISerializationViaXML
    {
        private int _topLimit;
        /// <summary>
        /// Running count of matching recruits, starting at zero; this class only ever increments
        /// it.
        /// </summary>
        private int _value;
        private string _relevantSubUnitType;
        private Enums.CivilizationType _recruiter;

        public UnitTypeRecruitMeter(int topLimit, Type relevantSubUnitType, Enums.CivilizationType recruiter, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts)
            : base(persistant, dispensable, texts)
        {
            _topLimit = topLimit;
            // Only the short type name is kept, so types with the same name in different
            // namespaces count alike.
            _relevantSubUnitType = relevantSubUnitType.Name;
            _recruiter = recruiter;
        }

        public UnitTypeRecruitMeter(XmlNode currentNode)
            : base(currentNode)
        {
            _topLimit = Convert.ToInt32(currentNode.Attributes.GetNamedItem("topLimit").InnerText);
            _value = Convert.ToInt32(currentNode.Attributes.GetNamedItem("value").InnerText);
            _relevantSubUnitType = currentNode.Attributes.GetNamedItem("suType").InnerText;
            _recruiter = (Enums.CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("recruiter").InnerText);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode metricEvaluatorNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter",
                    string.Empty);

            scenarioMeterXMLCreation(baseDocument, metricEvaluatorNode);

            XmlAttribute topAttribute = baseDocument.CreateAttribute("topLimit");
            topAttribute.InnerText = _topLimit.ToString();
            metricEvaluatorNode.Attributes.Append(topAttribute);

            XmlAttribute valueAttribute = baseDocument.CreateAttribute("value");
            valueAttribute.InnerText = _value.ToString();
            metricEvaluatorNode.Attributes.Append(valueAttribute);

            XmlAttribute relevantSubUnitTypeAttribute = baseDocument.CreateAttribute("suType");
            relevantSubUnitTypeAttribute.InnerText = _relevantSubUnitType;
            metricEvaluatorNode.Attributes.Append(relevantSubUnitTypeAttribute);

            XmlAttribute recruiterAttribute = baseDocument.CreateAttribute("recruiter");
            recruiterAttribute.InnerText = ((int)_recruiter).ToString();
            metricEvaluatorNode.Attributes.Append(recruiterAttribute);

            upperNode.AppendChild(metricEvaluatorNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool currentSuccess = _success;

            if (playerAction is UnitRecruitEvent)
            {
                // Recruits for other civilizations return at once, without recomputing success.
                if ((playerAction as UnitRecruitEvent).Container.Value != _recruiter)
                {
                    return false;
                }

                // Each displaced entry pairs a number with a type name string, and every entry
                // matching the stored name adds one.
                foreach (KeyValuePair<ulong, string> displacedSubUnit in (playerAction as UnitRecruitEvent).DisplacedSubUnits)
                {
                    if (displacedSubUnit.Value.CompareTo(_relevantSubUnitType) == 0)
                    {
                        _value++;
                    }
                }
            }
            // The persistant flag is not consulted here; the count only grows, so success stays
            // true once reached. Example: limit 3, count 2, and an event with two matching
            // sub-units gives 4, so success turns true and the call returns true.
            _success = _value >= _topLimit;

            if (!currentSuccess && _success) { return true; }
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            return false;
        }
    }
}
