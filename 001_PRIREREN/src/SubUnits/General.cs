/*
 * Abstract base for the general sub-units: when built for a civilization, each starts with three
 * empty item slots, and every general has battle rank 10. Name and Description resolve
 * localization keys from the civilization and the runtime class name, so Rome's General2 reads
 * Rome/General2/Name. When a general is killed, each item it still holds is removed from its
 * inventory.
 */
using UnityEngine;
using System.Xml;
using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.Items;

namespace PRIREREN.SubUnits
{
    public abstract class General : Personnage, ISerializationViaXML
    {
        public General(CivilizationType civilization) : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
            // Three slots; KillThisSubUnit also walks exactly three slots.
            _itemInventory = new Item[3];

            for (int i = 0; i < 3; ++i)
            {
                _itemInventory[i] = null;
            }
        }

        protected General(XmlNode currentNode) : base(currentNode)
        {
        }

        public override int BattleRank
        {
            get { return 10; }
        }


        /// <summary>
        /// returns LocalisationManager's string for name
        /// located at NamePath location
        /// </summary>
        public override string Name
        {
            get
            {
                return LocalizationManager.Instance.GetString(NamePath);
            }
        }

        /// <summary>
        /// given by civilization and effective type
        /// </summary>
        public override string NamePath
        {
            get
            {
                // Uses GetType() rather than typeof(General), so each subclass gets its own key,
                // in the same format as SubUnitInfo.NamePath.
                return Civilization.ToString() + "/" + this.GetType().Name + "/Name";
            }
        }

        public override string Description
        {
            get
            {
                // Same key shape as NamePath, ending in Description.
                return LocalizationManager.Instance.GetString(Civilization.ToString() + "/" + this.GetType().Name + "/Description");
            }
        }

        public override void KillThisSubUnit()
        {
            Logger.Log("[General] general is killed");
            for (int i = 0; i < 3; ++i)
            {
                if (_itemInventory[i] != null)
                {
                    // Passes true for every item still held; empty slots are skipped.
                    RemoveItemFromInventory(_itemInventory[i], true);
                }
            }
        }
    }
}
