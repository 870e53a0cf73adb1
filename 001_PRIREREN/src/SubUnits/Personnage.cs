using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.Scenarii;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A subunit which can have items
	/// </summary>
	public abstract class Personnage : SubUnit{
		///<summary>The items of the subunit</summary>
		protected Item[] _itemInventory;

		#region constructor
		/// <summary>
		/// Create a personnage
		/// </summary>
		/// <param name="civilization">The civilization the subunit belongs to</param>
		protected Personnage (CivilizationType civilization) : base(civilization) {
			//by default, we allow a new board turn
			this.DoNextBoardTurn();
		}
		
		
		/// <summary>
		/// Load a personnage from xml
		/// </summary>
		/// <param name="currentNode">The node where this subunit resides</param>
		protected Personnage (XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Personnage] creation via xml, node: " + currentNode.LocalName);
			XmlNode inventoryNode = currentNode.SelectSingleNode("inventory");
			// The array size comes from the saved length attribute, so the loaded inventory has
			// exactly the size it was saved with. Empty slots are not written, so they stay null.
			_itemInventory = new Item[Convert.ToInt32(inventoryNode.Attributes.GetNamedItem("length").InnerText)];
			for(int loop = 0; loop < this._itemInventory.Length; loop++){
				this._itemInventory[loop] = null;
			}
			// Only inventoryItem children are read. Each one holds a single item element whose
			// type attribute picks the class.
			for(XmlNode childNode = inventoryNode.FirstChild;childNode != null;childNode = childNode.NextSibling){
				if(childNode.LocalName.CompareTo("inventoryItem") == 0){
					Item currentItem = null;
					XmlNode itemNode = childNode.SelectSingleNode("item");
					string itemType = itemNode.Attributes.GetNamedItem("type").InnerText;
					
					if(itemType.CompareTo("Item") == 0){
						currentItem = new Item(itemNode);
					} else if(itemType.CompareTo("MonsterAttack") == 0){
						currentItem = new MonsterAttack(itemNode);
					} else {
						// Any other item type aborts the whole load.
						throw new Exception("[personnage] unknow item type for xml loading: "+itemType);
					}
					// The pos attribute gives the slot index. A pos at or beyond the length
					// throws, and a repeated pos keeps the last item.
					this._itemInventory[Convert.ToInt32(childNode.Attributes.GetNamedItem("pos").InnerText)] = currentItem;
				}
			}
		}
		
		#endregion
		
		///<summary>The medal necessary for this subUnit</summary>
		public override TokenType RequiredToken{
			get {return TokenType.Personnage;}
		}				
		
		///<summary>the modifier of the subunit</summary>
		public int StrikeBonus{
			get { return SubUnitInfo.Instance.StrikeBonus(this.Civilization,this.GetType());}
		}	
		
		///<summary>the subunit modifier which applies to other subunits</summary>
		public List<System.Type> StrikeBonusSUFilter{
			get { return SubUnitInfo.Instance.StrikeBonusSUFilter(this.Civilization,this.GetType());}
		}
		
		///<summary>the defense bonus of this subUnit (*strength)</summary>
		public float DefenseBonus{
			get { return SubUnitInfo.Instance.DefenseBonus(this.Civilization,this.GetType());}
		}	
		
		///<summary>the subunit modifier which applies to other subunits</summary>
		public List<System.Type> DefenseBonusSUFilter{
			get { return SubUnitInfo.Instance.DefenseBonusSUFilter(this.Civilization,this.GetType());}
		}
		
		///<summary>the powerbonus of this subUnit</summary>
		public int PowerBonus{
			get { return SubUnitInfo.Instance.PowerBonus(this.Civilization,this.GetType());}
		}	
		
		///<summary>the subunit modifier which applies to other subunits</summary>
		public List<System.Type> PowerBonusSUFilter{
			get { return SubUnitInfo.Instance.PowerBonusSUFilter(this.Civilization,this.GetType());}
		}
		
		///<summary>the movementbonus of this subUnit</summary>
		public int MovementBonus{
			get { return SubUnitInfo.Instance.MovementBonus(this.Civilization,this.GetType());}
		}	
	
		public Item[] ItemInventory {
			get { return _itemInventory; }
			set { _itemInventory = value; }
		}
		
		///<summary>Let us know if we can strike (has power points, or has a strikeable item within reach)</summary>
		public override bool CanStrike{
			get { //checking power points
				// Full power points allow a strike without needing any item.
				if(_currentPowerPoints >= MaxPowerPoints){
					return true;
				}
				//checking items
				for(int loop1 = 0; loop1 < this.ItemInventory.Length / 3;loop1++){
					if(ItemInventory[loop1] != null && ItemInventory[loop1].UsableInFight && ItemInventory[loop1].CanStrike){
						return true;
					}
				}
				return false;
			}
		}
		#region XML saving
		/// <summary>
		/// add the special xml entries to the parsing
		/// </summary>
		/// <param name="baseDocument">The xml document</param>
		/// <param name="currentNode">the node</param>
		protected void PersonnageXMLCreation(XmlDocument baseDocument, XmlNode currentNode){
			// The shared subunit fields are written first, then the inventory. The length
			// attribute holds the array size, and each non-null slot is written with its pos.
			this.SubUnitXmlCreation(baseDocument,currentNode);
			XmlNode inventoryNode = baseDocument.CreateNode(XmlNodeType.Element,"inventory",String.Empty);
			XmlAttribute inventoryLength = baseDocument.CreateAttribute("length");
			inventoryLength.InnerText = this._itemInventory.Length.ToString();
			inventoryNode.Attributes.Append(inventoryLength);
			for(int loop = 0; loop < this._itemInventory.Length; loop++){
				if(this._itemInventory[loop] != null){
					XmlNode inventoryItem = baseDocument.CreateNode(XmlNodeType.Element,"inventoryItem",String.Empty);
					XmlAttribute inventoryItemPos = baseDocument.CreateAttribute("pos");
					inventoryItemPos.InnerText = loop.ToString();
					inventoryItem.Attributes.Append(inventoryItemPos);
					this._itemInventory[loop].StaticXMLConvert(baseDocument,inventoryItem);
					inventoryNode.AppendChild(inventoryItem);
				}
			}
			currentNode.AppendChild(inventoryNode);
		}
		
		#endregion
		
		public override IList<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>> FirstStrike(Unit playingUnit,Unit waitingUnit){
			IList<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>> result = new List<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>>();
			// Every item within reach starts its strike, whether or not it is usable in a fight.
			// They all add to the same result list.
			for(int loop1 = 0; loop1 < this.ItemInventory.Length / 3;loop1++){
				if(ItemInventory[loop1] != null){//if item exist
					ItemInventory[loop1].BeginStrike(playingUnit,waitingUnit,result);
	            }
			}
			return result;
		}
		
		public override IList<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>> PerformStrike(Unit playingUnit,Unit waitingUnit) {
			// Strike effects fill the result first. The usable items within reach then add their
			// hits to the same list.
			IList<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>> result = this.useStrikeEffects(playingUnit,waitingUnit,false,true);
			for(int loop1 = 0; loop1 < this.ItemInventory.Length/3;loop1++){
				if(ItemInventory[loop1] != null && ItemInventory[loop1].UsableInFight && ItemInventory[loop1].CanStrike){//if item exist
					ItemInventory[loop1].UseInFight(playingUnit,waitingUnit,result);
	            }
			}
			return result;
		}
		
		
		/// <summary>
		/// When the fight is over, every item is told that the fight has ended
		/// </summary>
		/// <param name="wasAttacker">if the subunit is attacker or defender</param>
		public override void OnEndFight(bool wasAttacker){
			// The base end-of-fight step runs first. Then every item is told the fight ended,
			// including items outside the fighting third.
			base.OnEndFight(wasAttacker);
			for(int loop1=0;loop1<_itemInventory.Length;loop1++){
				if( this._itemInventory[loop1] != null){
					this._itemInventory[loop1].OnEndFight();
				}
			}
		}		
		
		/// <summary>
		/// If the inventory of the subunit is full
		/// </summary>
		/// <returns></returns>
		public bool IsInventoryFull(){
			// The inventory is full only when every slot is non-null. An inventory of length 0
			// counts as full.
			int fullCount = 0;
			for(int loop1 = 0;loop1 < _itemInventory.Length; loop1++){
				if(_itemInventory[loop1] != null){
					fullCount++;
				}
			}
			if(fullCount == _itemInventory.Length){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Put a new item in the inventory on the first empty place
		/// </summary>
		/// <param name="newItem">The item to append to the inventory</param>
		public void InsertItemInInventory(Item newItem){
			// When the inventory is full, the item is dropped without any error.
			if( !this.IsInventoryFull()) {
				// loopB stops the loop after the first empty slot is filled, so the item goes only
				// into the lowest free index.
				for(int loop = 0, loopB = 0; loopB == 0 && loop < _itemInventory.Length; loop++) {
					if(_itemInventory[loop] == null) {
						_itemInventory[loop] = newItem;
						loopB = 1;
					}
				}
			}
		}
		
		/// <summary>
		/// Removing the item with a reference to the object (first one) in inventory
		/// </summary>
		/// <param name="item">The item to remove</param>
		/// <param name="lostForever">If the item is destroyed, or the hero still has it</param>
		public void RemoveItemFromInventory(Item item, bool lostForever){
			bool wasFound = false;
			// Matching is by reference. Every slot holding the same item is cleared, not only the
			// first one.
			for(int loop1 = 0;loop1<this._itemInventory.Length;loop1++){
				if(this._itemInventory[loop1] == item){
					_itemInventory[loop1] = null;
					wasFound = true;
				}
			}
			if(!wasFound){
				// Throws when the item was not in the inventory, before any destruction event is
				// sent.
				throw new Exception("[Personnage] tried to remove an item which was never in inventory");
			}
			if(lostForever){
				// The destruction event is sent only when the item is lost for good. It carries
				// the item's id.
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new ItemDestructionEvent(item.ItemID));
			}
		}
		
		/// <summary>
		/// Add the effect and start it
		/// </summary>
		/// <param name="newEffect">the effect to add</param>
		public void AddEffect(Effect newEffect){
			this.AddStrikeEffect(newEffect);
		}
		
		
		/// <summary>
		/// Check if the hero has the item
		/// </summary>
		/// <param name="item">the item is searched by reference</param>
		/// <returns></returns>
		public bool HasItem(Item item){
			foreach(Item i in _itemInventory) {
				if(i == item) {
					return true;
				}
			}
			return false;
		}		
		
		/// <summary>
		/// Check if the hero has the item
		/// </summary>
		/// <param name="itemID">the item is searched by itemid</param>
		/// <returns></returns>
		public bool HasItemID(int itemID){
			for(int loop = 0;loop<_itemInventory.Length;loop++) {
				if( _itemInventory[loop] != null && _itemInventory[loop].ItemID == itemID) {
					return true;
				}
			}
			return false;
		}		
		
		/// <summary>
		/// Print the sub unit capabilities
		/// </summary>
		/// <param name="displayEffects">Display effects</param>
		/// <returns>Output summary</returns>
		public override string PrintSubUnitCapabilities(bool displayEffects) {
			string res = base.PrintSubUnitCapabilities(displayEffects);
			for(int loop1 = 0; loop1 < this.ItemInventory.Length/3;loop1++){
				res += "\nitem at pos "+loop1+":";
				if(ItemInventory[loop1] != null){
					res += ItemInventory[loop1].PrintItem();
				} else {
					res += "None";
				}
			}
			return res;
		}		
		
		#region AI utilities
		public override int GetSubUnitExperienceWeight(){
			int finalWeight = 0;
			float modifier = 1.0f; //more valuable the more experiance
			// Levels 1, 2 and 3 raise the cost by 10%, 20% and 40%; any other level keeps 1.0. For
			// example, a cost of 100 at level 3 gives 140.
			if(base.Level == 1){
				modifier=1.1f;
			}
			if(base.Level == 2){
				modifier=1.2f;
			}
			if(base.Level == 3){
				modifier=1.4f;
			}
			// Convert.ToInt32 rounds to the nearest even number at .5, so a cost of 5 at 1.1 (5.5)
			// gives 6.
			finalWeight = Convert.ToInt32((this.Cost*modifier));
			// Only items within reach add their buy cost to the weight.
			for(int loop1 = 0; loop1 < this.ItemInventory.Length/3;loop1++){
				if(ItemInventory[loop1] != null){
					finalWeight += ItemInventory[loop1].BuyCost;
				}
			}
			return finalWeight;
		}
		
		
		
		
		public override float GetStrengthEvaluation(){
			float result = base.GetStrengthEvaluation();
			//we add the strength of the items within reach
			for(int loop1 = 0; loop1 < this._itemInventory.Length/3;loop1++){
				if(_itemInventory[loop1] != null){
					result += _itemInventory[loop1].GetStrengthEvaluation();
				}
			}
			return result;
		}		
		
		public override float GetHealingEvaluation() {
			float result = base.GetHealingEvaluation();
			for(int loop1 = 0; loop1 < this._itemInventory.Length/3;loop1++){
				if(_itemInventory[loop1] != null){
					result += _itemInventory[loop1].GetHealingEvaluation();
				}
			}
			return result;			
		}
		
		#endregion/*AI utilities*/
	}
}
