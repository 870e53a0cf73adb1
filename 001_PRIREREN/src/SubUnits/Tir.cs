using System;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A ranged subunit
	/// </summary>
	public class Tir : SubUnit, ISerializationViaXML {

		/// <summary>
		/// Create a ranged subunit
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public Tir(CivilizationType civilization) : base(civilization) {
			// A new ranged subunit starts with full hit points.
			_hitPoints = RealMaxHitPoints;
		}
		
		/// <summary>
		/// Create a ranged subunit from xml
		/// </summary>
		/// <param name="currentNode">The node where data is</param>
		public Tir(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Tir] creation via xml, node: " + currentNode.LocalName);
		}		
		
		///<summary>The required medal part</summary>
		public override TokenType RequiredToken{
			get {return TokenType.Distance;}
		}		
		
		///<summary>The battle rank part</summary>
		public override int BattleRank{
			get {return 7;}
		}		
		
		/// <summary>
		/// The type attribute "Tir" must match the class name so loading can rebuild it.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Tir";
			subUnitNode.Attributes.Append(attr);
			SubUnitXmlCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}	
		#region clonage
		
		/// <summary>
		/// Has no item inventory, so the base deepCopy is the whole clone.
		/// </summary>
		public override SubUnit Clone(){
			return deepCopy(new Tir(this.Civilization));
		}
		#endregion
	}
}
