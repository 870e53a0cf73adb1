using System;
using PRIREREN.Items;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.Effects;
using PRIREREN.Scenarii;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A leader which can carry items
	/// </summary>
	public class General4 : General, ISerializationViaXML {

		#region constructor
		/// <summary>
		/// Create a general 4
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public General4(CivilizationType civilization) : base(civilization) {
			// Hit points start full; the max is read after the base constructor has run, so
			// anything it depends on is already set.
			_hitPoints = RealMaxHitPoints;
		}
		
		/// <summary>
		/// Create a general 4 from xml
		/// </summary>
		/// <param name="currentNode">The node where the subunit is</param>
		public General4(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[General4] creation via xml, node: " + currentNode.LocalName);
		}
		
		#endregion
		
		/// <summary>
		/// Writes a subUnit element whose type attribute must match this class name, since loading
		/// picks the class from it. Items are written by the Personnage helper.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "General4";
			subUnitNode.Attributes.Append(attr);
			PersonnageXMLCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}
		
		
				#region clonage
		
		public override SubUnit Clone(){
			General4 result = deepCopy(
					new General4(
							this.Civilization
							)
					) as General4;
			// Items are cloned one by one so the copy never shares an Item object with this
			// general; empty slots stay empty.
			for(int loop1 = 0;loop1<this.ItemInventory.Length;loop1++){
				result.ItemInventory[loop1] = this.ItemInventory[loop1] == null ? null : this.ItemInventory[loop1].Clone();
			}
			return result;
		}
		#endregion
	}
}
