/*
 * Effect contract: accepts unit selectors, and Commit turns both units plus per-author target
 * damage lists into effects.
 */
using System.Collections.Generic;

using PRIREREN.Enums;

namespace PRIREREN.Effects
{
    interface IEffect
    {
        IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);

        void AddSelector(UnitSelector us);
    }
}
