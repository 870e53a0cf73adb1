/*
 * In demo builds, shows a localized outro image scaled to fit the screen and waits for a key or
 * click, then fades the camera background from white to black; every build then quits.
 */
using UnityEngine;
using System.Collections;
using PRIREREN;

public class Outro : MonoBehaviour
{
	IEnumerator Start ()
	{
        if (BuildInfo.DemoVersion)
        {
            GameObject go = new GameObject();
            // Zero scale makes the GUITexture use pixelInset as plain screen pixels.
            go.transform.localScale = Vector3.zero;
            GUITexture gt = go.AddComponent<GUITexture>();

            Texture texture = Resources.Load("Locales/" + SaveManager.Instance.LocaleID.ToString() + "/outro") as Texture;

            float h = Mathf.Min(Screen.height, texture.height);
            // Width keeps the aspect ratio: a 1024x512 texture on a 400-pixel-high screen gives
            // h=400, w=800.
            float w = h * texture.width / texture.height;

            gt.texture = texture;
            gt.pixelInset = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);

            while (Input.anyKey || Input.GetMouseButton(0)) yield return new WaitForEndOfFrame();

            while (!Input.anyKey || !Input.GetMouseButton(0)) yield return new WaitForEndOfFrame();

            while (Input.anyKey || Input.GetMouseButton(0)) yield return new WaitForEndOfFrame();

            Destroy(go);

            float duration = 0.4f;
            float k = 0;

            while (k < 1)
            {
                Camera.main.backgroundColor = Color.Lerp(Color.white, Color.black, k);
                yield return new WaitForEndOfFrame();
                // Clamping to 1 ends the loop; at 60 fps each frame adds about 0.042, so the fade
                // takes about 24 frames.
                k = Mathf.Min(1, k + Time.deltaTime / duration);
            }

            yield return new WaitForEndOfFrame();
        }

        Application.Quit();

	}
}
