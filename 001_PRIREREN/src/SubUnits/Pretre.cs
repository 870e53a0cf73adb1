using System;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.SubUnits {
	/// <summary>
	/// A healer
	/// </summary>
	public class Pretre : SubUnit, ISerializationViaXML {
		/// <summary>
		/// Create a Pretre
		/// </summary>
		/// <param name="civilization">the civilization the subunit belongs to</param>
		public Pretre(CivilizationType civilization) : base(civilization) {
			// A new priest starts with full hit points.
			_hitPoints = RealMaxHitPoints;
		}
		
		/// <summary>
		/// Create a Pretre from xml
		/// </summary>
		/// <param name="currentNode">The node where data is</param>
		public Pretre(XmlNode currentNode) : base(currentNode) {
			Logger.Log("[Pretre] creation via xml, node: " + currentNode.LocalName);
		}		
		
		///<summary>the medal part</summary>
		public override TokenType RequiredToken{
			get {return TokenType.Mystique;}
		}	
		
		///<summary>The battle rank part</summary>
		public override int BattleRank{
			get {return 9;}
		}			
		
		/// <summary>
		/// The type attribute "Pretre" must match the class name so loading can rebuild it.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode){
			XmlNode subUnitNode = baseDocument.CreateNode(XmlNodeType.Element,"subUnit",String.Empty);
			XmlAttribute attr = baseDocument.CreateAttribute("type");
			attr.InnerText = "Pretre";
			subUnitNode.Attributes.Append(attr);
			SubUnitXmlCreation(baseDocument,subUnitNode);
			upperNode.AppendChild(subUnitNode);
		}		
		
		#region clonage
		
		/// <summary>
		/// Has no inventory, so the base deepCopy is the whole clone.
		/// </summary>
		public override SubUnit Clone(){
			return deepCopy(new Pretre(this.Civilization));
		}
		#endregion		
	}
}
