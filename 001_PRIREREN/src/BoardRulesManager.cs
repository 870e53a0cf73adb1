/*
 * Applies the board-level rules of a turn-based campaign: it checks and carries out moves, drops,
 * splits, teleports and recruitment of units, purchases in cities and VDLMs, fight and search
 * outcomes, and the per-turn economy. Actions such as MoveUnit, RecruitUnit and BuyBuildingAtCity
 * first run a matching Can... test, then change the shared BoardState, report to the scenario
 * through ReceiveScenarioEvent and raise one of the events below. NextTurn advances the
 * BoardState, respawns absent heroes and runs DoTurn, which handles strategic events, item turns,
 * movement bonuses, income, upkeep with desertion, and healing. Capitals come from MapInfo's
 * initial positions or, when dynamic capitals are on, from a per-civilization table. The whole
 * state round-trips through XML via StaticXMLConvert and the XML constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using PRIREREN.IA;

namespace PRIREREN
{

	/// <summary>
	/// Manages the rule of the Board.
	/// There is one BoardRulesManager that manages the whole Board, but many SearchRuleManagers and FightingRuleManagers. One per puzzle.
	/// </summary>
	public class BoardRulesManager:ISerializationViaXML
	{

		#region members
		/// <summary>
		/// Game constants
		/// </summary>
		const float _EASY_MODE_AI_INCOME_MULTIPLIER = 0.9f;
		/// <summary>
		/// DoTurn applies these only to CPU-driven players: with a base region income of 40, an
		/// Easy CPU earns 36 and a Hard CPU 44, while Medium and human players keep a multiplier of
		/// 1.0.
		/// </summary>
		const float _HARD_MODE_AI_INCOME_MULTIPLIER = 1.1f;

        /// <summary>
        /// Boardstate which holds most state values
        /// </summary>
		private BoardState _boardState;

        /// <summary>
        /// Player recruitment cost multiplier
        /// </summary>
		private float _recruitPriceMultiplier = 1.0f;

        /// <summary>
        /// Player region income multiplier
        /// </summary>
		private float _regionIncomeMultiplier = 1.0f;

        /// <summary>
        /// Can random strategic events be triggered?
        /// </summary>
		private bool _randomEventsEnabled = true;

        /// <summary>
        /// Has the first turn been completed?
        /// </summary>
		private bool _firstTurnDone = false;

        /// <summary>
        /// Difficulty of the current game
        /// </summary>
		private Difficulty _difficulty = Difficulty.Medium;

        /// <summary>
        /// Current capital region of each civilization when dynamic capitals are enabled, null otherwise
        /// </summary>
		private Dictionary<CivilizationType, int> _dynamicCapitals = null;

        /// <summary>
        /// ANTI RESPAWN FEATURE
        /// When respawn is disabled for certain heroes, we keep them in this list.
        /// We check the list before every hero respawn is processed, only spawning those that are not present in this list.
        /// </summary>
		private List<CivilizationType> _antiRespawnList = new List<CivilizationType>();

        /// <summary>
        /// current Strategic event
        /// </summary>
		private StrategicEvent _currentEvent = null;

        /// <summary>
        /// Item held while scenario variations are looked for
        /// </summary>
		private PRIREREN.Items.Item _tmpItemStorageForVariation = null;

		#endregion

		#region constructor
		/// <summary>
		/// This BRM constructor is called at the game startup.
		/// </summary>
		public BoardRulesManager (BoardState state, Difficulty difficulty)
		{
			// Only the state and difficulty come from the caller; the field initializers give
			// multipliers of 1.0, random events on, dynamic capitals off (null), an empty
			// anti-respawn list and no pending event.
			_boardState = state;
			_difficulty = difficulty;
		}

		/// <summary>
		/// This constructor is called to resume a game (either by undo, or loading)
		/// </summary>
		/// <param name="currentNode">Node holding the saved state.</param>
		public BoardRulesManager(XmlNode currentNode)
		{
			// Reads the "brm" element written by StaticXMLConvert. The five attributes are
			// required: GetNamedItem returns null for a missing attribute, and reading InnerText
			// on it then throws NullReferenceException.
			Logger.Log("[BoardRulesManager] creation via xml, node: "+currentNode.LocalName);
			
			_recruitPriceMultiplier = Convert.ToSingle (currentNode.Attributes.GetNamedItem("recruitPriceMultiplier").InnerText);
			_regionIncomeMultiplier = Convert.ToSingle (currentNode.Attributes.GetNamedItem("incomeMultiplier").InnerText);

			// Booleans are stored as "1" or "0"; any other text, "true" included, reads as false.
			_randomEventsEnabled = (currentNode.Attributes.GetNamedItem("randomEventsEnabled").InnerText.CompareTo("1") == 0);

			_firstTurnDone = (currentNode.Attributes.GetNamedItem("firstTurnDone").InnerText.CompareTo("1") == 0);
			// Difficulty is stored as its integer value, and the enum cast accepts any integer,
			// defined member or not.
			_difficulty = (Difficulty)Convert.ToInt32(currentNode.Attributes.GetNamedItem("difficulty").InnerText);
			
			// The table stays null, meaning dynamic capitals are off, unless the node exists and
			// has children.
			XmlNode dynCapitalsNode = currentNode.SelectSingleNode ("dynamicCapitals");
			if (dynCapitalsNode != null && dynCapitalsNode.HasChildNodes) {
				_dynamicCapitals = new Dictionary<CivilizationType, int>();
				for (XmlNode _currentCapital = dynCapitalsNode.FirstChild; _currentCapital != null; _currentCapital = _currentCapital.NextSibling) 
				{
					// Child nodes with any other name are skipped.
					if (_currentCapital.LocalName.CompareTo("capital") == 0) 
					{
						// Each capital element maps a civilization's integer (civ attribute) to a
						// region ID held in its text. A repeated civ makes Dictionary.Add throw
						// ArgumentException.
						_dynamicCapitals.Add((CivilizationType)Convert.ToInt32(_currentCapital.Attributes.GetNamedItem("civ").InnerText), Convert.ToInt32(_currentCapital.InnerText));
					}
				}
			}
			
			XmlNode _antiRespawnNode = currentNode.SelectSingleNode("antiRespawn");
			// When the node is missing or empty, the field keeps its initializer, an empty list,
			// so later Contains calls always have a list to search.
			if (_antiRespawnNode != null && _antiRespawnNode.HasChildNodes) {
				_antiRespawnList = new List<CivilizationType>();
                for (XmlNode _currentCivNode = _antiRespawnNode.FirstChild; _currentCivNode != null; _currentCivNode = _currentCivNode.NextSibling)
                {
                    if (_currentCivNode.LocalName.CompareTo("civ") == 0)
                    {
						_antiRespawnList.Add((CivilizationType)Convert.ToInt32(_currentCivNode.InnerText));
					}
				}
			}
			
			XmlNode strategicEventNode = currentNode.SelectSingleNode ("strategicEvent");
            if (strategicEventNode != null)
            {
				// The event rebuilds itself from the node it wrote; without that node no event is
				// pending.
				_currentEvent = new StrategicEvent(strategicEventNode);
			}

            // The board state is rebuilt from its own child element, the last one StaticXMLConvert
            // appends.
            _boardState = new BoardState(currentNode.SelectSingleNode("boardState"));
		}
		#endregion

		#region events
		/// <summary>
		/// Most of these events are raised without a null check (UnitDropped,
		/// HostileUnitEncountered, TurnEnded, MoneyAdded and others), so a subscriber must be
		/// attached before the actions that raise them run, or invoking them throws
		/// NullReferenceException.
		/// </summary>
		public delegate void UnitMovedHandler(Unit unit, int sourceRegion, int destinationRegion);
		public event UnitMovedHandler UnitMoved;
		public delegate void UnitDroppedHandler(Unit targetUnit);
		public event UnitDroppedHandler UnitDropped;
		public delegate void FightResultAppliedHandler(Unit attacker, Unit defender, PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult result);
		public event FightResultAppliedHandler FightResultApplied;
		public delegate void MonsterResultAppliedHandler(Unit attacker, Unit defender, bool hasWon, Item supposedToBeEarnedItem, bool hasGotItem);
		public event MonsterResultAppliedHandler MonsterResultApplied;
		public delegate void SearchRegionSearchedHandler(Unit searchingUnit, bool hasGotItem, int earnedMoney);
		public event SearchRegionSearchedHandler SearchRegionSearched;
		public delegate void TurnEndedHandler();
		public event TurnEndedHandler TurnEnded;
		public delegate void HostileUnitEncounteredHandler (Unit attacker, Unit defender, int defenderRegion, int attackerRegion);
		public event HostileUnitEncounteredHandler HostileUnitEncountered;
		/// <summary>
		/// DoTurn stops as soon as this returns false. With several subscribers, invoking a
		/// multicast delegate yields only the last handler's return value.
		/// </summary>
		public delegate bool TurnStartedHandler();
		public event TurnStartedHandler TurnStarted;
		/// <summary>
		/// The amount is the region income before any city multiplier, which is passed separately.
		/// Upkeep is reported as a negative amount with multiplier 1.
		/// </summary>
		public delegate void MoneyAddedHandler(int region,int amount, float multiplier);
		public event MoneyAddedHandler MoneyAdded;
		public delegate void CivilizationDestroyedHandler(CivilizationType civilization);
		public event CivilizationDestroyedHandler CivilizationDestroyed;
		public delegate void StrategicEventTriggeredHandler(StrategicEvent evt);
		public event StrategicEventTriggeredHandler StrategicEventTriggered;
		public delegate void CurrentEventAppliedHandler(StrategicEvent evt);
		public event CurrentEventAppliedHandler CurrentEventApplied;
		public delegate void SubUnitExecutedHandler(SubUnit subUnit, int regionID, float duration,bool playSound);
		public event SubUnitExecutedHandler SubUnitExecuted;
		public delegate void RegionCentredLockedHandler(int regionID, float duration);
		public event RegionCentredLockedHandler RegionCentredLocked;
		public delegate void UnitDropSoundRequiredHandler(int regionID);
		public event UnitDropSoundRequiredHandler UnitDropSoundRequired;
		public delegate void ScoreAddedHandler(int scoreToAdd);
		public event ScoreAddedHandler ScoreAdded;
		#endregion

        #region getters
        /// <summary>
        /// Every recruit cost check and charge is scaled by this. DoTurn resets it to 1.0 each
        /// turn, so a value set here lasts only until the next DoTurn.
        /// </summary>
        public float RecruitPriceMultiplier
        {
            get
            {
            	return _recruitPriceMultiplier;
            }
            set
            {
				_recruitPriceMultiplier = value;
            }
        }

        /// <summary>
        /// DoTurn overwrites this from the player type and difficulty before paying income. Only a
        /// change made between that reset and the income loop reaches the payout, and the
        /// strategic-event step runs in that window.
        /// </summary>
        public float RegionIncomeMultiplier
        {
            get
            {
            	return _regionIncomeMultiplier;
            }
            set
            {
            	_regionIncomeMultiplier = value;
            }
        }

        /// <summary>
        /// Write-only; DoTurn reads the field to decide whether random strategic events may be
        /// drawn, and it is saved as 1 or 0.
        /// </summary>
        public bool RandomEventsEnabled
        {
            set
            {
            	_randomEventsEnabled = value;
            }
        }

        /// <summary>
        /// Set by the first DoTurn or by DisableFirstTurn; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool FirstTurnDone 
        {
        	get 
        	{ 
        		return _firstTurnDone; 
        	}
        }

        /// <summary>
        /// While it is non-null, each human DoTurn applies and announces this event again instead
        /// of drawing a random one; ApplyCurrentEvent clears it.
        /// </summary>
        public StrategicEvent CurrentEvent
        {
        	get { return _currentEvent; }
        	set { _currentEvent = value; }
        }
        
	    public Difficulty Difficulty
		{
			get { return _difficulty; }
		}

        /// <summary>
        /// ApplyFightingResultFromFight fills this with the monster region's item just before
        /// LookForVariations runs. It then awards whatever the field holds, so a variation that
        /// sets it changes the item awarded, and finally resets it to null.
        /// </summary>
        public Item TmpItemStorageForVariation
        {
        	get { return _tmpItemStorageForVariation; }
        	set { _tmpItemStorageForVariation = value; }
        }

		/// <summary>
		/// Most queries and mutations in this class go straight to this shared object.
		/// </summary>
		public BoardState BoardState
		{
			get { return _boardState; }
		}
		#endregion

		#region ISerializationViaXML implementation
		/// <summary>
		/// The attributes and children written here are exactly the ones the XML constructor reads,
		/// so the two methods must be changed together.
		/// </summary>
		public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode _newNode = baseDocument.CreateNode(XmlNodeType.Element, "brm", string.Empty);

            XmlAttribute _recruitPriceAttr = baseDocument.CreateAttribute("recruitPriceMultiplier");
			_recruitPriceAttr.InnerText = _recruitPriceMultiplier.ToString();
			_newNode.Attributes.Append(_recruitPriceAttr);

            XmlAttribute _regionIncomeAttr = baseDocument.CreateAttribute("incomeMultiplier");
			_regionIncomeAttr.InnerText = _regionIncomeMultiplier.ToString();
			_newNode.Attributes.Append(_regionIncomeAttr);
			
			XmlAttribute _randomEventsAttr = baseDocument.CreateAttribute("randomEventsEnabled");
			_randomEventsAttr.InnerText = _randomEventsEnabled ? "1" : "0";
			_newNode.Attributes.Append(_randomEventsAttr);
			
			XmlAttribute _firstTurnDoneAttr = baseDocument.CreateAttribute("firstTurnDone");
			_firstTurnDoneAttr.InnerText = _firstTurnDone ? "1" : "0";
			_newNode.Attributes.Append(_firstTurnDoneAttr);

            XmlAttribute _difficultiesAttr = baseDocument.CreateAttribute("difficulty");
			// Written as an integer so the loader's Convert.ToInt32 and cast restore it.
			_difficultiesAttr.InnerText = ((int)_difficulty).ToString();
			_newNode.Attributes.Append(_difficultiesAttr);
			
			// Skipped when dynamic capitals are off; the loader then leaves the table null, which
			// keeps them off.
			if (_dynamicCapitals != null) {
				XmlNode _capitals = baseDocument.CreateNode(XmlNodeType.Element, "dynamicCapitals", string.Empty);
	
				foreach (KeyValuePair<CivilizationType, int> _currentCapital in _dynamicCapitals) 
				{
					XmlElement _capitalNode = baseDocument.CreateElement("capital");
					// A region ID of 0 is written as is; it means the civilization currently has
					// no capital.
					_capitalNode.InnerText = _currentCapital.Value.ToString();
					_capitals.AppendChild(_capitalNode);
					
					XmlAttribute _capitalCiv = baseDocument.CreateAttribute("civ");
					_capitalCiv.InnerText = ((int)_currentCapital.Key).ToString();
					_capitalNode.Attributes.Append(_capitalCiv);
				}
				
				_newNode.AppendChild(_capitals);
			}
			
			// The list is assigned only non-null values in this class, so an antiRespawn element
			// is written even when it is empty; the loader treats an empty element like a missing
			// one.
			if (_antiRespawnList!= null) {
				XmlNode _antiRespawn = baseDocument.CreateNode(XmlNodeType.Element, "antiRespawn", string.Empty);
				foreach (CivilizationType _currentCiv in _antiRespawnList)
				{
					XmlElement _civNode = baseDocument.CreateElement("civ");
					_civNode.InnerText = ((int)_currentCiv).ToString();
					_antiRespawn.AppendChild(_civNode);
				}

                _newNode.AppendChild(_antiRespawn);
			}

            if (_currentEvent != null)
            {
				// The pending event appends its own child to the brm element; nothing is written
				// when no event is pending.
				_currentEvent.StaticXMLConvert(baseDocument, _newNode);
			}
			
			_boardState.StaticXMLConvert(baseDocument, _newNode);
			
			// The finished element is attached to the caller's node only after all of its children
			// are in place.
			upperNode.AppendChild(_newNode);
		}
		#endregion

		#region event slots for ScorePanel
		/// <summary>
		/// Each caller in this class first checks that ScoreAdded is non-null and that the current
		/// player is human. Buying a general scores 2000 in total: 200 inside RecruitUnit plus 1800
		/// in BuyGeneralToVDLM.
		/// </summary>
		public void AddScore(int scoreToAdd)
		{
			ScoreAdded(scoreToAdd);
		}
		#endregion

		/// <summary>
		/// Turning it on seeds each of the five listed civilizations with its initial capital from
		/// MapInfo, which also resets any capital that had moved. Other civilizations get no entry,
		/// so indexing the table for them throws KeyNotFoundException while dynamic capitals are
		/// on.
		/// </summary>
		public void SetDynamicCapitals(bool yesNo)
		{
			if (!yesNo)
			{
				_dynamicCapitals = null;
			}
			else
			{
				_dynamicCapitals = new Dictionary<CivilizationType, int>();
				CivilizationType[] _capitalizedCivilizations = {CivilizationType.Rome, CivilizationType.Grece, CivilizationType.Perse, CivilizationType.Egypte, CivilizationType.Carthage};
				for (int _currentCapital = 0; _currentCapital < _capitalizedCivilizations.Length; _currentCapital++) 
				{
					_dynamicCapitals.Add(_capitalizedCivilizations[_currentCapital], MapInfo.Instance.GetCapitalInitialPosition(_capitalizedCivilizations[_currentCapital]));
				}
			}
		}
		
		/// <summary>
		/// It is not about the possibility of the unit to go, but the possibility for the unit to go with another unit there if it has to.
		/// </summary>
		/// <returns>The unit reachable regions.</returns>
		/// <param name="testedUnit">Tested unit.</param>
		public List<int> GetUnitReachableRegions(Unit testedUnit, int unitSourceRegion )
		{
			// Only neighbours of the source are tried, and only CanDropUnitToRegion is applied.
			// Unlike CanMoveUnitToRegion, it ignores the unit's own CanMoveToRegion veto and the
			// scenario restrictors. No neighbours gives an empty list.
			int[] _neighbours = MapInfo.Instance.GetNeighbours(unitSourceRegion);
			List<int> _authorized = new List<int>();
			
			if (_neighbours.Length > 0) 
			{
				for (int _neighboursCounter = 0; _neighboursCounter < _neighbours.Length; _neighboursCounter++) 
				{
					if (CanDropUnitToRegion(testedUnit, _neighbours[_neighboursCounter])) {
						_authorized.Add(_neighbours[_neighboursCounter]);
					}
				}
			}
			
			return _authorized;
		}
		
		/// <summary>
		/// Says if the unit can move to the target or is concerned by a variation kind of scenario restrictor
		/// </summary>
		/// <returns><c>true</c>, if it can move, <c>false</c> otherwise.</returns>
		/// <param name="unit">Tested unit.</param>
		/// <param name="sourceRegion">Tested unit's current region.</param>
		/// <param name="destinationRegion">Destination region.</param>
		public bool CanMoveUnitToRegion (Unit unit, int sourceRegion, int destinationRegion)
		{
			// Region ID 0 is rejected; elsewhere 0 is passed as the attacker's source when a unit
			// arrives by drop or recruit.
			if (sourceRegion == 0 || destinationRegion == 0) return false;
			
			// The unit's own veto is consulted before the adjacency scan.
			if (!unit.CanMoveToRegion(destinationRegion))
				return false;
				
			int[] _affectedRegions = MapInfo.Instance.GetNeighbours(sourceRegion);
			bool _isDestinationRegionNeighbour = false;
			
			// An OR over all neighbours: the scan does not stop early, and a duplicated neighbour
			// entry changes nothing.
			for (int _index = 0; _index < _affectedRegions.Length; _index++) 
				_isDestinationRegionNeighbour |= _affectedRegions[_index] == destinationRegion;
				
			if (!_isDestinationRegionNeighbour) return false;

			// The restrictor test runs only if the drop is legal, because && short-circuits. The
			// flag passed says whether the current player, not necessarily the unit's owner, is
			// human.
			bool _answer = CanDropUnitToRegion(unit, destinationRegion) && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(
				new UnitDisplacementEvent (sourceRegion, destinationRegion, unit.Civilization, unit.SubUnits), !GetCurrentPlayer().CPUDriven);

			return _answer;
		}

        /// <summary>
		/// Says if the unit can drop to the target or is concerned by a variation kind of scenario restrictor
		/// </summary>
		/// <returns><c>true</c>, if it can be submitted to destinationRegion, <c>false</c> otherwise.</returns>
		/// <param name="unit">Unit we want to put on the map.</param>
		/// <param name="destinationRegion">Destination.</param>
		public bool CanDropUnitToRegion (Unit unit, int destinationRegion)
		{
			// Decision table. An Army may join a friendly stack if the total stays at 5 or fewer
			// and there are not two Personnages, may attack any enemy but a Ship, and may enter an
			// empty land region. A Ship may only attack an enemy Ship or enter an empty sea
			// region.
			if (destinationRegion == 0) return false;
				
			//is there a hero in our stack?
			bool heroInStack = false;
			
			// Any Personnage counts here, not only heroes, because the test is "is Personnage".
			foreach (SubUnit _currentSU in unit.SubUnits)
			{
				if (_currentSU is Personnage)
				{
					heroInStack = true;
				}
			}
						
			// The occupant may belong to any civilization, or be null when the region is empty.
			Unit target = _boardState.UnitForRegion(destinationRegion);
			
			if (unit is Army) 
			{
				if (target != null) 
				{
					if (target.Civilization == unit.Civilization) 
					{
                        // Example: a friendly stack of 3 plus 3 arriving makes 6 > 5 and is
                        // refused; 2 plus 3 makes 5 and is allowed.
                        if (target.SubUnits.Count + unit.SubUnits.Count > 5)
                        {
							return false;
						}

						//you can't have two generals inside the same stack
						if (target.ContainsPersonnage() && heroInStack)
						{
							return false;
						}

                        return true;
					}

					// An Army facing an enemy Ship is refused; any other enemy occupant is
					// accepted, and the caller then starts a fight.
					if (target is Ship)
					{
						return false;
					}

					return true;
				} 

				// An empty region is open to an Army only if it is land.
				if (MapInfo.Instance.IsSea(destinationRegion)) 
					return false;
				
				return true;
			}
			
			if (unit is Ship) 
			{
				if (target != null) 
				{
					// A ship never merges with a friendly unit, even another friendly ship.
					if (target.Civilization == unit.Civilization)
						return false;
					
					if (target is Ship) 
						return true;
					
					return false;
				}

                if (MapInfo.Instance.IsSea(destinationRegion)) 
					return true;
				return false;
			}
			
			// Unit subtypes that are neither Army nor Ship end here.
			throw new SystemException("Unknown type");
		}
		
		/// <summary>
		/// Moves a unit already on the board by one region. Once CanMoveUnitToRegion passes, the
		/// unit merges with a friendly occupant, triggers HostileUnitEncountered against an enemy
		/// one (neither unit is moved here), or relocates to an empty region. Each success sends a
		/// UnitDisplacementEvent and raises UnitMoved, including an attack that is not yet
		/// resolved. A refusal returns false with no side effects.
		/// </summary>
		public bool MoveUnit(Unit unitToMove, int regionID)
		{
			Logger.Log("[BoardRulesManager] call to MoveUnit");
			int _unitSource = _boardState.RegionForUnit(unitToMove);
			
			if (CanMoveUnitToRegion(unitToMove, _unitSource, regionID))
			{	
				// A granted move into region 30 hands region 37 to the current player: the owner is
				// cleared first, then set again, so the owner update runs even when the player already
				// held region 37.
				if (regionID == 30) 
				{
					BoardState.RemoveOwner(37);
					BoardState.UpdateOwner(37, BoardState.CurrentPlayer.Civilization);
				}
				// OnMove runs only for a real change of region.
				if (regionID != _unitSource)
				{
					unitToMove.OnMove();
				}
				Unit _target = _boardState.UnitForRegion(regionID);
				if (_target != null) 
				{
					if (_target.Civilization == unitToMove.Civilization) 
					{
						Logger.Log("[BoardRulesManager] Merging with " + _target.Label);
						// The movement bonus is recomputed on _target, the stack that already held
						// the region.
						_boardState.MergeUnits(unitToMove, _target);

                        addPersonnageMovementBonusToUnit(_target);
                    }
					else
					{
						Logger.Log("[BoardRulesManager] Fighting with " + _target.Label);
						// Fight handlers receive the defender's region before the attacker's
						// source region.
						HostileUnitEncountered(unitToMove, _target, regionID, _unitSource);
					}
				}
				else
				{
					_boardState.MoveUnitToRegion(unitToMove, regionID);
					addPersonnageMovementBonusToUnit(unitToMove);
				}

				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new UnitDisplacementEvent(_unitSource, regionID, unitToMove.Civilization, unitToMove.SubUnits));
				
				if (UnitMoved != null)
				{
					UnitMoved(unitToMove, _unitSource, regionID);
				}
				else
				{
					Logger.Log("[BoardRulesManager] Nobody to receive UnitMoved event");
				}
				
				return true;
			}
			return false;
		}

        /// <summary>
        /// Ships are skipped. If the stack's Personnage is of a type whose maximum movement exceeds
        /// 1 and it still has movement left, every other sub-unit is raised to at least 1 movement
        /// point: a sub-unit at 0 goes to 1 and one at 2 keeps 2.
        /// </summary>
        private void addPersonnageMovementBonusToUnit(Unit unit)
        {
            if (unit is Ship)
            {
                return;
            }

            if (unit.ContainsPersonnage())
            {
                PRIREREN.SubUnits.Personnage _p = unit.GetPersonnage();
                if (SubUnitInfo.Instance.MaxMovementPoints(unit.Civilization, _p.GetType()) > 1 && _p.MovementPoints > 0)
                {
                    foreach (SubUnit _currentSU in unit.SubUnits)
                    {
                        if (_currentSU != _p)
                        {
                            _currentSU.MovementPoints = Math.Max(_currentSU.MovementPoints, 1);
                        }
                    }
                }
            }
        }
		
		/// <summary>
		/// Puts a unit into a region without adjacency, movement or restrictor checks: it merges
		/// into a friendly occupant and raises UnitDropped on that stack, attacks an enemy occupant
		/// with source region 0, or is added to an empty region. No scenario event is sent from
		/// here.
		/// </summary>
		public bool DropUnit(Unit unitToDrop, int regionID)
		{
			Logger.Log("[BoardRulesManager] call to DropUnit");
			if (CanDropUnitToRegion(unitToDrop, regionID))
			{
				Unit _target = _boardState.UnitForRegion(regionID);
				if (_target != null) 
				{
					if (_target.Civilization == unitToDrop.Civilization) 
					{
						Logger.Log("[BoardRulesManager] Merging with " + _target.Label);
						_boardState.MergeUnits(unitToDrop, _target);

						UnitDropped(_target);
					}
					else
					{
						Logger.Log("[BoardRulesManager] Fighting with " + _target.Label);
						HostileUnitEncountered(unitToDrop, _target, regionID, 0);
					}
				}
				else
				{
                    _boardState.AddUnit(unitToDrop, regionID);

					UnitDropped(unitToDrop);
				}
				
				return true;
			}
			            
			return false;
		}
		
		/// <summary>
		/// Moves selected sub-units from a stack to any region, neighbour or not, with no movement
		/// or restrictor check and no scenario event. They are first gathered in a temporary Army
		/// so the drop can be tested; nothing changes on the board unless that test passes.
		/// </summary>
		public bool TeleportSubUnits(Unit startingRegionUnit, List<SubUnit> subUnitsToTeleport, int destinationRegion)
		{
			
			// A request for more sub-units than the stack holds is refused at once.
			if (subUnitsToTeleport.Count > startingRegionUnit.SubUnits.Count)
			{
				return false;
			}
			
			Army _wrapperArmy = new Army(string.Empty, startingRegionUnit.Civilization);
			
			foreach (SubUnit _currentSU in subUnitsToTeleport)
			{
				if (startingRegionUnit.SubUnits.Contains(_currentSU) == false)
				{
					return false;
				}
				_wrapperArmy.AddSubUnit(_currentSU);
			}
			
			if (CanDropUnitToRegion(_wrapperArmy, destinationRegion))
			{
				// The source region is read before the sub-units are removed, because removing an
				// emptied unit from the board would lose its position.
				int _previousRegion = this.GetRegionForUnit(startingRegionUnit);
				foreach (SubUnit _moveableSubUnit in _wrapperArmy.SubUnits)
				{
					startingRegionUnit.RemoveSubUnit(_moveableSubUnit);
				}
				
				// An emptied Army is removed from the board; an emptied Ship stays.
				if (startingRegionUnit.SubUnits.Count == 0 && (!(startingRegionUnit is Ship)))
				{
					_boardState.RemoveUnit(startingRegionUnit);
				}
				
				Unit _target = _boardState.UnitForRegion(destinationRegion);
				if (_target != null)
				{
					if (_target.Civilization == startingRegionUnit.Civilization)
					{
						// Sub-units are added straight to the friendly stack, so the wrapper Army
						// is not placed and no movement bonus is recomputed; the 5-unit cap was
						// already checked on the wrapper.
						foreach (SubUnit _currentSU2 in _wrapperArmy.SubUnits)
						{
							_target.AddSubUnit(_currentSU2);
						}
					}
					else
					{
						HostileUnitEncountered(_wrapperArmy, _target, destinationRegion, 0);
					}
				}
				else
				{
					_boardState.AddUnit(_wrapperArmy, destinationRegion);
				}
				
				// UnitMoved reports the wrapper Army even when its sub-units were merged into
				// another stack.
				this.UnitMoved(_wrapperArmy, _previousRegion, destinationRegion);
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Splits part of a stack off to a neighbouring region. Each chosen sub-unit must belong to
		/// the unit and have movement left. A test Army, labelled with the source label plus an
		/// apostrophe, is used for the drop and restrictor checks.
		/// </summary>
		public bool SplitUnit(Unit unit,List<SubUnit> subUnits, int destinationRegion)
		{
			Logger.Log("[BoardRulesManager] call to SplitUnit: "+subUnits.Count+" from "+GetRegionForUnit(unit)+" to "+destinationRegion);
			
			int _unitSource = _boardState.RegionForUnit(unit);
			
			// A split into the unit's own region is refused before any other validation.
			if (_unitSource == destinationRegion){ return false;}
			
			if (unit == null || subUnits.Count == 0)
			{
				throw new SystemException("Invalid parameters");
			}
			
			
			foreach(SubUnit _currentSU in subUnits)
			{
				if (!unit.SubUnits.Contains(_currentSU))
				{
					Logger.Log("[BoardRulesManager] SplitUnit() failed: subunits are not part of unit");
					return false;
				}
				
				// One selected sub-unit at zero movement vetoes the whole split.
				if (_currentSU.MovementPoints <= 0)
				{
					Logger.Log("[BoardRulesManager] SplitUnit() failed: subUnits don't have enough movement points");
					return false;
				}
			}
			
			int[] _affectedRegions = MapInfo.Instance.GetNeighbours(_unitSource);
			int _affectedRegionsLength = _affectedRegions.Length;
			
			bool _isDestinationRegionNeighbour = false;
			
			for (int _counterAffected = 0; _counterAffected < _affectedRegionsLength; _counterAffected++)
			{
				_isDestinationRegionNeighbour |= _affectedRegions[_counterAffected] == destinationRegion;
			}
			
			if (!_isDestinationRegionNeighbour) 
			{
				Logger.Log("[BoardRulesManager] SplitUnit() failed: destination region is not a neighbour");
				return false;
			}
			
			Army _splittedUnit = new Army(unit.Label+"'", unit.Civilization);
			
			foreach (SubUnit _currentSUtoSplit in subUnits)
			{
				_splittedUnit.AddSubUnit(_currentSUtoSplit);
			}
			
			if (CanDropUnitToRegion(_splittedUnit, destinationRegion) && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new UnitSplitEvent (_unitSource, destinationRegion, subUnits, this.GetCurrentPlayer().Civilization), !GetCurrentPlayer().CPUDriven))
			{
				// OnMove is called on the test Army before it is merged, sent into a fight or
				// replaced.
				_splittedUnit.OnMove();
				
				Unit _secondTarget = _boardState.UnitForRegion(destinationRegion);
				
				if (_secondTarget != null) {
					if (_secondTarget.Civilization == _splittedUnit.Civilization)
					{
						// Each sub-unit is added to the friendly stack and removed from the source
						// one at a time; the combined size was already capped at 5 by
						// CanDropUnitToRegion.
						foreach (SubUnit _currentSUDestination in _splittedUnit.SubUnits)
						{
							_secondTarget.AddSubUnit(_currentSUDestination);
							unit.RemoveSubUnit(_currentSUDestination);
						}

                        addPersonnageMovementBonusToUnit(_secondTarget);
                    }
					else
					{
						// For an attack the sub-units leave the source first, and the test Army
						// itself becomes the attacker handed to HostileUnitEncountered.
						foreach(SubUnit _currentSUDestination in _splittedUnit.SubUnits)
						{
                            unit.RemoveSubUnit(_currentSUDestination);
                        }

						HostileUnitEncountered(_splittedUnit, _secondTarget, destinationRegion, _unitSource);
					}
					
				}
				else
				{
					// Example: splitting 2 of 4 sub-units into an empty neighbour. UnitSplitter's
					// returned Army replaces the test Army and is the one added to the board and
					// reported by UnitMoved, and the original keeps 2.
					_splittedUnit = _boardState.UnitSplitter(unit, _splittedUnit.SubUnits);
					_boardState.AddUnit(_splittedUnit, destinationRegion);
					addPersonnageMovementBonusToUnit(_splittedUnit);
				}

				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new UnitSplitEvent (_unitSource, destinationRegion, subUnits, this.GetCurrentPlayer().Civilization));
				UnitMoved (_splittedUnit, _unitSource, destinationRegion);

				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Checks in this order: at most 5 sub-units and one Personnage; a recruit region that is a
		/// city site or a VDLM region; a destination equal or adjacent to it; enough money;
		/// city-recruitable types on a city site; then the drop and restrictor tests. The test unit
		/// is built for the current player's civilization.
		/// </summary>
		public bool CanRecruitSubUnitSetToRegion(int recruitRegion, int destinationRegion, List<SubUnit> subUnits, bool isShip)
		{
			if (subUnits.Count > 5) 
			{
				return false;
			}
			
			if (subUnits.FindAll(subUnit => subUnit is Personnage).Count > 1)
			{
				return false;
			}
			
			// VDLMRegions is keyed by region ID; a region that is neither a city site nor a key
			// there cannot recruit.
			if (!MapInfo.Instance.IsCitySite(recruitRegion) && !MapInfo.Instance.VDLMRegions.ContainsKey(recruitRegion))
			{
				return false;
			}
			
			Unit _target;
			if (!isShip)
			{
				_target = new Army(string.Empty, GetCurrentPlayer().Civilization);
			}
			else
			{
				_target = new Ship(string.Empty, GetCurrentPlayer().Civilization);
			}
			
			foreach (SubUnit _unit in subUnits) 
			{
				_target.AddSubUnit(_unit);
			}
			
			int[] _neighbours = MapInfo.Instance.GetNeighbours(recruitRegion);
			int _neighboursLength = _neighbours.Length;
			
			bool _isDestinationRegionNeighbour = false;
			
			for (int _counterNeighbours = 0; _counterNeighbours < _neighboursLength; _counterNeighbours++)
			{
				_isDestinationRegionNeighbour |= _neighbours[_counterNeighbours] == destinationRegion;
			}
			
			// Recruiting directly into the recruit region itself is allowed even though it is not
			// its own neighbour.
			if (!_isDestinationRegionNeighbour && destinationRegion != recruitRegion)
			{
				Logger.Log("[BoardRulesManager] trying to send an  recruited unit into unaccessible region");
				return false;
			}
			
			// The scaled cost is rounded by Convert.ToInt32 to the nearest integer, ties to even:
			// a cost of 300 at a multiplier of 1.5 needs 450, and a cost of 25 at 0.5 gives 12.5,
			// which rounds to 12.
			if (GetCurrentMoney() < Convert.ToInt32(_target.Cost * _recruitPriceMultiplier))
			{
				Logger.Log("[BoardRulesManager] recruitUnit: not enough money to recruit this unit");
				return false;
			}
			
			// A VDLM region that is not a city site skips the recruitable-type test.
			if (MapInfo.Instance.IsCitySite(recruitRegion))
			{
				City _city = GetCityForRegion(recruitRegion);
				if (_city == null)
				{
					throw new SystemException("[BoardRulesManager] recruit validity test in a city site where none city is present");
				}
				
				IList<Type> _recruitableUnits = _city.GetRecruitableUnits();
				
				foreach (SubUnit _subunit in subUnits)
				{
					// Types are matched exactly through GetType, so a subclass is accepted only if
					// it is listed itself.
					if (!_recruitableUnits.Contains(_subunit.GetType()))
					{
						return false;
					}
				}
			}
			
			return CanDropUnitToRegion(_target, destinationRegion) && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new UnitRecruitEvent(recruitRegion, destinationRegion, _target.SubUnits, _target.Civilization, _target), !GetCurrentPlayer().CPUDriven);
		}
		
		/// <summary>
		/// Requires an Army holding exactly one General. The VDLM records the sale first;
		/// RecruitUnit then checks, charges and places the army, and the 1800 bonus comes last.
		/// </summary>
		public void BuyGeneralToVDLM(Army generalArmy, int VDLMRegion, int destinationRegion)
		{
			if (generalArmy.SubUnits.Count != 1 || !(generalArmy.SubUnits[0] is General)) {
				throw new Exception("[BoardRulesManager] corrupted general unit in general buying process");
			}
			
			VDLM _vdlm = GetVDLMForRegion(VDLMRegion);
			_vdlm.BuyGeneralToVDLM(generalArmy.SubUnits[0] as General);
			
			this.RecruitUnit(generalArmy, VDLMRegion, destinationRegion);
			
			if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(1800);
		}
		
		/// <summary>
		/// Throws when the recruit check fails, so callers must test first. Money is spent before
		/// placement. A friendly occupant absorbs the sub-units, with OnMove only if the
		/// destination differs, and UnitDropped fires; an enemy occupant is attacked from source 0
		/// with no OnMove; an empty destination gets the unit and UnitMoved from the recruit
		/// region.
		/// </summary>
		public void RecruitUnit(Unit unitToRecruit, int recruitRegion, int destinationRegion)
		{
			Logger.Log ("[BoardRulesManager] call to RecruitUnit");
			if (!CanRecruitSubUnitSetToRegion (recruitRegion, destinationRegion, unitToRecruit.SubUnits, unitToRecruit is Ship))
			{
				throw new Exception("[BoardRulesManager] unit recruited without control");
			}
			
			if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(200);
			
			GetCurrentPlayer().Finances.SpendMoneyInCity(Convert.ToInt32(unitToRecruit.Cost * _recruitPriceMultiplier));
			Unit target = _boardState.UnitForRegion(destinationRegion);
			if (target != null)
			{
				Logger.Log("[BoardRulesManager] encounter: " + target.Label);
				if (target.Civilization == unitToRecruit.Civilization)
				{
					if (destinationRegion != recruitRegion)
					{
						unitToRecruit.OnMove();
					}
					foreach (SubUnit subunit in unitToRecruit.SubUnits)
					{
						target.AddSubUnit(subunit);
					}
					
					addPersonnageMovementBonusToUnit(target);
					UnitDropped(target);
				}
				else 
				{
					HostileUnitEncountered (unitToRecruit, target, destinationRegion, 0);
				}
			}
			else 
			{
				if (destinationRegion != recruitRegion) 
				{
					unitToRecruit.OnMove();
				}
				_boardState.AddUnit(unitToRecruit, destinationRegion);
				UnitMoved(unitToRecruit, recruitRegion, destinationRegion);
			}
			
			// The scenario is told about the recruit in every branch, including the one that
			// starts a fight.
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new UnitRecruitEvent(recruitRegion, destinationRegion, unitToRecruit.SubUnits,unitToRecruit.Civilization, unitToRecruit));
		}
		
		/// <summary>
		/// A target level not above the current one, or above 6, throws instead of returning false;
		/// only lack of money returns false.
		/// </summary>
		public bool CanBuyDefensesForCity(City city, int desiredDefenseLevel)
		{
			if (desiredDefenseLevel <= city.DefenseLevel) 
			{
				throw new SystemException("[BoardRulesManager] a city cannot have its defenses upgraded at a lower level (city:"+city.DefenseLevel+", desired:"+desiredDefenseLevel);
			}
			
			if (desiredDefenseLevel > 6)
			{
				throw new SystemException("[BoardRulesManager] defense level can't exceed city.MAX_DEFENSE_LEVEL");
			}
			
            return (GetDefenseUpgradesCost (city, desiredDefenseLevel) <= GetCurrentMoney ());
		}

		/// <summary>
		/// Requires money for MapInfo's price and no building of that type already in the city.
		/// </summary>
		public bool CanBuyBuildingForCity(City city, BuildingType building)
		{
			if (MapInfo.Instance.GetBuildingPrice(building) > GetCurrentMoney())
				return false;
			
			if(city.GetBuildingPresence(building))
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Throws if the VDLM does not stock the item. Otherwise it needs money for BuyCost and at
		/// least one null slot anywhere in the client's inventory array.
		/// </summary>
		public bool CanBuyItemToVDLM(Personnage client, VDLM vdlm, Item item)
		{
			if (!vdlm.Inventory.Contains(item)) throw new SystemException("[BoardRulesManager] tried to buy an item to a VDLM who didn't have it");
			
			if (GetCurrentMoney() < item.BuyCost) return false;
			
			foreach (Item currentClientItem in client.ItemInventory) 
				if(currentClientItem == null) { return true; }
				
			return false;
		}
		
		/// <summary>
		/// Throws without the check. Order: score, payment of BuyCost, insertion into the client's
		/// inventory, removal from the VDLM's stock.
		/// </summary>
		public void BuyItemToVDLM(Personnage client, VDLM vdlm, Item item)
		{
			if (!CanBuyItemToVDLM(client,vdlm,item)) throw new Exception("[BoardRulesManager] tried to buy an item without control");

			if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(2000);
			
			GetCurrentPlayer().Finances.SpendMoneyInCity(item.BuyCost);
			client.InsertItemInInventory(item);
			vdlm.Inventory.Remove(item);
		}
		
		/// <summary>
		/// Searches by reference and either returns true or throws, so SellItemToVDLM's check can
		/// only fail by exception.
		/// </summary>
		public bool CanSellItemToVDLM(Personnage client, VDLM vdlm, Item item)
		{
			bool _hasTheItem = false;
			foreach(Item currentItem in client.ItemInventory)
			{
				if (currentItem == item) 
				{
					_hasTheItem = true;
				}
			}
			
			if (!_hasTheItem) throw new Exception("[BoardRulesManager] a personnage tried to sell an item he didn't own!");
			
			
			return true;
		}
		
		/// <summary>
		/// The player receives SellCost, the item leaves the client's inventory and joins the
		/// VDLM's stock, and an ItemTradingEvent for its ID is sent.
		/// </summary>
		public void SellItemToVDLM(Personnage client, VDLM vdlm, Item item)
		{
			if (!CanSellItemToVDLM(client, vdlm, item)) throw new Exception("[BoardRulesManager] tried to buy an item without control");

			GetCurrentPlayer().Finances.EarnMoneyFromCity(item.SellCost);
			client.RemoveItemFromInventory(item, false);
			vdlm.Inventory.Add(item);

			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new ItemTradingEvent(item.ItemID, true));
		}
		
		/// <summary>
		/// Throws if the VDLM does not list the general; otherwise it needs money for the general's
		/// cost and a region that can take it.
		/// </summary>
		public bool CanBuyGeneral(General general, VDLM vdlm)
		{
			if (!vdlm.GeneralToSoldList.Contains(general)) throw new SystemException("[BoardRulesManager] tried to buy a general (" + general.Name + " to a VDLM who didn't have it");
			
			if (general.Cost > GetCurrentMoney())
				return false;
			
			return CanBuyGeneralIntoRegion(vdlm);
		}
		
		/// <summary>
		/// A placeholder Army holding a General0 of the VDLM's civilization is tested against every
		/// neighbour and the VDLM region itself. The OR does not short-circuit, so every region is
		/// tried.
		/// </summary>
		public bool CanBuyGeneralIntoRegion(VDLM vdlm)
		{
			int vdlmRegion = _boardState.GetRegionForVDLM(vdlm);
			int[] neighbours = MapInfo.Instance.GetNeighbours(vdlmRegion);
			bool result = false;
			
			Army army = new Army(string.Empty, vdlm.Civilization);
			army.AddSubUnit(new General0(vdlm.Civilization));
			
			for (int i = 0; i < neighbours.Length; i++)
			{
				result |= CanDropUnitToRegion(army, neighbours[i]);
			}
			
			result |= CanDropUnitToRegion(army, vdlmRegion);
			
			return result;
		}
		
		public bool CanDestroyBuildingAtCity(City city, BuildingType building)
		{
			if(!city.GetBuildingPresence(building))
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Order: score, presence flag, then payment at the price read from MapInfo again.
		/// </summary>
		public void BuyBuildingAtCity(City city, BuildingType building)
		{
			if (!CanBuyBuildingForCity(city,building))
				throw new SystemException("[BoardRulesManager] tried to bought a building without control");

			if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(1000);
					
			city.SetBuildingPresence(building,true);
			GetCurrentPlayer().Finances.SpendMoneyInCity(MapInfo.Instance.GetBuildingPrice(building));
		}
		
		public void DestroyBuildingAtCity(City city, BuildingType building)
		{
			if (!CanDestroyBuildingAtCity(city,building))
				throw new SystemException("[BoardRulesManager] tried to destroy a building (" + building + ") without control");
			
			city.SetBuildingPresence(building,false);
		}
		
		/// <summary>
		/// The cost is computed before UpgradeDefense changes DefenseLevel. The step passed is
		/// desired minus current, for example 3 when going from 2 to 5.
		/// </summary>
		public void BuyDefensesForCity(City city, int desiredDefenseLevel)
		{
			if (!CanBuyDefensesForCity (city, desiredDefenseLevel))
				throw new SystemException ("[BoardRulesManager] uncontrolled city defense transaction");
			
			Player currentPlayer = GetCurrentPlayer ();
			currentPlayer.Finances.SpendMoneyInCity (GetDefenseUpgradesCost (city, desiredDefenseLevel));

			if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(1000);

			city.UpgradeDefense (desiredDefenseLevel - city.DefenseLevel);
		}

		/// <summary>
		/// Sums the price of each level stepped into: from 2 to 5 it adds the prices of levels 3, 4
		/// and 5. A target at or below the current level costs 0.
		/// </summary>
		public int GetDefenseUpgradesCost(City city, int desiredDefenseLevel)
		{
            int cost = 0;

            for (int i = city.DefenseLevel; i < desiredDefenseLevel; i++)
            {
                cost += MapInfo.Instance.GetCityDefensePrice(i + 1);
            }

            return cost;
        }
		
		public VDLM GetVDLMForRegion(int regionID)
		{
			return _boardState.GetVDLMFromRegion(regionID);
		}

		/// <summary>
		/// Throws without the check. The charge uses the level returned after the upgrade, so a
		/// level 2 city pays MoneyForCityUpgrade(3), the same amount CanUpgradeCity compared
		/// against.
		/// </summary>
		public void UpgradeCity(int regionID)
		{
			if (!CanUpgradeCity(regionID)) throw new Exception("[BoardRulesManager] Invalid city upgrading in region "+regionID);

			if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(1000);

			City targetedCity = _boardState.UpgradeCityInRegion(regionID);
			
			GetCurrentPlayer().Finances.SpendMoneyInCity(MapInfo.Instance.MoneyForCityUpgrade(targetedCity.Level));
			Logger.Log ("Upgrading city in region "+regionID);
		}
		
		/// <summary>
		/// Unlike UpgradeCity, this also needs scenario authorization; a refusal returns quietly
		/// with nothing charged. The charge uses the new level, so building on an empty site pays
		/// MoneyForCityUpgrade(1).
		/// </summary>
		public void BuildCity(int regionID)
		{
			if (!CanBuildCity(regionID)) throw new Exception("[BoardRulesManager] Invalid city construction in region "+regionID);

			if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization (new CityConstructionEvent (regionID), !GetCurrentPlayer ().CPUDriven)) 
            {
                if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(2000);

                City targetedCity = _boardState.UpgradeCityInRegion(regionID);

				GetCurrentPlayer().Finances.SpendMoneyInCity(MapInfo.Instance.MoneyForCityUpgrade(targetedCity.Level));
				Logger.Log("Build city in region "+regionID);

				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent( new CityConstructionEvent(regionID));
				
				// With dynamic capitals on, a civilization whose capital is 0 (none) adopts the
				// city it has just built.
				if (_dynamicCapitals != null && _dynamicCapitals[GetCurrentPlayer().Civilization] == 0)
				{
					_dynamicCapitals[GetCurrentPlayer().Civilization] = regionID;
				}
			}
		}

		public Unit GetUnitForRegion (int regionID)
		{
			return _boardState.UnitForRegion (regionID);
		}
		
		public City GetCityForRegion (int regionID)
		{
			return _boardState.CityForRegion (regionID);
		}
		
		public Player GetCurrentPlayer ()
		{
			return _boardState.CurrentPlayer;
		}
		
		public int GetCurrentTurn()
		{
			return _boardState.CurrentTurn;
		}

        public int GetCurrentDay()
        {
            return _boardState.CurrentDay;
        }

		public int GetCurrentMoney()
		{
			return _boardState.CurrentMoney;
		}
		
		/// <summary>
		/// Collects the non-null items of the Personnage in each unit of the civilization. With
		/// onlyMountedItems only the first third of each inventory array is scanned, by integer
		/// division: slots 0 to 2 of a 9-slot inventory.
		/// </summary>
		public List<Item> GetAllOwnedItemsForCivilization(CivilizationType civilization, bool onlyMountedItems)
		{
			List<Item> items = new List<Item>();
			
			foreach(Unit civUnit in _boardState.Units)
			{
				if ( civUnit.Civilization == civilization ) 
				{
					Personnage civUnitPerso = civUnit.GetPersonnage();
					if (civUnitPerso != null) 
					{
						for (int itemIDX = 0; itemIDX < ( onlyMountedItems? civUnitPerso.ItemInventory.Length / 3 : civUnitPerso.ItemInventory.Length ); itemIDX++) 
						{
							if (civUnitPerso.ItemInventory[itemIDX] != null) 
							{
								items.Add(civUnitPerso.ItemInventory[itemIDX]);
							}
						}
					}
				}
			}
			
			return items;
		}
		
		/// <summary>
		/// Only the current player's units are searched, by reference. Returns null when none holds
		/// the item and throws when it is found more than once, including twice in one inventory,
		/// since each matching slot adds an entry.
		/// </summary>
		public Personnage GetOwnerForItem(Item item)
		{
			List<Personnage> personnages = new List<Personnage>();
			
			foreach (Unit civUnit in _boardState.Units)
			{
				if (civUnit.Civilization == GetCurrentPlayer().Civilization) 
				{
					Personnage civUnitPerso = civUnit.GetPersonnage();
					if (civUnitPerso != null) 
					{
						for (int itemIDX = 0; itemIDX < civUnitPerso.ItemInventory.Length; itemIDX++) 
						{
							if (civUnitPerso.ItemInventory[itemIDX] == item) 
							{
								personnages.Add(civUnitPerso);
							}
						}
					}
				}
			}
			
			if (personnages.Count > 1) throw new Exception("[BoardRulesManager] item "+item.ItemID+" has multiple owners!");
			
			if (personnages.Count == 1) return personnages[0];
			
			return null;
		}
		
		/// <summary>
		/// Same search matched by ItemID, so two distinct items sharing an ID also count as
		/// multiple owners.
		/// </summary>
		public Personnage GetOwnerForItemID(int itemID)
		{
			List<Personnage> personnages = new List<Personnage>();
			
			foreach (Unit civUnit in _boardState.Units)
			{
				if (civUnit.Civilization == GetCurrentPlayer().Civilization) 
				{
					Personnage civUnitPerso = civUnit.GetPersonnage();
					if (civUnitPerso != null) 
					{
						for (int itemIDX = 0; itemIDX < civUnitPerso.ItemInventory.Length; itemIDX++) 
						{
							if (civUnitPerso.ItemInventory[itemIDX] != null && civUnitPerso.ItemInventory[itemIDX].ItemID == itemID) 
							{
								personnages.Add(civUnitPerso);
							}
						}
					}
				}
			}
			
			if (personnages.Count > 1) throw new Exception("[BoardRulesManager] ID item "+ itemID +" has multiple owners!");
			
			if (personnages.Count == 1) return personnages[0];
			
			return null;
		}
		
		public void NextTurn()
		{
			// Read before the BoardState advances, so this is the civilization ending its turn.
			// The restrictor sees it paired with the current turn number plus one.
			CivilizationType _nextCivilization = _boardState.CurrentCivilization;
			if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new TurnEndingEvent (_boardState.CurrentTurn+1, _nextCivilization), !GetCurrentPlayer().CPUDriven)) 
			{
				// If authorized: the board advances, the CPU controller starts, absent heroes of
				// the new current player respawn, DoTurn runs, and the scenario receives the event
				// with the turn number read after advancing.
				_boardState.NextTurn();	
				
				TopCPUController.Instance.StartTurn();	
				
				//We look for heroes chilling around which should be respawned
				bool isUnitSpawnedOnMap = false;
				foreach (Hero _currentHero in BoardState.HeroesRefList)
				{
					if (_currentHero != null)
					{
						if (_currentHero.Civilization == this.GetCurrentPlayer().Civilization)
						{
							foreach (Unit _currentUnit in _boardState.Units)
							{
								isUnitSpawnedOnMap |= (_currentHero == _currentUnit.GetHero());
							}
							
							// A hero found in no unit and whose civilization is not on the
							// anti-respawn list is wrapped in a new Army named after it and
							// dropped into its civilization's capital when that drop is allowed.
							if (!isUnitSpawnedOnMap && !_antiRespawnList.Contains(_currentHero.Civilization))
							{
								Army _wrapperArmy = new Army(_currentHero.Name, _currentHero.Civilization);
                                _wrapperArmy.AddSubUnit(_currentHero);
								
								if (this.CanDropUnitToRegion(_wrapperArmy, GetCapitalForCivilization(_currentHero.Civilization)))
								{
									this.DropUnit(_wrapperArmy, GetCapitalForCivilization(_currentHero.Civilization));
								}
								
								// Movement and hit points are restored even when the capital drop
								// was refused.
								_currentHero.MovementPoints = _currentHero.MaxMovementPoints;
								_currentHero.HitPoints = _currentHero.RealMaxHitPoints;
							}
						}
					}
				}
				
				DoTurn ();
				
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent( new TurnEndingEvent(_boardState.CurrentTurn, _nextCivilization));
			}
		}
		
		/// <summary>
		/// Runs the current player's turn start. Steps in order: gate on TurnStarted, reset
		/// multipliers, strategic events (humans only), item turns, movement bonuses, income,
		/// upkeep with desertion, healing. The order matters: income is paid before upkeep is
		/// checked against money, and healing comes after any desertions.
		/// </summary>
		public void DoTurn ()
		{
			_firstTurnDone = true;
            // _firstTurnDone is already set, so it stays true even when a listener stops the turn
            // here. TurnEnded fires right after TurnStarted returns true.
            if (TurnStarted() == false)
			{
				return;
			}
			
			TurnEnded ();


			Logger.Log ("DoTurn , turn: " + _boardState.CurrentTurn + " for " + _boardState.CurrentCivilization);
			
			_recruitPriceMultiplier = 1.0f;
			
			if (GetCurrentPlayer().CPUDriven)
			{
				// Example: a CPU on Easy gets 0.9, on Hard 1.1, on any other difficulty 1.0.
				_regionIncomeMultiplier = _difficulty == Difficulty.Easy ? _EASY_MODE_AI_INCOME_MULTIPLIER : _difficulty == Difficulty.Hard ? _HARD_MODE_AI_INCOME_MULTIPLIER : 1f;
			}
			else
			{
				_regionIncomeMultiplier = 1.0f;
			}

			if (!GetCurrentPlayer().CPUDriven)
			{
				// Variations and strategic events are only looked for on a human player's turn.
				ScenariiManager.Instance.Scenario.LookForVariations( this, new TurnEndingEvent(this.BoardState.CurrentTurn, this.GetCurrentPlayer().Civilization));
				
				// A pending event is applied and announced again. Otherwise, with random events
				// enabled, from turn 2 on, and when the Next(10) draw is below 3, events are drawn
				// until one applies; the drawn event is stored without raising
				// StrategicEventTriggered.
				if (_currentEvent != null)
				{
					_currentEvent.ApplyIfPossible(this);
					StrategicEventTriggered(_currentEvent);
				} 
				else if (_randomEventsEnabled && RandomGenerator.Instance.Next(10) < 3 && _boardState.CurrentTurn > 1)
				{
					Logger.Log("Getting random strategic event");
					StrategicEvent _evt;
					do 
					{
						_evt = StrategicEventInfo.Instance.GetRandomEvent();
					} while (!_evt.ApplyIfPossible(this));
					
					_currentEvent = _evt;
				}
			}
			
			//handle mounts
			List<Item> moutedItems = GetAllOwnedItemsForCivilization(GetCurrentPlayer().Civilization, true);
			foreach(Item currentItem in moutedItems)
			{
				// Each item in the first third of a Personnage's inventory gets its board-turn
				// hook.
				currentItem.DoNextBoardTurn(this);
			}
			
			//handle movement bonus effect of the VIP heroes
            foreach (Unit _currentUnit in _boardState.Units)
            {
                // Applies to units of every playing civilization, not only the current one.
                if (_boardState.IsPlayingCivilization(_currentUnit.Civilization) && _currentUnit.ContainsPersonnage())
                {
                    Personnage _perso = _currentUnit.GetPersonnage();
                    if (SubUnitInfo.Instance.MaxMovementPoints(_currentUnit.Civilization, _perso.GetType()) > 1)
                    {
                        foreach (SubUnit _currentSU in _currentUnit.SubUnits)
                        {
                            if (_currentSU != _perso)
                            {
                                // The bonus is raised to at least the Personnage's maximum minus
                                // the sub-unit's own: a Personnage with 3 and a sub-unit with 1
                                // gives a bonus of 2, and a larger existing bonus is kept.
                                _currentSU.MovementPointsBonus = Math.Max(_currentSU.MovementPointsBonus, _perso.MaxMovementPoints - _currentSU.MaxMovementPoints);
                            }
                        }
                    }
                }
            }
			
            // The current civilization's lost-fight flags from the previous turn are cleared
            // before income is computed.
            this.BoardState.ResetPreviousTurnLostFightFlags(this.GetCurrentPlayer().Civilization);
			//earning money with owned territory
			for (int _currentRegion = 1; _currentRegion <= MapInfo.Instance.RegionCount; _currentRegion++)
			{
				Player regionOwner = _boardState.OwnerForRegion(_currentRegion);
				// Only regions owned by the current player pay out.
				if (regionOwner == _boardState.CurrentPlayer)
				{ 
					// The base income is scaled and rounded to an integer: 40 at a multiplier of
					// 0.9 gives 36.
					int _regionIncome = Convert.ToInt32(Convert.ToSingle(MapInfo.Instance.GetRegionIncome(_currentRegion))*_regionIncomeMultiplier);
					
					// Zero or negative income skips both the payment and the MoneyAdded report.
					if (_regionIncome > 0) {
						if (MapInfo.Instance.IsCitySite(_currentRegion))
						{
							// City sites multiply again by their level's factor and round with
							// Math.Round: at a factor of 1.5, 36 pays 54.
							_boardState.CurrentPlayer.Finances.EarnMoneyFromCity((int)Math.Round(MapInfo.Instance.IncomeMultiplierForCityLevel(_boardState.CityForRegion(_currentRegion).Level) * _regionIncome));
						}
						else
						{
							_boardState.CurrentPlayer.Finances.EarnMoneyFromTerritory(_regionIncome);
						}

						// Listeners receive the pre-city amount and the factor separately, 36 and
						// 1.5 in the example above.
						MoneyAdded(_currentRegion, _regionIncome, MapInfo.Instance.IsCitySite(_currentRegion) ? MapInfo.Instance.IncomeMultiplierForCityLevel(_boardState.CityForRegion(_currentRegion).Level) : 1f);
					}
				}
			}
			
			//calculating upkeeps
			int _totalUpkeep = 0;
			List<Unit> _concernedUnits = new List<Unit>();
			
			// Sub-units of the current player are bucketed by their Desertion value, each kept
			// with its unit, so desertion can pick from the highest bucket.
			Dictionary<int, List<KeyValuePair<SubUnit, Unit>>> _desertionLevelToSubunits = new Dictionary<int, List<KeyValuePair<SubUnit, Unit>>>();
			
			foreach (Unit _currentUnit in _boardState.Units)
			{
				if (_currentUnit.Civilization == _boardState.CurrentPlayer.Civilization)
				{
					foreach (SubUnit _currentSubUnit in _currentUnit.SubUnits)
					{
						_totalUpkeep += _currentSubUnit.UpKeep;
						if (!_desertionLevelToSubunits.ContainsKey(_currentSubUnit.Desertion))
						{
							_desertionLevelToSubunits[_currentSubUnit.Desertion] = new List<KeyValuePair<SubUnit, Unit>>();
						}

                        _desertionLevelToSubunits[_currentSubUnit.Desertion].Add 
                        (
                            new KeyValuePair<SubUnit, Unit>(_currentSubUnit, _currentUnit)
                        );
					}
					_concernedUnits.Add(_currentUnit);
				}
			}
			
			// Money does not change inside this loop. Example: money 100, upkeep 130, buckets {2:
			// a at 20, 1: b and c at 15}: a deserts (110 left), then b or c at random (95), and
			// the loop stops.
			while (_concernedUnits.Count > 0 && _totalUpkeep > _boardState.CurrentMoney)
			{
				int _maxDesertionLvl = int.MinValue;
				foreach (int _currentDesertionLvl in _desertionLevelToSubunits.Keys)
				{
					_maxDesertionLvl = _currentDesertionLvl > _maxDesertionLvl ? _currentDesertionLvl : _maxDesertionLvl;
				}
				
				// Levels below zero never desert. Emptied lists are removed from the table, so the
				// highest level present always has subunits left; with no level left the maximum
				// stays int.MinValue, which ends the loop.
				if (_maxDesertionLvl < 0)
				{
					//none possible subunit is to be deleted: we want to prevent endless loop and conserve money.
					break;
				}
				
				// A random pair from the highest bucket is chosen.
				KeyValuePair<SubUnit, Unit> _subUnitUnitToDelete = _desertionLevelToSubunits[_maxDesertionLvl][RandomGenerator.Instance.Next(_desertionLevelToSubunits[_maxDesertionLvl].Count)];
				Unit _concernedUnit = _subUnitUnitToDelete.Value;
				SubUnit _concernedsubUnit = _subUnitUnitToDelete.Key;
				
				_desertionLevelToSubunits[_maxDesertionLvl].Remove(_subUnitUnitToDelete);
				if (_desertionLevelToSubunits[_maxDesertionLvl].Count == 0)
				{
					_desertionLevelToSubunits.Remove(_maxDesertionLvl);
				}
				_concernedUnit.RemoveSubUnit(_concernedsubUnit);
				_totalUpkeep -= _subUnitUnitToDelete.Key.UpKeep;
				
				// A unit emptied by desertion leaves both the board and the list of units to be
				// charged.
				if (_concernedUnit.IsDeadUnit)
				{
					_concernedUnits.Remove(_concernedUnit);
					_boardState.RemoveUnit(_concernedUnit);
				}
			}
			
			// Each remaining unit is reported as a negative MoneyAdded at its region and then
			// charged its remaining upkeep; deserted sub-units cost nothing this turn.
			foreach (Unit _concernedUnit in _concernedUnits)
			{
				int _unitUpKeep = 0;
				foreach (SubUnit _currentSubUnit in _concernedUnit.SubUnits)
				{
					_unitUpKeep += _currentSubUnit.UpKeep;
				}
				
				MoneyAdded(GetRegionForUnit(_concernedUnit),-_unitUpKeep, 1f);
				_boardState.CurrentPlayer.Finances.SpendMoneyForUpkeep(_unitUpKeep);
			}
						
			//healing
			foreach (Unit _currentUnit in _boardState.Units)
			{
				if (_currentUnit.Civilization == _boardState.CurrentCivilization)
				{
					int _unitRegion = _boardState.RegionForUnit(_currentUnit);
					// Units of the current civilization on a city site whose city level is above 0
					// are fully healed; a level 0 site does not heal.
					if (MapInfo.Instance.IsCitySite(_unitRegion) && _boardState.CityForRegion(_unitRegion).Level > 0)
					{
						foreach (SubUnit _currentSubUnit in _currentUnit.SubUnits)
						{
							_currentSubUnit.HitPoints = _currentSubUnit.RealMaxHitPoints;
						}
					}
				}
			}
		}
		
		public int GetRegionForUnit (Unit unit)
		{
			return _boardState.RegionForUnit (unit);
		}
		
		public int GetRegionForCity (City city)
		{
			return _boardState.RegionForCity (city);
		}

		/// <summary>
		/// Returns null for a civilization that is not playing, or when no unit holds the hero.
		/// HeroesRefList is indexed by the civilization's integer value.
		/// </summary>
		public Unit GetHeroUnitForPlayer (Player testedPlayer)
		{
			if (_boardState.IsPlayingCivilization (testedPlayer.Civilization) == false)
			{
				return null;
			}
			
			PRIREREN.SubUnits.Hero heroSubunit = _boardState.HeroesRefList [(int)testedPlayer.Civilization];
			
			foreach (Unit testedUnit in _boardState.Units)
			{
				if (testedUnit.SubUnits.Contains (heroSubunit))
				{
					return testedUnit;
				}
			}
			
			return null;
		}
		
		public PRIREREN.SubUnits.Hero GetHeroForPlayer (Player testedPlayer)
		{
			return _boardState.HeroesRefList [(int)testedPlayer.Civilization];
		}
		
		/// <summary>
		/// Only each unit's GetPersonnage result is tested, and it is kept when it is a General.
		/// </summary>
		public List<General> GetGeneralListForPlayer (Player testedPlayer)
		{
			List<General> result = new List<General>();
			
			foreach (Unit testedUnit in _boardState.Units)
			{
				if (testedUnit.Civilization == testedPlayer.Civilization && testedUnit.ContainsPersonnage()) 
				{
					Personnage testedPersonnage = testedUnit.GetPersonnage();
					if (testedPersonnage is General) 
					{
						result.Add(testedPersonnage as General);
					}
				}
			}
			
			return result;
		}

		
		/// <summary>
		/// Linear scan; returns the first unit holding the sub-unit, or null.
		/// </summary>
		public Unit GetSubUnitUnit (SubUnit subUnit)
		{
			foreach (Unit testedUnit in _boardState.Units)
			{
				if (testedUnit.SubUnits.Contains (subUnit))
				{
					return testedUnit;
				}
			}
			
			return null;
		}

		public int GetCurrentTurnNumber ()
		{
			return _boardState.CurrentTurn;
		}
		
		public int GetOwnedRegionsNumberForPlayer (Player player)
		{
			return _boardState.RegionCountForPlayer (player);
		}
		
		/// <summary>
		/// Scans region IDs 1 to 80 in order, so the list comes out ascending.
		/// </summary>
		public List<int> GetCurrentOwnedRegions ()
		{
			List<int> result = new List<int> ();
			
			for (int currentRegion = 1; currentRegion <= 80; currentRegion++)
			{
				if (this.BoardState.OwnerForRegion (currentRegion) == this.GetCurrentPlayer ())
				{
					result.Add (currentRegion);
				}
			}
			
			return result;
		}
		

		public Army UnitSplitter (Unit unitToSplit, List<SubUnit> SUToSeparate)
		{
			return _boardState.UnitSplitter (unitToSplit, SUToSeparate);
		}
		
		/// <summary>
		/// Returns the maximum of BoardState.canMoveSubUnitsSetToRegion over the region and its
		/// neighbours; 0 when every one reports 0.
		/// </summary>
		public int GetMaxRecruitableSUNumberPerRegion (int regionID)
		{
			int maxSolutionInsertableSUs = 0;
			int[] neighbours = MapInfo.Instance.GetNeighbours (regionID);
			
			for (int index = 0; index < neighbours.Length; index++) 
			{
				maxSolutionInsertableSUs = maxSolutionInsertableSUs > _boardState.canMoveSubUnitsSetToRegion (neighbours [index])? maxSolutionInsertableSUs : _boardState.canMoveSubUnitsSetToRegion (neighbours [index]);
			}
			
			maxSolutionInsertableSUs = maxSolutionInsertableSUs > _boardState.canMoveSubUnitsSetToRegion (regionID)? maxSolutionInsertableSUs: _boardState.canMoveSubUnitsSetToRegion (regionID);
			
			return maxSolutionInsertableSUs; 
		}
		
		/// <summary>
		/// True as soon as one adjacent sea region is empty or holds a unit whose civilization
		/// differs from the owner of the city's region.
		/// </summary>
		public bool CanRecruitShipIntoCity (City testedCity)
		{
			foreach (int neighbourRegion in MapInfo.Instance.GetNeighbours(_boardState.RegionForCity(testedCity)))
			{
				if ( MapInfo.Instance.IsSea(neighbourRegion) ) {
					if ( _boardState.UnitForRegion(neighbourRegion) == null || _boardState.UnitForRegion(neighbourRegion).Civilization != _boardState.OwnerForRegion(GetRegionForCity(testedCity)).Civilization) {
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Requires an empty city site (level 0), money for level 1, and a current-player unit
		/// there that holds a Personnage and has at least one sub-unit with movement left.
		/// </summary>
		public bool CanBuildCity (int regionID)
		{
			if (!MapInfo.Instance.IsCitySite(regionID))
			{
				return false;
			}
			
			City regionCity = _boardState.CityForRegion (regionID);
			
			if (regionCity.Level > 0)
			{
				return false;
			}
			
			if (_boardState.CurrentMoney < MapInfo.Instance.MoneyForCityUpgrade(regionCity.Level+1))
			{
				return false;
			}
			
			Unit regionUnit = _boardState.UnitForRegion (regionID);
			
			if (regionUnit == null || regionUnit.Civilization != _boardState.CurrentPlayer.Civilization)
			{
				return false;
			}
			
			if (regionUnit.SubUnits.Find (x => (x is Personnage)) == null)
			{
				return false;
			}

            foreach (SubUnit _su in regionUnit.SubUnits)
            {
                if (_su.MovementPoints > 0)
                {
                    return true;
                }
            }

            return false;
		}
		
		public bool CanUpgradeCity (int regionID)
		{
			if (!MapInfo.Instance.IsCitySite(regionID))
			{
				return false;
			}
			City regionCity = _boardState.CityForRegion (regionID);
			
			// Level 4 is the ceiling; the city's region must also be owned by the current
			// civilization.
			if (regionCity.Level == 4)
			{
				return false;
			}
			
			if (GetCurrentMoney () < MapInfo.Instance.MoneyForCityUpgrade(regionCity.Level +1))
			{
				return false;
			}
			
			if (this.BoardState.OwnerForRegion (GetRegionForCity (regionCity)) == null || BoardState.CurrentCivilization != this.BoardState.OwnerForRegion (GetRegionForCity (regionCity)).Civilization)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Does nothing when the attacker came from region 0. Otherwise an attacker that is not the
		/// unit in its source region is dropped back there; if it is, UnitMoved reports a move from
		/// the defender's region back to the source.
		/// </summary>
		public void EscapeFight (Unit attacker, Unit defender, int attackerRegion)
		{
			if (attackerRegion != 0) {
				if (attacker != GetUnitForRegion (attackerRegion))
				{
					DropUnit (attacker, attackerRegion);
				}
				else
				{
					UnitMoved (attacker, GetRegionForUnit (defender), attackerRegion);
				}
			}
		}
		
		/// <summary>
		/// Returns 5 minus the size of a friendly stack: a friendly stack of 3 leaves 2. An empty
		/// region or an enemy stack gives 5.
		/// </summary>
		public int GetRegionEmptySlotsForCivilization (int regionID, CivilizationType civilization)
		{
			if (BoardState.UnitForRegion (regionID) != null && BoardState.UnitForRegion (regionID).Civilization == civilization)
			{
				return 5 - BoardState.UnitForRegion (regionID).SubUnits.Count;
			}
			return 5;
		}

		/// <summary>
		/// Pays by keys earned: 9 or more gives the full location money plus its item when a
		/// Personnage has room; 6 to 8 half; 3 to 5 a quarter, with integer division (300 gives
		/// 75). Each of these tiers marks the location visited; fewer keys pay nothing and leave it
		/// unvisited.
		/// </summary>
		public void AddSearchRewardToPlayer (SearchRuleManager.SearchPuzzleResult result)
		{
			int regionID = result.RegionID;
			int earnedKeys = result.EarnedKeys;
			
			if (MapInfo.Instance.IsSearchRegion (result.RegionID) == false)
			{
				throw new Exception ("[BoardRulesManager] failure on rewarding, " + regionID + " is not a search region");
			}
			
			Unit concernedUnit = BoardState.UnitForRegion (result.RegionID);
			int outcomeMoney = 0;
			bool outcomeHasitem = false;
			
			if (concernedUnit == null)
			{
				throw new Exception ("[BoardRulesManager] failure on rewarding, there is no unit on " + regionID);
			}
			
			Logger.Log ("[BoardRulesManager] search reward attribution at " + regionID + " with " + earnedKeys + " keys");
			
			//final solution, outcome = local money and local item (and in any cases visited flag == true)
			if (earnedKeys >= 9)
			{
				outcomeMoney = MapInfo.Instance.GetMoneyForSpecialLocation (regionID);
                if (concernedUnit.GetPersonnage() != null && !concernedUnit.GetPersonnage().IsInventoryFull())
                {
                    if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(2000);

					concernedUnit.GetPersonnage().InsertItemInInventory (ItemsInfo.Instance.GetItemFromID (MapInfo.Instance.GetItemIDForSpecialLocation (regionID)));
					ScenariiManager.Instance.Scenario.ReceiveScenarioEvent (new SpecialLocationItemRecuperationEvent (MapInfo.Instance.GetItemIDForSpecialLocation (regionID), concernedUnit.GetPersonnage (), concernedUnit.Civilization));
					outcomeHasitem = true;
				}
				BoardState.VisitSearchLocation (regionID);
			}
			
			//half solution, outcome = half local money (and in any cases visited flag == true)
			else if (earnedKeys >= 6 && earnedKeys < 9)
			{
				outcomeMoney = MapInfo.Instance.GetMoneyForSpecialLocation (regionID) / 2;
				BoardState.VisitSearchLocation (regionID);
			}
			
			//third keys solution, outcome = 25% local money and visited flag turns to true
			else if (earnedKeys >= 3 && earnedKeys < 6)
			{
				outcomeMoney = MapInfo.Instance.GetMoneyForSpecialLocation (regionID) / 4;
				BoardState.VisitSearchLocation (regionID);
			}
			else if (earnedKeys >= 0 && earnedKeys < 3)
			{
			}
			
			// When money was earned but the item was not taken (a lower tier, or a full tier with
			// no Personnage or a full inventory), the scenario is told the location's item is
			// destroyed.
			if (outcomeMoney > 0 && !outcomeHasitem)
			{
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent (new ItemDestructionEvent (MapInfo.Instance.GetItemIDForSpecialLocation (regionID)));
			}

            // Payment and SearchRegionSearched happen even when the outcome is 0.
            GetCurrentPlayer().Finances.EarnMoneyFromEvent (outcomeMoney);
			SearchRegionSearched (concernedUnit, outcomeHasitem, outcomeMoney);
		}
		
		public void ApplyFightingResultFromFight (Unit attacker, Unit defender, FightingRuleManager.FightingPuzzleResult result, int attackerRegion)
		{
			int defenderRegion = _boardState.RegionForUnit (defender);
			string resultComment = "[BoardRulesManager] apply resultat from fight, on region " + defenderRegion + ", attacker come from " + attackerRegion + ", attacker is " + attacker.GetType().Name + ", defender is " + defender.GetType().Name;

            //initial description of the unit life state
            bool attackerWin = true;

            // XOR: exactly one side was wiped. Both wiped throws; both alive counts as a retreat
            // and a loss for the attacker.
            if ( defender.IsDeadUnit ^ attacker.IsDeadUnit ) //regular ending fight
            {
				resultComment += ", this is a regular end fight";
				if (defender.IsDeadUnit)
				{
					_boardState.RemoveUnit (defender);
					
					// An attacker that arrived by drop or recruit may not be on the board yet, so
					// it is added rather than moved into the conquered region.
					if (_boardState.IsReferencedUnit(attacker))
					{
						_boardState.MoveUnitToRegion (attacker, defenderRegion);
					}
					else
					{
						_boardState.AddUnit (attacker, defenderRegion);
					}

                    BoardState.MarkCivilizationAsLooser(defender.Civilization);
				}
				else if (attacker.IsDeadUnit)
				{
					if (this._boardState.IsReferencedUnit(attacker))
					{
						_boardState.RemoveUnit (attacker);
					}

                    attackerWin = false;
                    BoardState.MarkCivilizationAsLooser(attacker.Civilization);
                }
				// The event carries the winner, the loser and the loser's casualties.
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent (new FightSolvedEvent (attacker.IsDeadUnit? defender : attacker, attacker.IsDeadUnit? attacker : defender, attacker.IsDeadUnit? result.AttackerCasualties :result.DefenderCasualties));
			}
			else if (defender.IsDeadUnit && attacker.IsDeadUnit)
			{
				throw new Exception("[BoardRulesManager] fighting units are both wiped, does this case should ever happens?");
			}
			else if (!defender.IsDeadUnit && !attacker.IsDeadUnit)
			{
				resultComment += ", this is a retreat";
				// A retreating attacker that is not the unit in its source region is dropped back
				// there.
				if (attacker != BoardState.UnitForRegion (attackerRegion))
				{
					DropUnit (attacker, attackerRegion);
				}

                attackerWin = false;
                BoardState.MarkCivilizationAsLooser(attacker.Civilization);
            }
			else
			{
				throw new Exception("[BoardRulesManager] unreachable case for end fight");
			}

            Logger.Log(resultComment);
			// The location's item is loaded before LookForVariations so a variation can change it.
			// A winner earns the location money and the item if its Personnage has room; otherwise
			// an ItemDestructionEvent is sent. A lost monster fight pays nothing.
			if (defender is MonsterUnit) 
			{
				bool getItem = false;
				_tmpItemStorageForVariation = ItemsInfo.Instance.GetItemFromID (MapInfo.Instance.GetItemIDForSpecialLocation (defenderRegion));
				ScenariiManager.Instance.Scenario.LookForVariations (this, new SpecialLocationItemRecuperationEvent (MapInfo.Instance.GetItemIDForSpecialLocation (defenderRegion), null, GetCurrentPlayer().Civilization));
				if (attackerWin)
				{
					GetCurrentPlayer().Finances.EarnMoneyFromEvent( MapInfo.Instance.GetMoneyForSpecialLocation (defenderRegion));
					
					//monster defeat
					Personnage attackerPersonnage = attacker.GetPersonnage();
					if (attackerPersonnage != null && !attackerPersonnage.IsInventoryFull())
					{
                        if (!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(2000);
					                        
		                attackerPersonnage.InsertItemInInventory(_tmpItemStorageForVariation);
						ScenariiManager.Instance.Scenario.ReceiveScenarioEvent( new SpecialLocationItemRecuperationEvent (MapInfo.Instance.GetItemIDForSpecialLocation (defenderRegion), attackerPersonnage, attackerPersonnage.Civilization));
						getItem = true;
					} else 
					{
						ScenariiManager.Instance.Scenario.ReceiveScenarioEvent( new ItemDestructionEvent(_tmpItemStorageForVariation.ItemID));
					}
				} 
				MonsterResultApplied (attacker, defender, attackerWin, _tmpItemStorageForVariation, getItem);
				_tmpItemStorageForVariation = null;

				// After a monster fight only the attacker can be eliminated: with capital 0 or on
				// the anti-respawn list, and no hero unit left, its civilization is destroyed.
				if (GetPlayerForCivilization (attacker.Civilization) != null) {
                    if (GetCapitalForCivilization(attacker.Civilization) == 0 || _antiRespawnList.Contains(attacker.Civilization))
                    {
						if (GetHeroUnitForPlayer (GetPlayerForCivilization (attacker.Civilization)) == null)
						{
							DestroyCivilization (GetPlayerForCivilization (attacker.Civilization));
						}
					}
				}
			}
			else 
			{
				// After a regular fight both sides go through the same elimination test before
				// FightResultApplied is raised.
				if (GetPlayerForCivilization (attacker.Civilization) != null) {
                    if (GetCapitalForCivilization(attacker.Civilization) == 0 || _antiRespawnList.Contains(attacker.Civilization))
                    {
						if (GetHeroUnitForPlayer (GetPlayerForCivilization (attacker.Civilization)) == null)
						{
							DestroyCivilization (GetPlayerForCivilization (attacker.Civilization));
						}
					}
				}

				if (GetPlayerForCivilization (defender.Civilization) != null) {
                    if (GetCapitalForCivilization(defender.Civilization) == 0 || _antiRespawnList.Contains(defender.Civilization))
                    {
						if (GetHeroUnitForPlayer (GetPlayerForCivilization (defender.Civilization)) == null)
						{
							DestroyCivilization (GetPlayerForCivilization (defender.Civilization));
						}
					}
				}

				FightResultApplied (attacker, defender, result);
			}
		}
		
		/// <summary>
		/// Expects a pending event. A puzzle event is applied with the gauge count and announced;
		/// the event is cleared in either case.
		/// </summary>
		public void ApplyCurrentEvent (int nbGauges)
		{
			if (_currentEvent.HasPuzzleGame) 
			{
				_currentEvent.ApplyWithResults (this, nbGauges);
				CurrentEventApplied (_currentEvent);
			} 
			_currentEvent = null;
		}
		
		public void OnRegionOwnerUpdated (int regionID, Player previousOwner, Player newOwner)
		{
			Logger.Log ("OnRegionOwnerUpdated " + regionID + " " + ((previousOwner == null) ? "<none>" : previousOwner.Civilization.ToString ()) + "->" + ((newOwner == null) ? "<none>" : newOwner.Civilization.ToString()));
			// Taking a region as the human current player scores 1500.
			if (newOwner == _boardState.CurrentPlayer && !newOwner.CPUDriven) if (ScoreAdded != null) AddScore(1500);

			if (ScenariiManager.Instance.Scenario != null && newOwner != null)
			{
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent (new TerritoryTakingEvent (newOwner.Civilization,regionID, GetUnitForRegion(regionID), previousOwner));
			}
			
			// On a city site whose recorded owner now differs from previousOwner, the city is
			// downgraded. If it was that player's capital and the player is still playing, the
			// civilization is destroyed with fixed capitals, or gets a new capital with dynamic
			// ones.
			if (MapInfo.Instance.IsCitySite(regionID) && _boardState.OwnerForRegion(regionID) != previousOwner)
			{
				GetCityForRegion(regionID).Downgrade();
				if (IsCapital(regionID) && previousOwner != null && regionID == GetCapitalForCivilization(previousOwner.Civilization) && _boardState.IsPlayingCivilization(previousOwner.Civilization))
				{
					if (_dynamicCapitals == null)
					{
						DestroyCivilization(previousOwner);
					}
					else
					{
						swapCapitalForPlayer(previousOwner);
					}
				}
				
				//Dynamic capitals activé et encore pas de capitale en place
				if (GetCityForRegion(regionID).Level > 0 && _dynamicCapitals != null && _dynamicCapitals[newOwner.Civilization] == 0)
				{
					_dynamicCapitals[newOwner.Civilization] = regionID;
				}
			}
		}
		
		/// <summary>
		/// The lost region no longer belongs to the player, so it is not a candidate. With no
		/// remaining city above level 0, the civilization is destroyed unless its hero unit
		/// survives, in which case the capital becomes 0 until BuildCity or a capture fills it.
		/// </summary>
		private void swapCapitalForPlayer(Player player)
		{
			List<City> possibilities = new List<City>();
			
			for (int currentRegion = 1; currentRegion <= MapInfo.Instance.RegionCount; currentRegion++)
			{
				if (_boardState.OwnerForRegion(currentRegion) == player && MapInfo.Instance.IsCitySite(currentRegion) && GetCityForRegion(currentRegion).Level > 0)
				{
					possibilities.Add(GetCityForRegion(currentRegion));
				}
			}
			
			if (possibilities.Count > 0)
			{
				_dynamicCapitals[player.Civilization] = GetRegionForCity(possibilities[RandomGenerator.Instance.Next(possibilities.Count)]);
			}
			else if (GetHeroUnitForPlayer(player) == null)
			{
				DestroyCivilization(player);
			}
			else 
			{
				_dynamicCapitals[player.Civilization] = 0;
			}
		}
		
		/// <summary>
		/// Ejects the player first. Within each region its units are removed before ownership is
		/// handled, so an owned city site it occupied is emptied and then gets a barbarian army
		/// after its city is destroyed. Ownership is cleared, and the events fire after the
		/// cleanup.
		/// </summary>
		public void DestroyCivilization (Player loser)
		{
			_boardState.EjectPlayer (loser);
			
			for (int currentRegion = 1; currentRegion <= 80; currentRegion++)
			{
				if (GetUnitForRegion (currentRegion) != null && GetUnitForRegion (currentRegion).Civilization == loser.Civilization)
				{
					_boardState.RemoveUnit (GetUnitForRegion(currentRegion));
				}
				
				if (_boardState.OwnerForRegion (currentRegion) != null && _boardState.OwnerForRegion (currentRegion) == loser)
				{
					if (MapInfo.Instance.IsCitySite (currentRegion))
					{
						GetCityForRegion (currentRegion).Destroy ();
						
						if (GetUnitForRegion (currentRegion) == null)
						{
							_boardState.CreateBarbarianArmyAtRegion (currentRegion);
						}
					}
					_boardState.RemoveOwner (currentRegion);
				}
			}
			
			CivilizationDestroyed(loser.Civilization);
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent (new CivilizationWipedEvent(loser.Civilization));
		}
		
		/// <summary>
		/// Both the map flag and the board's SpecialLocationsEnabled switch must hold.
		/// </summary>
		public bool IsMonsterRegion (int regionID)
		{
			return MapInfo.Instance.IsMonsterRegion (regionID) && _boardState.SpecialLocationsEnabled;
		}
		
		public bool IsSearchRegion (int regionID)
		{
			return MapInfo.Instance.IsSearchRegion (regionID) && _boardState.SpecialLocationsEnabled;
		}
		
		public void DisableFirstTurn ()
		{
			this._firstTurnDone = true;
		}
		
		/// <summary>
		/// A value of 0 means no capital. With the dynamic table, a civilization SetDynamicCapitals
		/// did not seed throws KeyNotFoundException.
		/// </summary>
		public int GetCapitalForCivilization(CivilizationType civilization)
		{
			if (_dynamicCapitals == null)
			{
				return MapInfo.Instance.GetCapitalInitialPosition(civilization);
			}
			else 
			{
				return _dynamicCapitals[civilization];
			}
		}
		
		/// <summary>
		/// With dynamic capitals, a region counts when any civilization's entry equals it.
		/// </summary>
		public bool IsCapital(int regionID)
		{
			if (_dynamicCapitals == null)
			{
				return MapInfo.Instance.IsCapitalInitialPosition(regionID);
			}
			else
			{
				foreach (KeyValuePair<CivilizationType, int> _currentCapital in _dynamicCapitals)
				{
					if (_currentCapital.Value == regionID)
					{
						return true;
					}
				}
				
				return false;
			}
		}
		
		public Player GetPlayerForCivilization(CivilizationType civilization)
		{
			return _boardState.PlayerForCivilization(civilization);
		}
		
		/// <summary>
		/// Throws when no unit holds the sub-unit. The region is read before removal, because
		/// removing an emptied unit would lose its position; listeners are told before the
		/// scenario.
		/// </summary>
		public void ExecuteSubUnit (SubUnit subUnit, float executionTime,bool playSound)
		{
			Unit unitToRemoveSubUnit = GetSubUnitUnit (subUnit);
			if (unitToRemoveSubUnit == null)
			{
				throw new Exception("[BoardRulesManager] couldn't find the subUnit to execute!");
			}
			int subUnitRegionID = GetRegionForUnit (unitToRemoveSubUnit);
			
			unitToRemoveSubUnit.RemoveSubUnit (subUnit);
			
			if (unitToRemoveSubUnit.IsDeadUnit)
			{
				this.BoardState.RemoveUnit (unitToRemoveSubUnit);
			}
			
			this.SubUnitExecuted(subUnit, subUnitRegionID, executionTime,playSound);
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new SubUnitExecutedEvent (subUnit));
		}
		
		/// <summary>
		/// Throws when dynamic capitals are off, when the civilization has no entry, or when the
		/// region is not a city site.
		/// </summary>
		public void SetCapitalForCivilization(CivilizationType civilization, int capitalRegion)
		{
			if (_dynamicCapitals == null)
			{
				throw new Exception("[BoardRulesManager] dynamics capitals are not activated");
			}
			if (! _dynamicCapitals.ContainsKey(civilization))
			{
				throw new Exception("[BoardRulesManager] can't change capital for civilization: "+civilization);
			}
			
			if (!MapInfo.Instance.IsCitySite(capitalRegion))
			{
				throw new Exception ("[BoardRulesManager] "+capitalRegion+ " is not a city site!");
			}
			
			_dynamicCapitals[civilization] = capitalRegion;
		}
		
		/// <summary>
		/// Keyed by the hero's civilization: NextTurn no longer respawns that civilization's hero,
		/// and the fight elimination test applies to it even with a capital. Duplicate entries
		/// change nothing, since the list is only read with Contains.
		/// </summary>
		public void MarkHeroAsUnrespawnable(Hero hero)
		{
			this._antiRespawnList.Add(hero.Civilization);
		}

		public void SendRegionCentringCommandToVisual(int regionID, float duration)
		{
			RegionCentredLocked(regionID, duration);
		}
		
		public void SendSpecialDropNoiseToVisual(int regionID)
		{
			UnitDropSoundRequired(regionID);
		}
		
		/// <summary>
		/// Sums sub-unit counts across every unit of the civilization.
		/// </summary>
		public int GetOwnedSubUnitsNumber(CivilizationType civilization)
		{
			int _result = 0;
            foreach (Unit _currentUnit in _boardState.Units)
            {
				if (_currentUnit.Civilization == civilization)
				{
					_result += _currentUnit.SubUnits.Count;
				}
			}
			return _result;
		}

        /// <summary>
        /// Returns the first sub-unit with a matching unique number, or null.
        /// </summary>
        public SubUnit GetSubUnitOnBoardFromID(ulong suID)
        {
            for (int i = 0; i < _boardState.Units.Length; i++)
            {
                foreach (SubUnit _su in _boardState.Units[i].SubUnits)
                {
                    if (_su.SubUnitCurrentUniqueNumber == suID)
                    {
                        return _su;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Throws instead of returning null when no player matches.
        /// </summary>
        public Player GetPlayerFromID(ulong playerID)
        {
            List<Player> players = _boardState.Players;
            foreach (Player p in players)
            {
                if (p.PlayerCurrentUniqueNumber == playerID)
                {
                    return p;
                }
            }

            throw new Exception("[BoardRulesManager] no player is corresponding to the number " + playerID);
        }
	}
}
