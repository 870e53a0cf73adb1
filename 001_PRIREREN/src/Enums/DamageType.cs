/*
 * Seven damage kinds with default numbering, so reordering the names changes the integer each name
 * maps to.
 */
using PRIREREN.Effects;
using PRIREREN.Items;

using UnityEngine;

namespace PRIREREN.Enums
{
    public enum DamageType
    {
        CLOSE_DAMAGE_TYPE,
        SPEED_DAMAGE_TYPE,
        DISTANCE_DAMAGE_TYPE,
        MYSTIQUE_DAMAGE_TYPE,
        SPECIAL_DAMAGE_TYPE,
        PERSONNAGE_DAMAGE_TYPE,
        ITEM_DAMAGE_TYPE
    }
}
