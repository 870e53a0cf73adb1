/*
 * Runs the AI's economic decisions for the current player. It gathers the player's city sites and
 * creates recruiting, city building, upgrade and defence-building agents for each, plus a general
 * recruit agent on the civilization's VDLM region, then runs each agent once and drops the ones
 * that finish. The agent list is rebuilt from scratch on every Proceed. The lazily created
 * singleton also lends its city dictionary to SubStrategicCPUController, which refills that same
 * dictionary with its own filter.
 */
using System.Collections.Generic;
using PRIREREN.Enums;


namespace PRIREREN.IA
{
    public class SubEconomicCPUController : SubCPUController
    {
        private static SubEconomicCPUController _instance;
        /// <summary>
        /// Maps each listed City to its region ID; shared by every caller and overwritten by each
        /// getAvailableCitiesList call.
        /// </summary>
        private Dictionary<City, int> _availableCities;

        public SubEconomicCPUController() : base()
        {
            _availableCities = new Dictionary<City, int>();
            _subAgentsList = new List<KeyValuePair<int, AIAgent>>();
        }

        public static SubEconomicCPUController Instance
        {
            get
            {
                _instance = _instance == null ? new SubEconomicCPUController() : _instance;
                return _instance;
            }
        }

        public void Reset()
        {
            _availableCities.Clear();
            _subAgentsList.Clear();
        }

        /// <summary>
        /// Scans regions 1 to RegionCount for city sites owned by the current player, keeping level
        /// 0 cities only when get0LevelCities is true. The returned dictionary is this instance's
        /// own field, so a later call clears what an earlier caller holds. Dictionary.Add throws if
        /// one City object is returned for two regions.
        /// </summary>
        public Dictionary<City, int> getAvailableCitiesList(BoardState boardState, bool get0LevelCities)
        {
            _availableCities.Clear();
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                if (boardState.OwnerForRegion(i) == boardState.CurrentPlayer &&
                    MapInfo.Instance.IsCitySite(i))
                {
                    if ((get0LevelCities && boardState.CityForRegion(i).Level == 0) || boardState.CityForRegion(i).Level > 0)
                    {
                        _availableCities.Add(boardState.CityForRegion(i), i);
                    }
                }
            }
            return _availableCities;
        }

        public void Proceed(BoardRulesManager boardRulesManager)
        {
            Player allegedPlayer = boardRulesManager.BoardState.CurrentPlayer;
            // Level 0 cities are included here so that builder agents can be created for them
            // below.
            getAvailableCitiesList(boardRulesManager.BoardState, true);
            _subAgentsList.Clear();
            for(int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                if (MapInfo.Instance.IsCitySite(i) && _availableCities.ContainsKey(boardRulesManager.GetCityForRegion(i)))
                {
                    City tmpCity = boardRulesManager.GetCityForRegion(i);
                    if (tmpCity.GetRecruitableUnits().Count > 0)
                    {
                        // The recruit tendance is: if defence exceeds fighting, the larger of
                        // expansion and defence, otherwise fighting. With defence 0.6, fighting
                        // 0.4 and expansion 0.3 it gives 0.6; with defence 0.2 and fighting 0.5 it
                        // gives 0.5 whatever expansion is.
                        addIAAgent(i, new AIRecruitAgent(i, i, false, allegedPlayer, allegedPlayer.IA_Defense_Tendance > allegedPlayer.IA_Fighting_Tendance ? allegedPlayer.IA_Expansion_Tendance > allegedPlayer.IA_Defense_Tendance ? allegedPlayer.IA_Expansion_Tendance : allegedPlayer.IA_Defense_Tendance : allegedPlayer.IA_Fighting_Tendance));
                    }
                    if (tmpCity.CanRecruitShip())
                    {
                        addIAAgent(i, new AIRecruitAgent(i, i, true, allegedPlayer, allegedPlayer.IA_Defense_Tendance > allegedPlayer.IA_Fighting_Tendance ? allegedPlayer.IA_Expansion_Tendance > allegedPlayer.IA_Defense_Tendance ? allegedPlayer.IA_Expansion_Tendance : allegedPlayer.IA_Defense_Tendance : allegedPlayer.IA_Fighting_Tendance));
                    }
                    // Level 0 cities get a builder agent driven by expansion; built cities get an
                    // upgrade agent at the larger of defence and fighting, plus a defence-builder
                    // agent at defence.
                    if (tmpCity.Level == 0)
                    {
                        addIAAgent(i, new AICityBuilderAgent( i, allegedPlayer, allegedPlayer.IA_Expansion_Tendance));
                    }
                    else
                    {
                        addIAAgent(i, new AICityUpgradeAgent(i, allegedPlayer, allegedPlayer.IA_Defense_Tendance > allegedPlayer.IA_Fighting_Tendance ? allegedPlayer.IA_Defense_Tendance : allegedPlayer.IA_Fighting_Tendance));
                        addIAAgent(i, new AICityDefenseBuilderAgent(i, allegedPlayer, allegedPlayer.IA_Defense_Tendance));
                    }
                }
                else if(MapInfo.Instance.GetVDLMRegionForCivilization(allegedPlayer.Civilization) == i && boardRulesManager.BoardState.OwnerForRegion(i) == allegedPlayer) {
                    // The civilization's VDLM region gets a general recruit agent at the fighting
                    // tendance, but only when the player owns it and it was not already handled
                    // above as an available city.
                    addIAAgent(MapInfo.Instance.GetVDLMRegionForCivilization(allegedPlayer.Civilization), new AIGeneralRecruitAgent(MapInfo.Instance.GetVDLMRegionForCivilization(allegedPlayer.Civilization), allegedPlayer, allegedPlayer.IA_Fighting_Tendance));
                }
            }

            // Finished agents are collected and removed after the loop, because changing a List
            // inside its own foreach throws.
            List<KeyValuePair<int, AIAgent>> toRemove = new List<KeyValuePair<int, AIAgent>>();

            foreach(KeyValuePair<int, AIAgent> kvp in _subAgentsList)
            {
                // LaunchProcess is only called for agents of the player who is playing now; a true
                // result marks the agent for removal.
                if(boardRulesManager.BoardState.CurrentPlayer == kvp.Value.AllegedPlayer && kvp.Value.LaunchProcess(boardRulesManager))
                {
                    toRemove.Add(new KeyValuePair<int, AIAgent>(kvp.Key, kvp.Value));
                }
            }

            foreach(KeyValuePair<int, AIAgent> kvp in toRemove)
            {
                _subAgentsList.Remove(kvp);
            }

            toRemove.Clear();
        }
    }
}
