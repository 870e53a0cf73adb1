using System;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// Special moving units
	/// </summary>
	public class Special : SubUnit, ISerializationViaXML {

		/// <summary>
		/// Create a special 
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public Special(CivilizationType civilization) : base(civilization) {
			// A new special subunit starts with full hit points.
			_hitPoints = RealMaxHitPoints;
		}
		
		/// <summary>
		/// Create a special from xml
		/// </summary>
		/// <param name="currentNode">The node where data is</param>
		public Special(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Special] creation via xml, node: " + currentNode.LocalName);
		}		
		
		///<summary>The required medal for this subunit</summary>
		public override TokenType RequiredToken{
			get {return TokenType.Tactique;}
		}	
		
		///<summary>The battle rank part</summary>
		public override int BattleRank{
			get {return 8;}
		}			

		/// <summary>
		/// The type attribute "Special" is used when loading to choose this class.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Special";
			subUnitNode.Attributes.Append(attr);
			SubUnitXmlCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}
		#region clonage
		
		/// <summary>
		/// Has no item inventory, so the base deepCopy is the whole clone.
		/// </summary>
		public override SubUnit Clone(){
			return deepCopy(new Special(this.Civilization));
		}
		#endregion
	}
}
