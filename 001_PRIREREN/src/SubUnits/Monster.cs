using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.Effects;
using PRIREREN.Items;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A beast, which cannot move and costs no upkeep
	/// </summary>
	public class Monster : Personnage, ISerializationViaXML {
		private int _id;
		
		#region Constructor
		/// <summary>
		/// Create a monster
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		/// <param name="id">the id of the monster</param>
		public Monster(CivilizationType civilization, int id ) : base(civilization) {
			// The id must be set first, because the max hit points below and the attack lookup
			// both read it.
			_id = id;
			_hitPoints = RealMaxHitPoints;
			// Twelve slots, so the first four (12 / 3) are the ones used in a fight. Attacks are
			// inserted from slot 0, so the first four attacks in the list are the ones that
			// strike.
			this._itemInventory = new Item[12];
			for (int loop1 = 0; loop1 < 12; loop1++){
				this._itemInventory[loop1] = null;
			}
			// One MonsterAttack item is added for each attack number listed for this id. Attacks
			// beyond twelve are dropped, because insertion ignores a full inventory.
			ICollection<int> monsterAttackNumbers = MonsterInfo.Instance.GetMonsterAttackNumber(_id);
			foreach(int monsterAttackNumber in monsterAttackNumbers){
				MonsterAttack ma = new MonsterAttack(_id, monsterAttackNumber);
				this.InsertItemInInventory(ma);
			}
		}
		
		/// <summary>
		/// Create a monster from xml
		/// </summary>
		/// <param name="currentNode">The node where the subunit is</param>
		public Monster(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Monster] creation via xml, node: " + currentNode.LocalName);
			// Reads the monsterID element. It throws if the element is missing, because
			// SelectSingleNode then returns null.
			_id = Convert.ToInt32(currentNode.SelectSingleNode("monsterID").InnerText);
		}	

		#endregion
		
		#region Properties
		///<summary>The id of the monster in the monster list</summary>
		public int ID{
			get {return _id;}
		}
		
		///<summary>the battle rank of a monster</summary>
		public override int BattleRank{
			get {return 10;}
		}

		///<summary>The local name of the monster</summary>
		public override string Name{
			get {return LocalizationManager.Instance.GetString(NamePath);}
		}
		
		///<summary>The local name path of the monster</summary>
		public override string NamePath{
			// The localization key is built from the id; for id 5 it is "Monster/5/Name".
			get {return "Monster/"+_id+"/Name";}
		}
		
		///<summary>The monsters cannot move</summary>
		public override int MaxMovementPoints{
			get {return 0;}
		}
		
		///<summary>The monsters hit points are set in the xml</summary>
		public override int MaxHitPoints{
			get {return MonsterInfo.Instance.GetMaxHitPoints(_id);}
		}
		
		///<summary>the max power points of a monster</summary>
		public override int MaxPowerPoints{
			// The max is 1 while current power points are always 0. So CanStrike never passes on
			// power and a monster strikes only through its attack items.
			get {return 1;}
		}
		
		///<summary>A monster has no power points</summary>
		public override float CurrentPowerPoints{
			get {return 0f;}
		}	
		
		///<summary>The monsters cost as defined in the xml</summary>
		public override int Cost{
			get {return MonsterInfo.Instance.GetCost(_id);}
		}
		
		///<summary>No pay for a monster</summary>
		public override int UpKeep{
			get {return 0;}
		}	
		
		///<summary>No desertion for a monster</summary>
		public override int Desertion{
			get {return 0;}
		}			
		
		///<summary>The description of the monster</summary>
		public override string Description{
			get { return LocalizationManager.Instance.GetString("Monster/"+_id+"/Description");}
		}		
		
		///<summary>The list is empty</summary>
		public override IList<Effect> StrikeEffects{
			// A new empty list is returned on each call, so anything added to it is lost.
			get { return new List<Effect>();}
		}
		#endregion
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Monster";
			subUnitNode.Attributes.Append(attr);
			
			// monsterID is written before the shared fields, and the xml constructor reads it back
			// by name.
			XmlElement iDNode = baseDocument.CreateElement("monsterID");
			iDNode.InnerText = _id.ToString();
			subUnitNode.AppendChild(iDNode);
			PersonnageXMLCreation(baseDocument,subUnitNode);
			
			upperNode.AppendChild(subUnitNode);
		}		
		
		

		#region clonage
		/// <summary>
		/// The new Monster has already filled its slots with fresh attacks. The loop then
		/// overwrites every slot with a clone of this monster's items.
		/// </summary>
		public override SubUnit Clone(){
			Monster result = deepCopy(
					new Monster(
							this.Civilization, 
							this._id
							)
					) as Monster;
			for(int loop1 = 0;loop1<this.ItemInventory.Length;loop1++){
				result.ItemInventory[loop1] = this.ItemInventory[loop1] == null ? null : this.ItemInventory[loop1].Clone();
			}
			return result;
		}
		#endregion
		
		#region restriction on monsters
		
		/// <summary>
		/// Power point changes are ignored, so power stays at zero.
		/// </summary>
		public override void AddPowerPoints(int PPToAdd){			
		}
		public override void SetPowerPoints(float value){
		}
		#endregion

		
		///<summary>
		/// The weight for the experience penalty
		/// </summary>
		public override int GetSubUnitExperienceWeight(){
			// The experience weight is the raw cost, with no level modifier and no item costs.
			return Cost;
		}
	}
}
