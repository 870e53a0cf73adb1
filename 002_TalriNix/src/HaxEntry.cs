/*
 * Turns typed keyword phrases into game-state changes for the current player. OnGUI appends each
 * printable key to a rolling 20-character buffer; when the buffer holds one of eight phrases it is
 * cleared and that phrase's code is stored. The next Update runs the matching effect through the
 * BoardRulesManager taken from GameSingleton in Start, may play a sound from the AssetHolder, and
 * resets the code. Effects grant money, hand out or clear regions, act on enemy units, drop or
 * move the player's own sub-units, or restart the board's dual audio player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HaxEntry : MonoBehaviour
{
    PRIREREN.BoardRulesManager _boardRulesManager;
    private string _cheatString = string.Empty;
    AssetHolder _assetHolder;
    /// <summary>
    /// Pending effect: 0 for none, 1 to 8 for an effect queued by OnGUI and consumed by the next
    /// Update.
    /// </summary>
    private int _toPlayHax;

	void Start ()
	{
	    _boardRulesManager = GameSingleton.Instance.BoardRulesManager;
        _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
	}

    void OnGUI()
    {
        // Only key presses that carry a printable character extend the buffer.
        if (Event.current.rawType == EventType.KeyDown && Event.current.character != '\0')
        {
            _cheatString += Event.current.character;
            // Keeps only the last 20 typed characters: after the 21st key, Substring(1) drops the
            // oldest.
            _cheatString = _cheatString.Substring(Math.Max(0, _cheatString.Length - 20));
                // On ne devrait pas avoir besoin de _ plus de 20 caractères...
            if (_cheatString.Contains("zeushelpme"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 1;
            }
            if (_cheatString.Contains("givemefive"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 2;
            }
            if (_cheatString.Contains("killthemall"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 3;
            }
            if (_cheatString.Contains("fromhell"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 4;
            }
            if (_cheatString.Contains("lifegen"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 5;
            }
            if (_cheatString.Contains("harvestfest"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 6;
            }
            if (_cheatString.Contains("totalrecall"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 7;
            }
            if (_cheatString.Contains("nostringforyou"))
            {
                _cheatString = string.Empty;
                _toPlayHax = 8;
            }
        }
    }

    void Update()
    {
        // Game-state changes run here rather than in OnGUI; each queued code runs in one frame
        // only, as _toPlayHax returns to 0 at the end.
        switch (_toPlayHax)
        {
            // Code 1 adds 5000 to the current player's money and plays the cash sound.
            case 1:
                _cheatString = string.Empty;
				_boardRulesManager.GetCurrentPlayer().Finances.EarnMoneyFromEvent(5000);
                _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, PRIREREN.SaveManager.Instance.SoundVolume);
                break;
            case 2:
                _cheatString = string.Empty;
                // Code 2 gathers every unowned land region among IDs 1 to RegionCount.
                List<int> unownedRegionIndices = new List<int>();
                for (int i = 1; i <= PRIREREN.MapInfo.Instance.RegionCount; i++)
                {
                    if (_boardRulesManager.BoardState.OwnerForRegion(i) == null && !PRIREREN.MapInfo.Instance.IsSea(i))
                        unownedRegionIndices.Add(i);
                }
                if (unownedRegionIndices.Count > 0)
                {
                    // Up to five distinct regions are taken; each pick leaves the list so it
                    // cannot be drawn again. Example: three candidates give three picks, ten give
                    // five.
                    int min = Math.Min(5, unownedRegionIndices.Count);
                    for (int i = 0; i < min; i++)
                    {
                        int index = unownedRegionIndices[PRIREREN.RandomGenerator.Instance.Next(unownedRegionIndices.Count)];
						_boardRulesManager.BoardState.UpdateOwner(index, _boardRulesManager.GetCurrentPlayer().Civilization);
                        // Any unit still on the region is removed once ownership passes to the
                        // current civilization.
                        if (_boardRulesManager.GetUnitForRegion(index) != null)
							_boardRulesManager.BoardState.RemoveUnit(_boardRulesManager.GetUnitForRegion(index));
                        unownedRegionIndices.Remove(index);
                    }
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundPonay, PRIREREN.SaveManager.Instance.SoundVolume);
                }
                break;
            case 3:
                _cheatString = string.Empty;
				// Code 3 targets units whose civilization is playing and differs from the current
				// player's.
				List<PRIREREN.Unit> ennemiesUnits = new List<PRIREREN.Unit>();
                PRIREREN.Unit[] units = _boardRulesManager.BoardState.Units;
                for (int i = units.Length, j = 0; j < i; j++)
                {
					if (_boardRulesManager.BoardState.IsPlayingCivilization(units[j].Civilization) && units[j].Civilization != _boardRulesManager.GetCurrentPlayer().Civilization)
                        ennemiesUnits.Add(units[j]);
                }
                if (ennemiesUnits.Count > 0)
                {
                    foreach (PRIREREN.Unit unitToKill in ennemiesUnits)
                    {
                        // Each enemy unit is stripped from its last sub-unit down until one
                        // remains, and that one goes to ExecuteSubUnit with 1.0f and false.
                        while (unitToKill.SubUnits.Count > 1)
                        {
                            unitToKill.RemoveSubUnit(unitToKill.SubUnits[unitToKill.SubUnits.Count - 1]);
                        }
                        if (unitToKill.SubUnits.Count > 0)
                            _boardRulesManager.ExecuteSubUnit(unitToKill.SubUnits[0], 1.0f, false);
                    }
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundWooooh, PRIREREN.SaveManager.Instance.SoundVolume);
                }
                break;
            case 4:
                _cheatString = string.Empty;
                // Code 4 makes five separate attempts; soundPlayed records whether any army was
                // dropped.
                bool soundPlayed = false;
                for(int i=0;i<5;i++)
                {
					PRIREREN.Army hellArmy = new PRIREREN.Army(string.Empty, _boardRulesManager.GetCurrentPlayer().Civilization);
                    hellArmy.AddSubUnit(new PRIREREN.SubUnits.Mythique(_boardRulesManager.GetCurrentPlayer().Civilization));
                    List<int> dropAreas = new List<int>();
                    // Targets are recomputed per attempt, so earlier drops are seen by
                    // CanDropUnitToRegion. A region qualifies when the drop is allowed, the
                    // current player owns it, and it is either not a search region or its special
                    // location is empty.
                    for (int j = 1; j <= PRIREREN.MapInfo.Instance.RegionCount; j++)
                    {
                        if (_boardRulesManager.CanDropUnitToRegion(hellArmy, j)
                            && _boardRulesManager.BoardState.OwnerForRegion(j) == _boardRulesManager.GetCurrentPlayer())
                        {
                            if ((_boardRulesManager.IsSearchRegion(j) && _boardRulesManager.BoardState.IsSpecialLocationEmpty(j))
                                || !_boardRulesManager.IsSearchRegion(j))
                                dropAreas.Add(j);
                        }
                    }
                    if (dropAreas.Count > 0)
                    {
						_boardRulesManager.DropUnit(hellArmy, dropAreas[PRIREREN.RandomGenerator.Instance.Next(dropAreas.Count)]);
                        soundPlayed = true;
                    }
                }
                if (soundPlayed)
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundMonsterEncounter, PRIREREN.SaveManager.Instance.SoundVolume);
                break;
            case 5:
                _cheatString = string.Empty;
                // Code 5 applies Game of Life counts to land regions: exactly 3 owned neighbours
                // claims an unowned region, fewer than 2 or more than 3 clears an owned one,
                // exactly 2 leaves it as is. Regions with fewer than two neighbours are always
                // queued for clearing.
                List<int> addedRegions = new List<int>();
                List<int> removedRegions = new List<int>();
                // Both lists come from ownership before any change, so claims and clears in this
                // pass do not alter each other's counts.
                for (int i = 1; i <= PRIREREN.MapInfo.Instance.RegionCount; i++)
                {
                    if (PRIREREN.MapInfo.Instance.IsSea(i))
                        continue;
                    int[] neighbours = PRIREREN.MapInfo.Instance.GetNeighbours(i);
                    if(neighbours.Length<2)
                        removedRegions.Add(i);
                    else
                    {
                        int ownedNeighbours=0;
                        for (int j = 0; j < neighbours.Length; j++)
                        {
                            if (_boardRulesManager.BoardState.OwnerForRegion(neighbours[j]) != null)
                                ownedNeighbours++;
                        }
                        // Example: 3 of 5 neighbours owned adds the region; 1 of 4 or 4 of 6
                        // removes it; 2 of 3 leaves it alone.
                        if (ownedNeighbours == 3)
                            addedRegions.Add(i);
                        else if (ownedNeighbours>3 || ownedNeighbours<2)
                            removedRegions.Add(i);
                    }
                }
                foreach (int addedRegion in addedRegions)
                {
                    if(_boardRulesManager.BoardState.OwnerForRegion(addedRegion)==null)
                    {
						if (_boardRulesManager.GetUnitForRegion(addedRegion) != null)
							_boardRulesManager.BoardState.RemoveUnit(_boardRulesManager.GetUnitForRegion(addedRegion));
                                
						_boardRulesManager.BoardState.UpdateOwner(addedRegion, _boardRulesManager.GetCurrentPlayer().Civilization);
                    }
                }
                foreach (int removedRegion in removedRegions)
                {
                    if(_boardRulesManager.BoardState.OwnerForRegion(removedRegion)!=null)
                    {
						if (_boardRulesManager.GetUnitForRegion(removedRegion) != null)
							_boardRulesManager.BoardState.RemoveUnit(_boardRulesManager.GetUnitForRegion(removedRegion));
                        // For a city site the region's city is destroyed before ownership is
                        // removed.
                        if (PRIREREN.MapInfo.Instance.IsCitySite(removedRegion))
							_boardRulesManager.GetCityForRegion(removedRegion).Destroy();
                        _boardRulesManager.BoardState.RemoveOwner(removedRegion);
                    }
                }
                _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokenDestruction4, PRIREREN.SaveManager.Instance.SoundVolume);
                break;
            case 6:
                _cheatString = string.Empty;
                // Code 6 pools the sub-units of every unit of the current civilization.
                List<PRIREREN.SubUnit> currentPlayerSubUnits = new List<PRIREREN.SubUnit>();
                units = _boardRulesManager.BoardState.Units;
                for (int i = units.Length, j = 0; j < i; j++)
                {
					if (units[j].Civilization == _boardRulesManager.GetCurrentPlayer().Civilization)
                        currentPlayerSubUnits.AddRange(units[j].SubUnits);
                }
                // Needs two or more sub-units: one random sub-unit goes through ExecuteSubUnit,
                // and each of the rest gets at least 1 movement point, keeping larger values.
                if (currentPlayerSubUnits.Count > 1)
                {
                    PRIREREN.SubUnit remainingSubUnit = currentPlayerSubUnits[PRIREREN.RandomGenerator.Instance.Next(currentPlayerSubUnits.Count)];
					_boardRulesManager.ExecuteSubUnit(remainingSubUnit, 1.0f, false);
                    currentPlayerSubUnits.Remove(remainingSubUnit);
                    foreach (PRIREREN.SubUnit subUnit in currentPlayerSubUnits)
                    {
                        subUnit.MovementPoints = Math.Max(1, subUnit.MovementPoints);
                    }
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundM3Victory, PRIREREN.SaveManager.Instance.SoundVolume);
                }
                break;
			case 7:
				_cheatString = string.Empty;
				bool unitsPlaced = false;
				// Code 7 fills the capital up to five sub-units; a capital region of 0 stops it.
				int capitalRegion = _boardRulesManager.GetCapitalForCivilization(_boardRulesManager.GetCurrentPlayer().Civilization);
				if (capitalRegion != 0)
				{
					// Example: a unit of 3 sub-units at the capital leaves capacityLeft 2; no unit
					// there leaves 5.
					int capacityLeft = _boardRulesManager.GetUnitForRegion(capitalRegion) != null ? (5 - _boardRulesManager.GetUnitForRegion(capitalRegion).SubUnits.Count) : 5;
					if(capacityLeft>0)
					{
						for(int i=0;i<capacityLeft;i++)
						{
							// The candidate list is rebuilt each pass, so sub-units teleported
							// earlier now count as already at the capital.
							List<PRIREREN.SubUnit> currentPlayerSUbUnits = new List<PRIREREN.SubUnit>();
							units = _boardRulesManager.BoardState.Units;
							for (int j = units.Length, k = 0; k < j; k++)
							{
								if (units[k].Civilization == _boardRulesManager.GetCurrentPlayer().Civilization)
									currentPlayerSUbUnits.AddRange(units[k].SubUnits);
							}
							if (currentPlayerSUbUnits.Count > 0)
							{
								List<PRIREREN.SubUnit> subUnitsToRemove = new List<PRIREREN.SubUnit>();
								foreach (PRIREREN.SubUnit subUnit in currentPlayerSUbUnits)
								{
									PRIREREN.Army testArmy = new PRIREREN.Army(string.Empty, _boardRulesManager.GetCurrentPlayer().Civilization);
									testArmy.AddSubUnit(subUnit);
									// A candidate is dropped if a one-sub-unit test army holding
									// it may not be dropped on the capital, or if its unit already
									// stands there.
									if (!_boardRulesManager.CanDropUnitToRegion(testArmy, capitalRegion))
										subUnitsToRemove.Add(subUnit);
									if (_boardRulesManager.GetRegionForUnit(_boardRulesManager.GetSubUnitUnit(subUnit)) == capitalRegion)
										subUnitsToRemove.Add(subUnit);
								}
								currentPlayerSUbUnits.RemoveAll(subUnit => subUnitsToRemove.Contains(subUnit));
								if (currentPlayerSUbUnits.Count > 0)
								{
									List<PRIREREN.SubUnit> toAdd = new List<PRIREREN.SubUnit>();
									// One random candidate is teleported, with its own unit given
									// as the source.
									toAdd.Add(currentPlayerSUbUnits[PRIREREN.RandomGenerator.Instance.Next(currentPlayerSUbUnits.Count)]);
									_boardRulesManager.TeleportSubUnits(_boardRulesManager.GetSubUnitUnit(toAdd[0]), toAdd, capitalRegion);
									unitsPlaced = true;
								}
							}
						}
					}
				}
				if (unitsPlaced)
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundCombo6More, PRIREREN.SaveManager.Instance.SoundVolume);
			    break;
            case 8:
                // Code 8 plays a sound and restarts the BoardDualAudioPlayer for the current
                // civilization with the pair (0, 0), only when one exists in the scene.
                BoardDualAudioPlayer boardDualAudioPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
                if (boardDualAudioPlayer != null)
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundShipTokenDestruction, PRIREREN.SaveManager.Instance.SoundVolume);
                    boardDualAudioPlayer.StopPlaying();
                    boardDualAudioPlayer.StartPlaying(_boardRulesManager.GetCurrentPlayer().Civilization, new KeyValuePair<int, int>(0, 0));
                }
                break;
        }
        _toPlayHax = 0;
    }
}
