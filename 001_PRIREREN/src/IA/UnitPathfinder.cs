/*
 * Picks the next region a unit should enter to reach a target region, using a depth-limited
 * recursive search over the map's neighbour graph. GetNextRegion runs the search and returns the
 * first step of the chosen route, or 0 when no route was found. Each search level reads adjacency
 * from MapInfo and legality from a BoardRulesManager built on the given BoardState. A ship moving
 * onto land is judged as an army carrying the same sub-units. Among routes that reach the target,
 * the shortest win, routes starting at sea are preferred, and remaining ties are broken through
 * the shared RandomGenerator.
 */
using System.Collections.Generic;
using System;

namespace PRIREREN.IA
{
    public class UnitPathfinder
    {
        private const bool _ALLOW_FIGHTS_DURING_DISPLACMENT = false;
        /// <summary>
        /// When true, ties among the shortest routes are broken at random instead of by neighbour
        /// order.
        /// </summary>
        private const bool _ENABLE_PATH_RANDOM_FACTOR = true;

        private static UnitPathfinder _instance;
        /// <summary>
        /// Created on first access and reused afterwards; the class keeps no search state between
        /// calls.
        /// </summary>
        public static UnitPathfinder Instance
        {
            get
            {
                _instance = _instance == null ? new UnitPathfinder() : _instance;
                return _instance;
            }
        }

        /// <summary>
        /// A failed search yields a one-element array holding 0, so a real region id of 0 cannot be
        /// told apart from failure. pathfinderRange is the most steps the route may take.
        /// </summary>
        public int GetNextRegion(Unit unit, BoardState boardState, int startingDestination, int destinationID, int pathfinderRange)
        {
            int[] result = recursivePathFinder(unit, boardState, startingDestination, destinationID, pathfinderRange);
            if (result.Length > 0)
            {
                return result[0];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns a route as region ids from the first step to finalDestination, or {0} when none
        /// fits within maxRecursivityValue steps. With a limit of 1 and a target two hops away, the
        /// neighbour loop recurses with 0, gets {0} back and finds nothing; with a limit of 2, a
        /// neighbour B adjacent to the target yields {B, target}.
        /// </summary>
        private int[] recursivePathFinder(Unit unit, BoardState boardState, int startingRegion, int finalDestination, int maxRecursivityValue)
        {
            BoardRulesManager rulesManager = new BoardRulesManager(boardState, Enums.Difficulty.Hard);
            int[] retval = new int[1];
            // At zero depth the default {0} is returned; since visited regions are not recorded,
            // this limit alone ends the recursion.
            if (maxRecursivityValue > 0)
            {
                int[] neighbour = MapInfo.Instance.GetNeighbours(startingRegion);
                bool isDestinationANeighbour = false;
                for (int ii = 0; ii < neighbour.Length; ii++)
                {
                    isDestinationANeighbour |= finalDestination == neighbour[ii];
                }

                // When the target is adjacent, only the direct step is tried; if the rules forbid
                // dropping there, the result stays {0} even if a longer detour exists.
                if (isDestinationANeighbour)
                {
                    Unit tmp;
                    // If Ship and goes on a land
                    if (unit is Ship && !MapInfo.Instance.IsSea(finalDestination) && unit.SubUnits.Count > 0)
                    {
                        // A temporary army holding the ship's sub-units makes the rules judge the
                        // landing as they would judge a land unit.
                        tmp = new Army(string.Empty, unit.Civilization);
                        foreach (var subunit in unit.SubUnits)
                        {
                            tmp.AddSubUnit(subunit);
                        }
                    }
                    else
                    {
                        tmp = unit;
                    }

                    if (rulesManager.CanDropUnitToRegion(tmp, finalDestination))
                    {
                        retval[0] = finalDestination;
                    }
                }
                else if (neighbour.Length > 0)
                {
                    List<int[]> foundPossibilities = new List<int[]>();
                    for (int ii = 0; ii < neighbour.Length; ii++)
                    {
                        Unit tmpUnit;
                        if ((unit is Ship) && !MapInfo.Instance.IsSea(neighbour[ii]) && unit.SubUnits.Count > 0)
                        {
                            tmpUnit = new Army(string.Empty, unit.Civilization);
                            foreach (var subunit in unit.SubUnits)
                            {
                                tmpUnit.AddSubUnit(subunit);
                            }
                        }
                        else
                        {
                            tmpUnit = unit;
                        }

                        // Intermediate regions must be unowned or owned by the unit's
                        // civilization, and a region holding a unit of another civilization is
                        // skipped, so routes never cross foreign territory or foreign units.
                        Player player = boardState.OwnerForRegion(neighbour[ii]);
                        if (rulesManager.CanDropUnitToRegion(tmpUnit, neighbour[ii]) &&
                            (player == null || player.Civilization == tmpUnit.Civilization))
                        {
                            Unit unitInRegion = boardState.UnitForRegion(neighbour[ii]);
                            if (unitInRegion != null && unitInRegion.Civilization != tmpUnit.Civilization)
                            {
                                continue;
                            }

                            // The recursion passes the original unit, not tmpUnit, so a ship whose
                            // landing was checked as an army is searched onward as a ship.
                            int[] recursivePath = recursivePathFinder(unit, boardState, neighbour[ii], finalDestination, maxRecursivityValue - 1);
                            bool isAPossibility = false;
                            // A failed sub-search returns {0}, so finding finalDestination in the
                            // result marks a real route.
                            for (int jj = 0; jj < recursivePath.Length; jj++)
                            {
                                if (finalDestination == recursivePath[jj])
                                {
                                    isAPossibility = true;
                                }
                            }

                            if (isAPossibility)
                            {
                                // Prepending the neighbour gives a route whose length equals its
                                // number of steps.
                                int[] possibility = new int[recursivePath.Length + 1];
                                possibility[0] = neighbour[ii];
                                for (int jj = 0; jj < recursivePath.Length; jj++)
                                {
                                    possibility[jj + 1] = recursivePath[jj];
                                }

                                foundPossibilities.Add(possibility);
                            }
                        }
                    }

                    if (foundPossibilities.Count > 0)
                    {
                        // Only routes of minimal length are kept; candidates of lengths 3, 2 and 2
                        // leave the two of length 2.
                        int closestPath = foundPossibilities[0].Length;
                        List<int[]> closestDestinations = new List<int[]>();
                        foreach (int[] possiblePath in foundPossibilities)
                        {
                            if (possiblePath.Length < closestPath)
                            {
                                closestPath = possiblePath.Length;
                            }
                        }

                        foreach (int[] possiblePath in foundPossibilities)
                        {
                            if (possiblePath.Length == closestPath)
                            {
                                closestDestinations.Add(possiblePath);
                            }
                        }

                        // If any shortest route starts at sea, routes starting on land are
                        // discarded, so ties favour a sea first step.
                        if (closestDestinations.Exists((validPath) => MapInfo.Instance.IsSea(validPath[0])))
                        {
                            closestDestinations.RemoveAll((validPath) => !MapInfo.Instance.IsSea(validPath[0]));
                        }
                        
                        if (_ENABLE_PATH_RANDOM_FACTOR)
                        {
                            retval = closestDestinations[RandomGenerator.Instance.Next(closestDestinations.Count)];
                        }
                        else
                        {
                            retval = closestDestinations[0];
                        }
                    }
                }
            }

            return retval;
        }
    }
}
