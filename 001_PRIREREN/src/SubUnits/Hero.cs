using System;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.Effects;
using PRIREREN.Items;
using PRIREREN.Scenarii;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A character with a full item inventory
	/// </summary>
	public class Hero : Personnage, ISerializationViaXML {

		#region Constructor
		/// <summary>
		/// Create a new Hero
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public Hero(CivilizationType civilization) : base(civilization) {
			// Hit points start at their maximum for a fresh hero.
			_hitPoints = RealMaxHitPoints;
			// A hero always starts with nine empty slots. The first three (9 / 3) are the ones
			// used in a fight.
			this._itemInventory = new Item[9];
			for (int loop1 = 0; loop1 < 9; loop1++){
				this._itemInventory[loop1] = null;
			}
		}
		
		/// <summary>
		/// Create a Hero from an xml node
		/// </summary>
		/// <param name="currentNode">The node where the subunit is</param>
		public Hero(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Hero] creation via xml, node: " + currentNode.LocalName);
		}		
		
		#endregion
		
		///<summary>The battle rank part</summary>
		public override int BattleRank{
			get {return 10;}
		}

		/// <summary>
		/// The type attribute must be "Hero" so loading builds this class again.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Hero";
			subUnitNode.Attributes.Append(attr);
			PersonnageXMLCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}

		/// <summary>
		/// Each slot is reset and then has a one in three chance (Next(3) == 0) of being destroyed.
		/// Destruction sends a scenario event. The hero then loses 3000 experience.
		/// </summary>
		public override void KillThisSubUnit() {
			//every item is reset, and each one may be lost for good
			for (int loop1 = 0; loop1 < 9; loop1++){
				if(this._itemInventory[loop1] != null){
					this._itemInventory[loop1].Reset();
					if(RandomGenerator.Instance.Next(3) == 0){
						RemoveItemFromInventory(this._itemInventory[loop1],true);
					}
				}
			}
			//we loose 3000 exp
			AddExp(-3000);
		}
		
		#region clonage
		
		public override SubUnit Clone(){
			Hero result = deepCopy(
					new Hero(
							this.Civilization
							)
					) as Hero;
			// Items are cloned slot by slot so the copy holds its own item objects.
			for(int loop1 = 0;loop1<this.ItemInventory.Length;loop1++){
				result.ItemInventory[loop1] = this.ItemInventory[loop1] == null ? null : this.ItemInventory[loop1].Clone();
			}
			return result;
		}
		#endregion
	}
}
