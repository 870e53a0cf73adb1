/*
 * Four named random seed kinds, numbered 0 to 3 in declared order.
 */
using UnityEngine;

namespace PRIREREN.Enums
{
    public enum RandomSeedType
    {
        PuzzleState,
        StrategicEvent,
        RandomSubUnitSelector,
        FightingRuleManager
    }
}
