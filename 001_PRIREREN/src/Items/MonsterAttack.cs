using System;
using System.Xml;
using PRIREREN;
using PRIREREN.Effects;
using PRIREREN.Enums;

namespace PRIREREN.Items
{
    /// <summary>
    /// Monster Attack items
    /// Do not forget that ItemID == FightRank
    /// </summary>
    public class MonsterAttack : Item, ISerializationViaXML
    {
        #region private attributes

        /// <summary>
        /// Together with the item ID, which is also the fight rank, this owner ID is the key for
        /// every MonsterInfo lookup: token, max PP and strike effects.
        /// </summary>
        private int _ownerID;

        #endregion

        /// <summary>
        /// simple constructor
        /// </summary>
        /// <param name="ownerID"></param>
        /// <param name="id"></param>
        public MonsterAttack(int ownerID, int id)
        {
            _itemID = id;
            _ownerID = ownerID;
            // A new attack starts with no power points; Clone restores the count afterwards with
            // SetPowerPoints.
            _currentPowerPoints = 0;
            // Manual-use effects come from MonsterInfo for this owner and rank; Clone clears them
            // before copying so they are not doubled.
            _manualUseEffects = MonsterInfo.Instance.GetMonsterAttackStrikeEffects(_ownerID, _itemID);
        }

        /// <summary>
        /// creation via xml node
        /// </summary>
        /// <param name="currentNode"></param>
        public MonsterAttack(XmlNode currentNode)
            : base(currentNode)
        {
            Logger.Log("[MonsterAttack] creation via xml, node: " + currentNode.LocalName);
            // The base constructor reads the shared item fields. The owner attribute is required,
            // since GetNamedItem returns null when it is missing and InnerText then throws.
            _ownerID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
        }
        
        #region public properties
        /// <summary>
        /// Required token for the current monster attack
        /// </summary>
        public override TokenType RequiredToken { get { return MonsterInfo.Instance.GetMonsterAttackToken(_ownerID, _itemID); } }

        /// <summary>
        /// The fight rank of a monster attack is its item ID
        /// </summary>
        public override int FightRank { get { return _itemID; } }

        /// <summary>
        /// Monster attack can be used with an action input
        /// </summary>
        public override bool UsableInFight { get { return true; } }

        /// <summary>
        /// Monster attacks have customized PP amount
        /// </summary>
        public override int MaxPowerPoints { get { return MonsterInfo.Instance.GetMonsterAttackMaxPP(_ownerID, _itemID); } }

        /// <summary>
        /// the item name
        /// </summary>
        public override string ItemName { get { return "monster attack, rank: " + _itemID + ", owner: "+ _ownerID; } }
        #endregion

        #region partial implementation of itemXMLCreation
        /// <summary>
        /// Converts a monster attack in a valid xml node which could be loaded by the corresponding constructor
        /// </summary>
        /// <param name="baseDocument"></param>
        /// <param name="upperNode"></param>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // Main node
            XmlNode mainNode = baseDocument.CreateNode(XmlNodeType.Element, "item", String.Empty);
            // Type explicit
            XmlAttribute typeAttr = baseDocument.CreateAttribute("type");
            typeAttr.InnerText = "MonsterAttack";
            mainNode.Attributes.Append(typeAttr);
            // itemXMLCreation adds the shared item data to the node before it is attached to
            // upperNode.
            itemXMLCreation(baseDocument, mainNode);

            // The XML constructor reads this attribute back to rebuild the MonsterInfo lookups, so
            // it must be written.
            XmlAttribute ownerAttr = baseDocument.CreateAttribute("owner");
            ownerAttr.InnerText = _ownerID.ToString();
            mainNode.Attributes.Append(ownerAttr);

            upperNode.AppendChild(mainNode);
        }

        #endregion

        #region Clonable contract implementation

        /// <summary>
        /// Clone this item
        /// </summary>
        /// <returns></returns>
        public override Item Clone()
        {
            MonsterAttack newItem = new MonsterAttack(_ownerID, _itemID);
            // Set power points
            // make a copy of lists
            newItem.SetPowerPoints(CurrentPowerPoints);
            // The constructor already filled the manual-use list from MonsterInfo. Clearing both
            // lists before copying makes the clone hold this item's current effects instead of the
            // defaults plus copies.
            newItem.BeginFightEffects.Clear();
            foreach (Effect e in _beginFightEffects)
                newItem.AddBeginFightEffect(e);
            newItem.ManualUseEffects.Clear();
            foreach (Effect e in _manualUseEffects)
                newItem.AddManualUseEffect(e);
            return newItem;
        }
        #endregion
    }
}
