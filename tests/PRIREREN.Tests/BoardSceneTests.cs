using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using UnityEngine;
using Xunit;

/// <summary>
/// The board scene as the host builds it, started from the campaign's mission id and played with the mouse.
/// </summary>
[Collection("Engine")]
public class BoardSceneTests : System.IDisposable
{
	// The board's objects go, and with them their handlers on the game's singletons.
	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.SceneBuilder = null;
		GameSingleton.Instance.Reset();
	}

	static void frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame();
	}

	// Presses at one screen point and releases at another in the next frame.
	static void press(float x, float y, float releaseX, float releaseY)
	{
		Input.SetMouse(new Vector3(x, y, 0), true);
		EngineHost.Frame();
		Input.SetMouse(new Vector3(releaseX, releaseY, 0), false);
		EngineHost.Frame();
	}

	static void startMission(int id)
	{
		EngineHost.Reset();
		EngineHost.SceneBuilder = Scenes.Build;
		GameSingleton.Instance.StartScenarioFromID(id);
		frames(10);
	}

	// The mission window, then the opening dialogs.
	static void closeMissionWindowAndDialogs()
	{
		for (int i = 0; i < 20 && GUIRecorder.Buttons.Count > 0; i++)
		{
			GUIRecorder.Click(0);
			frames(30);
		}
	}

	[Fact]
	public void GreeceFirstMissionBoardOpensItsMissionWindow()
	{
		startMission(4);

		Assert.Equal("BoardGame", Application.loadedLevelName);
		Assert.Contains(LocalizationManager.Instance.GetString("Scenarios/Grece/1/Title"), GUIRecorder.Texts);
	}

	[Fact]
	public void HeroWindowMovesAnItemDraggedFromOneSlotToAnother()
	{
		startMission(4);
		closeMissionWindowAndDialogs();
		BoardRulesManager board = GameSingleton.Instance.BoardRulesManager;
		Hero hero = board.GetHeroForPlayer(board.GetCurrentPlayer());
		Item item = ItemsInfo.Instance.GetItemFromID(49);
		hero.InsertItemInInventory(item);
		// A double click on the hero's portrait (screen rect 10,600,80,80) opens the hero window.
		press(50, 640, 50, 640);
		press(50, 640, 50, 640);
		frames(40);
		Assert.NotNull(Object.FindObjectOfType(typeof(HeroWindow)));

		// At 1024x768 the window's first slots are 54 points wide, at x 707 and 768, y 439 to 493.
		press(734, 466, 795, 466);

		Assert.Null(hero.ItemInventory[0]);
		Assert.Same(item, hero.ItemInventory[1]);
	}

	[Fact]
	public void OnePressMarksAUnitPortraitAndTheSplitButtonSplitsItOff()
	{
		startMission(3);
		closeMissionWindowAndDialogs();
		// The army button (screen rect 10,60,80,80) selects the first army that can move: Rome's ship.
		press(50, 100, 50, 100);
		frames(20);

		// The second portrait (rect 390,10,80,80), then after a while its split button (390,95,80,30).
		press(430, 50, 430, 50);
		frames(40);
		press(430, 110, 430, 110);
		frames(20);

		UnitVisual.SplitDropData split = null;
		foreach (UnitVisual visual in Object.FindObjectsOfType(typeof(UnitVisual)))
			split = visual.CurrentDropData as UnitVisual.SplitDropData ?? split;
		Assert.NotNull(split);
		Assert.Same(split.ParentUnit.SubUnits[1], Assert.Single(split.SubUnitsToSplit));
	}

	[Fact]
	public void ArmyDraggedOntoANeighbourRegionMovesThere()
	{
		// With no board set up, the board scene sets up its own (Rome against Egypt).
		EngineHost.Reset();
		EngineHost.SceneBuilder = Scenes.Build;
		GameSingleton.Instance.resetBoardRulesManager();
		ScenariiManager.Instance.SetScenario(null);
		Application.LoadLevel("BoardGame");
		frames(10);
		BoardRulesManager rules = GameSingleton.Instance.BoardRulesManager;
		UnitVisual army = null;
		foreach (UnitVisual visual in Object.FindObjectsOfType(typeof(UnitVisual)))
			if (visual.Unit.Civilization == rules.GetCurrentPlayer().Civilization && visual.Unit.MovementPoints > 0) army = visual;
		int from = rules.GetRegionForUnit(army.Unit);
		int to = System.Array.Find(MapInfo.Instance.GetNeighbours(from), r => !MapInfo.Instance.IsSea(r) && rules.GetUnitForRegion(r) == null);

		// Pressed on the banner, held while it goes over to the neighbour's strip, released there.
		Vector3 start = army.collider.bounds.center, end = new Vector3(BoardPieces.RegionX(to), start.z, 0);
		for (int step = 0; step <= 5; step++)
		{
			Input.SetMouse(Vector3.Lerp(new Vector3(start.x, start.z, 0), end, step / 5f), true);
			EngineHost.Frame();
		}
		frames(30);

		Assert.Equal(to, rules.GetRegionForUnit(army.Unit));
	}
}
