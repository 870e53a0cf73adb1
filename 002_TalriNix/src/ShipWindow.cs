/*
 * Opens a centered window of details for one ship, sized from the screen width when
 * SetShipToDisplay runs. Each draw pass lays the window out in nested GUI groups, using fractions
 * of the window size or fixed offsets multiplied by scale_. SetShipToDisplay stores the ship,
 * skin, size and position, which the draw methods here only read. DrawPRIRERENWindow opens the
 * outer group. subUnitWindowsDisplay then draws the picture, text column, stat row, health bar and
 * close button inside it.
 */
using UnityEngine;

using PRIREREN;

/// <summary>
/// Modal window showing one ship's picture, name, description, stat row and health bar;
/// SetShipToDisplay must run before the first draw or DrawPRIRERENWindow throws.
/// </summary>
public class ShipWindow : PRIRERENWindow
{
	/// <summary>
	/// Ship whose Civilization picks the picture path and whose type name, name, description,
	/// movement and hit points fill the window.
	/// </summary>
	private Ship _ship;

	/// <summary>
	/// Layout multiplier fixed by SetShipToDisplay; it is 1 until then and keeps its current value
	/// when the screen is 1000 pixels wide or less.
	/// </summary>
	private float scale_ = 1f;

	public void SetShipToDisplay(Ship ship)
	{
		// Width over 1900 gives scale 2 and font factor 16, over 1200 gives 1.3 and 10, over 1000
		// gives 1.1 and 6; narrower screens get factor 0 and leave scale_ unchanged.
		if (Screen.width > 1900)
		{
			scale_ = 2f;
			AFontHelper.set_scale_factor(16);
		}
		else
		{
			if (Screen.width > 1200)
			{
				scale_ = 1.3f;
				AFontHelper.set_scale_factor(10);
			}
			else
			{
				if (Screen.width > 1000)
				{
					scale_ = 1.1f;
					AFontHelper.set_scale_factor(6);
				}
				else
				{
					AFontHelper.set_scale_factor(0);
				}
			}
		}
		this._ship = ship;
		this._skin = this._assetHolder.GeneralSubUnitWindowSkin;
		// Base size 512 × 484 times scale_, centered; e.g. a 1920 × 1080 screen gives 1024 × 968
		// at left 448, top 56.
		_width = 512f * scale_;
		_height = 484f * scale_;
		_top = (Screen.height - _height) / 2f;
		_left = (Screen.width - _width) / 2f;
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		// set_scale_factor is a static setting that the other windows also call, so it is set
		// again on every pass; scale_ is not recomputed, so after a resolution change the fonts
		// follow the new width while the layout keeps its old size.
		if (Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(16);
		}
		else
		{
			if (Screen.width > 1200)
			{
				AFontHelper.set_scale_factor(10);
			}
			else
			{
				if (Screen.width > 1000)
				{
					AFontHelper.set_scale_factor(6);
				}
				else
				{
					AFontHelper.set_scale_factor(0);
				}
			}
		}
		GUI.skin = this._skin;
		if (this._ship == null)
		{
			throw new System.Exception("[SubUnitWindow] No SU rattached");
		}
		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		// The wallpaper is loaded from Resources by path on every pass and stretched over the
		// whole window.
		GUI.DrawTexture(new Rect(0f, 0f, _width, _height), Resources.Load("GUI/SubUnitWindow/Wallpaper") as Texture);
		this.subUnitWindowsDisplay(0);
		GUI.EndGroup();
	}

	private void subUnitWindowsDisplay(int id)
	{
		// The picture path depends on the ship's Civilization; it is drawn at fixed offsets times
		// scale_ on the left side.
		GUI.DrawTexture(new Rect(40f * scale_, 34f * scale_, 190f * scale_, 404f * scale_), Resources.Load("SubUnits/Full/" + this._ship.Civilization + "/bateau") as Texture);
		// The text column is 3/5 − 1/16 of the window width and 3/4 of its height, rounded by
		// Convert.ToInt32; at scale 1 that is 275 × 363, placed at about x 221.9, y 21.7.
		int width = System.Convert.ToInt32(_width * 3f / 5f - _width / 16f);
		int height = System.Convert.ToInt32(_height * 24f / 32f);
		GUI.BeginGroup(new Rect(_width * 13f / 30f, _height * 7f / 156f, width, height));
		// The type name is localized, keyed by the ship's runtime class name plus "/TypeName".
		GUI.Label(new Rect(0f, height / 12, width, height / 12), LocalizationManager.Instance.GetString(this._ship.GetType().Name + "/TypeName"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, false, true));
		GUI.Label(new Rect(0f, height * 7 / 48, width, height / 12), this._ship.Name, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black, false, true));
		// The first detail-level texture is centered horizontally at its own pixel size, without
		// scale_.
		GUI.DrawTexture(new Rect((width - this._assetHolder.DetailLevelTextures[0].width) / 2, height * 12 / 48, this._assetHolder.DetailLevelTextures[0].width, this._assetHolder.DetailLevelTextures[0].height), this._assetHolder.DetailLevelTextures[0]);
		GUI.Label(new Rect(0f, height * 17 / 48, width, height * 15 / 24), this._ship.Description, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
		// The stat row fills the bottom 9/64 of the column (51 of 363 pixels at scale 1) and is
		// split in 64ths: armor 0–16, movement 20–42, upkeep 42–64.
		int abilityZoneHeight = height * 9 / 64;
		int abilityZoneWidth = width;
		GUI.BeginGroup(new Rect(0f, height - abilityZoneHeight, abilityZoneWidth, abilityZoneHeight));
		int armorStatHeight = abilityZoneHeight;
		int armorStatWidth = abilityZoneWidth * 16 / 64;
		GUI.BeginGroup(new Rect(0f, 0f, armorStatWidth, armorStatHeight));
		int iconBouclierHeight = armorStatHeight;
		// Each icon fills the slot height and keeps its aspect ratio through integer math; the
		// value label takes the remaining slot width.
		int iconBouclierWidth = iconBouclierHeight * this._assetHolder.IconBouclier.width / this._assetHolder.IconBouclier.height;
		GUI.DrawTexture(new Rect(0f, 0f, iconBouclierWidth, iconBouclierHeight), this._assetHolder.IconBouclier);
		GUI.Label(new Rect(iconBouclierWidth, 0f, armorStatWidth - iconBouclierWidth, iconBouclierHeight), "0", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
		GUI.EndGroup();
		int movementStatHeight = abilityZoneHeight;
		int movementStatWidth = abilityZoneWidth * 22 / 64;
		GUI.BeginGroup(new Rect(abilityZoneWidth * 20 / 64, 0f, movementStatWidth, movementStatHeight));
		int iconMovementHeight = movementStatHeight;
		int iconMovementWidth = iconMovementHeight * this._assetHolder.IconMovement.width / this._assetHolder.IconMovement.height;
		GUI.DrawTexture(new Rect(0f, 0f, iconMovementWidth, iconMovementHeight), this._assetHolder.IconMovement);
		// Movement is shown as current over maximum, e.g. "2/3".
		GUI.Label(new Rect(iconMovementWidth, 0f, movementStatWidth - iconMovementWidth, iconMovementHeight), this._ship.MovementPoints.ToString() + "/" + this._ship.MaxMovementPoints.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
		GUI.EndGroup();
		int upkeepStatHeight = abilityZoneHeight;
		int upkeepStatWidth = abilityZoneWidth * 22 / 64;
		GUI.BeginGroup(new Rect(abilityZoneWidth * 42 / 64, 0f, upkeepStatWidth, upkeepStatHeight));
		int iconUpkeepHeight = upkeepStatHeight;
		int iconUpkeepWidth = iconUpkeepHeight * this._assetHolder.IconUpkeep.width / this._assetHolder.IconUpkeep.height;
		GUI.DrawTexture(new Rect(0f, 0f, iconUpkeepWidth, iconUpkeepHeight), this._assetHolder.IconUpkeep);
		GUI.Label(new Rect(iconUpkeepWidth, 0f, upkeepStatWidth - iconUpkeepWidth, iconUpkeepHeight), "0", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
		GUI.EndGroup();
		// Closes, in order, the stat zone group and the text column group; the window group is
		// closed by DrawPRIRERENWindow.
		GUI.EndGroup();
		GUI.EndGroup();
		// The empty health bar is drawn at its texture size times scale_, at a fixed offset.
		GUI.DrawTexture(new Rect(216f * scale_, 378f * scale_, this._assetHolder.SubUnitWindow_LifeBarEmpty.width * scale_, this._assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_), this._assetHolder.SubUnitWindow_LifeBarEmpty);
		// The clipping group's width is the empty bar's width times HitPoints / MaxHitPoints, so
		// the full bar drawn inside at full width shows only that fraction; e.g. 7 of 10 hit
		// points reveals 70%. MaxHitPoints is a divisor here.
		GUI.BeginGroup(new Rect(216f * scale_, 378f * scale_, this._assetHolder.SubUnitWindow_LifeBarEmpty.width * this._ship.HitPoints / this._ship.MaxHitPoints * scale_, this._assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_));
		GUI.DrawTexture(new Rect(0f, 0f, this._assetHolder.SubUnitWindow_LifeBarEmpty.width * scale_, this._assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_), this._assetHolder.SubUnitWindow_LifeBarFull);
		GUI.EndGroup();
		GUI.Label(new Rect(445f * scale_, 383f * scale_, 37f * scale_, 24f * scale_), this._ship.HitPoints.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
		// Both sides of the close button come from the window height (14% × 12%); it sits
		// bottom-right with a 10% margin, and a click calls closeWindow.
		float buttonWidth = _height * 0.14f;
		float buttonHeight = _height * 0.12f;
		float buttonLeft = this._width - buttonWidth * 1.1f;
		float buttonTop = this._height - buttonHeight * 1.1f;
		if (GUI.Button(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), string.Empty))
		{
			closeWindow();
		}
	}
}
