// The host's scene table: for each scene name, the root objects and the project's components that the
// scene's scripts look up, with blank assets in their fields (Blanks). Objects are built inactive, then
// filled, then switched on in order, so each Awake sees its fields set and the objects before it.
// Screen rectangles below are in screen points (origin bottom left, 1024x768): the stand-in's camera
// shows the world's x and z as the screen's x and y, so a collider's bounds are its place on screen.
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using TalriNix.SDK.Components;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>The first scene (build index 0; its name is not in the code).</summary>
	public const string Boot = "Boot";

	/// <summary>The puzzle grid's place on screen.</summary>
	public static readonly Rect GridArea = new Rect(40, 24, 720, 720);

	static List<GameObject> s_Roots = new List<GameObject>();

	static Scenes()
	{
		Blanks.Sizes["AssetHolder.CivBannerTex"] = 5;
		Blanks.Sizes["AssetHolder.CivDisabledBannerTex"] = 5;
		Blanks.Sizes["CampaignAssetHolder.Civilization"] = 5;
		Blanks.Sizes["BoardGameManager.VDLMPrefab"] = 5;
		Blanks.Sizes["AssetHolder.TokenTextures"] = Enum.GetValues(typeof(TokenType)).Length;
		Blanks.Sizes["GridVisual.TokenPrefabs"] = Enum.GetValues(typeof(TokenType)).Length;
		Blanks.Sizes["AssetHolder.CityDefenseCarrouselVisuals"] = 13;
		// Tracks 0..7: the scenarios' startup soundtracks go up to 7 (ScenarioGrece2_1, ScenarioEgypte4_3), and so
		// does a monster fight's first track (FightingInteractionManager's msize0Ids).
		Blanks.Sizes["AssetHolder.BoardOrientalMusics"] = 8;
		Blanks.Sizes["AssetHolder.BoardOccidentalMusics"] = 8;
		Blanks.Sizes["AssetHolder.MonsterFightPlaylist"] = 8;
		// The board's pieces are pressed through their collider (BoardPieces puts it where they stand); an army sounds when selected.
		Blanks.Shapes["BoardGameManager.BannerPrefab"] = p => { Child(p, "ROOT", typeof(MeshRenderer)); Child(p, "etoile", typeof(MeshRenderer)); Add(p, typeof(Collider), typeof(AudioSource)); };
		Blanks.Shapes["BoardGameManager.ShipPrefab"] = p => { Child(p, "Root", typeof(MeshRenderer)); Child(p, "etoile", typeof(MeshRenderer)); Add(p, typeof(Collider), typeof(AudioSource)); };
		Blanks.Shapes["BoardGameManager.HeroPrefab"] = p => Add(p, typeof(Collider), typeof(AudioSource));
		// A wall stands on its city (as its child) and takes no press of its own.
		Blanks.Shapes["BoardGameManager.CityPrefab"] = p => Add(p, typeof(Collider));
		Blanks.Shapes["BoardGameManager.VDLMPrefab"] = p => Add(p, typeof(Collider));
		Blanks.Shapes["BoardGameManager.SpacialSoundEmitterPrefab"] = p => Add(p, typeof(AudioSource), typeof(SpacialSoundEmitter));
		Blanks.Shapes["BoardGameManager.MoneyPrefab"] = p => Add(p, typeof(MeshRenderer));
	}

	/// <summary>The scene names of the table.</summary>
	public static readonly string[] Names = { Boot, "HUB", "Menu", "Menu_Campaign", "Menu_Solo", "Menu_Training", "PuzzleGame", "BoardGame",
		"MenuIntroGameManager", "MenuHighScores", "MenuTrophies", "CreditsManager", "Outro", "Profiles", "Menu_Multi" };

	/// <summary>EngineHost.SceneBuilder: builds the named scene's root objects.</summary>
	public static void Build(string name)
	{
		s_Roots.Clear();
		switch (name)
		{
			case Boot:
				Root("LogoFader", typeof(AudioSource), typeof(LogoFader));
				if (GameObject.Find("SDKCoreObj") == null) Root("SDKCoreObj", typeof(CoreCmp));
				break;
			case "HUB":
				Root("ShiftedSceneLoader", typeof(ShiftedSceneLoader));
				break;
			case "Menu":
				Menu();
				Root("MoreGames", typeof(MeshRenderer), typeof(AButton)).AddComponent<Collider>().bounds = Area(new Rect(20, 668, 160, 80), 1);
				Root("News", typeof(MeshRenderer), typeof(AButton)).AddComponent<Collider>().bounds = Area(new Rect(200, 668, 160, 80), 1);
				// The maker's SDK components that the scene holds and no code adds.
				Root("ServerAD", typeof(ServerADCmp));
				Root("ServerArticles", typeof(ServerArticlesCmp));
				GameObject social = Root("SocialNetBtn", typeof(MeshRenderer), typeof(SocialNetBtnCmp));
				social.GetComponent<SocialNetBtnCmp>().networkId = TalriNix.SDK.ProfileManager.EXTERNAL_NETWORK_FACEBOOK;
				social.AddComponent<Collider>().bounds = Area(new Rect(380, 668, 80, 80), 1);
				Root("AMainMenuMng", typeof(AMainMenuMng));
				break;
			case "Menu_Campaign":
				Menu();
				Root("GeneralSkin", typeof(GeneralSkin));
				Root("CampaignAssetHolder", typeof(CampaignAssetHolder));
				Root("CampaignGameManager", typeof(CampaignGameManager));
				break;
			case "Menu_Solo":
				Menu();
				Root("GeneralSkin", typeof(GeneralSkin));
				GameObject carrousel = Root("MenuCarrousel", typeof(MenuCarrousel));
				for (int civ = 0; civ < 5; civ++) Child(carrousel, ((CivilizationType)civ).ToString(), typeof(CharacterBehaviour));
				Root("CarrouselSelectorGameManager", typeof(CarrouselSelectorGameManager));
				break;
			case "Menu_Training":
				Menu();
				Root("GeneralSkin", typeof(GeneralSkin));
				Root("MenuTraining", typeof(MenuTraining));
				break;
			case "PuzzleGame":
				Camera();
				Survivor<AssetHolder>("AssetHolder", typeof(AudioSource), typeof(AssetHolder));
				Root("GeneralSkin", typeof(GeneralSkin));
				Root("SoundAssetHolder", typeof(SoundAssetHolder));
				Root("PuzzleAudioPlayer", typeof(AudioSource), typeof(PuzzleAudioPlayer));
				Root("Grid", typeof(GridVisual)).AddComponent<Collider>().bounds = Area(GridArea, 0);
				GameObject background = Root("GUIBackground");
				Root("PuzzleGameManager", typeof(PuzzleGameManager)).GetComponent<PuzzleGameManager>().GUIBackground = background;
				break;
			case "BoardGame":
				Board();
				break;
			case "MenuIntroGameManager":
				Menu();
				Root("MenuIntroGameManager", typeof(MenuIntroGameManager));
				break;
			case "MenuHighScores":
				Menu();
				Root("GeneralSkin", typeof(GeneralSkin));
				Root("HighScoresAssetHolder", typeof(HighScoresAssetHolder));
				Root("BGScore", typeof(GUITexture));
				Root("MenuHighScores", typeof(MenuHighScores));
				break;
			case "MenuTrophies":
				Menu();
				Root("GeneralSkin", typeof(GeneralSkin));
				Root("TrophiesAssetHolder", typeof(TrophiesAssetHolder));
				Root("MenuTrophies", typeof(MenuTrophies));
				break;
			case "CreditsManager":
				Menu();
				Root("CreditsManager", typeof(CreditsManager));
				break;
			case "Outro":
				Camera();
				Root("Outro", typeof(Outro));
				break;
			case "Profiles":
				Menu();
				Root("ProfileWindow", typeof(ProfileWindow));
				break;
			case "Menu_Multi":
				Menu();
				Root("GeneralSkin", typeof(GeneralSkin));
				Root("MenuMultiManager", typeof(MenuMultiManager));
				break;
			default:
				Console.WriteLine("[host] no scene named " + name + " (scenes: " + string.Join(", ", Names) + ")");
				break;
		}
		foreach (GameObject root in s_Roots)
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) Blanks.Fill(mb);
		foreach (GameObject root in s_Roots) root.SetActive(true);
	}

	// The camera, the assets and the music of the menu screens.
	static void Menu()
	{
		Camera();
		Survivor<AssetHolder>("AssetHolder", typeof(AudioSource), typeof(AssetHolder));
		Survivor<MusicPlayer>("MusicPlayer", typeof(AudioSource), typeof(MusicPlayer));
	}

	static GameObject Camera(params Type[] components)
	{
		GameObject camera = Root("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		Add(camera, components);
		return camera;
	}

	// The board, its cameras and the NGUI panels of GUIManager.
	static void Board()
	{
		Survivor<AssetHolder>("AssetHolder", typeof(AudioSource), typeof(AssetHolder));
		Root("object_arrow", typeof(MeshRenderer), typeof(MeshFlicker));
		Root("GUICamera", typeof(Camera));
		BoardGui();

		// Region r is the strip of x from (r-1)/R to r/R of the board, which covers the screen.
		GameObject board = Root("Board", typeof(MeshRenderer), typeof(BoardVisual));
		Collider boardCollider = board.AddComponent<Collider>();
		boardCollider.bounds = Area(new Rect(0, 0, Screen.width, Screen.height), 0);
		int regions = PRIREREN.MapInfo.Instance.RegionCount;
		Texture2D selection = new Texture2D(regions, 1);
		for (int r = 1; r <= regions; r++) selection.SetPixel(r - 1, 0, new Color(0, 0, 0, r / 255f));
		board.GetComponent<BoardVisual>().SelectionTexture = selection;
		Console.WriteLine("[host] board: region r (1.." + regions + ") is under mouse x = (r - 0.5) * " + Screen.width + " / " + regions
			+ "; there its army stands at y " + BoardPieces.ArmyRow + ", its city at y " + BoardPieces.CityRow + ", its merchant at y " + BoardPieces.MerchantRow);

		Root("CustomCursor", typeof(CustomCursor));
		Root("FingerMouse", typeof(FingerMouse));
		Root("BoardDualAudioPlayer", typeof(AudioSource), typeof(BoardDualAudioPlayer));
		Root("HaxEntry", typeof(HaxEntry));
		Root("BoardGameManager", typeof(BoardGameManager));
		Root("BoardPieces", typeof(BoardPieces));
		// Its Awake needs the BoardGameManager.
		Camera(typeof(BoardCameraController)).GetComponent<BoardCameraController>().FrustumLimit = boardCollider;
	}

	static void BoardGui()
	{
		GameObject root = Root("GUIManager", typeof(GUIManager));
		GUIManager gui = root.GetComponent<GUIManager>();
		gui.anchor_top_ = Child(root, "anchor_top");
		gui.anchor_bottom_ = Child(root, "anchor_bottom");
		gui.anchor_bottom_right_ = Child(root, "anchor_bottom_right");
		gui.anchor_left_ = Child(root, "anchor_left");
		foreach (string label in new[] { "money_label", "scores_label", "regions_label" }) Child(gui.anchor_top_, label, typeof(UILabel));
		foreach (string arrow in new[] { "menu_button_arrow", "money_arrow", "regions_arrow" }) Child(gui.anchor_top_, arrow).SetActive(false);
		Child(gui.anchor_bottom_right_, "next_turn_button_arrow").SetActive(false);
		Child(gui.anchor_bottom_, "speculator_arrow", typeof(UISlicedSprite), typeof(NGUIFlicker));
		Child(gui.anchor_bottom_, "hero_arrow", typeof(UISlicedSprite), typeof(NGUIFlicker));

		gui.game_menu_button_ = Button(gui.anchor_top_, "game_menu_button", new Rect(944, 698, 70, 60), AnimationOrTween.Trigger.OnClick);
		gui.next_turn_button_ = Button(gui.anchor_bottom_right_, "next_turn_button", new Rect(904, 20, 100, 100), AnimationOrTween.Trigger.OnClick);
		gui.hero_portrait_ = Button(gui.anchor_left_, "Hero_button", new Rect(10, 600, 80, 80), AnimationOrTween.Trigger.OnClick, AnimationOrTween.Trigger.OnDoubleClick);
		gui.generals_portraits_ = new GameObject[5];
		// Hidden until GUIManager.updateGeneralsLeft shows one for each general of the player; in a row
		// right of the hero's, above the board pieces' rows (BoardPieces), so that they cover none.
		for (int i = 0; i < 5; i++)
		{
			gui.generals_portraits_[i] = Button(gui.anchor_left_, "General" + i + "_button", new Rect(100 + 90 * i, 600, 80, 80), AnimationOrTween.Trigger.OnClick, AnimationOrTween.Trigger.OnDoubleClick);
			gui.generals_portraits_[i].SetActive(false);
		}
		gui.army_portrait_ = Button(gui.anchor_left_, "Army_button", new Rect(10, 60, 80, 80), AnimationOrTween.Trigger.OnClick);

		// panel_units_k shows k+1 portraits (Unit_0..Unit_k), each with its split button above it.
		GameObject[] panels = new GameObject[6];
		for (int k = 0; k < panels.Length; k++)
		{
			panels[k] = Child(gui.anchor_bottom_, "panel_units_" + k);
			for (int i = 0; i <= k; i++)
			{
				GameObject portrait = Button(panels[k], "Unit_" + i, new Rect(300 + 90 * i, 10, 80, 80), AnimationOrTween.Trigger.OnClick, AnimationOrTween.Trigger.OnDoubleClick);
				portrait.AddComponent<GUIUnitPortraitController>();
				Button(portrait, "split_button", new Rect(300 + 90 * i, 95, 80, 30), AnimationOrTween.Trigger.OnClick);
			}
			panels[k].SetActive(false);
		}
		gui.panel_units_0 = panels[0];
		gui.panel_units_1 = panels[1];
		gui.panel_units_2 = panels[2];
		gui.panel_units_3 = panels[3];
		gui.panel_units_4 = panels[4];
		gui.panel_units_5 = panels[5];

		gui.unit_portraits_ref_atlas = Child(root, "unit_portraits_ref_atlas", typeof(UIAtlas)).GetComponent<UIAtlas>();
		gui.unit_portraits_barbare_atlas = Child(root, "unit_portraits_barbare_atlas", typeof(UIAtlas));
		gui.unit_portraits_carthage_atlas = Child(root, "unit_portraits_carthage_atlas", typeof(UIAtlas));
		gui.unit_portraits_egypte_atlas = Child(root, "unit_portraits_egypte_atlas", typeof(UIAtlas));
		gui.unit_portraits_grece_atlas = Child(root, "unit_portraits_grece_atlas", typeof(UIAtlas));
		gui.unit_portraits_perse_atlas = Child(root, "unit_portraits_perse_atlas", typeof(UIAtlas));
		gui.unit_portraits_rome_atlas = Child(root, "unit_portraits_rome_atlas", typeof(UIAtlas));
	}

	// An NGUI button: its tweens play the sprite child "Background" (the scripts tell buttons apart by
	// the name of the tween's parent), and its collider takes the clicks at its place on screen.
	static GameObject Button(GameObject parent, string name, Rect screen, params AnimationOrTween.Trigger[] triggers)
	{
		GameObject button = Child(parent, name, typeof(UIButton));
		GameObject background = Child(button, "Background", typeof(UISlicedSprite), typeof(UITweener));
		// The press tween ends as GUIUnitPortraitController's held-back click fires (0.2 s after the
		// press), so that the two make one toggle of a unit portrait.
		background.GetComponent<UITweener>().duration = 0.2f;
		foreach (AnimationOrTween.Trigger trigger in triggers)
		{
			UIButtonTween tween = button.AddComponent<UIButtonTween>();
			tween.tweenTarget = background;
			tween.trigger = trigger;
		}
		button.AddComponent<Collider>().bounds = Area(screen, 10);
		return button;
	}

	// ---- building ----

	// A root object of the scene, inactive until the whole scene is built and filled.
	static GameObject Root(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		Add(go, components);
		s_Roots.Add(go);
		return go;
	}

	// An object that outlives its scene (DontDestroyOnLoad): made only when none is alive.
	static void Survivor<T>(string name, params Type[] components) where T : Component
	{
		if (Object.FindObjectOfType(typeof(T)) == null) Root(name, components);
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		Add(go, components);
		return go;
	}

	static void Add(GameObject go, params Type[] components)
	{
		foreach (Type t in components) go.AddComponent(t);
	}

	// Bounds seen from above at this screen rectangle, at this height (the higher, the nearer).
	static Bounds Area(Rect screen, float height)
	{
		return new Bounds(new Vector3(screen.x + screen.width / 2, height, screen.y + screen.height / 2), new Vector3(screen.width, 0, screen.height));
	}
}
