using System;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Mesure une valeur dans le plateau et peut être à l'origine d'un changement de scène.
    /// </summary>
    public abstract class ScenarioMeter : ScenarioGoal, ISerializationViaXML
    {
        #region Attributes
        /// <summary>
        /// Une fois atteint, l'objectif ne peut que rester atteint
        /// </summary>
        protected bool _persistant;
        #endregion

        #region Constructor
        /// <summary>
        /// L'argument persitant fait que le gain reste atteint causalement. L'argument dispensable fait que l'objectif ne doit
        /// pas obligatoirement être réalisé pour remplir les conditions de victoire. L'argument texts lance une
        /// intervention des persos du jeu lorsque l'objectif est atteint.
        /// </summary>
        /// <param name="texts"></param>
        public ScenarioMeter(bool persistant, bool dispensable, List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts)
            : base(dispensable,texts)
        {
            // A persistent meter keeps its success once reached. Subclasses apply this in their
            // own success formula.
            this._persistant = persistant;
        }
        #endregion

        #region XML

        protected ScenarioMeter(XmlNode currentNode) : base(currentNode) {
            // The persistent attribute must be present on load; only "1" means true.
            this._persistant = (currentNode.Attributes.GetNamedItem("persistant").InnerText.CompareTo("1") == 0);
        }

        /// <summary>
        /// Writes the common goal attributes first, then the persistent flag; each subclass adds
        /// its own attributes after this call.
        /// </summary>
        protected void scenarioMeterXMLCreation(XmlDocument baseDocument,XmlNode currentNode) {
            this.scenarioGoalXmlCreation(baseDocument, currentNode);
            XmlAttribute _persistantAttribute = baseDocument.CreateAttribute("persistant");
            _persistantAttribute.InnerText = this._persistant ? "1" : "0";
            currentNode.Attributes.Append(_persistantAttribute);
        }
        #endregion

        #region Abstract methods
        public abstract bool TestPlayerAction(ScenarioEvent playerAction);
        public abstract bool TestPlayState(BoardRulesManager boardRulesManager);
        #endregion
    }
}
