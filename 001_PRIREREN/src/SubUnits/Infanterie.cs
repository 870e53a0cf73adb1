using System;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A melee subunit
	/// </summary>
	public class Infanterie : SubUnit, ISerializationViaXML {
		/// <summary>
		/// Create an Infanterie
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public Infanterie(CivilizationType civilization) : base(civilization) {
			// A new infantry subunit starts with full hit points.
			_hitPoints = RealMaxHitPoints;
		}
		
		/// <summary>
		/// Create an Infanterie from an xml node
		/// </summary>
		/// <param name="currentNode">the xml node file subUnit</param>
		public Infanterie(XmlNode currentNode) : base(currentNode) {
			// Only logs here; the base constructor reads the saved state.
			Logger.Log("[Infanterie] creation via xml, node: " + currentNode.LocalName);
		}
		
		///<summary>The battle rank part</summary>
		public override int BattleRank{
			get {return 2;}
		}
		
		///<summary>the medal required for this subUnit</summary>
		public override TokenType RequiredToken{
			get {return TokenType.CorpsACorps;}
		}		
		
		/// <summary>
		/// The type attribute "Infanterie" is what loading uses to rebuild this class. Keep it
		/// equal to the class name.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Infanterie";
			subUnitNode.Attributes.Append(attr);
			SubUnitXmlCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}
		
		#region clonage
		
		/// <summary>
		/// Has no inventory, so the base deepCopy alone is enough for the clone.
		/// </summary>
		public override SubUnit Clone(){
			return deepCopy(new Infanterie(this.Civilization));
		}
		#endregion
	}
}
