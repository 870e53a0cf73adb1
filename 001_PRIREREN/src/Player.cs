/*
 * Represents one participant in the game: name, human or CPU control, civilization, three AI
 * tendency weights and a unique id, with its money kept in a nested ExtendedFinancialManager. The
 * basic constructor sets fixed default tendencies and draws a random nonzero id. The XML
 * constructor reads every value back from the attributes and the "EFM" child node that
 * StaticXMLConvert writes. ExtendedFinancialManager keeps the current balance together with
 * running income and spending totals per source; each spend or earn method updates them together,
 * and ResetCounters clears the totals but keeps the balance.
 */
using PRIREREN.Enums;
using UnityEngine;
using System;
using System.Xml;

namespace PRIREREN
{
    /** this class represent a player in the game, with money, AI tendances, and things like that
     */
    public class Player
    {
        //for serialization purposes
        private ulong _playerCurrentUniqueNumber;
        /// <summary>
        /// Holds all money state for this player; CurrentMoney reads through to it.
        /// </summary>
        private ExtendedFinancialManager _finances;
        private bool _cpuDriven;
        private string _playerName;
        private float _IA_Fighting_Tendance;
        private float _IA_Expansion_Tendance;
        private float _IA_Defense_Tendance;
		private CivilizationType _civilization;

		/** basic constructor
		 * money is the initialized amount of money
		 * cpuDriven to choose how the player is driven, cpu or human
		 * */
		public Player(int startingMoney, bool cpuDriven, CivilizationType civilization, string playerName)
		{
			_finances = new ExtendedFinancialManager (startingMoney);
            _cpuDriven = cpuDriven;
			_civilization = civilization;
            _playerName = playerName;

            // Default weights for a new player; loading from XML restores the saved values
            // instead.
            _IA_Fighting_Tendance = 0.9f;
            _IA_Expansion_Tendance = 0.25f;
            _IA_Defense_Tendance = 0.75f;



            // Drawn from the shared RandomGenerator, saved as the "id" attribute and restored
            // unchanged on load.
            _playerCurrentUniqueNumber = RandomGenerator.Instance.GetNonZeroULongValue();
		}

        /** xml constructor
		 * 
		 * */
        public Player(XmlNode currentNode)
        {
            Logger.Log("[Player] creation via xml, node: " + currentNode.LocalName);

            // The "EFM" child must exist; if it is missing, SelectSingleNode returns null and
            // reading the attributes throws.
            _finances = new ExtendedFinancialManager(currentNode.SelectSingleNode("EFM"));
            // Only the exact text "1" means CPU control.
            _cpuDriven = currentNode.Attributes.GetNamedItem("CPU").InnerText.CompareTo("1") == 0;
            _playerName = currentNode.Attributes.GetNamedItem("name").InnerText;
            _IA_Fighting_Tendance = Convert.ToSingle(currentNode.Attributes.GetNamedItem("fightingTendance").InnerText);
            _IA_Expansion_Tendance = Convert.ToSingle(currentNode.Attributes.GetNamedItem("expansionTendance").InnerText);
            _IA_Defense_Tendance = Convert.ToSingle(currentNode.Attributes.GetNamedItem("defenseTendance").InnerText);
            // The civilization is stored as the enum's integer value, so the enum's numbering must
            // stay stable for saved files to load.
            _civilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civ").InnerText);
            // The saved id is restored rather than drawn again, so the player keeps the same
            // identity across a save and a load.
            _playerCurrentUniqueNumber = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("id").InnerText);
        }
		
		/** get the usual player current unique number used in serialization
		 * 
		 * */
		public ulong PlayerCurrentUniqueNumber
		{
			get{ return _playerCurrentUniqueNumber; }
		}

		/** get the player financial manager
		 * 
		 * */
		public ExtendedFinancialManager Finances
		{
			get{ return _finances; }	
		}

		/** returns the current player amount of money
		 * */
		public int CurrentMoney
		{
			get{ return _finances.CurrentMoney; }
		}

		/** returns how the player is motorized
		 * true if CPU Driven, false if human driven
		 * 
		 * */
		public bool CPUDriven
		{
			get{ return _cpuDriven; }
		}

        /** get the player name
         * 
         * */
        public string Name
        {
            get { return _playerName; }    
        }

        /** get or set this player IA fighting tendance
         * 
         * */
        public float IA_Fighting_Tendance
        {
            get { return _IA_Fighting_Tendance;  }
            set { _IA_Fighting_Tendance = value; }
        }

        /** get or set this player IA expansion tendance
         * 
         * */
        public float IA_Expansion_Tendance
        {
            get { return _IA_Expansion_Tendance; }
            set { _IA_Expansion_Tendance = value; }
        }

        /** get or set this player IA defense tendance
         * 
         * */
        public float IA_Defense_Tendance
        {
            get { return _IA_Defense_Tendance; }
            set { _IA_Defense_Tendance = value; }
        }

		/** get this player civilization
		 * 
		 * */
		public CivilizationType Civilization
		{
			get{ return _civilization; }
		}

        /** write a node in a document
         * 
         * */
		public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "player", string.Empty);

            // The "EFM" child holds the financial state; the constructor finds it by name.
            _finances.StaticXMLConvert(baseDocument, currentNode);

            XmlAttribute mainCPUAttribute = baseDocument.CreateAttribute("CPU");
            mainCPUAttribute.InnerText = _cpuDriven ? "1" : "0";
            currentNode.Attributes.Append(mainCPUAttribute);

            XmlAttribute nameAttribute = baseDocument.CreateAttribute("name");
            nameAttribute.InnerText = _playerName;
            currentNode.Attributes.Append(nameAttribute);

            XmlAttribute fightingTendanceAttribute = baseDocument.CreateAttribute("fightingTendance");
            // float ToString uses the current culture, the same culture Convert.ToSingle uses when
            // reading the value back.
            fightingTendanceAttribute.InnerText = _IA_Fighting_Tendance.ToString();
            currentNode.Attributes.Append(fightingTendanceAttribute);

            XmlAttribute expansionTendanceAttribute = baseDocument.CreateAttribute("expansionTendance");
            expansionTendanceAttribute.InnerText = _IA_Expansion_Tendance.ToString();
            currentNode.Attributes.Append(expansionTendanceAttribute);

            XmlAttribute defenseTendanceAttribute = baseDocument.CreateAttribute("defenseTendance");
            defenseTendanceAttribute.InnerText = _IA_Defense_Tendance.ToString();
            currentNode.Attributes.Append(defenseTendanceAttribute);

			XmlAttribute playerCivilizationAttribute = baseDocument.CreateAttribute("civ");
			playerCivilizationAttribute.InnerText = ((int)_civilization).ToString();
			currentNode.Attributes.Append(playerCivilizationAttribute);

			XmlAttribute playerUniqueIDAttribute = baseDocument.CreateAttribute("id");
			playerUniqueIDAttribute.InnerText = _playerCurrentUniqueNumber.ToString();
			currentNode.Attributes.Append(playerUniqueIDAttribute);
            
            upperNode.AppendChild(currentNode);
        }

        /// <summary>
        /// Lets control switch between human and CPU after creation; the change is saved at the
        /// next StaticXMLConvert.
        /// </summary>
        public void SetDriveMode(bool CPUDriven)
        {
            _cpuDriven = CPUDriven;
        }

		/** class wich represent the player current financial status, from money to income, upkeeps...
		 * */
		public class ExtendedFinancialManager : ISerializationViaXML
		{

			/// <summary>
			/// The balance; the other five fields are running totals since the last ResetCounters.
			/// </summary>
			private int _currentMoney;
			private int _upkeepSpendings;
			private int _eventSpendings;
			private int _territoriesIncomes;
			private int _cityIncomes;
			private int _eventIncomes;


			/// <summary>
			/// A new manager starts with every total at zero.
			/// </summary>
			public ExtendedFinancialManager(int startingMoney)
			{
				_currentMoney = startingMoney;
			}


            /** xml constructor
             * 
             * */
            public ExtendedFinancialManager(XmlNode currentNode)
            {
                Logger.Log("[ExtendedFinancialManager] creation via xml, node: " + currentNode.LocalName);

                _currentMoney = Convert.ToInt32(currentNode.Attributes.GetNamedItem("currentMoney").InnerText);
                _upkeepSpendings = Convert.ToInt32(currentNode.Attributes.GetNamedItem("upkeepSpendings").InnerText);
                _eventSpendings = Convert.ToInt32(currentNode.Attributes.GetNamedItem("eventSpendings").InnerText);
                _territoriesIncomes = Convert.ToInt32(currentNode.Attributes.GetNamedItem("territoriesIncomes").InnerText);
                _cityIncomes = Convert.ToInt32(currentNode.Attributes.GetNamedItem("cityIncomes").InnerText);
                _eventIncomes = Convert.ToInt32(currentNode.Attributes.GetNamedItem("eventIncomes").InnerText);
            }

			/** info getters
			 * just a few functions to get info from the class
			 * 
			 * */
			public int CurrentMoney{ get{ return _currentMoney; } }
			public int UpkeepSpendings{ get { return _upkeepSpendings; } }
			public int EventSpendings{ get{ return _eventSpendings; } }
			public int TerritoriesIncomes{ get{ return _territoriesIncomes; } }
			public int CityIncomes{ get{ return _cityIncomes; } }
			public int EventIncomes{ get{ return _eventIncomes; } }
			/// <summary>
			/// Event income is not counted here: city 100, territories 50 and events 30 give
			/// Incomes 150, while Spendings includes both upkeep and event spending.
			/// </summary>
			public int Incomes{ get{ return _cityIncomes + _territoriesIncomes; } }
			public int Spendings{ get{ return _upkeepSpendings + _eventSpendings; } }

            /** write a node in a document
             * 
             * */
            public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "EFM", string.Empty);

                XmlAttribute currentMoneyAttribute = baseDocument.CreateAttribute("currentMoney");
                currentMoneyAttribute.InnerText = _currentMoney.ToString();
                currentNode.Attributes.Append(currentMoneyAttribute);

                XmlAttribute upkeepSpendingsAttribute = baseDocument.CreateAttribute("upkeepSpendings");
                upkeepSpendingsAttribute.InnerText = _upkeepSpendings.ToString();
                currentNode.Attributes.Append(upkeepSpendingsAttribute);

                XmlAttribute eventSpendingsAttribute = baseDocument.CreateAttribute("eventSpendings");
                eventSpendingsAttribute.InnerText = _eventSpendings.ToString();
                currentNode.Attributes.Append(eventSpendingsAttribute);

                XmlAttribute territoriesIncomesAttribute = baseDocument.CreateAttribute("territoriesIncomes");
                territoriesIncomesAttribute.InnerText = _territoriesIncomes.ToString();
                currentNode.Attributes.Append(territoriesIncomesAttribute);

                XmlAttribute cityIncomesAttribute = baseDocument.CreateAttribute("cityIncomes");
                cityIncomesAttribute.InnerText = _cityIncomes.ToString();
                currentNode.Attributes.Append(cityIncomesAttribute);

                XmlAttribute eventIncomesAttribute = baseDocument.CreateAttribute("eventIncomes");
                eventIncomesAttribute.InnerText = _eventIncomes.ToString();
                currentNode.Attributes.Append(eventIncomesAttribute);
                
                upperNode.AppendChild(currentNode);
            }

			/** spend money
			 * you can spend money for the upkeep of things, for wars, or for other events
			 * */
			public void SpendMoneyForUpkeep(int amount)
			{
				// Nothing checks the balance, so _currentMoney can become negative.
				_currentMoney -= amount;
				_upkeepSpendings += amount;
			}


			/** this is for other events, like Research or something else
			 * */
			public void SpendMoneyForEvent(int amount)
			{
				_currentMoney -= amount;
				_eventSpendings += amount;
			}


            /** spend money in a city
             * 
             * */
            public void SpendMoneyInCity(int amount)
            {
                // Changes only the balance, so money spent in cities never appears in Spendings.
                _currentMoney -= amount;
            }



			/** earn money
			 * you can earn money from differents sources
			 * cities, conquered territories, or other events
			 * */
			public void EarnMoneyFromTerritory(int amount)
			{
				_territoriesIncomes += amount;
				_currentMoney += amount;
			}


			public void EarnMoneyFromCity(int amount)
			{
				_cityIncomes += amount;
				_currentMoney += amount;
			}


			public void EarnMoneyFromEvent(int amount)
			{
				_eventIncomes += amount;
				_currentMoney += amount;
			}

			public void ResetCounters()
			{
				// Clears every total but leaves _currentMoney unchanged.
				_cityIncomes = 0;
				_eventSpendings = 0;
				_eventIncomes = 0;
				_territoriesIncomes = 0;
				_upkeepSpendings = 0;
			}
		}//ExtendedFinancialManager
		

		
		
		
	}//Player
}//namespace
