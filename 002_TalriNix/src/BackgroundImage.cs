/*
 * Centres the GUITexture horizontally and sizes it to full screen height at a 1280:720 aspect
 * ratio.
 */
using UnityEngine;

public class BackgroundImage : MonoBehaviour {
    public void Start() {
        if (guiTexture != null) {
            Texture texture = guiTexture.texture;
            if (texture != null) {
                int correctWidth = 1280 * Screen.height / 720;
                guiTexture.pixelInset = new Rect((Screen.width - correctWidth) / 2, 0, correctWidth, Screen.height);
            }
        }
    }
}
