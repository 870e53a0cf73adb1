using System;
using System.Collections.Generic;
using System.Globalization;
using PRIREREN.Items;

namespace PRIREREN
{
	/// <summary>
	/// Item table read from the items resource. One item a line, fields separated by ';':
	/// id;buyCost;sellCost;fightRank;usableInFight(0|1);maxPowerPoints[;param...]. The params are
	/// what the item is built with; a fight rank of -1 is Item.NO_FIGHT_RANK. Blank lines and lines
	/// starting with '#' are skipped.
	/// </summary>
	public class ItemsInfo
	{
		private class ItemDatas
		{
			public int BuyCost;
			public int SellCost;
			public int FightRank;
			public bool UsableInFight;
			public int MaxPowerPoints;
			public List<string> Parameters;
		}

		private static ItemsInfo _instance;
		private Dictionary<int, ItemDatas> _itemDatas = new Dictionary<int, ItemDatas>();

		public static ItemsInfo Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ItemsInfo();
				}
				return _instance;
			}
		}

		public ItemsInfo()
		{
		}

		/// <summary>
		/// A line read again for the same id replaces the earlier one. A line with fewer than six
		/// fields or a field that is not a number throws.
		/// </summary>
		public void LoadCSV(string text)
		{
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] fields = line.Split(';');
				ItemDatas datas = new ItemDatas();
				datas.BuyCost = Int32.Parse(fields[1], CultureInfo.InvariantCulture);
				datas.SellCost = Int32.Parse(fields[2], CultureInfo.InvariantCulture);
				datas.FightRank = Int32.Parse(fields[3], CultureInfo.InvariantCulture);
				datas.UsableInFight = fields[4].Trim() == "1";
				datas.MaxPowerPoints = Int32.Parse(fields[5], CultureInfo.InvariantCulture);
				datas.Parameters = new List<string>();
				for (int i = 6; i < fields.Length; i++)
					datas.Parameters.Add(fields[i].Trim());
				_itemDatas[Int32.Parse(fields[0], CultureInfo.InvariantCulture)] = datas;
			}
		}

		/// <summary>
		/// A new item each call, built with the parameters of its line.
		/// </summary>
		public Item GetItemFromID(int itemID)
		{
			return new Item(itemID, new List<string>(_itemDatas[itemID].Parameters));
		}

		public int GetBuyCost(int itemID)
		{
			return _itemDatas[itemID].BuyCost;
		}

		public int GetSellCost(int itemID)
		{
			return _itemDatas[itemID].SellCost;
		}

		public int GetFightRank(int itemID)
		{
			return _itemDatas[itemID].FightRank;
		}

		public bool GetUsableInFight(int itemID)
		{
			return _itemDatas[itemID].UsableInFight;
		}

		public int GetMaxPowerPoints(int itemID)
		{
			return _itemDatas[itemID].MaxPowerPoints;
		}
	}
}
