using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;

/// <summary>
/// The multiplayer lobby: it contacts the master server when it starts, lists the games with a button
/// that joins each, refreshes the list, creates a game and shows the session's state and error. A
/// joined game keeps this object over the fight, which asks it for retreats; the level that the fight's
/// end reloads shows the lobby again.
/// </summary>
public class MenuMultiManager : MonoBehaviour
{
	/// <summary>
	/// The bot always accepts. The caller has set MultiPlayer.TestRetreat; an accepted retreat
	/// clears it, marks the retreat valid for the result window and retreats the attacker.
	/// </summary>
	public void AskForRetreat()
	{
		if (MultiPlayer.Instance.PlayVSBot)
		{
			MultiPlayer.Instance.TestRetreat = false;
			MultiPlayer.Instance.ValidRetreat = true;
			(GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager).Retreat(true);
		}
	}

	/// <summary>
	/// Seconds the local side has for each of its turns; when they run out, the fight plays for it.
	/// </summary>
	private const float TURN_DURATION = 60f;

	public GUISkin _skin;

	private void Start()
	{
		_skin = ((GeneralSkin) FindObjectOfType(typeof(GeneralSkin))).NormalizeSkin(_skin);
		startSession();
	}

	private void startSession()
	{
		MultiPlayer.Instance.Init();
		if (MultiPlayer.Instance.CurrentState != MultiPlayer.State.MasterError)
			MultiPlayer.Instance.Refresh();
	}

	private void Update()
	{
		// Back from a bot game, whose end has shut the session down: a new one starts.
		if (MultiPlayer.Instance.IsRunning && !MultiPlayer.Instance.PlayVSBot)
		{
			MultiPlayer.Instance.IsRunning = false;
			startSession();
		}
		// The bot is ready at once: the fight stops waiting for the network and each turn of the
		// local side gets its time.
		FightingInteractionManager fight = FindObjectOfType(typeof(FightingInteractionManager)) as FightingInteractionManager;
		if (MultiPlayer.Instance.PlayVSBot && fight != null && fight.WaitForNetwork)
		{
			fight.WaitForNetwork = false;
			fight.PlayTimer = TURN_DURATION;
			GameSingleton.Instance.PuzzleRuleManager.TurnEnded += delegate() { fight.PlayTimer = TURN_DURATION; };
		}
	}

	private void OnMasterServerEvent(MasterServerEvent e)
	{
		MultiPlayer.Instance.OnMasterServerEvent(e);
	}

	private void OnGUI()
	{
		// Hidden while a bot game runs, from its loading to its result window.
		if (MultiPlayer.Instance.PlayVSBot)
			return;
		GUI.skin = _skin;
		GUI.Label(new Rect(0, Screen.height * .05f, Screen.width, Screen.height * .12f), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_MULTI_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 56, TextAnchor.MiddleCenter, Color.black));

		GUIStyle textStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black);
		Rect line = new Rect(Screen.width * .2f, Screen.height * .22f, Screen.width * .45f, Screen.height * .07f);
		Rect button = new Rect(Screen.width * .65f, line.y, Screen.width * .15f, line.height);
		switch (MultiPlayer.Instance.CurrentState)
		{
			case MultiPlayer.State.MasterError:
				GUI.Label(line, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_MASTER_ERROR1), textStyle);
				line.y += line.height;
				GUI.Label(line, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_MASTER_ERROR2), textStyle);
				break;
			case MultiPlayer.State.Error:
				GUI.Label(line, MultiPlayer.Instance.ErrorMessage, textStyle);
				break;
			case MultiPlayer.State.ServerInitializing:
				GUI.Label(line, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_WAITING_FOR_PLAYER), textStyle);
				break;
			case MultiPlayer.State.ClientConnecting:
				GUI.Label(line, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_CONNECTING), textStyle);
				break;
			default:
				foreach (HostData game in MultiPlayer.Instance.ListGames)
				{
					GUI.Label(line, game.gameName + " (" + game.connectedPlayers + ")", textStyle);
					if (GUI.Button(button, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_JOIN)))
						join(game);
					line.y += line.height;
					button.y += line.height;
				}
				button.y += line.height;
				if (GUI.Button(button, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_REFRESH)))
					MultiPlayer.Instance.Refresh();
				button.y += line.height;
				if (GUI.Button(button, LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_CREATE)))
				{
					// The game's comment tells the other players the turn length.
					MultiPlayer.Instance.CreateGame(TURN_DURATION + " " + LocalizationManager.Instance.GetString(LocalizationID.ID_NETWORK_SECONDS));
					MultiPlayer.Instance.ConnectServer();
				}
				break;
		}

		if (GUI.Button(new Rect(Screen.width * .2f, Screen.height * .85f, Screen.width * .15f, Screen.height * .07f), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_RETURN)))
		{
			MultiPlayer.Instance.Disconnect();
			// The lobby kept over a fight does not follow to the menu.
			Destroy(gameObject);
			GameSingleton.Instance.GotoMainMenu();
		}
	}

	/// <summary>
	/// The bot game is a quick battle in which the player attacks and the bot defends.
	/// </summary>
	private void join(HostData game)
	{
		MultiPlayer.Instance.ConnectClient(game);
		if (MultiPlayer.Instance.PlayVSBot)
		{
			GameSingleton.Instance.resetBoardRulesManager();
			ScenariiManager.Instance.SetScenario(null);
			GameSingleton.Instance.InitPuzzleFight(Difficulty.Easy, Army.GetRandomArmy(5000, false), false,
				Army.GetRandomArmy(5000, false), true, -1, 0, 0);
			// The menu's music plays here only when the lobby was entered from the menu, not back
			// from a fight.
			MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
			if (musicPlayer != null)
				musicPlayer.StopPlaying();
			DontDestroyOnLoad(gameObject);
			MultiPlayer.Instance.IsRunning = true;
			HUBTransition.Instance.StartTransition("PuzzleGame");
		}
	}
}
