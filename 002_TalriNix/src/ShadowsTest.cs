/*
 * On start, finds the scene's BoardVisual and overlays region 1 in red.
 */
using UnityEngine;

public class ShadowsTest : MonoBehaviour {


	// Use this for initialization
	void Start () {
		BoardVisual brd = FindObjectOfType(typeof(BoardVisual)) as BoardVisual;
		brd.AddRegionToOverlay(1, Color.red);
	}

}
