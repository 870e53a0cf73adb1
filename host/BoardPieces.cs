// The host's part of the board scene (not the game's): after the game's scripts each frame, it puts the
// board's pieces where the host's screen shows their region. The game stands them at their region's
// anchor on the map (BoardVisual.Point2WorldCoordinates, plane units -5..5), but the host's camera shows
// world units as pixels, and region r is the strip of x from (r-1)/R to r/R of the screen (Scenes.Board).
// So each piece goes to the middle of its region's strip, in the row of its kind (armies, ships and
// heroes; cities with their walls; merchants), and its collider covers it there. A piece being dragged
// is left to the game; one waiting to be dropped (split, recruit, bought general) waits at its source.
using PRIREREN;
using UnityEngine;

public class BoardPieces : MonoBehaviour
{
	/// <summary>Screen y of each kind of piece.</summary>
	public const float ArmyRow = 400, CityRow = 300, MerchantRow = 200;
	const float RowHeight = 60;

	/// <summary>The screen x of the middle of the region's strip.</summary>
	public static float RegionX(int region)
	{
		return (region - 0.5f) * Screen.width / MapInfo.Instance.RegionCount;
	}

	void LateUpdate()
	{
		BoardRulesManager rules = GameSingleton.Instance.BoardRulesManager;
		foreach (UnitVisual army in FindObjectsOfType(typeof(UnitVisual)))
		{
			if (army.Moving && Input.GetMouseButton(0)) continue;
			if (army.CurrentDropData != null) place(army, army.CurrentDropData.SourceRegion, ArmyRow);
			else if (army.Unit != null && rules.BoardState.IsReferencedUnit(army.Unit)) place(army, rules.GetRegionForUnit(army.Unit), ArmyRow);
		}
		foreach (CityVisual city in FindObjectsOfType(typeof(CityVisual)))
			place(city, rules.GetRegionForCity(city.City), CityRow);
		foreach (VDLMVisual merchant in FindObjectsOfType(typeof(VDLMVisual)))
			place(merchant, MapInfo.Instance.GetVDLMRegionForCivilization(merchant.VDLM.Civilization), MerchantRow);
	}

	static void place(Component piece, int region, float row)
	{
		if (region == 0) return;
		Vector3 at = new Vector3(RegionX(region), 1, row);
		piece.transform.position = at;
		piece.collider.bounds = new Bounds(at, new Vector3((float)Screen.width / MapInfo.Instance.RegionCount - 2, 0, RowHeight));
	}
}
