/*
 * Contract for items hooked into board turns and fights, receiving both units and per-author
 * target damage lists.
 */
using System.Collections.Generic;

using PRIREREN.Enums;
using PRIREREN.Effects;

namespace PRIREREN.Items
{
    public interface IItem
    {
        void DoNextBoardTurn(BoardRulesManager boardRulesManager);
        void BeginStrike(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);
        void UseInFight(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);
        void OnEndFight();

        /// <summary>
        /// Returns the concrete Item type rather than IItem.
        /// </summary>
        Item Clone();
    }
}
