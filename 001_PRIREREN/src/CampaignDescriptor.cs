/*
 * Holds up to four campaign slots for one civilization, keeping each slot's name, type,
 * special-location flag and difficulty in parallel arrays indexed by slot, plus the highest
 * mission index passed to ValidCampaign.
 */
using System;

namespace PRIREREN
{
	public class CampaignDescriptor
	{
		private PRIREREN.Enums.CivilizationType _civ;
		private Type[] _campaignType = new Type[4];
		private bool[] _allowSpecialLocation = new bool[4];
		private string[] _campaignName = new string[4];
		private int _currentCampaign = -1;
		private PRIREREN.Enums.Difficulty[] _difficulty = new PRIREREN.Enums.Difficulty[4];
		
		public CampaignDescriptor(PRIREREN.Enums.CivilizationType civ)
		{
			_civ = civ;
		}
		
		/// <summary>
		/// Slots 4 and above are silently ignored. The uint parameter rules out negative slots,
		/// while the int getters throw for any index outside 0 to 3.
		/// </summary>
		public void AddCampaign(uint index, string name, System.Type type, bool allowSpecialLocations = false, PRIREREN.Enums.Difficulty d = PRIREREN.Enums.Difficulty.Medium)
		{
			if(index < 4)
			{
				_campaignName[index] = name;
				_campaignType[index] = type;
				_allowSpecialLocation[index] = allowSpecialLocations;
				_difficulty[index] = d;
			}
		}

		public PRIREREN.Enums.CivilizationType Civilization
		{
			get {return _civ;}
		}
		
		public string GetCampaignName(int n)
		{
			return _campaignName[n];
		}

		public System.Type GetCampaignClass(int n)
		{
			return _campaignType[n];
		}

		public PRIREREN.Enums.Difficulty GetDifficulty(int n)
		{
			return _difficulty[n];
		}

		public int CampaignDone { 
			get { 
				return _currentCampaign; 
			} 
		}
		
		public bool AllowSpecialLocations(int n)
		{
			return _allowSpecialLocation[n];
		}
		
		/// <summary>
		/// The value is only ever raised: ValidCampaign(2) followed by ValidCampaign(1) leaves
		/// CampaignDone at 2.
		/// </summary>
		public void ValidCampaign(int mission)
		{
			if(_currentCampaign < mission)
				_currentCampaign = mission;
		}
	}
}
