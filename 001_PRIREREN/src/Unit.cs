using System;
using System.Xml;
using System.Collections.Generic;

namespace PRIREREN
{
	/// <summary>
	/// Base for every unit on the map: an ordered list of sub-units plus a civilization, label and
	/// id, saved to and read back from XML through the subclasses' StaticXMLConvert.
	/// </summary>
	public abstract class Unit : ISerializationViaXML
	{
		public const int MAX_SUBUNITS = 5;

		public delegate void SubUnitRemovedHandler(Unit unit);

		protected PRIREREN.Enums.CivilizationType _civilization;
		private ulong _unitCurrentUniqueNumber;
		protected List<SubUnit> _subUnits = new List<SubUnit>();
		private string _label;
		private int _availableMovesForPuzzle;

		public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);
		public abstract void OnMove();
		public abstract void OnNextTurn();
		
		public abstract int MovementPoints
		{
			get;
		}

		public abstract int Cost {
			get;
		}

		public abstract Unit Clone();

		public Unit(string label, PRIREREN.Enums.CivilizationType civilization)
		{
			_label = label;
			_civilization = civilization;
			// A non-zero random id is drawn per new unit; a unit loaded from XML keeps the id it
			// was saved with instead.
			_unitCurrentUniqueNumber = RandomGenerator.Instance.GetNonZeroULongValue();
		}

		/// <summary>
		/// Reads the attributes written by generalUnitXmlCreation. A missing "civ", "lbl" or "id"
		/// attribute or a missing "subUnits" child ends in an exception, and an unknown sub-unit
		/// type throws from CreateSubUnitFromXmlForType.
		/// </summary>
		public Unit(XmlNode currentNode)
		{
			Logger.Log("[Unit] creation via xml, node: "+currentNode.LocalName);
			_civilization = (PRIREREN.Enums.CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civ").InnerText);
			_label = currentNode.Attributes.GetNamedItem("lbl").InnerText;
			_unitCurrentUniqueNumber = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("id").InnerText);
			XmlNode subUnitListNode = currentNode.SelectSingleNode("subUnits");
			// Sub-units are appended in file order, not through AddSubUnit, so the saved
			// battle-rank order is kept as written.
			for(XmlNode subUnitIter = subUnitListNode.FirstChild; subUnitIter != null; subUnitIter = subUnitIter.NextSibling)
			{
				if( subUnitIter.LocalName.CompareTo("subUnit") == 0)
				{
					_subUnits.Add(CreateSubUnitFromXmlForType(subUnitIter));
				}
			}		
		}

		public ulong UnitCurrentUniqueNumber
		{
			get{return _unitCurrentUniqueNumber;}
		}

		public List<SubUnit> SubUnits
		{
			get{return _subUnits;}
		}

		public string Label
		{
			get {
				return _label;
			}
			set {
				_label = value;
			}
		}

		public PRIREREN.Enums.CivilizationType Civilization {
			get {
				return _civilization;
			}
		}
		
		public int AvailableMovesForPuzzle {
			get {
				return _availableMovesForPuzzle;
			}
		}

		/// <summary>
		/// Shared writer for subclasses: it puts the civ, lbl and id attributes and a "subUnits"
		/// child onto the node the caller made. These are the names the XML constructor reads back.
		/// </summary>
		protected void generalUnitXmlCreation(XmlDocument baseDocument, XmlNode currentNode)
		{
			//specific attributes
			XmlAttribute civAttribute = baseDocument.CreateAttribute("civ");
			civAttribute.InnerText = ((int)_civilization).ToString();
			currentNode.Attributes.Append(civAttribute);
			XmlAttribute lblAttribute = baseDocument.CreateAttribute("lbl");
			lblAttribute.InnerText = _label;
			currentNode.Attributes.Append(lblAttribute);
			XmlAttribute idAttribute = baseDocument.CreateAttribute("id");
			idAttribute.InnerText = _unitCurrentUniqueNumber.ToString();
			currentNode.Attributes.Append(idAttribute);
			XmlNode subUnitListNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnits", string.Empty);
			foreach(SubUnit subUnitIt in _subUnits)
			{
				subUnitIt.StaticXMLConvert(baseDocument, subUnitListNode);
			}
			currentNode.AppendChild(subUnitListNode);
		}

		/// <summary>
		/// Estimates strength as (total hit points + total strength + healing) / 2. Example: two
		/// sub-units with 10 and 20 HP, strengths 4 and 6 and no healing give (30 + 10) / 2 = 20.
		/// </summary>
		public float UnitStrengthEvaluation(bool isDefenseStrengthEvaluation)
		{
			float strength = 0;
			float healths = 0;
			float healingStrength = 0;
			foreach (SubUnit subUnit in this.SubUnits) {
				// For attack, only sub-units with movement points are counted. For defense, every
				// sub-unit counts.
				if((subUnit.MovementPoints > 0 && !isDefenseStrengthEvaluation ) || isDefenseStrengthEvaluation ){ // only takes soldiers that are on the battlefield
				strength += Math.Abs(subUnit.GetStrengthEvaluation());
				healths += subUnit.HitPoints;
				healingStrength += subUnit.GetHealingEvaluation();
				}
			}
			// Healing is added only when some strength exists, so a unit made only of healers
			// scores on hit points alone.
			if(strength != 0)
			{
				strength += healingStrength; //can't do that without strength, else an army of only healers would get an above the ground strength
			}
			return (healths + strength)/2;
		}

		//for monster and armies, no hp
		public bool IsDeadUnit
		{
			get{
				if (this is Army ||this is MonsterUnit) {
					return ( (this.SubUnits.Count==0));
				} else if (this is Ship) {
					Ship ship = (this as Ship);
					return (ship.HitPoints <= 0);
				}

				throw new Exception("[Unit] unknow unit type for getting dead state");
			}
		}

		/// <summary>
		/// Multiplies the exp bonuses of the items in the first third of the personnage's
		/// inventory. Example: two items there with bonus 1.5 and 2 give 3. A unit without a
		/// personnage returns 1.
		/// </summary>
		public float ExpEarningBonus
		{
			get
			{
				PRIREREN.SubUnits.Personnage pers = GetPersonnage();
				if(pers != null)
				{
					float bonus = 1;
					//for this, we do not count the last inventory slot that is magic
					for(int itemPosition = 0; itemPosition < pers.ItemInventory.Length / 3; ++itemPosition)
					{
						if(pers.ItemInventory[itemPosition] != null)
							bonus *= pers.ItemInventory[itemPosition].ExpBonus;
					}
					return bonus;
				}
				return 1;
			}
		}

		//just print
		public string PrintUnit()
		{
			string unitToDisplay = Civilization.ToString()+" "+this.GetType().Name+", called "+Label+", subUnits:\n";

			if(SubUnits.Count == 0)
				unitToDisplay += "no subUnits";
			else{
				for(int subUnitIterator=0; subUnitIterator <SubUnits.Count; subUnitIterator++)
				{
					unitToDisplay += SubUnits[subUnitIterator].PrintSubUnitCapabilities(false);
				}
			}
			
			return unitToDisplay;
		}


		// ------------------------------------------------------------------
		// CONTAINS ATTACK
		// ------------------------------------------------------------------
		/// <summary>
		/// This function will look up to every units in the army and will
		/// check if any of them has a ATTACK token.
		/// </summary>
		/// <returns>True if and only if it founds a attack token</returns>
		public bool ContainsAttackingUnits()
		{
			foreach( SubUnit unit in this.SubUnits )
			{
				KeyValuePair<float,int> amounts = unit.GetDamagesStats();
				// ok we found a subunit with a negative attack power, hence it is attacking the enemy
				if(amounts.Key < 0) return true;
			}
			return false;
		}
		
		// ------------------------------------------------------------------
		// ADD SUBUNIT
		// ------------------------------------------------------------------
		/// <summary>
		/// This function will add a subunit to the unit.  It will add it in
		/// regards of the battle rank of the character.  By default, personnages
		/// will be the first character of the list, and generals will be 
		/// placed after them
		/// </summary>
		/// <param name="su">
		/// A <see cref="SubUnit"/>
		/// </param>
		public virtual void AddSubUnit(SubUnit su )
		{
			// we will iterate throught the list
			for(int i = 0; i < _subUnits.Count; i++)
			{
				// if we found a subunit with a higher or equal battle rank ...
				if(su.BattleRank <= _subUnits[i].BattleRank)
				{
					// ... we insert our own at the position
					_subUnits.Insert(i,su);
					return;
				}
			}
			
			// in any other case we add it at the end of the list
			_subUnits.Add(su);
		}

		public PRIREREN.SubUnits.Hero GetHero()
		{
			foreach(SubUnit subUnit in this.SubUnits)
			{
				if(subUnit is PRIREREN.SubUnits.Hero)
					return subUnit as PRIREREN.SubUnits.Hero;
			}
			return null;
		}

		// ------------------------------------------------------------------
		// REMOVE SUBUNIT
		// ------------------------------------------------------------------
		public virtual void RemoveSubUnit(SubUnit su)
		{
			if(!_subUnits.Contains(su))
				throw new Exception("[Unit] this unit didn't contains the subUnit designed for removal");
			
			_subUnits.Remove(su);
			
			// notify unit removed
			notifySubUnitRemoved();
		}
		

		/// <summary>
		/// Dead sub-units are first collected and removed in a second pass, because removing while
		/// enumerating _subUnits would break the foreach.
		/// </summary>
		public List<SubUnit> RemoveDeadSubUnits()
		{
			List<SubUnit> subUnitsKilled = new List<SubUnit>();
			
			foreach(SubUnit subUnitIt in _subUnits)
			{
				if(subUnitIt.HitPoints <=0)
					subUnitsKilled.Add(subUnitIt);	
			}
			
			foreach(SubUnit subUnitIt2 in subUnitsKilled)
			{
				// Each sub-unit is killed before its removal, so SubUnitRemoved fires once per
				// dead sub-unit, after its kill.
				subUnitIt2.KillThisSubUnit();
				RemoveSubUnit(subUnitIt2);
			}
			return subUnitsKilled;
		}
		
		// raising events
		public event SubUnitRemovedHandler SubUnitRemoved;
		protected void notifySubUnitRemoved()
		{
			if(SubUnitRemoved != null)
				SubUnitRemoved(this);
		}




		// ------------------------------------------------------------------
		// GET ITEM LIST  
		// ------------------------------------------------------------------

		public PRIREREN.Items.Item[] GetUnitsItemList()
		{
			// Hands back the inventory array of the first personnage itself, so edits to it change
			// that personnage. When there is no personnage, an empty array is returned.
			foreach(SubUnit su in this.SubUnits)
			{
				if(su is PRIREREN.SubUnits.Personnage)
					return ((su as PRIREREN.SubUnits.Personnage).ItemInventory);
			}
			
			return (new PRIREREN.Items.Item[0]);
		}

		public virtual int GetCost()
		{
			int cost = 0;

			foreach(SubUnit subUnit in this.SubUnits)
			{
				cost += subUnit.Cost;
			}

			return cost;
		}


		// handling beginfight and endfight
		public virtual void OnBeginFight()
		{
			// Every fight starts with one puzzle move for the unit.
			_availableMovesForPuzzle = 1;
			foreach(SubUnit subUnit in _subUnits)
			{
				subUnit.OnBeginFight(this);
			}
		}

		/// <summary>
		/// Sorts by battle rank before the end-of-fight callbacks run. The comparer never returns
		/// 0, so the relative order of equal ranks is not kept.
		/// </summary>
		public void OnEndFight(bool wasAttacker)
		{
			this.SubUnits.Sort((subUnit1, subUnit2) => 
			                   { 
				if (subUnit1.BattleRank < subUnit2.BattleRank)
					return -1;
				else
					return 1;
			});

			foreach(SubUnit subUnit in _subUnits)
			{
				subUnit.OnEndFight(wasAttacker);
			}
		}


		// ------------------------------------------------------------------
		// POW !
		// ------------------------------------------------------------------

		public PuzzleState.StrikeMove FirstStrike( Unit targetUnit )
		{
			PuzzleState.StrikeMove strikeResult = new PuzzleState.StrikeMove();
			strikeResult.Strikes = new List<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>>();
			
			foreach(SubUnit subUnit in SubUnits)
			{
				IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> subUnitResult = subUnit.FirstStrike(this, targetUnit);
				
				if(subUnitResult.Count > 0)
				{
					// convert our result into a usable result and store it
					foreach(KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> v in subUnitResult)
					{
						if(v.Value.Count > 0)
							strikeResult.Strikes.Add(new KeyValuePair<Type, IList<KeyValuePair<SubUnit,float>>>(v.Key.GetType(), v.Value));
					}
				}
			}
			return strikeResult;
		}

		public bool ContainsPersonnage()
		{
			foreach(SubUnit subUnit in _subUnits)
			{
				if(subUnit is PRIREREN.SubUnits.Personnage)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Looks only at the first personnage: the answer is true only if its inventory is not
		/// full.
		/// </summary>
		public bool CanCarryItem()
		{
			foreach(SubUnit subUnit in _subUnits)
			{
				if(subUnit is PRIREREN.SubUnits.Personnage)
				{
					if((subUnit as PRIREREN.SubUnits.Personnage).IsInventoryFull())
						return false;
					return true;
				}
			}
			return false;
		}

		public virtual bool CanMoveToRegion(int regionID)
		{
			// A region id of zero is treated as no region and throws rather than returning false.
			if (regionID == 0) {
				throw new SystemException("Null region");
			}
			if (MovementPoints < 1) {
				Logger.Log("[Unit] CanMoveToRegion() failed: not enough movement points");
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Like FirstStrike, but only sub-units whose CanStrike is set take part.
		/// </summary>
		public PuzzleState.StrikeMove PerformStrike( Unit targetUnit )
		{
			PuzzleState.StrikeMove strikeResult = new PuzzleState.StrikeMove();
			strikeResult.Strikes = new List<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>>();
			
			foreach(SubUnit subUnit in SubUnits)
			{
				// they are supposed to attack in this direction
				if(subUnit.CanStrike)
				{
					// retrieve the result of the attack
					IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> subUnitResult = subUnit.PerformStrike(this, targetUnit);
					
					if(subUnitResult.Count > 0)
					{
						// convert our result into a usable result and store it
						foreach(KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> v in subUnitResult)
						{
							if(v.Value.Count > 0)
								strikeResult.Strikes.Add(new KeyValuePair<Type, IList<KeyValuePair<SubUnit,float>>>(v.Key.GetType(), v.Value));
						}
					}
				}
			}
			
			return strikeResult;
		}

		public bool CanStrike()
		{
			foreach(SubUnit subUnit in this.SubUnits)
			{
				// a attacking unit will return true at the first find
				if(subUnit.CanStrike)
					return true;
			}
			
			return false;
		}

		// get current personnage
		public PRIREREN.SubUnits.Personnage GetPersonnage()
		{
			// Monsters count as personnages by type but are excluded here, so monster units yield
			// null.
			return SubUnits.Find(subUnit => subUnit is PRIREREN.SubUnits.Personnage && !(subUnit is PRIREREN.SubUnits.Monster)) as PRIREREN.SubUnits.Personnage;
		}

		// for puzzle purpose
		public void AddReplayForPuzzle()
		{
			_availableMovesForPuzzle++;
		}

		public void UseAvailableMoveForPuzzle()
		{
			// There is no lower bound: the count can go below zero if moves are used past zero.
			_availableMovesForPuzzle--;
		}

		public void ResetAvailableMovesForPuzzle()
		{
			_availableMovesForPuzzle = 1;
		}



		/***************************************************************************************************/
		/*****************************  SERIALIZATION VIA XML FOR SUBCLASSES  ******************************/
		/***************************************************************************************************/

		// ------------------------------------------------------------------
		// CREATE SUBUNIT FROM XML
		// ------------------------------------------------------------------
		/// <summary>
		/// This function was made to react according to the type
		/// of the subUnit when we try to load xml.
		/// </summary>
		/// <param name="SUNode">
		/// A <see cref="XmlNode"/>
		/// </param>
		/// <returns>
		/// A <see cref="SubUnit"/>
		/// </returns>
		public static SubUnit CreateSubUnitFromXmlForType( XmlNode SUNode )
		{
			string type = SUNode.Attributes.GetNamedItem("type").InnerText;

			SubUnit subUnitToCreate = null;

			// artillerie
			if(type.CompareTo("Artillerie") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Artillerie(SUNode);
			// assassin
			else if(type.CompareTo("Assassin") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Assassin(SUNode);
			// cavalerie
			else if(type.CompareTo("Cavalerie") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Cavalerie(SUNode);
			// eclaireur
			else if(type.CompareTo("Eclaireur") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Eclaireur(SUNode);
			// general
			else if(type.CompareTo("General0") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.General0(SUNode);
			// armorbearer
			else if(type.CompareTo("General1") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.General1(SUNode);
			// magister
			else if(type.CompareTo("General2") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.General2(SUNode);
			// guard
			else if(type.CompareTo("General3") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.General3(SUNode);
			// principe
			else if(type.CompareTo("General4") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.General4(SUNode);
			// hero
			else if(type.CompareTo("Hero") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Hero(SUNode);
			// infanterie
			else if(type.CompareTo("Infanterie") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Infanterie(SUNode);
			// monster
			else if(type.CompareTo("Monster") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Monster(SUNode);
			// mythic weapon caller (mage)
			else if(type.CompareTo("Mythique") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Mythique(SUNode);
			// pretre
			else if(type.CompareTo("Pretre") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Pretre(SUNode);
			// recrue
			else if(type.CompareTo("Special") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Special(SUNode);
			// tir
			else if(type.CompareTo("Tir") == 0)
				subUnitToCreate = new PRIREREN.SubUnits.Tir(SUNode);
			else
				throw new Exception("[unit] unknow subUnit type for xml loading: "+type);
			
			return subUnitToCreate;
		}

	}
}
