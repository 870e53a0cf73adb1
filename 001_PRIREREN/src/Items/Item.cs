/*
 * Models an item that carries two effect lists, several bonus values and a power-point gauge. An
 * item is built in one of three ways: from a saved XML element, from an ID alone, or from an ID
 * plus string parameters that a switch turns into preset effects and bonuses. itemXMLCreation
 * writes back the same attributes and child elements that the XML constructor reads. In a fight,
 * BeginStrike commits the begin-fight effects, and the gauge can be raised through AddPowerPoints
 * or SetPowerPoints up to the per-ID maximum. CanStrike reports when the gauge is full, and
 * UseInFight empties it and commits the manual-use effects. Cost, rank, gauge maximum and display
 * text are looked up by item ID in shared singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Effects;

namespace PRIREREN.Items
{
	/// <summary>
	/// Behaviour tied to a specific ID lives in two places: the parametric constructor's switch and
	/// DoNextBoardTurn. An ID that appears in only one of them gets only that part.
	/// </summary>
	public class Item : IItem, ISerializationViaXML
	{	
		public const int NO_FIGHT_RANK = -1;
		
		#region fields
		/// <summary>
		/// Effects committed at the start of a strike by BeginStrike. After XML loading this stays
		/// null when the element has no beginFightEffects child.
		/// </summary>
		protected List<Effect> _beginFightEffects;
		/// <summary>
		/// Effects committed by UseInFight. After XML loading this stays null when the element has
		/// no manualUseEffects child.
		/// </summary>
		protected List<Effect> _manualUseEffects;
		/// <summary>
		/// SetPowerPoints keeps this between 0 and MaxPowerPoints. The direct writes in the
		/// constructors, UseInFight and Reset do not pass through that clamp.
		/// </summary>
		protected float _currentPowerPoints;
		/// <summary>
		/// Key for the localization strings and for every ItemsInfo lookup.
		/// </summary>
		protected int _itemID;
		
		/// <summary>
		/// Defaults to 1. Only cases 2, 3, 19 and 20 of the parametric constructor, the XML
		/// constructor and the setter change it.
		/// </summary>
		protected float _defenseBonus = 1f;
		/// <summary>
		/// Subunit classes attached to the defense bonus. It starts empty in every constructor;
		/// case 3 fills it with Hero and General0 to General4.
		/// </summary>
		protected List<Type> _defenseBonusSUFilter = new List<Type>();
		/// <summary>
		/// Defaults to 1 and is set only by case 15, the expBonus attribute or the setter.
		/// </summary>
		private float _expBonus = 1f;
		/// <summary>
		/// Defaults to 0. Case 7 sets it together with _strikeBonusOnlyForShip; otherwise it comes
		/// from XML or the setter.
		/// </summary>
		protected float _strikeBonus;
		/// <summary>
		/// Becomes true only through case 7, the text "1" in XML, or the setter.
		/// </summary>
		protected bool _strikeBonusOnlyForShip;
		#endregion
		
		#region constructor
		/// <summary>
		/// Leaves the bonus fields at their field defaults and the filter list empty.
		/// </summary>
		public Item()
		{
			_itemID = 0;
			_currentPowerPoints = 0;
			_beginFightEffects = new List<Effect>();
			_manualUseEffects = new List<Effect>();
		}
		
		/// <summary>
		/// Each effect child is dispatched on its type attribute to the matching Effect subclass's
		/// XML constructor. An unrecognized type throws and aborts the whole load. Children with
		/// another local name are skipped, and a missing type attribute makes GetNamedItem return
		/// null so the InnerText access fails.
		/// </summary>
		public Item(XmlNode currentNode)
		{
			Logger.Log("[Item] creation via xml, node: " + currentNode.LocalName);
		
			// When this child is absent the list is never created and stays null, and
			// itemXMLCreation then leaves it out on save.
			XmlNode beginFightEffectsNode = currentNode.SelectSingleNode("beginFightEffects");
			if(beginFightEffectsNode != null)
			{
				_beginFightEffects = new List<Effect>();
				for(XmlNode effectEntryNode = beginFightEffectsNode.FirstChild; effectEntryNode != null; effectEntryNode = effectEntryNode.NextSibling)
				{
					if(effectEntryNode.LocalName.CompareTo("effect") == 0)
					{
						Effect effectLoaded = null;
						String effectType = effectEntryNode.Attributes.GetNamedItem("type").InnerText;
						
						if(effectType.CompareTo("DefenseBonusEffect") == 0)
						{
							effectLoaded = new DefenseBonusEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("ForceToStrikeEffect") == 0)
						{
							effectLoaded = new ForceToStrikeEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("HealthVariationEffect") == 0)
						{
							effectLoaded = new HealthVariationEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("OneStepAheadForPersonnageEffect") == 0)
						{
							effectLoaded = new OneStepAheadForPersonnageEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("PowerPointVariationEffect") == 0)
						{
							effectLoaded = new PowerPointVariationEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("ReplayInPuzzleEffect") == 0)
						{
							effectLoaded = new ReplayInPuzzleEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("TwicePPEarnedEffect") == 0)
						{
							effectLoaded = new TwicePPEarnedEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("UnitHPRelativeReorganizationEffect") == 0)
						{
							effectLoaded = new UnitHPRelativeReorganizationEffect(effectEntryNode);
						}
						else
							throw new Exception("[subUnit] unknow effect type for xml loading: " + effectType);
							
						// Entries are added in document order, which is the order BeginStrike
						// later commits them.
						_beginFightEffects.Add(effectLoaded);
					}
				}
			}
			
			// Same dispatch as above, this time filling the manual-use list that UseInFight
			// commits.
			XmlNode manualUseEffectsNode = currentNode.SelectSingleNode("manualUseEffects");
			if(manualUseEffectsNode != null)
			{
				_manualUseEffects = new List<Effect>();
				for(XmlNode effectEntryNode = manualUseEffectsNode.FirstChild; effectEntryNode != null; effectEntryNode = effectEntryNode.NextSibling)
				{
					if(effectEntryNode.LocalName.CompareTo("effect") == 0)
					{
						Effect effectLoaded = null;
						String effectType = effectEntryNode.Attributes.GetNamedItem("type").InnerText;
						
						if(effectType.CompareTo("DefenseBonusEffect") == 0)
						{
							effectLoaded = new DefenseBonusEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("ForceToStrikeEffect") == 0)
						{
							effectLoaded = new ForceToStrikeEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("HealthVariationEffect") == 0)
						{
							effectLoaded = new HealthVariationEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("OneStepAheadForPersonnageEffect") == 0)
						{
							effectLoaded = new OneStepAheadForPersonnageEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("PowerPointVariationEffect") == 0)
						{
							effectLoaded = new PowerPointVariationEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("ReplayInPuzzleEffect") == 0)
						{
							effectLoaded = new ReplayInPuzzleEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("TwicePPEarnedEffect") == 0)
						{
							effectLoaded = new TwicePPEarnedEffect(effectEntryNode);
						}
						else
						if(effectType.CompareTo("UnitHPRelativeReorganizationEffect") == 0)
						{
							effectLoaded = new UnitHPRelativeReorganizationEffect(effectEntryNode);
						}
						else
							throw new Exception("[subUnit] unknow effect type for xml loading: " + effectType);
							
						_manualUseEffects.Add(effectLoaded);
					}
				}
			}
			
			// These attributes are required, since a missing one makes GetNamedItem return null.
			// Convert.ToSingle and Convert.ToInt32 parse with the current culture, the same
			// culture used by the plain ToString calls in itemXMLCreation.
			_currentPowerPoints = Convert.ToSingle(currentNode.Attributes.GetNamedItem("currentPP").InnerText);
			_itemID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("ID").InnerText);
			_defenseBonus = Convert.ToSingle(currentNode.Attributes.GetNamedItem("defBonus").InnerText);
			
			// The defBonusSUFilter element must exist, because its FirstChild is read without a
			// null check. itemXMLCreation always writes it, even when the filter is empty.
			XmlNode sufNode = currentNode.SelectSingleNode("defBonusSUFilter");
			for(XmlNode currentType = sufNode.FirstChild; currentType != null; currentType = currentType.NextSibling)
			{
				if(currentType.LocalName.CompareTo("type") == 0)
				{
					Type typeToAdd = null;
					// Names are matched against Type.Name as written by itemXMLCreation. Only the
					// 17 subunit classes listed here are recognized; any other name throws.
					String classeName = currentType.InnerText;
					if(classeName.CompareTo("Artillerie") == 0)
					{
						typeToAdd = typeof(Artillerie);
					}
					else
					if(classeName.CompareTo("Assassin") == 0)
					{
						typeToAdd = typeof(Assassin);
					}
					else
					if(classeName.CompareTo("Cavalerie") == 0)
					{
						typeToAdd = typeof(Cavalerie);
					}
					else
					if(classeName.CompareTo("Eclaireur") == 0)
					{
						typeToAdd = typeof(Eclaireur);
					}
					else
					if(classeName.CompareTo("General0") == 0)
					{
						typeToAdd = typeof(General0);
					}
					else
					if(classeName.CompareTo("General1") == 0)
					{
						typeToAdd = typeof(General1);
					}
					else
					if(classeName.CompareTo("General2") == 0)
					{
						typeToAdd = typeof(General2);
					}
					else
					if(classeName.CompareTo("General3") == 0)
					{
						typeToAdd = typeof(General3);
					}
					else
					if(classeName.CompareTo("General4") == 0)
					{
						typeToAdd = typeof(General4);
					}
					else
					if(classeName.CompareTo("Hero") == 0)
					{
						typeToAdd = typeof(Hero);
					}
					else
					if(classeName.CompareTo("Infanterie") == 0)
					{
						typeToAdd = typeof(Infanterie);
					}
					else
					if(classeName.CompareTo("Monster") == 0)
					{
						typeToAdd = typeof(Monster);
					}
					else
					if(classeName.CompareTo("Mythique") == 0)
					{
						typeToAdd = typeof(Mythique);
					}
					else
					if(classeName.CompareTo("Personnage") == 0)
					{
						typeToAdd = typeof(Personnage);
					}
					else
					if(classeName.CompareTo("Pretre") == 0)
					{
						typeToAdd = typeof(Pretre);
					}
					else
					if(classeName.CompareTo("Special") == 0)
					{
						typeToAdd = typeof(Special);
					}
					else
					if(classeName.CompareTo("Tir") == 0)
					{
						typeToAdd = typeof(Tir);
					}
					else
						throw new Exception("[item] unknow defense SU filter type for xml loading: " + classeName);
					
					// Types are appended in document order and duplicates are kept, so the list
					// comes back as it was saved.
					_defenseBonusSUFilter.Add(typeToAdd);
				}
			}
			
			_expBonus = Convert.ToSingle(currentNode.Attributes.GetNamedItem("expBonus").InnerText);
			_strikeBonus = Convert.ToSingle(currentNode.Attributes.GetNamedItem("strikeBonus").InnerText);
			// Only the exact text "1" gives true; "0", "true" or anything else gives false.
			String strike = currentNode.Attributes.GetNamedItem("strikeBonusOnlyForShip").InnerText;
			_strikeBonusOnlyForShip = strike.CompareTo("1") == 0;
		}
		
		/// <summary>
		/// Builds a bare item with empty effect lists and default bonuses. Clone starts from this
		/// constructor, so the per-ID presets of the parametric constructor are not run.
		/// </summary>
		public Item(int itemID)
		{
			_itemID = itemID;
			_currentPowerPoints = 0f;
			_beginFightEffects = new List<Effect>();
			_manualUseEffects = new List<Effect>();
		}
		
		/// <summary>
		/// Builds preset effects and bonuses from the item ID, reading numeric values from
		/// additionnalParameters. Cases that read parameters first check the exact count and throw
		/// on a mismatch. Floats are parsed with en-US number format, so "1.5" is accepted whatever
		/// the machine culture. Int16.Parse uses the current culture and throws on non-integer
		/// text.
		/// </summary>
		public Item(int itemID, List<String> additionnalParameters)
		{
			_itemID = itemID;
			_beginFightEffects = new List<Effect>();
			_manualUseEffects = new List<Effect>();
			switch(itemID)
			{
			// Sets only the defense multiplier and leaves the filter empty.
			case 2:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				_defenseBonus = float.Parse(additionnalParameters[0], new CultureInfo("en-US").NumberFormat);
				break;
			
			// Takes the same single parameter as case 2, but also fills the filter with the Hero
			// and General classes.
			case 3:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				_defenseBonus = float.Parse(additionnalParameters[0], new CultureInfo("en-US").NumberFormat);
				_defenseBonusSUFilter.Add(typeof(Hero));
				_defenseBonusSUFilter.Add(typeof(General0));
				_defenseBonusSUFilter.Add(typeof(General1));
				_defenseBonusSUFilter.Add(typeof(General2));
				_defenseBonusSUFilter.Add(typeof(General3));
				_defenseBonusSUFilter.Add(typeof(General4));
				break;
			
			// Case 4, like case 99, adds nothing here. Its per-turn behaviour is in
			// DoNextBoardTurn.
			case 4:
				break;
				
			case 6:
				// Two begin-fight effects with the same flags, for line selector indices 0 and 1,
				// committed in that order.
				ForceToStrikeEffect striftop = new ForceToStrikeEffect(false, false, true);
				striftop.AddSelector(new LineNumberSelector(0, false));
				AddBeginFightEffect(striftop);
				
				ForceToStrikeEffect stribot = new ForceToStrikeEffect(false, false, true);
				stribot.AddSelector(new LineNumberSelector(1, false));
				AddBeginFightEffect(stribot);
				break;
				
			// Example: the parameter "0.25" sets _strikeBonus to 0.25 and marks it as ship-only.
			case 7:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				_strikeBonus = float.Parse(additionnalParameters[0], new CultureInfo("en-US").NumberFormat);
				_strikeBonusOnlyForShip = true;
				break;
				
			// The reorganization effect is added first, so BeginStrike commits it before the three
			// strike effects for line indices 0, 1 and 2.
			case 11:
				UnitHPRelativeReorganizationEffect urre = new UnitHPRelativeReorganizationEffect(true, true);
				AddBeginFightEffect(urre);
				
				ForceToStrikeEffect str1 = new ForceToStrikeEffect(false, false, false);
				str1.AddSelector(new LineNumberSelector(0, false));
				AddBeginFightEffect(str1);
				
				ForceToStrikeEffect str2 = new ForceToStrikeEffect(false, false, false);
				str2.AddSelector(new LineNumberSelector(1, false));
				AddBeginFightEffect(str2);
				
				ForceToStrikeEffect str3 = new ForceToStrikeEffect(false, false, false);
				str3.AddSelector(new LineNumberSelector(2, false));
				AddBeginFightEffect(str3);
				break;
				
			case 15:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				_expBonus = float.Parse(additionnalParameters[0], new CultureInfo("en-US").NumberFormat);
				break;
				
			case 19:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				_defenseBonus = float.Parse(additionnalParameters[0], new CultureInfo("en-US").NumberFormat);
				break;
			
			// Sets the defense multiplier here; DoNextBoardTurn also grants this ID a movement
			// bonus.
			case 20:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				_defenseBonus = float.Parse(additionnalParameters[0], new CultureInfo("en-US").NumberFormat);
				break;
			
			case 25:
				ForceToStrikeEffect strikeUseEffect = new ForceToStrikeEffect(false, true, false);
				PerSubUnitClassSelector striScl = new PerSubUnitClassSelector();
				striScl.AddUnitClass(typeof(Eclaireur));
				striScl.AddUnitClass(typeof(Assassin));
				strikeUseEffect.AddSelector(striScl);
				
				AddManualUseEffect(strikeUseEffect);
				break;
				
			// Index 0 is the power-point variation and index 1 the health variation. Example:
			// ["10", "-4"] gives a PP variation of 10 and a health variation of -4.
			case 26:
				if(additionnalParameters.Count != 2)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve = new HealthVariationEffect(Int16.Parse(additionnalParameters[1]), true, false);
				hve.AddSelector(new LineNumberSelector(2, true));
				AddManualUseEffect(hve);
				
				PowerPointVariationEffect ppve = new PowerPointVariationEffect(Int16.Parse(additionnalParameters[0]), false, false, false);
				PerSubUnitClassSelector psel3 = new PerSubUnitClassSelector();
				psel3.AddUnitClass(typeof(Infanterie));
				ppve.AddSelector(psel3);
				AddManualUseEffect(ppve);
				break;
				
			case 29:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve2 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				hve2.AddSelector(new LineNumberSelector(-1, true));
				AddManualUseEffect(hve2);
				break;
			
			case 30:
				AddManualUseEffect(new TwicePPEarnedEffect());
				break;
				
			// The order is the reverse of case 26: index 0 is the health variation and index 1 the
			// power-point variation.
			case 31:
				if(additionnalParameters.Count != 2)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve3 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				hve3.AddSelector(new RandomSubUnitSelector());
				AddManualUseEffect(hve3);
				
				PowerPointVariationEffect ppve2 = new PowerPointVariationEffect(Int16.Parse(additionnalParameters[1]), false, false, false);
				PerSubUnitClassSelector psel4 = new PerSubUnitClassSelector();
				psel4.AddUnitClass(typeof(Hero));
				ppve2.AddSelector(psel4);
				AddManualUseEffect(ppve2);
				break;
				
			case 34:
				ForceToStrikeEffect steff = new ForceToStrikeEffect(false, false, false);
				PerSubUnitClassSelector psel = new PerSubUnitClassSelector();
				psel.AddUnitClass(typeof(Mythique));
				steff.AddSelector(psel);
				
				AddManualUseEffect(steff);
				break;
				
			case 35:
				UnitHPRelativeReorganizationEffect urre2 = new UnitHPRelativeReorganizationEffect(true, true);
				AddManualUseEffect(urre2);
				break;
				
			case 37:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				PowerPointVariationEffect ppve3 = new PowerPointVariationEffect(Int16.Parse(additionnalParameters[0]), false, false, false);
				PerSubUnitClassSelector psel5 = new PerSubUnitClassSelector();
				psel5.AddUnitClass(typeof(Mythique));
				ppve3.AddSelector(psel5);
				AddManualUseEffect(ppve3);
				break;
				
			case 39:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve4 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				PerSubUnitClassSelector psel2 = new PerSubUnitClassSelector();
				psel2.AddUnitClass(typeof(Pretre));
				hve4.AddSelector(psel2);
				AddManualUseEffect(hve4);
				break;
			
			case 40:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				PowerPointVariationEffect ppve4 = new PowerPointVariationEffect(30, false, false, false);
				WoundedSubUnitsSelector wsel = new WoundedSubUnitsSelector();
				
				ppve4.AddSelector(wsel);
				AddManualUseEffect(ppve4);
				break;
				
			case 41:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				PowerPointVariationEffect ppve5 = new PowerPointVariationEffect(Int16.Parse(additionnalParameters[0]), true, false, false);
				
				AddManualUseEffect(ppve5);
				break;
				
			case 42:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve5 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				hve5.AddSelector(new LineNumberSelector(1, true));
				AddManualUseEffect(hve5);
				break;
				
			case 43:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve6 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				hve6.AddSelector(new WeakestSubUnitSelector());
				AddManualUseEffect(hve6);
				break;
				
			case 44:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve701 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), false, false);
				hve701.AddSelector(new LineNumberSelector(0, true));
				HealthVariationEffect hve702 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), false, false);
				hve702.AddSelector(new LineNumberSelector(1, true));
				
				AddManualUseEffect(hve701);
				AddManualUseEffect(hve702);
				break;
				
			case 45:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve8 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				hve8.AddSelector(new LineNumberSelector(-1, true));
				AddManualUseEffect(hve8);
				break;
				
			case 46:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve9 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				hve9.AddSelector(new HightestPowerValueUnitSelector(true));
				AddManualUseEffect(hve9);
				break;
				
			case 47:
				if(additionnalParameters.Count != 1)
					throw new Exception("[Item] corrupted additionnal parameters list for parametric creation of item " + _itemID);
				HealthVariationEffect hve10 = new HealthVariationEffect(Int16.Parse(additionnalParameters[0]), true, false);
				PerSubUnitClassSelector psel6 = new PerSubUnitClassSelector();
				psel6.AddUnitClass(typeof(Infanterie));
				psel6.AddUnitClass(typeof(Assassin));
				hve10.AddSelector(psel6);
				AddManualUseEffect(hve10);
				break;
				
			case 49:
				OneStepAheadForPersonnageEffect osap = new OneStepAheadForPersonnageEffect(true);
				AddManualUseEffect(osap);
				break;
				
			case 50:
				ForceToStrikeEffect eff = new ForceToStrikeEffect(false, false, false);
				eff.AddSelector(new RandomSubUnitTypeSelector());
				AddManualUseEffect(eff);
				break;
				
			case 99:
				break;
			
			// Any ID from 1 to 50 without its own case gets a fixed health variation of -3 on line
			// selector 1. Examples are 1 and 5, and also 21 and 22, which have board-turn
			// behaviour. IDs of 0 or below and IDs above 50 other than 99 throw.
			default:
				if(itemID <= 0 || itemID > 50)
					throw new Exception("[Item] non-referenced item ID for parametric creation");
				
				HealthVariationEffect dee = new HealthVariationEffect((float)-3f, true, false);
				dee.AddSelector(new LineNumberSelector(1, true));
				
				AddManualUseEffect(dee);
				break;
			}
		}
		
		#endregion
		#region properties
		/// <summary>
		/// The base item answers Personnage. The property is virtual, so subclasses may answer
		/// something else.
		/// </summary>
		public virtual TokenType RequiredToken
		{
			get
			{
				return TokenType.Personnage;
			}
		}
		
		/// <summary>
		/// The getter returns the live list, so a caller that adds to it or clears it changes this
		/// item. Clone relies on this when it clears the new item's list.
		/// </summary>
		public List<Effect> BeginFightEffects
		{
			get
			{
				return _beginFightEffects;
			}
			set
			{
				_beginFightEffects = value;
			}
		}
		
		public List<Effect> ManualUseEffects
		{
			get
			{
				return _manualUseEffects;
			}
			set
			{
				_manualUseEffects = value;
			}
		}
		
		/// <summary>
		/// Read-only. Writes go through SetPowerPoints or AddPowerPoints, which apply the clamp.
		/// </summary>
		public float CurrentPowerPoints
		{
			get
			{
				return _currentPowerPoints;
			}
		}
			
		/// <summary>
		/// The name is localized by ID: ID 7 reads the key "Item/7/Name". Description and Annex
		/// below follow the same key pattern.
		/// </summary>
		public virtual String ItemName
		{
			get
			{
				return LocalizationManager.Instance.GetString("Item/"+_itemID+"/Name");
			}
		}
		
		public String ItemDescription
		{
			get
			{
				return LocalizationManager.Instance.GetString("Item/"+_itemID+"/Description");
			}
		}
		
		public String ItemAnnex
		{
			get
			{
				return LocalizationManager.Instance.GetString("Item/"+_itemID+"/Annex");
			}
		}
		
		public int ItemID
		{
			get
			{
				return _itemID;
			}
		}
		
		public float DefenseBonus
		{
			get
			{
				return _defenseBonus;
			}
			set
			{
				_defenseBonus = value;
			}
		}

		/// <summary>
		/// Returns the live filter list. There is no setter, so Clone adds to this list directly.
		/// </summary>
		public List<Type> DefenseBonusSUFilter
		{
			get
			{
				return _defenseBonusSUFilter;
			}
		}
			
		public float ExpBonus
		{
			get
			{
				return _expBonus;
			}
			set
			{
				_expBonus = value;
			}
		}
		
		/// <summary>
		/// Exposes _strikeBonus under another name; the XML attribute is strikeBonus.
		/// </summary>
		public float StrikeBonusAdditionnalMultiplicator
		{
			get
			{
				return _strikeBonus;
			}
			set
			{
				_strikeBonus = value;
			}
		}
		
		public bool StrikeBonusOnlyForShip
		{
			get
			{
				return _strikeBonusOnlyForShip;
			}
			set
			{
				_strikeBonusOnlyForShip = value;
			}
		}
		
		/// <summary>
		/// Costs, rank, usability and gauge maximum are not stored on the instance. They are
		/// fetched from ItemsInfo by ID on every read.
		/// </summary>
		public int BuyCost
		{
			get
			{
				return ItemsInfo.Instance.GetBuyCost(_itemID);
			}
		}
		
		public int SellCost
		{
			get
			{
				return ItemsInfo.Instance.GetSellCost(_itemID);
			}
		}
		
		public virtual int FightRank
		{
			get
			{
				return ItemsInfo.Instance.GetFightRank(_itemID);
			}
		}
		
		public virtual Boolean UsableInFight
		{
			get
			{
				return ItemsInfo.Instance.GetUsableInFight(_itemID);
			}
		}
		
		public virtual int MaxPowerPoints
		{
			get
			{
				return ItemsInfo.Instance.GetMaxPowerPoints(_itemID);
			}
		}
		
		/// <summary>
		/// Throws for items that ItemsInfo marks as not usable in fight, so callers must check
		/// UsableInFight first. Otherwise it is true once the gauge is full: with a maximum of 10,
		/// a value of 10 gives true and 9.5 gives false.
		/// </summary>
		public Boolean CanStrike
		{
			get
			{
				if(!UsableInFight)
					throw new System.SystemException("[item] a non-usable in fight item is interrogated on its strike capability");
				return CurrentPowerPoints >= MaxPowerPoints && UsableInFight;
			}
		}
		#endregion
		#region public methods
		/// <summary>
		/// Clamps to the range 0 to MaxPowerPoints: with a maximum of 10, 12 stores 10 and -3
		/// stores 0. The maximum comes from ItemsInfo at each call.
		/// </summary>
		public void SetPowerPoints(float value)
		{
			_currentPowerPoints = Math.Min(Math.Max(value, 0), MaxPowerPoints);
		}
		
		/// <summary>
		/// Goes through SetPowerPoints so the sum is clamped: 7 plus 5 with a maximum of 10 gives
		/// 10, and a negative delta cannot take the gauge below 0.
		/// </summary>
		public void AddPowerPoints(float delta)
		{
			SetPowerPoints(_currentPowerPoints + delta);
		}
		
		/// <summary>
		/// Creates an item element tagged with type "Item" and fills it through itemXMLCreation.
		/// Only then is it appended under upperNode, so the element is attached complete.
		/// </summary>
		public virtual void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{	
			XmlNode itemNode = baseDocument.CreateNode(XmlNodeType.Element, "item", String.Empty);
			XmlAttribute itemType = baseDocument.CreateAttribute("type");
			itemType.InnerText = "Item";
			itemNode.Attributes.Append(itemType);
			
			itemXMLCreation(baseDocument, itemNode);
			
			upperNode.AppendChild(itemNode);
		}
		
		/// <summary>
		/// Writes the names the XML constructor reads: effect lists as child elements that each
		/// effect serializes itself into, plain values as attributes, and the filter as type
		/// children holding Type.Name. Numbers use plain ToString, i.e. the current culture. A null
		/// effect list is skipped, while an empty one still produces an empty element.
		/// </summary>
		protected void itemXMLCreation(XmlDocument baseDocument, XmlNode currentNode)
		{
			if(_beginFightEffects != null)
			{
				XmlNode beginFightEffectsNode = baseDocument.CreateNode(XmlNodeType.Element, "beginFightEffects", String.Empty);
				
				foreach(Effect bfEffect in _beginFightEffects)
					bfEffect.StaticXMLConvert(baseDocument, beginFightEffectsNode);
				
				currentNode.AppendChild(beginFightEffectsNode);
			}
			
			if(_manualUseEffects != null)
			{
				XmlNode manualUseEffectsNode = baseDocument.CreateNode(XmlNodeType.Element, "manualUseEffects", String.Empty);
				
				foreach(Effect muEffect in _manualUseEffects)
					muEffect.StaticXMLConvert(baseDocument, manualUseEffectsNode);
				
				currentNode.AppendChild(manualUseEffectsNode);
			}
			
			XmlAttribute currentPowerPointsNode = baseDocument.CreateAttribute("currentPP");
			currentPowerPointsNode.InnerText = this._currentPowerPoints.ToString();
			currentNode.Attributes.Append(currentPowerPointsNode);
			
			XmlAttribute iDNode = baseDocument.CreateAttribute("ID");
			iDNode.InnerText = _itemID.ToString();
			currentNode.Attributes.Append(iDNode);
			
			XmlAttribute defenseBonusNode = baseDocument.CreateAttribute("defBonus");
			defenseBonusNode.InnerText = _defenseBonus.ToString();
			currentNode.Attributes.Append(defenseBonusNode);
			
			XmlNode sufNode = baseDocument.CreateNode(XmlNodeType.Element, "defBonusSUFilter", String.Empty);
			foreach(Type currentType in _defenseBonusSUFilter)
			{
				XmlElement typeNode = baseDocument.CreateElement("type");
				typeNode.InnerText = currentType.Name;
				sufNode.AppendChild(typeNode);
			}
			currentNode.AppendChild(sufNode);
			
			XmlAttribute expBonusNode = baseDocument.CreateAttribute("expBonus");
			expBonusNode.InnerText = _expBonus.ToString();
			currentNode.Attributes.Append(expBonusNode);
			
			XmlAttribute strikeBonusNode = baseDocument.CreateAttribute("strikeBonus");
			strikeBonusNode.InnerText = _strikeBonus.ToString();
			currentNode.Attributes.Append(strikeBonusNode);
			
			XmlAttribute strikeBonusForShipNode = baseDocument.CreateAttribute("strikeBonusOnlyForShip");
			// Saved as "1" or "0", because the loader treats only "1" as true.
			strikeBonusForShipNode.InnerText = _strikeBonusOnlyForShip == true ? "1" : "0";
			currentNode.Attributes.Append(strikeBonusForShipNode);
		}
		
		/// <summary>
		/// Applies per-turn board effects for IDs 4, 20, 21 and 22; every other ID does nothing.
		/// Each of these cases looks up the owning Personnage through boardRulesManager and throws
		/// if none is found.
		/// </summary>
		public void DoNextBoardTurn(BoardRulesManager boardRulesManager)
		{
			switch(_itemID)
			{
			case 4:
				Personnage buyer4 = boardRulesManager.GetOwnerForItem(this);
				if(buyer4 == null)
					throw new System.Exception("[Item] didn't find owner for item" + _itemID);
				// The bonus is incremented before MovementPoints is refilled from
				// MaxMovementPoints. IDs 4 and 20 run identical steps.
				buyer4.MovementPointsBonus++;
				buyer4.MovementPoints = buyer4.MaxMovementPoints;
				break;
				
			case 20:
				Personnage buyer20 = boardRulesManager.GetOwnerForItem(this);
				if(buyer20 == null)
					throw new System.Exception("[Item] didn't find owner for item" + _itemID);
				buyer20.MovementPointsBonus++;
				buyer20.MovementPoints = buyer20.MaxMovementPoints;
				break;
				
			case 21:
				Personnage buyer21 = boardRulesManager.GetOwnerForItem(this);
				if(buyer21 == null)
					throw new System.Exception("[Item] didn't find owner for item" + _itemID);
				// Every subunit in the owner's unit except Personnage instances gets an upkeep
				// multiplier of 0.5. The value is assigned rather than multiplied, so running this
				// every turn leaves it at 0.5.
				float mvmtBonus = 0.5f; 
				Unit ownerUnit = boardRulesManager.GetSubUnitUnit(buyer21);
				if(ownerUnit == null)
					throw new System.Exception("[Item] didn't find owner unit for item" + _itemID);
				foreach(SubUnit su in ownerUnit.SubUnits)
				{
					if(!(su is Personnage))
						su.UpkeepMultiplicator = mvmtBonus;
				}
				break;
				
			case 22:
				Personnage buyer22 = boardRulesManager.GetOwnerForItem(this);
				if(buyer22 == null)
					throw new System.Exception("[Item] didn't find owner for item" + _itemID);
				Unit ownerUnit22 = boardRulesManager.GetSubUnitUnit(buyer22);
				if(ownerUnit22 == null)
					throw new System.Exception("[Item] didn't find owner unit for item" + _itemID);
				// Unlike case 21, this includes the owner and any other Personnage in the unit.
				// Each subunit gains one bonus point and a refill every time this method runs.
				foreach(SubUnit su in ownerUnit22.SubUnits)
				{
					su.MovementPointsBonus++;
					su.MovementPoints = su.MaxMovementPoints;
				}
				break;
			}
		}
		
		/// <summary>
		/// Commits each begin-fight effect in list order, all with the same two units and the
		/// shared authorTargetDamagesList. The power-point gauge is not touched.
		/// </summary>
		public void BeginStrike(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
		{
			if(_beginFightEffects.Count > 0)
			{
				foreach(Effect effect in _beginFightEffects)
				{
					effect.Commit(playingUnit, waitingUnit, authorTargetDamagesList);
				}
			}
		}
		
		/// <summary>
		/// Empties the gauge first, then commits each manual-use effect in list order with the
		/// shared damages list. It does not check CanStrike itself.
		/// </summary>
		public void UseInFight(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
		{
			_currentPowerPoints = 0f;
			if(_manualUseEffects.Count > 0)
			{
				foreach(Effect effect in _manualUseEffects)
				{
					effect.Commit(playingUnit, waitingUnit, authorTargetDamagesList);
				}
			}	
		}

		/// <summary>
		/// Appends to the live list. The parametric constructor and Clone build their effect lists
		/// through this method and AddBeginFightEffect.
		/// </summary>
		public void AddManualUseEffect(PRIREREN.Effects.Effect effectToAdd)
		{
			_manualUseEffects.Add(effectToAdd);
		}
		
		public void AddBeginFightEffect(PRIREREN.Effects.Effect effectToAdd)
		{
			_beginFightEffects.Add(effectToAdd);
		}
		
		/// <summary>
		/// Resets only the gauge; effects and bonuses are kept. OnEndFight delegates here.
		/// </summary>
		public void Reset()
		{
			_currentPowerPoints = 0f;
		}
		
		public void OnEndFight()
		{
			Reset();
		}
		
		/// <summary>
		/// Builds a text listing the name, the gauge as current/max, then each list with one effect
		/// per line. An empty list prints "none" with no newline, so the next header follows on the
		/// same line.
		/// </summary>
		public String PrintItem()
		{
			String mfz = ItemName + ", PP:" + CurrentPowerPoints + "/" + MaxPowerPoints + "\nManual Effects:\n" ;
			
			if(_manualUseEffects.Count > 0)
			{
				foreach(Effect efft in _manualUseEffects)
				{
					mfz += efft.PrintEffect() + "\n";
				}
			}
			else
				mfz += "none";
				
			mfz += "Begin fight Effects:\n";
			
			if(_beginFightEffects.Count > 0)
			{
				foreach(Effect efft in _beginFightEffects)
				{
					mfz += efft.PrintEffect() + "\n";
				}
			}
			else
				mfz += "none";
				
			return mfz;
		}
		
		/// <summary>
		/// Starts from the ID-only constructor, so the parametric presets are not rebuilt and all
		/// state is copied from this item instead. The same Effect objects are added to the clone,
		/// so both items share them. Power points pass through SetPowerPoints and are clamped
		/// against the current maximum.
		/// </summary>
		public virtual Item Clone()
		{
			Item it = new Item(_itemID);
			
			it.SetPowerPoints(CurrentPowerPoints);
			
			it.BeginFightEffects.Clear();
			foreach(Effect effect in _beginFightEffects)
			{		
				it.AddBeginFightEffect(effect);
			}
				
			it.ManualUseEffects.Clear();
			foreach(Effect effect in _manualUseEffects)
			{
				it.AddManualUseEffect(effect);
			}
			
			it.DefenseBonus = DefenseBonus;
			it.ExpBonus = ExpBonus;
			it.StrikeBonusAdditionnalMultiplicator = StrikeBonusAdditionnalMultiplicator;
			it.StrikeBonusOnlyForShip = StrikeBonusOnlyForShip;
			if(_defenseBonusSUFilter.Count > 0)
			{
				foreach(Type type in _defenseBonusSUFilter)
				{
					it.DefenseBonusSUFilter.Add(type);
				}
			}
			return it;
		}
		
		/// <summary>
		/// Sums only the negative health variations among the manual-use effects, so the result is
		/// 0 or below: effects of -3 and +5 give -3. Begin-fight effects and other effect types are
		/// ignored.
		/// </summary>
		public float GetStrengthEvaluation()
		{
			float cST = 0f;
			if(_manualUseEffects != null && _manualUseEffects.Count > 0)
			{
				foreach(Effect effect in _manualUseEffects)
				{
					if(effect is HealthVariationEffect)
					{
						cST += (effect as HealthVariationEffect).HealthVariationValue >= 0 ? 0f : (effect as HealthVariationEffect).HealthVariationValue;
					}
				}
			}
			return cST;
		}
		
		/// <summary>
		/// Mirrors GetStrengthEvaluation but counts only positive health variations: effects of -3
		/// and +5 give 5.
		/// </summary>
		public float GetHealingEvaluation()
		{
			float cST = 0f;
			if(_manualUseEffects != null && _manualUseEffects.Count > 0)
			{
				foreach(Effect effect in _manualUseEffects)
				{
					if(effect is HealthVariationEffect)
					{
						cST += (effect as HealthVariationEffect).HealthVariationValue <= 0 ? 0f : (effect as HealthVariationEffect).HealthVariationValue;
					}
				}
			}
			return cST;
		}
		#endregion
	}
}
