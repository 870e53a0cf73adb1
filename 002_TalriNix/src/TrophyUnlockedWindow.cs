/*
 * Queues trophy ids and shows them one at a time in a centred 400×256 window, each for three
 * seconds, adding 3000 to the board score per trophy when a board rules manager exists.
 * DisplayTrophy appends to the queue, and its first call also sets up the skin and geometry and
 * starts the coroutine that drains the queue from the front. The window draws the front id only
 * while the effect root object exists. Once the queue is empty the coroutine destroys that object
 * and then this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class TrophyUnlockedWindow : PRIRERENWindow
{
	private GameObject _effectRoot;

	/// <summary>
	/// Shared by the coroutine and drawing: index 0 is the trophy on screen, and it is removed only
	/// after its three seconds.
	/// </summary>
	private IList<int> _trophiesToDisplay = new List<int>();

	/// <summary>
	/// Layout fractions of _height, e.g. title row 0.193 × 256 ≈ 49.4 px.
	/// </summary>
	public float _titleHeight = 0.193f;

	public float _trophyScale = 0.62f;

	public float _trophyHeight = 0.7f;

	public float _trophyRight = 0.1f;

	private void Start()
	{
		AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_0;
	}

	public void DisplayTrophy(int id)
	{
		_trophiesToDisplay.Add(id);
		// A null skin marks the first call, so the coroutine starts once; later ids wait behind
		// the current one.
		if (_skin == null)
		{
			_skin = _assetHolder.TrophyUnlockedWindowSkin;
			_width = 400f;
			_height = 256f;
			// Centring example: on a 1024×768 screen, top is 256 and left is 312.
			_top = ((float)Screen.height - _height) / 2f;
			_left = ((float)Screen.width - _width) / 2f;
			StartCoroutine(coDisplayTrophies());
		}
		allowDisplay();
	}

	/// <summary>
	/// Lerps the effect root's GUITexture colour over duration seconds. Because k is clamped to 1,
	/// the last colour set is exactly 'to'.
	/// </summary>
	private IEnumerator coFade(Color from, Color to, float duration)
	{
		_effectRoot.guiTexture.color = from;
		float k = 0f;
		while (k < 1f)
		{
			yield return new WaitForEndOfFrame();
			k = Mathf.Min(k + Time.deltaTime / duration, 1f);
			_effectRoot.guiTexture.color = Color.Lerp(from, to, k);
		}
	}

	private IEnumerator coDisplayTrophies()
	{
		_effectRoot = new GameObject("EffectRoot");
		while (_trophiesToDisplay.Count != 0)
		{
			// Score is awarded when a trophy starts showing, before its wait.
			if (GameSingleton.Instance.BoardRulesManager != null)
			{
				GameSingleton.Instance.BoardRulesManager.AddScore(3000);
			}
			yield return new WaitForSeconds(3f);
			_trophiesToDisplay.RemoveAt(0);
		}
		// Removing the root stops drawing, and destroying this component ends the window.
		Object.Destroy(_effectRoot);
		Object.Destroy(this);
	}

	public override void DrawPRIRERENWindow()
	{
		if (_effectRoot != null)
		{
			GUI.skin = _skin;
			GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.window);
			windowDisplay(0);
			GUILayout.EndArea();
		}
	}

	private void windowDisplay(int windowId)
	{
		if (_trophiesToDisplay.Count > 0)
		{
			int num = _trophiesToDisplay[0];
			Texture image = Resources.Load("Trophies/Trophy" + num) as Texture;
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal(GUILayout.Height(_height * _titleHeight));
			GUILayout.FlexibleSpace();
			GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_TROPHY_UNLOCKED), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 32, TextAnchor.MiddleCenter, Color.black, word_wrap: true, rich_text: true));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Height(_height * _trophyHeight));
			GUILayout.FlexibleSpace();
			// Image height 0.62 × 256 = 158.72 px; its width follows the texture's aspect ratio.
			float num2 = _height * _trophyScale;
			float widthRatio = getWidthRatio(image, num2);
			GUILayout.Label(image, GUILayout.Width(widthRatio), GUILayout.Height(num2));
			GUILayout.FlexibleSpace();
			// The text column is the image width plus 0.1 × _height (25.6 px).
			GUILayout.BeginVertical(GUILayout.Width(widthRatio + _height * _trophyRight));
			GUILayout.FlexibleSpace();
			GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + num + "/Name"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, word_wrap: true, rich_text: true));
			GUILayout.FlexibleSpace();
			GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + num + "/Description"), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.MiddleCenter, Color.black, word_wrap: true, rich_text: true));
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
	}

	private float getWidthRatio(Texture texture, float height)
	{
		// Example: a 128×64 texture at height 158.72 gives width 317.44.
		return height * (float)texture.width / (float)texture.height;
	}
}
