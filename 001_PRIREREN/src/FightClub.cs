/*
 * Runs repeated random fights between armies of different civilizations and tracks, per
 * civilization, a win count and a cost-weighted win score. NextFight builds two random
 * five-subunit armies and hands them to a FightAutoResolver over a 9 by 9 puzzle. It then credits
 * whichever army still has subunits and increments the fight counter, which GetVictoryRatio and
 * GetWeight both divide by.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.RuleManagers;


namespace PRIREREN
{
	public class FightClub
	{
		public static readonly CivilizationType[] AllCivTypes = {
			CivilizationType.Rome, CivilizationType.Carthage, CivilizationType.Egypte,
			CivilizationType.Grece, CivilizationType.Perse,
		};
		private int _fightNum;
		private Type[] _allSubunitTypes = {
			typeof(Infanterie), typeof(Cavalerie), typeof(Assassin),
			typeof(Artillerie), typeof(Tir), typeof(Mythique),
			typeof(Pretre), typeof(Eclaireur), typeof(Special),
		};
		private IDictionary<CivilizationType, int> _victoryCount = new Dictionary<CivilizationType, int>();
		private IDictionary<CivilizationType, float> _weight = new Dictionary<CivilizationType, float>();
		private Random _random = new Random();


		/// <summary>
		/// Every civilization in AllCivTypes starts at zero, so the dictionary lookups in NextFight
		/// and in the getters find their key.
		/// </summary>
		public FightClub()
		{
			foreach (CivilizationType civ in AllCivTypes)
			{
				_victoryCount[civ] = 0;
				_weight[civ] = 0;
			}
		}
		/// <summary>
		/// Before the first fight the divisor is 0, so the float division gives NaN (0/0) instead
		/// of throwing.
		/// </summary>
		public float GetVictoryRatio(CivilizationType civ)
		{
			return (float)_victoryCount[civ] / (float)_fightNum;
		}
		public float GetWeight(CivilizationType civ)
		{
			return _weight[civ] / (float)_fightNum;
		}


		public int FightNum
		{
			get { return _fightNum; }
		}
		public void NextFight()
		{
			Army attacker = getRandomArmy();
			Army defender;
			do
			{
				defender = getRandomArmy();
			} while (attacker.Civilization == defender.Civilization);
			// With an attacker costing 200 and a defender costing 100, deltaCost is 2. An attacker
			// win adds 0.5 and a defender win adds 2, so beating a costlier army scores more.
			float deltaCost = (float)attacker.Cost / (float)defender.Cost;
			FightAutoResolver resolver = new FightAutoResolver(
				new FightingRuleManager(new PuzzleState(9, 9, new TokenType[] {
								TokenType.CorpsACorps, TokenType.Rapide, TokenType.Distance,
								TokenType.Mystique, TokenType.Tactique, TokenType.Personnage,
								TokenType.Bomb }, 6),
							Difficulty.Hard, attacker, true,
							defender, true,
							-1, 0, 0), null);
			if (attacker.SubUnits.Count > 0)
			{
				_victoryCount[attacker.Civilization]++;
				_weight[attacker.Civilization] += 1 / deltaCost;
			}
			else if (defender.SubUnits.Count > 0)
			{
				_victoryCount[defender.Civilization]++;
				_weight[defender.Civilization] += deltaCost;
			}
			else
				throw new Exception("oops");
			_fightNum++;
		}

		private Army getRandomArmy()
		{
			CivilizationType civ = (CivilizationType)_random.Next(AllCivTypes.Length);
			Army result = new Army("Random army", civ);
			while (result.SubUnits.Count < 5)
			{
				Type subunitType = _allSubunitTypes[_random.Next(_allSubunitTypes.Length)];
				// Each listed type needs a constructor taking only a CivilizationType; otherwise
				// GetConstructor returns null and Invoke throws.
				var constructor = subunitType.GetConstructor(new[] { typeof(CivilizationType) });
				var subunitInstance = constructor.Invoke(new Object[] { civ }) as SubUnit;
				result.AddSubUnit(subunitInstance);
			}
			return result;
		}
	}
}
