using System;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.Effects;
using PRIREREN.Items;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// The mythological unit
	/// </summary>
	public class Mythique : SubUnit, ISerializationViaXML {
		
		/// <summary>
		/// Create a mythic unit
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public Mythique(CivilizationType civilization) : base(civilization) {
			// A new mythic subunit starts with full hit points.
			_hitPoints = RealMaxHitPoints;
		}
		
		/// <summary>
		/// Create a mythic unit from xml
		/// </summary>
		/// <param name="currentNode">the node where the subunit xml is</param>
		public Mythique(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Mythique] creation via xml, node: " + currentNode.LocalName);
		}		
		
		///<summary>The needed medal part</summary>
		public override TokenType RequiredToken{
			get {return TokenType.Mystique;}
		}	
		
		///<summary>The battle rank part</summary>
		public override int BattleRank{
			get {return 1;}
		}		
		
		/// <summary>
		/// The type attribute "Mythique" selects this class when loading.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Mythique";
			subUnitNode.Attributes.Append(attr);
			SubUnitXmlCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}
		#region clonage
		
		/// <summary>
		/// Has no item inventory, so the base deepCopy is the whole clone.
		/// </summary>
		public override SubUnit Clone(){
			return deepCopy(new Mythique(this.Civilization));
		}
		#endregion
	}
}
