/*
 * A sea-going unit with its own movement and hit points, limited to one move per turn and 70 hit
 * points. It adds a sea-only movement check, a cost that includes a fixed 500 for the ship itself,
 * and XML storage of MP and HP next to the common unit data. Adding or removing a sub-unit zeroes
 * the remaining movement. OnNextTurn restores the movement and passes the turn on to each carried
 * sub-unit.
 */
using System;

using PRIREREN.Enums;
using System.Xml;

namespace PRIREREN
{
	using Enums;
	
	public class Ship : Unit
	{
		private int _movementPoints;
		private int _hitPoints;
		
		
		#region Constructors
		public Ship(string name, CivilizationType civilization) : base(name, civilization)
		{
			_movementPoints = MaxMovementPoints;
			_hitPoints = MaxHitPoints;
		}//Ship()
		
		public Ship(XmlNode currentNode)
			: base(currentNode)
		{
			Logger.Log("[Ship] creation via xml, node: " + currentNode.LocalName);
			_movementPoints = Convert.ToInt32(currentNode.Attributes.GetNamedItem("MP").InnerText);
			_hitPoints = Convert.ToInt32(currentNode.Attributes.GetNamedItem("HP").InnerText);
		}
		#endregion
		
		#region Properties
		public string  Name
		{
			get
			{
				// Name and description come from localization keys built from the civilization
				// name, so each civilization has its own ship texts.
				return LocalizationManager.Instance.GetString(_civilization.ToString()+"/Ship/Name");
			}
		}
		
		public string Description
		{
			get
			{
				return LocalizationManager.Instance.GetString(_civilization.ToString()+"/Ship/Description");
			}
		}
		public int MaxMovementPoints
		{
			get {return 1;}
		}
		
		public int UpKeep
		{
			get {return 0;}
		}
		
		public override int MovementPoints
		{
			get {return _movementPoints;}
		}
		
		public override int Cost
		{
			get
			{
				// Built here as the ship's own cost plus each carried sub-unit's Cost; an empty
				// ship costs 500.
				int tmpCost=ShipOnlyCost;
				foreach (SubUnit su in this.SubUnits)
				{
					tmpCost+=su.Cost;
				}
				return tmpCost;
			}
		}
		
		public static int ShipOnlyCost
		{
			get {return 500;}
		}
		
		
		public int HitPoints
		{
			get {return _hitPoints;}
			// Clamped to the range 0..MaxHitPoints: setting 85 gives 70, and setting -5 gives 0.
			set {_hitPoints=Math.Min(Math.Max(value,0),MaxHitPoints);}
		}
		
		public int MaxHitPoints
		{
			get {return 70;}
		}
		#endregion
		
		#region Methods
		
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "unit", string.Empty);
			XmlAttribute unitType = baseDocument.CreateAttribute("type");
			unitType.InnerText = "ship";
			nodeToAdd.Attributes.Append(unitType);
			generalUnitXmlCreation(baseDocument,nodeToAdd);
			
			XmlAttribute mpAtt = baseDocument.CreateAttribute("MP");
			mpAtt.InnerText = _movementPoints.ToString();
			nodeToAdd.Attributes.Append(mpAtt);
			XmlAttribute hpAtt = baseDocument.CreateAttribute("HP");
			hpAtt.InnerText = _hitPoints.ToString();
			nodeToAdd.Attributes.Append(hpAtt);
			upperNode.AppendChild(nodeToAdd);
		}
		
		
		public override int GetCost()
		{
			return base.GetCost() + ShipOnlyCost;
		}
		
		public  override bool CanMoveToRegion(int regionID)
		{
			if (!base.CanMoveToRegion(regionID))
				return false;
			
			
			// This runs after the base rules, so a region the base refuses is rejected without
			// this log line.
			if (!MapInfo.Instance.IsSea(regionID))
			{
				Logger.Log("[Ship] CanMoveToRegion() failed: region " + regionID + " is not a sea");
				return false;
			}
			
			return true;
		}

		public override void OnNextTurn()
		{
			ResetMovementPoints();
			foreach (SubUnit su in this.SubUnits)
			{
				su.DoNextOnShipTurn();
			}
			
		}
		
		public override void OnBeginFight()
		{
			base.OnBeginFight();
			
		}
		
		public override void OnMove()
		{
			// Movement never goes below 0, so a move made with no points left keeps it at 0.
			_movementPoints--;
			_movementPoints = Math.Max(0,_movementPoints);
		}
		
		public override Unit Clone()
		{
			// The new ship starts with full movement and hit points. Each AddSubUnit below sets
			// movement to 0, so a clone of a loaded ship ends with 0 movement, while HitPoints
			// restores the source's value.
			Ship clone = new Ship(Name, _civilization);
			foreach (SubUnit su in this.SubUnits)
			{
				clone.AddSubUnit(su.Clone());
			}
			
			clone.HitPoints = _hitPoints;
			
			return clone;
		}
		
		
		public override void AddSubUnit(SubUnit su)
		{
			base.AddSubUnit(su);
			
			// Loading a sub-unit ends the ship's movement for the turn and restores its hit points
			// to 70.
			_movementPoints = 0;
			_hitPoints = MaxHitPoints;
		}
		
		public override void RemoveSubUnit(SubUnit su)
		{
			_movementPoints = 0;
			_subUnits.Remove(su);
			notifySubUnitRemoved();
		}
		
		public void ResetMovementPoints()
		{
			_movementPoints = MaxMovementPoints;
		}
		#endregion

	}
}
