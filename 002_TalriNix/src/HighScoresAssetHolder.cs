/*
 * Holds the textures and skin for the high-score screen; the arrays are indexed by civilization,
 * difficulty or pane.
 */
using UnityEngine;

public class HighScoresAssetHolder : MonoBehaviour {

	public Texture Column;
	
	public Texture HiBox;
	public Texture HiFightBox;
	
	public Texture MissionDisable;
	public Texture FightDisable;
	
	public Texture[] CivBannerTex;
	
	public Texture[] Difficulty;
	public Texture[] Money;
	
	public Texture[] Background;
	
	public GUISkin HighScoresSkin;
}
