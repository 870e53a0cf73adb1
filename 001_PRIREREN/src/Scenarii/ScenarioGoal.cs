using System;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Base of every scenario objective. It holds success, dispensability, a designer-set id and
    /// optional dialogs, and writes and reads the common XML attributes.
    /// </summary>
    public abstract class ScenarioGoal : ISerializationViaXML
    {
        #region Attributes
        private ulong _scenarioGoalCurrentUniqueNumber;
        /// <summary>
        /// Ce qui rempli l'objectif ou non
        /// </summary>
        protected bool _success;
        /// <summary>
        /// Un objectif ne doit pas nécessairement être atteint pour gagner le scénario
        /// </summary>
        private bool _dispensable;
        /// <summary>
        /// Un identifiant particulier spécifiable dans l'éditeur xml, permettant d'identifier un objectif au sein d'un scénario.
        /// Notamment, c'est avec cette valeur que le scénarioGoalTrigger va savoir que c'est le bon objectif à retirer !
        /// La valeur de 0 n'est valable que si l'objectif n'est pas caché.
        /// </summary>
        private int _particularID;
        /// <summary>
        /// Texte ajouté aux dialogues joués lorsque l'objectif est atteint. Tout scenarioGoal peut en avoir.
        /// </summary>
        private List<PRIREREN.Scenarii.Scenario.DialogDefinition> _reachingTexts;

        #endregion


        #region Constructor
        /// <summary>
        /// L'argument dispensable fait que l'objectif ne doit
        /// pas obligatoirement être réalisé pour remplir les conditions de victoire. L'argument reachingTexts lance une
        /// intervention des persos du jeu lorsque l'objectif est atteint.
        /// </summary>
        /// <param name="dispensable"></param>
        /// <param name="reachingTexts"></param>
        protected ScenarioGoal(bool dispensable, List<PRIREREN.Scenarii.Scenario.DialogDefinition> reachingTexts)
        {
            this._success = false;
            this._dispensable = dispensable;
            this._reachingTexts = reachingTexts;
            this._particularID = 0;
            // Freshly built goals get a random non-zero number as their id. Loaded goals instead
            // take the saved "id" attribute.
            this._scenarioGoalCurrentUniqueNumber = RandomGenerator.Instance.GetNonZeroULongValue();
        }
        #endregion

        #region XML related

        abstract public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);

        protected ScenarioGoal(XmlNode currentNode) {
            if (currentNode == null) throw new Exception("[ScenarioGoal]unknow error while loading scenarioGoal with xml");
            // Every attribute read here is required except reachingTextsNode; a missing one throws
            // on InnerText.
            this._scenarioGoalCurrentUniqueNumber = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("id").InnerText);
            this._dispensable = (currentNode.Attributes.GetNamedItem("dispensable").InnerText.CompareTo("1") == 0);
            XmlNode _reachingTextsNode = currentNode.SelectSingleNode("reachingTextsNode");
            // Without the node, _reachingTexts stays null, which HasVisibleEffect reads as no
            // reaching dialog.
            if (_reachingTextsNode != null)
            {
                this._reachingTexts = new List<Scenario.DialogDefinition>();
                for (XmlNode _currentReachingTextNode = _reachingTextsNode.FirstChild; _currentReachingTextNode != null; _currentReachingTextNode = _currentReachingTextNode.NextSibling)
                {
                    this._reachingTexts.Add(new Scenario.DialogDefinition(_currentReachingTextNode));
                }
            }
            // The particular id is restored after the constructor-time default of 0, so a loaded
            // goal keeps the id that was saved.
            this._particularID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("particularID").InnerText);
            this._success = (currentNode.Attributes.GetNamedItem("success").InnerText.CompareTo("1") == 0);
            this._scenarioGoalCurrentUniqueNumber = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("id").InnerText);
        }

        /// <summary>
        /// Writes the attributes common to every scenario goal (id, type, dispensable,
        /// reaching texts, particular id and success) on the given node.
        /// </summary>
        protected virtual void scenarioGoalXmlCreation(XmlDocument baseDocument, XmlNode currentNode) {
            XmlAttribute _idAttribute = baseDocument.CreateAttribute("id");
            _idAttribute.InnerText = this._scenarioGoalCurrentUniqueNumber.ToString();
            currentNode.Attributes.Append(_idAttribute);
            XmlAttribute _typeAttribute = baseDocument.CreateAttribute("type");
            _typeAttribute.InnerText = this.GetType().Name;
            currentNode.Attributes.Append(_typeAttribute);
            XmlAttribute _dispensableAttribute = baseDocument.CreateAttribute("dispensable");
            _dispensableAttribute.InnerText = this.Dispensable ? "1" : "0";
            currentNode.Attributes.Append(_dispensableAttribute);
            // A null list writes no node, while an empty list writes an empty node. On reload the
            // empty node gives an empty list, which still counts as a visible effect.
            if(this.ReachingTexts != null)
            {
                XmlNode _reachingTextsNode = baseDocument.CreateNode(XmlNodeType.Element, "reachingTextsNode", string.Empty);
                for (int _i = 0; _i < this.ReachingTexts.Count; _i++)
                    this.ReachingTexts[_i].StaticXMLConvert(baseDocument, _reachingTextsNode);
                currentNode.AppendChild(_reachingTextsNode);
            }
            XmlAttribute _particularIDAttribute = baseDocument.CreateAttribute("particularID");
            _particularIDAttribute.InnerText = this.ParticularID.ToString();
            currentNode.Attributes.Append(_particularIDAttribute);
            XmlAttribute _successAttribute = baseDocument.CreateAttribute("success");
            _successAttribute.InnerText = this.Success ? "1" : "0";
            currentNode.Attributes.Append(_successAttribute);
        }
        #endregion


        #region Public Properties
        public ulong ScenarioGoalCurrentUniqueNumber {
            get { return this._scenarioGoalCurrentUniqueNumber; }
        }

        public bool Success
        {
            get { return this._success; }
        }
        public bool Dispensable
        {
            get { return this._dispensable; }
        }
        public int ParticularID
        {
            get { return this._particularID; }
        }
        public bool HasVisibleEffect
        {
            // A goal has a visible effect when it carries a non-zero particular id or any
            // reaching-text list, even an empty one.
            get { return (this._particularID != 0 || this._reachingTexts != null); }
        }
        public List<PRIREREN.Scenarii.Scenario.DialogDefinition> ReachingTexts
        {
            get { return this._reachingTexts; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Changer l'identifiant particulier d'un objectif de scénario, c'est parfois necessaire puisque dans le xml on
        /// ne peut calculer de tête quel id un scenarioGoal va avoir
        /// </summary>
        /// <param name="id"></param>
        public void SetParticularID(int id)
        {
            this._particularID = id;
        }
        #endregion
    }
}
