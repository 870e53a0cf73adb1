/*
 * Scenario triggers that look only at the board. An abstract base declares
 * CheckForBoardTriggerValidity, and the concrete triggers cover a civilization leaving play, a
 * building in one city, a count of owned cities holding a building, and a city's level or defense
 * level. Each concrete trigger is built either from parameters or from a scenarioTrigger XML node.
 * StaticXMLConvert writes the same attribute names that the XML constructor reads, with enums
 * stored as their integer values. Each check keeps the previous _success, recomputes it from the
 * BoardRulesManager and returns true only when it goes from false to true, so the caller sees one
 * firing per rise.
 */
using System;
using System.Collections.Generic;
using static PRIREREN.Scenarii.Scenario;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary> 
    /// This class describes a tigger for a scenario, depending on board's state only
    /// </summary>
    public abstract class ScenarioBoardTrigger : ScenarioTrigger, ISerializationViaXML
    {
		#region construction
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		protected ScenarioBoardTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(persistant, dispensable, texts)
		{
		}
		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		protected ScenarioBoardTrigger( XmlNode currentNode ) : base( currentNode )
		{
		}
		#endregion

		#region methods
		
		/// <summary>
		/// Check for scenario trigger validity
		/// </summary>
		/// <param name="boardRulesManager">board manager used to check the goal</param>
		/// <returns>true if the trigger is fired, false else</returns>
		public abstract bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager);

		#endregion
	}

    /// <summary>
    /// Fires when the chosen civilization is no longer playing on the board.
    /// </summary>
    public class CivilizationWipedTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        private CivilizationType _civilization;

        /// <summary>
        /// The defaults make the trigger non-persistent and non-dispensable, with no texts.
        /// persistant is passed to the base, but this trigger's check never reads it.
        /// </summary>
        public CivilizationWipedTrigger(CivilizationType civilization, bool persistant = false, bool dispensable = false, List<DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
            _civilization = civilization;
        }

        public CivilizationWipedTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            // The value is the enum's integer as written by StaticXMLConvert. A missing
            // civilization attribute makes GetNamedItem return null, so reading InnerText throws.
            _civilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civilization").InnerText);
        }

        public CivilizationType Civilization
        {
            get { return _civilization; }
        }

        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode triggerNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
            // The base-class helper writes its part of the element first; this class then adds its
            // own attribute and attaches the element under upperNode.
            scenarioTriggerXMLCreation(baseDocument, triggerNode);

            XmlAttribute civilization = baseDocument.CreateAttribute("civilization");
            civilization.InnerText = ((int)_civilization).ToString();

            triggerNode.Attributes.Append(civilization);

            upperNode.AppendChild(triggerNode);
        }

        public override bool CheckForBoardTriggerValidity(PRIREREN.BoardRulesManager boardRulesManager)
        {
            bool temp = _success;
            // There is no persistence term. If the civilization plays again, _success returns to
            // false, and a later wipe can fire the trigger a second time.
            _success = !boardRulesManager.BoardState.IsPlayingCivilization(_civilization);

            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Tracks whether the city in one region holds a given building.
    /// </summary>
    public class CityBuildingPresenceTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        private int _regionID;
        private BuildingType _desiredBuilding;

        public CityBuildingPresenceTrigger(int regionID, BuildingType desiredBuilding, bool persistant, bool dispensable, List<DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
            // Rejects, at construction, a region that MapInfo does not report as a city site; the
            // XML constructor takes the stored regionID as it is.
            if (!MapInfo.Instance.IsCitySite(regionID))
                throw new Exception("[CityBuildingPresenceTrigger] " + regionID + " is not a city region");
            _regionID = regionID;
            _desiredBuilding = desiredBuilding;
        }

        public CityBuildingPresenceTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            _regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            _desiredBuilding = (BuildingType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredBuilding").InnerText);
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode triggerNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
            scenarioTriggerXMLCreation(baseDocument, triggerNode);

            XmlAttribute regionID = baseDocument.CreateAttribute("regionID");
            regionID.InnerText = _regionID.ToString();

            triggerNode.Attributes.Append(regionID);

            XmlAttribute desiredBuilding = baseDocument.CreateAttribute("desiredBuilding");
            desiredBuilding.InnerText = ((int)_desiredBuilding).ToString();

            triggerNode.Attributes.Append(desiredBuilding);

            upperNode.AppendChild(triggerNode);
        }

        public override bool CheckForBoardTriggerValidity(PRIREREN.BoardRulesManager boardRulesManager)
        {
            bool temp = _success;
            // When persistant is set, (_success && _persistant) keeps the trigger true after the
            // building disappears; otherwise _success follows current presence. Example: the
            // building is present, then destroyed, then rebuilt. A persistent trigger fires on the
            // first check only, while a non-persistent one fires on the first and third checks.
            _success = boardRulesManager.GetCityForRegion(_regionID).GetBuildingPresence(_desiredBuilding)
                || (_success && _persistant);

            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Counts the cities owned by one civilization that hold a given building, and fires when the
    /// count reaches a threshold.
    /// </summary>
    public class CityBuildingNumberOnBoardTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        private int _desiredBuildingsNumber;
        private BuildingType _desiredBuilding;
        private CivilizationType _owner;

        public CityBuildingNumberOnBoardTrigger(
            int desiredBuildingsNumber, 
            BuildingType desiredBuilding,
            CivilizationType owner,
            bool persistant, 
            bool dispensable,
            List<DialogDefinition> texts)
            : base(persistant, dispensable, texts)
        {
            _owner = owner;
            _desiredBuilding = desiredBuilding;
            _desiredBuildingsNumber = desiredBuildingsNumber;
        }

        public CityBuildingNumberOnBoardTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            _desiredBuildingsNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredBuildingsNumber").InnerText);
            _desiredBuilding = (BuildingType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredBuilding").InnerText);
            _owner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
        }
       
        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode triggerNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
            scenarioTriggerXMLCreation(baseDocument, triggerNode);

            XmlAttribute desiredBuildingsNumber = baseDocument.CreateAttribute("desiredBuildingsNumber");
            desiredBuildingsNumber.InnerText = _desiredBuildingsNumber.ToString();

            triggerNode.Attributes.Append(desiredBuildingsNumber);

            XmlAttribute desiredBuilding = baseDocument.CreateAttribute("desiredBuilding");
            desiredBuilding.InnerText = ((int)_desiredBuilding).ToString();

            triggerNode.Attributes.Append(desiredBuilding);

            XmlAttribute owner = baseDocument.CreateAttribute("owner");
            owner.InnerText = ((int)_owner).ToString();

            triggerNode.Attributes.Append(owner);

            upperNode.AppendChild(triggerNode);
        }

        public override bool CheckForBoardTriggerValidity(PRIREREN.BoardRulesManager boardRulesManager)
        {
            bool temp = _success;
            int nb = 0;

            // Region IDs are scanned from 1 to RegionCount inclusive, so region 0 is never
            // counted.
            for (int i = 1; i <= MapInfo.Instance.RegionCount; ++i)
            {
                // A region counts only if it is a city site, has an owner, that owner is _owner,
                // the city level is above 0 and the building is present. && stops at the first
                // failing test, so Civilization is read only after the owner has passed the null
                // check.
                if (MapInfo.Instance.IsCitySite(i)
                    && boardRulesManager.BoardState.OwnerForRegion(i) != null
                    && boardRulesManager.BoardState.OwnerForRegion(i).Civilization == _owner
                    && boardRulesManager.GetCityForRegion(i).Level > 0 
                    && boardRulesManager.GetCityForRegion(i).GetBuildingPresence(_desiredBuilding))
                    nb++;
            }

            // Example: with a threshold of 2 and qualifying cities in two regions, nb is 2 and the
            // check succeeds. A threshold of 0 or less succeeds on the first check even with no
            // city.
            _success = nb >= _desiredBuildingsNumber
                || (_success && _persistant);

            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Fires when one city reaches at least a given level.
    /// </summary>
    public class CityAtLevelTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        private int _regionID;
        private int _desiredCitylevel;

        /// <summary>
        /// Defaults to non-persistent, so a city dropping below the level clears _success, and a
        /// later rise fires the trigger again.
        /// </summary>
        public CityAtLevelTrigger(int regionID, int desiredCitylevel, bool persistant = false, bool dispensable = true, List<DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
            if (!MapInfo.Instance.IsCitySite(regionID))
                throw new Exception("[CityAtLevelTrigger] " + regionID + " is not a city region");
            _regionID = regionID;
            _desiredCitylevel = desiredCitylevel;
        }

        public CityAtLevelTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            _regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            // The attribute name desiredCityLevel matches the one StaticXMLConvert writes.
            _desiredCitylevel = Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredCityLevel").InnerText);
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode triggerNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
            scenarioTriggerXMLCreation(baseDocument, triggerNode);

            XmlAttribute regionID = baseDocument.CreateAttribute("regionID");
            regionID.InnerText = _regionID.ToString();

            triggerNode.Attributes.Append(regionID);

            XmlAttribute desiredCivilizationLevel = baseDocument.CreateAttribute("desiredCityLevel");
            desiredCivilizationLevel.InnerText = _desiredCitylevel.ToString();

            triggerNode.Attributes.Append(desiredCivilizationLevel);

            upperNode.AppendChild(triggerNode);
        }

        public override bool CheckForBoardTriggerValidity(PRIREREN.BoardRulesManager boardRulesManager)
        {
            bool temp = _success;
            // Example: with a desired level of 3, a city at level 2 gives false. A city at level 3
            // or 4 gives true, and the method returns true on the first such check only.
            _success = boardRulesManager.GetCityForRegion(_regionID).Level >= _desiredCitylevel
                || (_success && _persistant);

            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Works like CityAtLevelTrigger but compares the city's DefenseLevel.
    /// </summary>
    public class CityDefenseAtLevelTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        private int _regionID;
        private int _desiredCityDefenseLevel;

        /// <summary>
        /// Defaults to persistent, so once the defense level is reached the trigger stays satisfied
        /// even if the level later drops.
        /// </summary>
        public CityDefenseAtLevelTrigger(int regionID, int desiredCityDefenseLevel, bool persistant = true, bool dispensable = true, List<DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
            if (!MapInfo.Instance.IsCitySite(regionID))
                throw new Exception("[CityDefenseAtLevelTrigger] " + regionID + " is not a city region");
            _regionID = regionID;
            _desiredCityDefenseLevel = desiredCityDefenseLevel;
        }

        public CityDefenseAtLevelTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            _regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            _desiredCityDefenseLevel = Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredCityDefenseLevel").InnerText);
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode triggerNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
            scenarioTriggerXMLCreation(baseDocument, triggerNode);

            XmlAttribute regionID = baseDocument.CreateAttribute("regionID");
            regionID.InnerText = _regionID.ToString();

            triggerNode.Attributes.Append(regionID);

            XmlAttribute desiredCityDefenseLevel = baseDocument.CreateAttribute("desiredCityDefenseLevel");
            desiredCityDefenseLevel.InnerText = _desiredCityDefenseLevel.ToString();

            triggerNode.Attributes.Append(desiredCityDefenseLevel);

            upperNode.AppendChild(triggerNode);
        }

        public override bool CheckForBoardTriggerValidity(PRIREREN.BoardRulesManager boardRulesManager)
        {
            bool temp = _success;
            // Once _success is true with _persistant set, the OR keeps it true, and every later
            // check returns false because there is no further rise.
            _success = boardRulesManager.GetCityForRegion(_regionID).DefenseLevel >= _desiredCityDefenseLevel
                || (_success && _persistant);

            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }
}
