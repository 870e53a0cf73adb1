/*
 * Carries the result of a fight (the winning unit, the losing unit and the losing side's casualty
 * list) as a scenario event.
 */
using System.Collections.Generic;
using System.Xml;


namespace PRIREREN.Scenarii
{
	public class FightSolvedEvent : ScenarioEvent, ISerializationViaXML
	{
        private Unit _winner;
        private Unit _loser;
        /// <summary>
        /// The caller's list is kept by reference, so later changes to it show through
        /// LoserCasualties.
        /// </summary>
        private List<SubUnit> _loserCasualties;

		public FightSolvedEvent(Unit winner, Unit loser, List<SubUnit> loserCasualties)
		{
			_loserCasualties = loserCasualties;
            _winner = winner;
            _loser = loser;
		}

        public Unit Winner
		{
            get { return _winner; }
		}

        public Unit Loser
        {
            get { return _loser; }
        }

		public List<SubUnit> LoserCasualties
		{
			get { return _loserCasualties; }
		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
		}

		/// <summary>
		/// Any other FightSolvedEvent corresponds, because winner, loser and casualties take no
		/// part in matching.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent)
		{
			return base.IsCorresponding(testedEvent);
		}
	}

}
