using System;
using System.IO;
using PRIREREN;
using TalriNix.SDK;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The menus, the options, the trophies, the profiles and the board's cheat codes, played from the
/// host's start through the host's scene table, with saves in a folder of their own.
/// </summary>
[Collection("Engine")]
public class MenuSceneTests : IDisposable
{
	readonly string _folder = Path.Combine(Path.GetTempPath(), "PRIREREN_menus_" + Guid.NewGuid().ToString("N")) + "/";

	// The host's start: the boot scene, then frames until the main menu is up.
	public MenuSceneTests()
	{
		EngineHost.Reset();
		GameSingleton game = GameSingleton.Instance;
		SaveManager.Instance.Initialize(_folder);
		EngineHost.SceneBuilder = Scenes.Build;
		Application.LoadLevel(Scenes.Boot);
		frames(10);
		// The maker's library starts once a process: a later boot waits for its start for good.
		if (Core.initialized() && Application.loadedLevelName == Scenes.Boot) Application.LoadLevel("Menu");
		frames(3);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.SceneBuilder = null;
		GameSingleton.Instance.Reset();
		SaveManager.Instance.Initialize(Application.persistentDataPath + "/PRIREREN_Savegames/");
		if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
	}

	static void frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame();
	}

	static void click(int button)
	{
		GUIRecorder.Click(button);
		frames(3);
	}

	[Fact]
	public void RecordsAnsweredThatThereIsNoServerLeaveTheMenuAnswering()
	{
		click(4);
		click(10);
		Assert.NotNull(Object.FindObjectOfType(typeof(ParametersWindow)));
	}

	[Fact]
	public void VolumesSetInOptionsAreSavedOnCloseAndReadBack()
	{
		click(10);
		GUIRecorder.Slide(0, 0.25f);
		frames(2);
		GUIRecorder.Slide(1, 0.75f);
		frames(2);
		click(15);

		SaveManager.Instance.Initialize(_folder);
		Assert.Equal(0.25f, SaveManager.Instance.MusicVolume);
		Assert.Equal(0.75f, SaveManager.Instance.SoundVolume);
	}

	[Fact]
	public void ResolutionPopupLeftWithEscapeIsCanceledOnce()
	{
		// The engine draws the popup for each GUI event of the frame in which Escape goes down.
		ResolutionChangedPopup popup = new GameObject("ResolutionChangedPopup").AddComponent<ResolutionChangedPopup>();
		int canceled = 0;
		popup.Canceled += () => canceled++;
		frames(2);
		Input.SetKeyDown(KeyCode.Escape);
		frames(2);
		Assert.Equal(1, canceled);
	}

	[Fact]
	public void CheatCodesTypedOnTheBoardGiveMoneyAndRegions()
	{
		// Rome's first mission.
		click(0);
		click(8);
		frames(20);
		BoardRulesManager board = GameSingleton.Instance.BoardRulesManager;
		Player player = board.GetCurrentPlayer();
		int money = player.CurrentMoney;
		int regions = board.BoardState.RegionCountForCivilization(player.Civilization);

		Input.TypeText("zeushelpme");
		frames(2);
		Input.TypeText("givemefive");
		frames(2);
		Assert.Equal(money + 5000, player.CurrentMoney);
		Assert.Equal(regions + 5, board.BoardState.RegionCountForCivilization(player.Civilization));
	}

	[Fact]
	public void TrophiesScreenShowsTheTrophiesNotEarnedDisabled()
	{
		// A city founded in play earns trophy 18; the Builder tab shows trophies 17 to 24.
		SaveManager.Instance.Trophies.CityBuiltOrUpgraded(1);
		Application.LoadLevel("MenuTrophies");
		frames(3);
		click(2);
		Assert.Contains(LocalizationManager.Instance.GetString("Trophy/18/Name"), GUIRecorder.Texts);
		Assert.Contains(GUIRecorder.Disabled + LocalizationManager.Instance.GetString("Trophy/17/Name"), GUIRecorder.Texts);
	}

	[Fact]
	public void MenuRunsTheAdAndArticlesComponentsAgainstTheNativeLibrary()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Application.LoadLevel("Menu");
			frames(3);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("[Natives] no ad to play", log.ToString());
		Assert.Contains("[Natives] no article: articles button not shown", log.ToString());
	}

	[Fact]
	public void ProfilesAreMadeChosenAndDeletedInTheProfileWindow()
	{
		// The list shows one profile at a time (#0), with arrows #1 and #2.
		Application.LoadLevel("Profiles");
		frames(3);
		click(3);
		click(0);
		Assert.NotNull(Object.FindObjectOfType(typeof(ProfileWindow)));
		Input.TypeText("Alice");
		frames(2);
		click(0);
		Assert.Equal("Alice", SaveManager.Instance.GetProfileName());

		Application.LoadLevel("Profiles");
		frames(3);
		click(2);
		click(0);
		click(4);
		Assert.Equal("STD", SaveManager.Instance.GetProfileName());

		Application.LoadLevel("Profiles");
		frames(3);
		click(0);
		click(5);
		click(6);
		Assert.Equal(new[] { "STD" }, SaveManager.Instance.GetAllProfileNames());
	}
}
