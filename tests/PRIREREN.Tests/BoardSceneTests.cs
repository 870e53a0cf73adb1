using PRIREREN;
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
	}

	static void frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame();
	}

	static void startMission(int id)
	{
		EngineHost.Reset();
		EngineHost.SceneBuilder = Scenes.Build;
		GameSingleton.Instance.StartScenarioFromID(id);
		frames(10);
	}

	[Fact]
	public void GreeceFirstMissionBoardOpensItsMissionWindow()
	{
		startMission(4);

		Assert.Equal("BoardGame", Application.loadedLevelName);
		Assert.Contains(LocalizationManager.Instance.GetString("Scenarios/Grece/1/Title"), GUIRecorder.Texts);
	}
}
