/*
 * Models a land unit built from sub-units: it writes itself to XML as a unit element typed army,
 * forwards move and turn events to each member, and derives movement and cost from its members.
 * Movement is the minimum over members, so the army moves at its slowest member's pace, while cost
 * is the plain sum. GetRandomArmy builds a random force, and Clone rebuilds the army member by
 * member.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using UnityEngine;

namespace PRIREREN
{
    public class Army : Unit
    {
        public Army(string name, CivilizationType civilization) :
            base(name, civilization)
        {
        }

        public Army(XmlNode currentNode) :
            base(currentNode)
        {
            Logger.Log("[Army] creation via xml, node: " + currentNode.LocalName);
        }

        /// <summary>
        /// Only the type attribute is specific to Army; generalUnitXmlCreation fills in the shared
        /// unit data before the node is attached to upperNode.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode unitNode = baseDocument.CreateNode(XmlNodeType.Element, "unit", string.Empty);

            XmlAttribute typeAttribut = baseDocument.CreateAttribute("type");
            typeAttribut.InnerText = "army";
            unitNode.Attributes.Append(typeAttribut);

            generalUnitXmlCreation(baseDocument, unitNode);

            upperNode.AppendChild(unitNode);
        }

        /// <summary>
        /// A requested hero is added before the draw loop, so it takes one of the five places, yet
        /// its cost is never taken from the budget. An affordable type stays in the candidate list,
        /// so the same type can be drawn several times.
        /// </summary>
        public static Army GetRandomArmy(int budget, bool withHero)
        {
            CivilizationType[] countryFaction =
            {
                CivilizationType.Rome,
                CivilizationType.Carthage,
                CivilizationType.Egypte,
                CivilizationType.Grece,
                CivilizationType.Perse
            };
            Army arm = new Army("Random army", (CivilizationType) UnityEngine.Random.Range(0, countryFaction.Length));
            int tmpBudget = budget;

            Type[] members =
            {
                typeof(Infanterie),
                typeof(Cavalerie),
                typeof(Assassin),
                typeof(Artillerie),
                typeof(Tir),
                typeof(Mythique),
                typeof(Pretre),
                typeof(Eclaireur),
                typeof(Special)
            };
            IList<Type> memberList = new List<Type>(members);

            if (withHero)
            {
                arm.AddSubUnit(new Hero(arm.Civilization));
            }

            System.Random random = new System.Random();
            do
            {
                Type memberType = memberList[random.Next(0, memberList.Count)];

                // Each member type is built through its public constructor taking a
                // CivilizationType, so every member shares the army's civilization.
                SubUnit newMember = memberType.GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { arm.Civilization }) as SubUnit;

                // A type is dropped as soon as it is drawn and fails either check, so the loop
                // ends once every type is too costly for what is left or the army is full. For
                // example, with 10 left and a draw costing 7, 3 remains, and any later draw
                // costing over 3 removes its type.
                if ((tmpBudget - newMember.Cost) >= 0 && arm.SubUnits.Count < 5)
                {
                    tmpBudget -= newMember.Cost;
                    arm.AddSubUnit(newMember);
                }
                else
                {
                    memberList.Remove(memberType);
                }
            } while (memberList.Count > 0);

            return arm;
        }

        public override void OnMove()
        {
            foreach (SubUnit subunit in _subUnits)
            {
                subunit.DoMove();
            }
        }

        public override void OnNextTurn()
        {
            foreach (SubUnit subunit in _subUnits)
            {
                subunit.DoNextBoardTurn();
            }
        }

        public override int MovementPoints
        {
            get
            {
                // An empty army reports 0 instead of failing on the first index.
                if (_subUnits.Count == 0) { return 0; }

                int minMove = _subUnits[0].MovementPoints;
                foreach(SubUnit subUnit in _subUnits)
                {
                    minMove = Math.Min(minMove, subUnit.MovementPoints);
                }
                return minMove;
            }
        }

        public override int Cost
        {
            get
            {
                int cost = 0;
                foreach (SubUnit subUnit in SubUnits)
                {
                    cost += subUnit.Cost;
                }
                return cost;
            }
        }

        public override Unit Clone()
        {
            // The copy gets the same label and civilization, and each member is added through
            // SubUnit.Clone in the original order.
            Army unit = new Army(Label, _civilization);
            foreach (SubUnit subUnit in _subUnits)
            {
                unit.AddSubUnit(subUnit.Clone());
            }
            return unit;
        }
    }
}
