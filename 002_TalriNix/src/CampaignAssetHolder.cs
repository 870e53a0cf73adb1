using UnityEngine;

/// <summary>
/// Inspector-filled art of the campaign menu.
/// </summary>
public class CampaignAssetHolder : MonoBehaviour
{
	/// <summary>
	/// Helmets drawn at a quarter and three quarters of the mission panel's width.
	/// </summary>
	public Texture CasqueLeft;
	public Texture CasqueRight;
	
	/// <summary>
	/// Bar behind the selected mission's title, and the tick of a finished mission.
	/// </summary>
	public Texture SelectedBarre;
	public Texture Validate;
	
	/// <summary>
	/// Indexed by (int)CivilizationType, so the five playable civilisations come first, in the
	/// enum's order.
	/// </summary>
	public Texture[] Civilization;
	
	public GUISkin CampaignSkin;
}
