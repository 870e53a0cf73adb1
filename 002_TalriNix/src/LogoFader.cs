/*
 * Runs the startup intro. Start picks the locale and first-run display settings, begins loading
 * the Menu scene in the background with activation held back, and shows a centred splash texture.
 * The scene is activated only when Core fires its post-init callback. The intro sequence, loading
 * overlay, disclaimer and fade coroutines share one GUITexture field and check _skipIntro or
 * _ready once per frame. OnDisable clears that field, which ends the splash and fade loops, and
 * OnDestroy removes the splash object.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using TalriNix.SDK;
using TalriNix.SDK.Utils;
using UnityEngine;

public class LogoFader : MonoBehaviour
{
	/// <summary>
	/// Entries 0 and 1 are both read by showSplash and the intro sequence, so at least two textures
	/// are needed.
	/// </summary>
	public Texture[] Textures;
	/// <summary>
	/// coDisplayIntroSequence reads entries 0 and 1, so at least two clips are needed.
	/// </summary>
	public AudioClip[] AudioClips;
	public Font DisclaimerFont;
	public Texture LoadingTexture;
	
	/// <summary>
	/// Built by coLoadingScreen from LoadingTexture and dropped again once _ready turns true.
	/// </summary>
	private Material _loadingMaterial;
	
	public GUISkin LogoFaderSkin;
	/// <summary>
	/// Shared by showSplash, coDisplayIntroSequence and doFade, and each new holder object replaces
	/// it; a null value makes the splash and fade loops stop.
	/// </summary>
	private GUITexture _guiTexture;
	private AsyncOperation _async;
	/// <summary>
	/// coLoadingScreen keeps the loading material until this becomes true.
	/// </summary>
	private bool _ready;
	/// <summary>
	/// Once true, the splash wait, the intro wait and any running fade jump straight to their end
	/// state.
	/// </summary>
	private bool _skipIntro;
	private bool _disclaimerIsPlaying;
	private int _frame;
	
	private MenuIntroGameManager _migm;
	private bool _duplicateInstance;
	
	/// <summary>
	/// Set to 1 when the loading screen starts and to 2 when the intro sequence starts.
	/// </summary>
	private int text_state;
	private string text;
	private float x;
	private float y;
	private float w;
	private float h;
	private GUIStyle gui_style;
	private GUIText _copyrightGuiText;
		
	private void OnDestroy()
	{
		// The splash object is created by showSplash; DestroyImmediate removes it at once instead
		// of at the end of the frame.
		UnityEngine.Object.DestroyImmediate(splash_obj_);
	}
	
	private void Awake() {
	}

	private void OnDisable()
	{
		// Clearing this ends the wait loops in showSplash and doFade on their next pass.
		_guiTexture = null;
	}

	/// <summary>
	/// Holds the Menu scene's load operation from load; the post-init callback in Start sets its
	/// allowSceneActivation.
	/// </summary>
	private AsyncOperation async_;
	private GameObject splash_obj_ = null;
	
	private System.Collections.IEnumerator showSplash() {
		splash_obj_ = new GameObject("Splash");
		splash_obj_.transform.parent = transform;
		// Zero scale makes the GUITexture use the pixel rectangle in pixelInset as its size
		// instead of scaling with the screen.
		splash_obj_.transform.localScale = Vector3.zero;
		
		_guiTexture = splash_obj_.AddComponent<GUITexture>();
		
		Texture splash_tex = Textures[1];
		_guiTexture.texture = splash_tex;
		// Fits the texture to the screen height without upscaling and keeps its aspect ratio; a
		// 2048x1024 texture on a 1024x768 screen gives 1536x768 at x = -256, y = 0.
		float winH = Mathf.Min(Screen.height, splash_tex.height);
		float winW = winH * (float)splash_tex.width / (float)splash_tex.height;
		_guiTexture.pixelInset = new Rect((Screen.width - winW) / 2.0f,
			(Screen.height - winH) / 2.0f,
			winW,
			winH);
		
		float t0 = Time.time;
		_guiTexture.color = Color.gray;
		// Holds the splash for at most 1.5 s, checking once per frame, and stops sooner if the
		// intro is skipped or OnDisable clears the texture.
		while (_skipIntro == false) {
			float now = Time.time;
			if (now - t0 > 1.5f || _guiTexture == null) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		const float WAIT_TIME = 0.5f;
		yield return new WaitForSeconds(WAIT_TIME);
	}
	
	private void Start()
	{
		// operation_ is true only when Core.isDefUp() returns false.
		if(!Core.isDefUp()) {
			SaveManager.Instance.operation_ = true;
		} else {
			SaveManager.Instance.operation_ = false;
		}
		
		// load runs up to its first yield here, so async_ is assigned before the post-init
		// callback below can use it.
		StartCoroutine("load");
		// A duplicate instance quits without locale setup or splash, even though the Menu load has
		// already started.
		if (_duplicateInstance == true)
		{
			Application.Quit();
			return;
		}
		else
		{
			Screen.showCursor = false;
			GameSingleton.Instance.Reset();
			float duration = 0;
			//Set the locale from the system language if there is no profile, otherwise from the save.
			if (SaveManager.Instance.GetProfileName() == null)
			{
				PRIREREN.Logger.Log("Setting locale from system");
				// A system language is used only if BuildInfo enables its localization; any other
				// or disabled language falls back to GetDefaultLocale.
				SystemLanguage sys_lang = Application.systemLanguage;
				
				if(sys_lang == SystemLanguage.French && BuildInfo.UseFrenchLocalization) {
					GameSingleton.Instance.SetLocale(PRIREREN.Enums.LocaleID.French);
				} else if(sys_lang == SystemLanguage.German && BuildInfo.UseGermanLocalization) {
					GameSingleton.Instance.SetLocale(PRIREREN.Enums.LocaleID.German);
				} else if(sys_lang == SystemLanguage.English && BuildInfo.UseEnglishLocalization) {
					GameSingleton.Instance.SetLocale(PRIREREN.Enums.LocaleID.English);
				} else if(sys_lang == SystemLanguage.Russian && BuildInfo.UseRussianLocalization) {
					GameSingleton.Instance.SetLocale(PRIREREN.Enums.LocaleID.Russian);
				} else {
					GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
				}
				
				PRIREREN.Logger.Log("No profile - setting resolution to default");
				// If no save file exists, default to 1024x768, fullscreen, and the "Medium" graphics setting.
				Resolution resolution = new Resolution();
				resolution.width = 1024;
				resolution.height = 768;
				SaveManager.Instance.GraphicsQuality = PRIREREN.Enums.GraphicsQuality.Medium;
				SaveManager.Instance.ScreenWidth = resolution.width;
				SaveManager.Instance.ScreenHeight = resolution.height;
				SaveManager.Instance.FullScreen = true;
				// Stores the profile name that the null check above tests for.
				SaveManager.Instance.SetProfileName("STD");
			}
			else
			{
				PRIREREN.Logger.Log("Setting locale from global - SaveManager is " + SaveManager.Instance.LocaleID);
				GameSingleton.Instance.SetLocale(SaveManager.Instance.LocaleID);
			}
			
			duration = 0f;
			StartCoroutine("showSplash");
			
			// Until Core fires this callback, the Menu scene stays loaded but inactive.
			Core.registerPostInitCallback(delegate() {
				// Can enable scene loading now
				async_.allowSceneActivation = true;
			});
		}
	}
	
	private void DebugQualitySettingsPrint(string message)
	{
		Debug.Log("QualitySettings -> " + message);
	}
	
	/// <summary>
	/// Waits for the end of the current frame before starting coDisplayIntroSequence.
	/// </summary>
	private System.Collections.IEnumerator coLoadLevel(float startupDelay)
	{
		yield return new WaitForEndOfFrame();
		
		StartCoroutine(this.coDisplayIntroSequence(startupDelay));
	}
	
	private System.Collections.IEnumerator coLoadingScreen()
	{
		// first, set our owner texture
		this._loadingMaterial = new Material(@"Shader ""Basic"" { Properties { _MainTex(""Base"",2D)=""white"" {} } SubShader { Blend SrcAlpha OneMinusSrcAlpha Tags {""Queue"" = ""Transparent"" }  Pass {   ZTest Always Cull Off ZWrite Off   SetTexture [_MainTex] { combine texture }  } }}");
		this._loadingMaterial.mainTexture = this.LoadingTexture;
		this.text_state = 1;
		// now lets wait until we're able to see the loading texture
		while (!_ready)
		{
			yield return new WaitForEndOfFrame();	
		}
		
		// ok we're done, now lets get rid of the texture as its no longer needed
		this._loadingMaterial = null;	
	}
	
	private void Update()
	{
		_frame++;
	}
	
	public void SetMenuIntroGameManager(MenuIntroGameManager migm)
	{
		_migm = migm;
	}
	
	private System.Collections.IEnumerator coShowDisclaimer()
	{
		_disclaimerIsPlaying = true;
		yield return new WaitForSeconds(2.3f);
		if (_copyrightGuiText != null)
		{
			_copyrightGuiText.material.color = Color.black;
		}
		yield return new WaitForSeconds(4.6f);
		if (_copyrightGuiText != null)
		{
			_copyrightGuiText.material.color = Color.clear;
		}
		if (_copyrightGuiText != null)
		{
			Destroy(_copyrightGuiText);
		}
		_copyrightGuiText = null;
	}
	
	private System.Collections.IEnumerator coDisplayIntroSequence(float startupDelay)
	{
		// An empty Textures array skips the whole sequence.
		if (Textures.Length > 0)
		{
			GameObject go = new GameObject("Intro Animation TextureHolder");
			go.transform.parent = transform;
			go.transform.localScale = Vector3.zero;
			this.text_state = 2;
			_guiTexture = go.AddComponent<GUITexture>();
			
			Texture publisherLogo = Resources.Load("branding") as Texture;
			
			// Play list: slot 0 is the branding texture from Resources, slot 1 is Textures[1] with
			// AudioClips[0], and slot 2 is Textures[0] with AudioClips[1].
			Texture[] playedTextures = new Texture[3];
			AudioClip[] playedAudioClips = new AudioClip[playedTextures.Length];
			
			playedTextures[0] = publisherLogo;
			playedAudioClips[0] = null;
			
			// Set order of textures to be displayed.
			playedTextures[1] = Textures[1];
			playedAudioClips[1] = AudioClips[0];
			playedTextures[2] = Textures[0];
			playedAudioClips[2] = AudioClips[1];
			
			// Starting at 1 leaves the branding texture in slot 0 out of the loop; null textures
			// are skipped.
			for (int n = 1; n < playedTextures.Length; ++n)
			{
				Texture tex = playedTextures[n];
				
				if (tex == null) {
					continue;
				}
				
				AudioClip ac = (n < playedAudioClips.Length) ? playedAudioClips[n] : null;

				// do textures setup
				this._guiTexture.texture = tex;
				float winH = Mathf.Min(Screen.height, tex.height);
				float winW = winH * (float)tex.width / (float)tex.height;
				this._guiTexture.pixelInset = new Rect((Screen.width - winW) / 2.0f,
												 (Screen.height - winH) / 2.0f,
												 winW,
												 winH);
				// Only assigns the clip; nothing here starts playback.
				audio.clip = ac;
				
				// With isFadeIn fixed to true, the texture is set straight to gray at full alpha,
				// with no fade.
				bool isFadeIn = true;
				if (this._guiTexture != null)
				{
					Color startColor = isFadeIn ? new Color(0.5f, 0.5f, 0.5f, 0.0f) : Color.gray;
					Color endColor = isFadeIn ? Color.gray : new Color(0.5f, 0.5f, 0.5f, 0.0f);
					float t0 = Time.time;
					this._guiTexture.color = endColor;
					// Waits with no time limit until _skipIntro becomes true.
					while (this._skipIntro == false) {
						float now = Time.time;
						
						yield return new WaitForEndOfFrame();
					}
					this._guiTexture.color = endColor;
				}

				const float WAIT_TIME = 1.5f;
				yield return new WaitForSeconds(WAIT_TIME);
				// Leaves the loop after the first texture shown, so at most one entry is
				// displayed.
				break;
			}
			
			// destroy the texture in memory since we're done with it
			Destroy(go);
		}
	}
	
	/// <summary>
	/// Each nested coroutine is yielded, so the fade in, the hold and the fade out run strictly one
	/// after another.
	/// </summary>
	private System.Collections.IEnumerator doFadeInOut(float fadeInDuration, float waitDuration, float fadeOutDuration)
	{
		yield return StartCoroutine(doFade(fadeInDuration, true));
		yield return new WaitForSeconds(waitDuration);
		yield return StartCoroutine(doFade(fadeOutDuration, false));
	}
	
	private System.Collections.IEnumerator load() {
		async_ = Application.LoadLevelAsync("Menu");
		// With activation off, the load does not switch scenes until Start's post-init callback
		// sets this to true.
		async_.allowSceneActivation = false;
		yield return async_;
	}
	
	private System.Collections.IEnumerator doFade(float duration, bool isFadeIn)
	{
		if (_guiTexture != null)
		{
			// A fade in goes from gray at alpha 0 to gray at alpha 1, and a fade out goes the
			// other way.
			Color startColor = isFadeIn ? new Color(0.5f, 0.5f, 0.5f, 0.0f) : Color.gray;
			Color endColor = isFadeIn ? Color.gray : new Color(0.5f, 0.5f, 0.5f, 0.0f);
			float t0 = Time.time;
			_guiTexture.color = startColor;
			while (_skipIntro == false) {
				float now = Time.time;
				// A zero duration jumps straight to the end colour and avoids dividing by zero in
				// the lerp.
				if (duration == 0.0f || now - t0 > duration || _guiTexture == null) {
					break;
				}
				// Progress is elapsed time over duration: 0.5 s into a 2 s fade in gives alpha
				// 0.25.
				_guiTexture.color = Color.Lerp(startColor, endColor, (now - t0) / duration);
				yield return new WaitForEndOfFrame();
			}
			// A fade that is skipped or runs out of time still ends on the exact end colour.
			_guiTexture.color = endColor;
		}
	}
}
