/*
 * Draws a strip of portraits for the selected unit and turns clicks on them into selection, split
 * and double-click events for other components. DisplayUnit sets the unit and clears the selection
 * state, and DisplayNothingAndHide clears the unit. displaySelectedUnit then lays out an optional
 * ship portrait followed by one portrait per sub-unit, each with a level badge and a health bar.
 * Sub-units that can still move are toggles whose state is kept in _togglesValue, and toggled ones
 * are passed to SplitClicked through the split button. Two clicks on the same sub-unit within 0.4
 * seconds raise SubUnitDoubleClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using PRIREREN;

public class BottomBar : MonoBehaviour {
	
	public delegate void SplitHandler(Unit newUnit, List<SubUnit> SubUnitsToSplit);
	public delegate void SubUnitDoubleClickedHandler(SubUnit su);
	public delegate void ShipClickedHandler(Ship ship);
	/// <summary>
	/// Two clicks on the same sub-unit count as a double click only if they are less than this many
	/// seconds of real time apart.
	/// </summary>
	private const float _MAX_DELAY_FOR_DOUBLECLICK_SECONDS = 0.4F;

	public event SplitHandler SplitClicked;
	public event SubUnitDoubleClickedHandler SubUnitDoubleClicked;
	public event ShipClickedHandler ShipClicked;

	private Unit _selectedUnit;
	/// <summary>
	/// One selection flag per sub-unit slot, five slots in all, indexed in the same order as the
	/// unit's SubUnits list.
	/// </summary>
	private bool[] _togglesValue = new[] { false, false, false, false, false };
	/// <summary>
	/// Together with _previousSelectedSubUnit, this records the real time and target of the last
	/// click for double-click detection.
	/// </summary>
	private float _lastCheckTime;
	private SubUnit _previousSelectedSubUnit;

	private BoardGameManager _boardGameManager;
	private AssetHolder _assetHolder;
	private float _top;
	private float _left;
	private float _width;
	private float _height;
	private GUIManager gui_manager_;

	private FingerMouse finger_mouse_;

	void Start()
	{
		gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		finger_mouse_ = FindObjectOfType(typeof(FingerMouse)) as FingerMouse;

		_boardGameManager = GetComponent<BoardGameManager>();
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		// The bar is at most 768 pixels wide and leaves a 128-pixel margin on smaller screens. Its
		// height keeps a 512:100 ratio, so a 1024-pixel screen gives 768 by 150.
		_width = Math.Min(768, Screen.width-128);
		_height = _width * 100f / 512f;

		for (int i = 0; i < _togglesValue.Length; i++)
		{
			_togglesValue[i] = false;
		}
	}

	private void displaySelectedUnit()
	{
		// With a 768-pixel bar, each portrait is 118 pixels and the gap is 12. Three sub-units
		// without a ship give firstPos = (768 - (354 + 24)) / 2 = 195, which centers the row.
		int size = Convert.ToInt32(_width * 10 / 65);
		int offset = Convert.ToInt32(_width / 64);
		// A ship takes an extra slot in front for its own portrait, and offsetIfShip shifts the
		// sub-unit portraits right to make room.
		int count = _selectedUnit is Ship ? 1 + _selectedUnit.SubUnits.Count : _selectedUnit.SubUnits.Count;
		int diff = _selectedUnit is Ship ? size + offset : size + offset;
		int firstPos = Convert.ToInt32((_width - (size * count + offset * (count - 1))) / 2);
		int offsetIfShip = _selectedUnit is Ship ? size + offset : 0;
		Rect splitButtonSize = new Rect(0, 0, size/2, size/2);

		if (_selectedUnit is Ship)
		{
			GUI.BeginGroup(new Rect(firstPos, 16, size, (size + _assetHolder.LifeEmptyTexture.height)));
			// The ship portrait turns grayscale when the ship has no movement points left, and
			// clicking it raises ShipClicked either way.
			string suffix = (_selectedUnit as Ship).MovementPoints > 0 ? "/Bateau" : "/Bateau_grayscale";
			if (GUI.Button(new Rect(0, 0, size, size), Resources.Load("SubUnits/Portraits/" + _selectedUnit.Civilization + suffix) as Texture))
			{
				ShipClicked((_selectedUnit as Ship));
			}
			float resizeRatioHP = (float)size / (float)_assetHolder.LifeEmptyTexture.width;
			float lifeEmptyWidth = _assetHolder.LifeEmptyTexture.width * resizeRatioHP;
			float lifeEmptyHeight = _assetHolder.LifeEmptyTexture.height * resizeRatioHP;
			GUI.DrawTexture(new Rect(0, size - lifeEmptyHeight/5, lifeEmptyWidth, lifeEmptyHeight), _assetHolder.LifeEmptyTexture);
			// The health bar is the empty bar with the full bar drawn over it, clipped by a group
			// whose width is proportional to hit points over maximum. For example, 3 of 6 shows
			// half.
			GUI.BeginGroup(new Rect(0, size - lifeEmptyHeight/5, lifeEmptyWidth * (_selectedUnit as Ship).HitPoints / (_selectedUnit as Ship).MaxHitPoints, lifeEmptyHeight));
			GUI.DrawTexture(new Rect(0, 0, size, lifeEmptyHeight), _assetHolder.LifeFullTexture);
			GUI.EndGroup();
			GUI.EndGroup();
		}

		for (int i = 0; i < _selectedUnit.SubUnits.Count; i++)
		{
			int pos = firstPos + offsetIfShip + diff * i;
			// A toggled portrait is drawn 8 pixels higher than the others.
			int hasToggled = _togglesValue[i] ? 8 : 16;
			GUI.BeginGroup(new Rect(pos, hasToggled, size, (size + _assetHolder.LifeEmptyTexture.height)));

			bool isPressed = false;

			// isPressed is true when any sub-unit is toggled. The split button is then drawn on
			// each toggled portrait, but only if the unit is a ship or has more than one sub-unit.
			for (int j = 0; j < _selectedUnit.SubUnits.Count; j++)
			{
				isPressed |= _togglesValue[j];
			}

			if (isPressed)
			{
				if ((_selectedUnit is Ship || _selectedUnit.SubUnits.Count > 1) && _togglesValue[i])
				{
					// Rect for splitButtons 

					if (GUI.Button(splitButtonSize, String.Empty))
					{
						// The toggled sub-units are collected in list order and passed to
						// SplitClicked with the current unit, and then every toggle is cleared.
						List<SubUnit> templist = new List<SubUnit>();

						for (int j = 0; j < _selectedUnit.SubUnits.Count; j++)
						{
							if (_togglesValue[j])
								templist.Add(_selectedUnit.SubUnits[j]);
						}

						SplitClicked(_selectedUnit, templist);
						for (int j = 0; j < _selectedUnit.SubUnits.Count; j++)
						{
							_togglesValue[j] = false;
						}

					}
				}
			}

			bool toggled = _togglesValue[i];
			// Sub-units with movement points left are toggles. Spent ones are grayscale buttons
			// that cannot be selected but still count their clicks towards a double click.
			if (_selectedUnit.SubUnits[i].MovementPoints != 0)
			{
				toggled = GUI.Toggle(new Rect(0, 0, size, size),
					_togglesValue[i],
					Resources.Load("SubUnits/Portraits/" + _selectedUnit.Civilization + "/" + _selectedUnit.SubUnits[i].GetType().Name) as Texture);
			}
			else
			{
				if (GUI.Button(new Rect(0, 0, size, size),
							   Resources.Load("SubUnits/Portraits/" + _selectedUnit.Civilization + "/" + _selectedUnit.SubUnits[i].GetType().Name + "_grayscale") as Texture))
				{
					if ((Time.realtimeSinceStartup - _lastCheckTime < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS) &&
						(_selectedUnit.SubUnits[i] == _previousSelectedSubUnit))
					{
						SubUnitDoubleClicked(_selectedUnit.SubUnits[i]);
					}
					_previousSelectedSubUnit = _selectedUnit.SubUnits[i];
					_lastCheckTime = Time.realtimeSinceStartup;
				}
			}

			if (_selectedUnit.SubUnits[i].Level > 0)
			{
				// Level badges are indexed from zero, so level 1 uses the first texture.
				GUI.Label(new Rect(0, 0, size, size), _assetHolder.LevelTextures[_selectedUnit.SubUnits[i].Level - 1]);
			}
			float resizeRatio = (float)size / (float)_assetHolder.LifeEmptyTexture.width;
			float width = _assetHolder.LifeEmptyTexture.width * resizeRatio;
			float height = _assetHolder.LifeEmptyTexture.height * resizeRatio;
			GUI.DrawTexture(new Rect(0, size - height/5, width, height), _assetHolder.LifeEmptyTexture);
			GUI.BeginGroup(new Rect(0, size - height/5, width * _selectedUnit.SubUnits[i].HitPoints / _selectedUnit.SubUnits[i].RealMaxHitPoints, height));
			GUI.DrawTexture(new Rect(0, 0, width, height), _assetHolder.LifeFullTexture);
			GUI.EndGroup();

			// A change of toggle state counts as a click for double-click detection, the same way
			// a button press does.
			if (toggled != _togglesValue[i])
			{
				if ((Time.realtimeSinceStartup - _lastCheckTime < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS) &&
					(_selectedUnit.SubUnits[i] == _previousSelectedSubUnit))
				{
					SubUnitDoubleClicked(_selectedUnit.SubUnits[i]);
				}
				_previousSelectedSubUnit = _selectedUnit.SubUnits[i];
				_lastCheckTime = Time.realtimeSinceStartup;
			}

			// A sub-unit with no movement points can never stay toggled.
			_togglesValue[i] = toggled && _selectedUnit.SubUnits[i].MovementPoints > 0;

			bool allToggled = true;

			for (int j = 0; j < _selectedUnit.SubUnits.Count; j++)
			{
				allToggled &= _togglesValue[j];
			}

			// An army cannot have every sub-unit selected: when all become toggled, only the one
			// just processed stays selected.
			if (allToggled && _selectedUnit is Army)
			{
				for(int j = 0; j < _selectedUnit.SubUnits.Count; j++)
				{
					_togglesValue[j] = j == i;
				}
			}

			// The split-button style is drawn over each toggled portrait's corner, in the same
			// rect as the clickable split button drawn earlier.
			if (_togglesValue[i])
				GUI.Label(splitButtonSize, string.Empty, _boardGameManager.BottomBarSkin.GetStyle("SplitButton"));

			GUI.EndGroup();
		}
	}

	public void DisplayUnit(Unit unit)
	{
		_selectedUnit = unit;
		// Only as many flags as the new unit has sub-units are cleared. The previous click is
		// forgotten so that a double click cannot span two units.
		for (int i = 0; i < _selectedUnit.SubUnits.Count; i++)
		{
			_togglesValue[i] = false;
		}
		_previousSelectedSubUnit = null;

		// Only used for multitouch handling
		if (gui_manager_ != null)
		{
			gui_manager_.showUnitPortraitsPanel(_selectedUnit);
		}
	}

	public void DisplayNothingAndHide()
	{
		// Clears the selection and hides the portrait panel.
		_selectedUnit = null;

		if (gui_manager_ != null)
		{
			gui_manager_.hideUnitPortraitsPanel();
		}

		if (_selectedUnit != null && finger_mouse_ != null)
		{
			Rect temp_rect = new Rect(_left, _top, _width, _height);
			finger_mouse_.PushForbiddenRect(temp_rect);
		}
	}
}
