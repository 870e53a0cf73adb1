using System;
using System.Reflection;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using UnityEngine;
using Xunit;

/// <summary>
/// The puzzle scene: its manager starts the fight of GameSingleton, and the player's clicks on the
/// grid are played by the rule manager.
/// </summary>
[Collection("Engine")]
public class PuzzleSceneTests
{
	// A blank for each asset field, as the host gives them: arrays get one a token type.
	static void fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields())
		{
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (field.GetValue(component) != null || !(type == typeof(GameObject) || type == typeof(Texture)
				|| type == typeof(GUISkin) || type == typeof(AudioClip) || type == typeof(Font)))
				continue;
			int count = field.FieldType.IsArray ? Enum.GetValues(typeof(TokenType)).Length : 1;
			Array values = Array.CreateInstance(type, count);
			for (int i = 0; i < count; i++)
				values.SetValue(type == typeof(GameObject) ? new GameObject(field.Name)
					: type == typeof(Texture) ? new Texture2D(64, 64) : Activator.CreateInstance(type), i);
			field.SetValue(component, field.FieldType.IsArray ? values : values.GetValue(0));
		}
	}

	static void click(Vector3 world)
	{
		// The stand-in's camera shows the world's x and z as the screen's x and y.
		Input.SetMouse(new Vector3(world.x, world.z, 0), true);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void QuickFightSceneStartsTheFightAndPlaysThePlayersStrikeAndTheSwapClickedOnTheGrid(bool attackerIsCPU)
	{
		EngineHost.Reset();
		GameSingleton.Instance.resetBoardRulesManager();
		ScenariiManager.Instance.SetScenario(null);
		// As the main menu's quick fight, whichever side the coin gives the computer.
		GameSingleton.Instance.InitPuzzleFight(Difficulty.Easy, Army.GetRandomArmy(5000, false), attackerIsCPU,
			Army.GetRandomArmy(5000, false), !attackerIsCPU, -1, 0, 0);
		FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
		Unit player = attackerIsCPU ? fight.Defender : fight.Attacker;

		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		GameObject assets = new GameObject("AssetHolder", typeof(AudioSource));
		fill(assets.AddComponent<AssetHolder>());
		fill(new GameObject("GeneralSkin").AddComponent<GeneralSkin>());
		new GameObject("SoundAssetHolder").AddComponent<SoundAssetHolder>();
		GameObject music = new GameObject("PuzzleAudioPlayer");
		music.AddComponent<PuzzleAudioPlayer>().LocalAmbiance = music.AddComponent<AudioSource>();
		GameObject grid = new GameObject("Grid");
		grid.AddComponent<Collider>().bounds = new Bounds(new Vector3(400, 0, 384), new Vector3(720, 1, 720));
		GridVisual gridVisual = grid.AddComponent<GridVisual>();
		fill(gridVisual);
		GameObject root = new GameObject("PuzzleGameManager");
		fill(root.AddComponent<PuzzleGameManager>());

		EngineHost.Frame();
		Assert.NotNull(root.GetComponent<FightingInteractionManager>());

		// The first strikes (and the computer's turn when it attacks), then the grid opens to the
		// player's side (and stays open).
		Action waitForPlayer = () =>
		{
			int open = 0;
			for (int frame = 0; frame < 3000 && open < 2; frame++)
			{
				EngineHost.Frame();
				open = gridVisual.InteractionEnabled && gridVisual.PlayingAnimations == 0 && fight.PlayingUnit == player ? open + 1 : 0;
			}
			Assert.True(open == 2, "the grid never opened for the player's turn");
		};
		waitForPlayer();
		Assert.True(fight.FirstStrikeDone);

		// The player strikes, as the strike button does: the computer plays and the grid opens again.
		player.SubUnits[0].SetPowerPoints(player.SubUnits[0].MaxPowerPoints);
		fight.DoMove(new PuzzleState.StrikeMove());
		Assert.False(player.SubUnits[0].CanStrike);
		waitForPlayer();

		// A strike with a replay that an effect gave: the grid opens again for the player's next move.
		player.AddReplayForPuzzle();
		player.SubUnits[0].SetPowerPoints(player.SubUnits[0].MaxPowerPoints);
		fight.DoMove(new PuzzleState.StrikeMove());
		waitForPlayer();

		PuzzleState.SwapMove swap = fight.State.GetPossibleMoves()[0];
		PuzzleState.Move played = null;
		fight.MoveDone += move => played = move;
		click(gridVisual.indexToWorld(swap.Index0));
		Assert.Null(played);
		click(gridVisual.indexToWorld(swap.Index1));

		PuzzleState.SwapMove playedSwap = Assert.IsType<PuzzleState.SwapMove>(played);
		Assert.Equal(new[] { swap.Index0, swap.Index1 }, new[] { playedSwap.Index0, playedSwap.Index1 });
		Assert.NotEqual(0, gridVisual.PlayingAnimations);
		EngineHost.Reset();
	}
}
