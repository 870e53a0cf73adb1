using UnityEngine;
using System.Collections;
using PRIREREN.Enums;
using System.Linq;
using PRIREREN.SubUnits;
using System.Xml;
using System.Collections.Generic;
using System;

namespace PRIREREN
{
  /// <summary>
  /// Game city state: a level in 0..MAX_LEVEL, a defence level of at least 0, and one built flag
  /// for each of the five building types. Every type is present as a dictionary key from
  /// construction on, so lookups by type never miss.
  /// </summary>
  public class City : ISerializationViaXML
  {
    public const int MAX_LEVEL = 4;
    public const int MAX_DEFENSE_LEVEL = 6;

    public delegate void CityUpgradedHandler(City city);
    public delegate void CityDowngradedHandler(City city);
	public event CityUpgradedHandler CityUpgraded;
	public event CityDowngradedHandler CityDowngraded;
	private int _level;
    private int _defenseLevel;
    private Dictionary<BuildingType, bool> _buildings = new Dictionary<BuildingType,bool>();
    #region Accesseurs

    public int Level
    {
      get { return _level; }
    }

    public int DefenseLevel
    {
      get { return _defenseLevel; }
      set { _defenseLevel = Math.Max(0, value); }
    }
    #endregion
    #region Constructor

    public City()
    {
      _defenseLevel = 0;
      _buildings.Add(BuildingType.Caserne, false);
      _buildings.Add(BuildingType.Ecurie, false);
      _buildings.Add(BuildingType.Fort, false);
      _buildings.Add(BuildingType.Temple, false);
      _buildings.Add(BuildingType.Tir, false);
    }

    public City(XmlNode currentNode)
    {
      Logger.Log("[City] creation via xml, node: " + currentNode.LocalName);
      // Loading expects the "lvl", "def" and "builts" attributes written by StaticXMLConvert; if
      // one is absent, GetNamedItem returns null and this constructor throws.
      _level = Convert.ToInt32(currentNode.Attributes.GetNamedItem("lvl").InnerText);
      _defenseLevel = Convert.ToInt32(currentNode.Attributes.GetNamedItem("def").InnerText);
      //on découpe liste des bâtiments en chaine de bits et on assigne chaque bit à chacun des batiments construits ou pas
      var builts = currentNode.Attributes.GetNamedItem("builts").InnerText.ToCharArray();

      // Flags are read by position in the order Caserne, Ecurie, Fort, Temple, Tir, which must
      // match StaticXMLConvert. A string shorter than five characters throws; any character other
      // than '1' counts as not built.
      _buildings.Add(BuildingType.Caserne, builts[0] == '1');
      _buildings.Add(BuildingType.Ecurie, builts[1] == '1');
      _buildings.Add(BuildingType.Fort, builts[2] == '1');
      _buildings.Add(BuildingType.Temple, builts[3] == '1');
      _buildings.Add(BuildingType.Tir, builts[4] == '1');
    }
    #endregion
    #region game methods

    public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode )
    {
      XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element,"city", string.Empty);
      XmlAttribute lvl = baseDocument.CreateAttribute("lvl");
      lvl.InnerText = _level.ToString();
      currentNode.Attributes.Append(lvl);
      XmlAttribute def = baseDocument.CreateAttribute("def");
      def.InnerText = _defenseLevel.ToString();
      currentNode.Attributes.Append(def);

      //creation d'un string de bits : chaque bit nous dit si oui ou non le bat. est construit 00000
      string builds = string.Empty;
      // Example: only Caserne and Temple built gives "10010". Changing this order breaks reading
      // of saved files.
      builds += (_buildings[BuildingType.Caserne]) ? "1" : "0";
      builds += (_buildings[BuildingType.Ecurie]) ? "1" : "0";
      builds += (_buildings[BuildingType.Fort]) ? "1" : "0";
      builds += (_buildings[BuildingType.Temple]) ? "1" : "0";
      builds += (_buildings[BuildingType.Tir]) ? "1" : "0";
      XmlAttribute builts = baseDocument.CreateAttribute("builts");
      builts.InnerText = builds;
      currentNode.Attributes.Append(builts);


      upperNode.AppendChild(currentNode);
    }
    public void Build()
    {
      _level++;
	// The event is raised without a null check, so it throws when no handler is subscribed; the
	// same applies to CityDowngraded and to UpgradeDefense.
	CityUpgraded(this);
    }

    public void Upgrade()
    {
      _level++;
	CityUpgraded(this);
    }

    public void Downgrade()
    {
      Logger.Log("[City] downgrade");
      _level--;
      // sous le niveau 3 -> destruction de tous les batiments
      // sous le niveau 2 -> perte des defenses
      if(_level < 3)
      {
        _buildings[BuildingType.Caserne] = false;
        _buildings[BuildingType.Ecurie] = false;
        _buildings[BuildingType.Fort] = false;
        _buildings[BuildingType.Temple] = false;
        _buildings[BuildingType.Tir] = false;
      }

      if (Level < 2)
      {
        _defenseLevel = 0;
      }
       
      // The level is clamped only after the threshold checks, so downgrading at 0 still clears
      // buildings and defences before settling back at 0.
      if(_level <= 0)
      {
        _level = 0;
      }
      CityDowngraded.Invoke(this);
    
    }

    public void Destroy()
    {
      _level = 0;
      _defenseLevel = 0;
      // The keys are copied first because assigning through the indexer while enumerating the
      // dictionary would invalidate the enumerator.
      List<BuildingType> buildingTypes = new List<BuildingType>();
      foreach(KeyValuePair<BuildingType, bool> kvp in _buildings)
      {
        buildingTypes.Add(kvp.Key);
      }
      foreach(var building in buildingTypes)
      {
        _buildings[building] = false;
      }
      CityDowngraded.Invoke(this);
    }


    /// <summary>
    ///   retourne une liste des unites constructibles en fonction des batiments
    ///   construits et de l'age de la cité
    /// </summary>
    public IList<Type> GetRecruitableUnits()
    {
      IList<Type> recruitableUnits = new List<Type>();

      // Level 3 unlocks the first tier. Level 4 keeps that tier and adds the second, so a level 4
      // city with a Caserne can recruit both Infanterie and Assassin.
      if(Level >= 3)
      {
      	if(_buildings[BuildingType.Caserne])	recruitableUnits.Add(typeof(Infanterie));
        if(_buildings[BuildingType.Tir])			recruitableUnits.Add(typeof(Tir));
        if(_buildings[BuildingType.Ecurie])		recruitableUnits.Add(typeof(Eclaireur));
        if (_buildings[BuildingType.Temple]) recruitableUnits.Add(typeof(Pretre));
      }
      if(Level == 4)
      {
      	if(_buildings[BuildingType.Caserne])	recruitableUnits.Add(typeof(Assassin));
        if(_buildings[BuildingType.Tir])			recruitableUnits.Add(typeof(Artillerie));
        if(_buildings[BuildingType.Fort])			recruitableUnits.Add(typeof(Special));
        if(_buildings[BuildingType.Ecurie])		recruitableUnits.Add(typeof(Cavalerie));
        if (_buildings[BuildingType.Temple]) recruitableUnits.Add(typeof(Mythique));

      }
      
        return recruitableUnits;
    }

    /// <summary>
    ///   detemrine si la cité peut recrutée quelquechose
    /// </summary>
    public bool CanRecruitSomething()
    {
      // This agrees with GetRecruitableUnits except at level 3 with only a Fort built: here it
      // returns true, while the list is empty, because the Fort gives units only at level 4.
      if(Level < 3)
        return false;

      foreach (bool isBuilt in _buildings.Values)
      {
        if(isBuilt)
          return true;
      }
      return false;
    }

    public bool CanRecruitShip()
    {
      return _buildings[BuildingType.Fort];
    }
    /// <summary>
    /// Retourne la reduction de dégats pour un defenseLevel donné
    /// </summary> 
    public static float GetDamageReductionForDefenseLevel(int defenseLevel)
    {
      // The reduction grows linearly and is already 0.1 at defence 0. Example: level 6 gives 0.1 *
      // 7 = 0.7.
      return 0.1f * (1 + defenseLevel);
    }

    /// <summary>
    /// Retourne la reduction de degats par rapport au niveau de défenses actuel
    /// </summary> 
    public float GetDamageReduction()
    {
      return GetDamageReductionForDefenseLevel(_defenseLevel);
    }


    public int GetBuildingsNumber()
    {
      int res = 0;
      foreach (bool isBuilding in _buildings.Values)
      {
        if (isBuilding) 
          res++;
      }
      return res;
    }

    public bool GetBuildingPresence(BuildingType building)
    {
      return _buildings[building];
    }

    public void SetBuildingPresence(BuildingType building, bool isBuilded)
    {
      _buildings[building] = isBuilded;
    }
    /// <summary>
    /// fonction qui verifie que la défense sera bien max 6 apres sa mise a jour , et effectue la m ise a jour
    /// </summary>
    public void UpgradeDefense(int additionnalDefenseLevels)
    {
      // Only a city already at or above the maximum throws. Below it, an oversized addition is
      // capped, so 5 + 3 becomes 6, and a negative argument can lower the level, even below 0,
      // since the DefenseLevel setter is bypassed.
      if (DefenseLevel < MAX_DEFENSE_LEVEL)
      {
        _defenseLevel = Math.Min(MAX_DEFENSE_LEVEL, _defenseLevel + additionnalDefenseLevels);
        CityUpgraded.Invoke(this);
      }
      else
      {
        throw new System.SystemException("[city] tried to upgrade a defense which was already at its max defense level");
      }
    }

    /// <summary>
    /// liste des types de bâtiments encore disponibles dans la cité
    /// </summary>
    public List<BuildingType> GetNoBuildedBuildings()
    {
      List<BuildingType> res = new List<BuildingType>();
      foreach (KeyValuePair<BuildingType, bool> kvp in _buildings)
      {
        if (!kvp.Value)
          res.Add(kvp.Key);
      }
      return res;
    }

    /// <summary>
    /// liste des types de bâtiments déjà construits dans la cité
    /// </summary>
    public List<BuildingType> GetBuildedBuildings()
    {
      List<BuildingType> res = new List<BuildingType>();
      foreach (KeyValuePair<BuildingType, bool> kvp in _buildings)
      {
        if (kvp.Value)
          res.Add(kvp.Key);
      }
      return res;
    }

    #endregion
  }
}
