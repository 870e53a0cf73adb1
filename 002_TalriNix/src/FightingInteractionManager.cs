/*
 * Runs the player-facing side of a fight puzzle. It listens to the FightingRuleManager's events,
 * keeps private display clones of the attacker and defender, and draws the IMGUI panels, gauges,
 * buttons and strike animations from those clones rather than from the real units. Start maps each
 * real sub-unit and item to its clone, subscribes the handlers and asks the grid for the first
 * turn. Rule events queue coroutines, and those coroutines copy the new values into the clones
 * only when their animation reaches that point, so the bars change in step with what is shown.
 * Update applies pending turn changes and the network play timer only while the _playingAnimations
 * counter and the grid's counter are both zero. OnDisable removes the handlers and resets the
 * multiplayer state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.SubUnits;
using static PuzzleState;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;

/// <summary>
/// Unity component that expects a PuzzleGameManager on the same GameObject, because Start reads it
/// with GetComponent. The grid visual, BackgroundTexture and the rule manager's event contract come
/// from the base class and from the rule manager.
/// </summary>
public class FightingInteractionManager : PuzzleInteractionManager
{
	#region Constants
	
	// Constants characteristic of the attacker shift while the defender shifts the other way round...
	private const float SHIFT_VECTOR_INITIAL_VALUE = 0.4f;
	/// <summary>
	/// Lower bound of the retreat slide. coShiftPlayerForRetreat lerps _shiftVector from 0.4 to -1,
	/// so the attacker panel first drifts right, then reverses and leaves to the left. The loop
	/// stops once the clamped lerp reaches this value. SHIFT_VECTOR_INITIAL_VALUE is also used
	/// elsewhere as a plain 0.4, for slide durations and label offsets.
	/// </summary>
	private const float SHIFT_VECTOR_FINAL_VALUE = -1f;
	
	#endregion
	
	#region Members
	
	/// <summary>
	/// Read from the same GameObject in Start. Its GUIBackground object receives the battle
	/// backdrop GUITexture, which OnDisable destroys again.
	/// </summary>
	private PuzzleGameManager _puzzleGameManager;
	/// <summary>
	/// Holds the real, authoritative units and raises every event this class reacts to. _attacker
	/// and _defender below are display copies that lag behind it while animations play.
	/// </summary>
	private FightingRuleManager _ruleManager;
	private AssetHolder _assetHolder;
	/// <summary>
	/// Source of the contextual strike and death clips, chosen by civilization, sub-unit type or
	/// monster region.
	/// </summary>
	private SoundAssetHolder _soundAssetHolder;
	/// <summary>
	/// Fighting skin after GeneralSkin.NormalizeSkin. It is assigned to GUI.skin at each OnGUI, and
	/// its named styles drive the three buttons and the counter labels.
	/// </summary>
	private GUISkin _skin;
	
	/// <summary>
	/// Horizontal offset of the left panel, as a fraction of the puzzle width. Only
	/// coShiftPlayerForRetreat changes it, and OnGUI passes it only for the attacker in
	/// single-player; drawPlayer applies it only when that panel is on the left.
	/// </summary>
	private float _shiftPositionFactor = 0f;
	/// <summary>
	/// Per-frame speed factor of the retreat slide. It starts positive and is driven down to
	/// SHIFT_VECTOR_FINAL_VALUE.
	/// </summary>
	private float _shiftVector = SHIFT_VECTOR_INITIAL_VALUE;
	
	/// <summary>
	/// Cleared while a strike or naval animation runs, and set again when the animation ends. While
	/// false, OnGUI returns at once, so no panel, button or gauge is drawn.
	/// </summary>
	private bool _showInterface = true;
	
	/// <summary>
	/// Display clone of the rule manager's attacker. After each strike, coDisplayAttack rebuilds
	/// its SubUnits list with only the living sub-units and copies their values from the real ones.
	/// </summary>
	private Unit _attacker;
	private Unit _defender;
	
	/// <summary>
	/// Real sub-unit to clone. It is filled by index in Start, which relies on Clone keeping the
	/// SubUnits order. Result handlers look up animation targets through it, and coDisplayAttack
	/// resyncs every clone through it.
	/// </summary>
	private IDictionary<SubUnit, SubUnit> _suToClone = new Dictionary<SubUnit, SubUnit>();
	/// <summary>
	/// Real item to cloned item, for the first third of each hero inventory only.
	/// coDisplayItemPowerUp writes the new power through it.
	/// </summary>
	private IDictionary<Item, Item> _itemToClone = new Dictionary<Item, Item>();
	/// <summary>
	/// World point under the centre of each clone portrait, on the plane y = 0.5. Repaints
	/// recompute it, and power-up tokens fly from the grid to this point.
	/// </summary>
	private IDictionary<SubUnit, Vector3> _suWorldPos = new Dictionary<SubUnit, Vector3>();
	/// <summary>
	/// World point for each drawn item icon, on the plane y = 0. It is keyed by the clone item for
	/// heroes and by the monster's own item in drawMonster.
	/// </summary>
	private IDictionary<Item, Vector3> _itemWorldPos = new Dictionary<Item, Vector3>();
	
	/// <summary>
	/// Portrait GUITexture objects keyed by clone sub-unit. createTGO creates them, drawPlayer
	/// moves them on each repaint, and coDisplayAttack destroys and recreates them all after a
	/// strike.
	/// </summary>
	private IDictionary<SubUnit, GameObject> _unitTGO = new Dictionary<SubUnit, GameObject>();
	/// <summary>
	/// Small token icon shown in a corner of each portrait, created alongside the portrait in
	/// createTGO.
	/// </summary>
	private IDictionary<SubUnit, GameObject> _tokenTGO = new Dictionary<SubUnit, GameObject>();
	/// <summary>
	/// Monster picture. drawMonster creates it once on first draw and fixes its position then;
	/// later frames do not move it.
	/// </summary>
	private GameObject monsterTGO;
	
	/// <summary>
	/// Rolling buffer of the last typed characters. OnGUI fills it only in builds with
	/// DebugCheatCodes.
	/// </summary>
	private string _cheatString = string.Empty;
	
	#endregion
	
	/// <summary>
	/// Lets the grid play its shuffle animation when the rules reshuffle the board.
	/// </summary>
	private void onPuzzleShuffled()
	{
		this._gridVisual.DoShuffleAnimation();
	} // FightingInteractionManager::onPuzzleShuffled()

	// Raised when the FightingRuleManager says the game is finished.
	private void onPuzzleFinished()
	{
		Logger.Log("onPuzzleFinished");
		// Clears the hint and blocks input at once. coGameOver may wait several frames for
		// animations, and the player must not move in between.
		this._gridVisual.SetHintMove(null);
		this._gridVisual.InteractionEnabled = false;
		StartCoroutine(this.coGameOver());
	} // FightingInteractionManager::onPuzzleFinished()

	// Coroutine used to wait for the end of all animations before finishing the game.
	private System.Collections.IEnumerator coGameOver()
	{
		this._gridVisual.InteractionEnabled = false;
		// Polls once per frame until this class's counter and the grid's counter are both zero. A
		// strike or naval animation already queued therefore plays fully before the puzzle closes.
		do
		{
			yield return new WaitForEndOfFrame();
		} while (this._playingAnimations != 0 || this._gridVisual.PlayingAnimations != 0);
		yield return new WaitForEndOfFrame();
		// Hands control back to the game singleton. This is the normal end path;
		// coShiftPlayerForRetreat calls the same method after a retreat.
		GameSingleton.Instance.PuzzleFinished();
	} // FightingInteractionManager::coGameOver()
	
	/// <summary>
	/// Public sizes, so they can be set in the Inspector, expressed as fractions of Screen.height.
	/// DrawItemInventory multiplies _unitWidth and _itemHeight by the screen height; for example,
	/// at 1080 pixels high the item row is 108 by 54.
	/// </summary>
	public float _unitHeight = 0.165f;
	public float _unitWidth = 0.1f;
	public float _itemHeight = 0.05f;
	
	
	

	/// <summary>
	/// Setup runs in a fixed order. It gathers helpers, subscribes rule and grid events, builds
	/// both clones with their maps and portrait objects, sets the backdrop, starts music, and only
	/// then calls DoNextTurn. The clones and the _unitTGO entries must exist before OnGUI and the
	/// result handlers run, because they look sub-units up by key.
	/// </summary>
	private void Start()
	{
		this._puzzleGameManager = this.GetComponent<PuzzleGameManager>();
		this._assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		this._soundAssetHolder = FindObjectOfType(typeof(SoundAssetHolder)) as SoundAssetHolder;
		this._ruleManager = GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager;
		
		GeneralSkin generalSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
		// The fighting skin is normalized once here and reused every frame.
		this._skin = generalSkin.NormalizeSkin(this._assetHolder.FightingInterfaceSkin);
		
		this._ruleManager.PuzzleFinished += onPuzzleFinished;
		// On retreat the puzzle is marked over, which hides the buttons. The attacker panel then
		// slides for 0.7 s with amplitude 32. The coroutine itself calls PuzzleFinished, so
		// onPuzzleFinished is not involved in this path.
		this._ruleManager.RetreatAmorced += delegate()
		{
			// Shift the attacker all along the x axis to show that he's retreating.
			this._isPuzzleOver = true;
			this.StartCoroutine(this.coShiftPlayerForRetreat(0.7f, 32));
		};
		// Records which items the next strike uses. onMoveDone reads them when the StrikeMove
		// arrives.
		this._ruleManager.UsedItemsTransmitted += onUsedItemsTransmitted;
		
		// Every executed move returns here: swaps are replayed on the grid, and strikes start the
		// fight animation.
		this._ruleManager.MoveDone += onMoveDone;
		
		this._ruleManager.ResultDone += this._gridVisual.DisplayResult;
		
		this._ruleManager.TokenMorphed += this._gridVisual.MorphToken;
		
		this._ruleManager.HintMoveComputed += this._gridVisual.SetHintMove;
		
		// Only sets _turnEnded. Update applies the turn change later, once no animation is
		// playing, so a turn never switches in the middle of a cascade or strike.
		this._ruleManager.TurnEnded += this.onTurnEnded;

		this._ruleManager.PuzzleShuffled += onPuzzleShuffled;

		// The grid's player moves go straight to the rule manager. The path is grid, then DoMove,
		// then the MoveDone event, then onMoveDone, then back to the grid's DisplayMove.
		this._gridVisual.MoveRequested += this._ruleManager.DoMove;
		// The handler returns an IEnumerator, so its WaitForSeconds steps only take effect if the
		// caller runs it as a coroutine.
		this._gridVisual.ResultStepDisplayed += onResultStepDisplayed;
		
		// Each real sub-unit is paired with the clone at the same index; for example, real [hero,
		// archer] and clone [hero', archer'] give hero to hero' and archer to archer'. This holds
		// only while Clone preserves order and types.
		this._attacker = this._ruleManager.Attacker.Clone() as Unit;
		for (int i = 0 ; i < this._ruleManager.Attacker.SubUnits.Count ; i++)
		{
			this._suToClone[this._ruleManager.Attacker.SubUnits[i]] = this._attacker.SubUnits[i];
			Personnage hero = this._ruleManager.Attacker.SubUnits[i] as Personnage;
			if (hero != null)
			{
				// Only the first third of ItemInventory is treated as the active slots, as
				// everywhere in this class. For example, a 9-slot inventory maps slots 0, 1 and 2.
				for (int j = 0 ; j < hero.ItemInventory.Length / 3 ; j++)
				{
					if (hero.ItemInventory[j] != null)
					{
						// The clone's sub-unit at the same index is cast to Personnage and its
						// item at the same slot is used, so the clone must keep the hero type and
						// the slot positions.
						this._itemToClone[hero.ItemInventory[j]] = ((this._attacker.SubUnits[i] as Personnage).ItemInventory[j]);
					}
				}
			}
		}
		// Portraits are built from the clone, so the _unitTGO keys match the sub-units that
		// drawPlayer iterates.
		this.createTGO(this._attacker);
		
		this._defender = this._ruleManager.Defender.Clone() as Unit;
		for (int i = 0 ; i < this._ruleManager.Defender.SubUnits.Count ; i++)
		{
			this._suToClone[this._ruleManager.Defender.SubUnits[i]] = this._defender.SubUnits[i];
			Personnage hero = this._ruleManager.Defender.SubUnits[i] as Personnage;
			if (hero != null)
			{
				for (int j = 0 ; j < hero.ItemInventory.Length / 3 ; j++)
				{
					if (hero.ItemInventory[j] != null)
					{
						this._itemToClone[hero.ItemInventory[j]] = ((this._defender.SubUnits[i] as Personnage).ItemInventory[j]);
					}
				}
			}
		}
		this.createTGO(this._defender);
		
		// The backdrop is added only when both the GUI background object and the inherited
		// BackgroundTexture are set. OnDisable removes the component under the same condition.
		if (this._puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
		{
			GUITexture guiTexture = this._puzzleGameManager.GUIBackground.AddComponent<GUITexture>();
			guiTexture.texture = BackgroundTexture;
			
			// Scales a 1280 by 720 backdrop to the screen height. For example, at 1920 by 1080 the
			// ratio is 1.5, giving a 1920 by 1080 rect at x = 0.
			float ratio = Screen.height / 720f;
			// The city check runs only when a board rules manager exists. Without one,
			// defenderOnCity is false.
			bool defenderOnCity = GameSingleton.Instance.BoardRulesManager != null &&
				MapInfo.Instance.IsCitySite(
					GameSingleton.Instance.BoardRulesManager.BoardState.RegionForUnit(this._ruleManager.Defender));
				
			// A negative defense bonus, or a CPU attacking a city, gives the plain backdrop.
			// Otherwise the rect starts at the right edge with a negative width, which draws the
			// same area mirrored; at 1920 by 1080 that is x = 1920 and width -1920.
			if(this._ruleManager.DefenseBonus < 0f || (defenderOnCity && this._ruleManager.AttackerIsCPU))
				guiTexture.pixelInset = new Rect((Screen.width - ratio * 1280f) / 2f, 0f, ratio * 1280f, ratio * 720f);
			else
				guiTexture.pixelInset = new Rect((Screen.width + ratio * 1280f) / 2f, 0f, -ratio * 1280f, ratio * 720f);
		}
		
		// Starting the music
		bool seafight = this._ruleManager.Attacker is Ship;
		// For monster fights, one of these four indices is picked at random and passed to
		// StartPlaying. Sea fights pass 0 and other confrontations pass -1.
		int[] msize0Ids = new int[] {
				0, 1, 3, 7 };
		bool monsterFight = this._ruleManager.Defender is MonsterUnit;
		// The playlist follows the same priority as the index. A ship attacker means a sea fight,
		// even against a monster; otherwise a monster defender means the monster playlist.
		AudioClip[] playList = seafight ?
			this._assetHolder.SeaFightPlaylist :
			(monsterFight ? this._assetHolder.MonsterFightPlaylist : this._assetHolder.ConfrontationPlaylist);
		(FindObjectOfType(typeof(PuzzleAudioPlayer)) as PuzzleAudioPlayer)
			.StartPlaying(playList, seafight ? 0 : (monsterFight ? msize0Ids[RandomGenerator.Instance.Next(msize0Ids.Length)] : -1));
		
		// The first turn is started without a player flag. Later turns go through turnEnded, which
		// passes one once the first strike is done.
		this._gridVisual.DoNextTurn();
	}
	
	/// <summary>
	/// Undoes Start and resets the multiplayer singleton. This runs whenever the component is
	/// disabled, and the reset lines after the subscription block run in single-player as well.
	/// </summary>
	private void OnDisable()
	{
		if (this._puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
		{
			Destroy(this._puzzleGameManager.GUIBackground.GetComponent<GUITexture>());
		}

		// Unsubscribe all events
		this._ruleManager.MoveDone -= onMoveDone;
		this._ruleManager.ResultDone -= this._gridVisual.DisplayResult;
		this._ruleManager.TokenMorphed -= this._gridVisual.MorphToken;
		this._ruleManager.HintMoveComputed -= this._gridVisual.SetHintMove;
		this._ruleManager.TurnEnded -= this.onTurnEnded;
		this._ruleManager.PuzzleShuffled -= onPuzzleShuffled;
		this._ruleManager.UsedItemsTransmitted -= onUsedItemsTransmitted;
		// The grid-side subscriptions are removed only while the grid reference is still set.
		if (this._gridVisual != null)
		{
			this._gridVisual.MoveRequested -= this._ruleManager.DoMove;
			this._gridVisual.ResultStepDisplayed -= onResultStepDisplayed;
		}
		// After a network or bot game, the singleton's puzzle is reset with InitPuzzle(null).
		if(MultiPlayer.Instance.WasServer ||  MultiPlayer.Instance.WasClient || MultiPlayer.Instance.PlayVSBot)
		{
			GameSingleton.Instance.InitPuzzle(null);
		}

		MultiPlayer.Instance.StopGame = false;
		MultiPlayer.Instance.Disconnect();
		MultiPlayer.Instance.CurrentState = MultiPlayer.State.None;
		// Marks the puzzle over, so the button interface is not drawn by any further OnGUI call.
		this._isPuzzleOver = true;
	}
	
	/// <summary>
	/// Static, so the debug overlay keeps its state across fights within the same run.
	/// </summary>
	private static bool _cheatInterface = false;
	
	/// <summary>
	/// Seconds left for the local side in server, client or bot games. Update counts it down only
	/// on the local side's turn. Starting at -1, it counts as already expired, so a move is forced
	/// on the first local frame unless PlayTimer is set first.
	/// </summary>
	private float _playTimer = -1f;
	/// <summary>
	/// Write-only entry point for the turn time.
	/// </summary>
	public float PlayTimer {set {this._playTimer = value;}}
	/// <summary>
	/// Instance initializer read at construction. In network and bot games it starts true, which
	/// blocks Update's turn logic until something sets it to false.
	/// </summary>
	public bool WaitForNetwork = MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot;
	
	
	#region Update method
	
	/// <summary>
	/// Per-frame driver. It updates scenario triggers, applies a deferred turn end, and in network
	/// or bot games forces a move when the local player's timer runs out. All of this waits until
	/// no animation is playing.
	/// </summary>
	private void Update()
	{
		// Scenario triggers are evaluated only while the grid is idle and no window component is
		// attached here, so tutorial steps never fire during a cascade or over a dialog.
		if (this._gridVisual.PlayingAnimations == 0 && ScenariiManager.Instance.Scenario != null
			&& this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
			ScenariiManager.Instance.Scenario.UpdateTriggersAndCallbacks(null, _ruleManager);
		
		// Turn logic needs both animation counters at zero and no network wait. Otherwise the next
		// turn could start while the previous strike is still being drawn.
		if (this._gridVisual.PlayingAnimations == 0 && this._playingAnimations == 0 && !WaitForNetwork)
		{
			// A pending turn end is applied before any timer check, and only once, because the
			// flag is cleared first.
			if (this._turnEnded)
			{
				this._turnEnded = false;
				this.turnEnded();
			}
			else if(!MultiPlayer.Instance.StopGame)
			{
				// The local side is the attacker for a server or bot game and the defender for a
				// client. Only that side's timer counts down.
				if((_ruleManager.PlayingUnit == _ruleManager.Attacker && ((MultiPlayer.Instance.WasServer) || MultiPlayer.Instance.PlayVSBot)) ||
					(_ruleManager.PlayingUnit == _ruleManager.Defender && MultiPlayer.Instance.WasClient))
				{
					// Decrement playtimer while it's the local player's turn
					this._playTimer -= Time.deltaTime;
					
					// If playtimer is negative, the player has spent too much time and we ask for auto resolve
					if(this._playTimer < 0f)
					{
						// Open windows are destroyed before the forced move, so a dialog left open
						// cannot block the animation that follows.
						PRIRERENWindow[] prirerenWindows = this.gameObject.GetComponents<PRIRERENWindow>();
						if(prirerenWindows.Length > 0)
						{
							for(int i = 0; i < prirerenWindows.Length; ++i)
								Destroy(prirerenWindows[i]);
						}
						// When the time runs out, the rule manager picks the move with GetBestMove
						// at Easy and plays it on the player's behalf.
						this._ruleManager.DoMove(this._ruleManager.GetBestMove(Difficulty.Easy));
					}
				}
			}
		}
		
		// The grid mirrors the debug toggle each frame, but only in cheat builds.
		if (BuildInfo.DebugCheatCodes)
		{
			this._gridVisual.EnableCheatInterface(_cheatInterface);
		}
		
		// Advances the blinking counter by deltaTime × 10000 and wraps it at 8000, which is a 0.8
		// s cycle. For example, at 60 fps it gains about 167 per frame. drawArrow shows the arrow
		// while the counter is at or below 6000, so the arrow is visible about 0.6 s of each
		// cycle.
		this._arrowTiltingCounter = (this._arrowTiltingCounter + Convert.ToInt32(Time.deltaTime * 10000f)) % 8000;
	} // FightingInteractionManager::Update()
	
	private int _arrowTiltingCounter = 0;
	
	#endregion
	
	#region GUI methods
	
	/// <summary>
	/// Immediate-mode draw, run for every GUI event. It lays out a centred 4:3 area, draws both
	/// sides' panels and the buttons inside it, and draws the tutorial arrow in full-screen
	/// coordinates.
	/// </summary>
	private void OnGUI()
	{
		// Resets the font scale each event. drawMonster raises it for wide screens and sets it
		// back to 0 at its end.
		AFontHelper.set_scale_factor(0);
		if (!this._showInterface)
			return;
		// Collects typed characters in cheat builds only.
		if (BuildInfo.DebugCheatCodes && Event.current.rawType == EventType.KeyDown && Event.current.character != '\0')
		{
			this._cheatString += Event.current.character;
			// Keeps at most the last 8 characters. The buffer is then compared with the cheat
			// word; a match flips the static toggle and skips drawing for this event.
			this._cheatString = this._cheatString.Substring(Math.Max(0, this._cheatString.Length - 8));
			if (this._cheatString == "dranoza")
			{
				_cheatInterface = !_cheatInterface;
				return;
			}
		}
		
		// Width is four thirds of the height, using integer math. For example, at 1920 by 1080 the
		// area is 1440 wide and starts at x = 240.
		int puzzleAreaWidth = Screen.height * 4/3;
		int puzzleAreaHeight = Screen.height;
		Rect puzzleArea = new Rect((Screen.width - puzzleAreaWidth) / 2, 0, puzzleAreaWidth, Screen.height);
		
		GUI.skin = this._skin;
		GUI.BeginGroup(puzzleArea);
		// In network and bot games, each machine draws its own side on the left: the attacker for
		// the server or bot host, the defender for a client.
		if(MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot)
		{
			// Display attacker and defender if the MP mode is on
			this.drawPlayer(this._attacker, puzzleAreaWidth, puzzleAreaHeight, MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot, 0);
			this.drawPlayer(this._defender, puzzleAreaWidth, puzzleAreaHeight, MultiPlayer.Instance.WasClient, 0);
		}
		else
		{
			// If MP mode is off, display AI unit to the sides
			bool aiLeft = this._ruleManager.AttackerIsCPU;
			this.drawPlayer(this._attacker, puzzleAreaWidth, puzzleAreaHeight,
				!aiLeft, this._shiftPositionFactor);
			if (!(this._defender is MonsterUnit))
			{
				this.drawPlayer(this._defender, puzzleAreaWidth, puzzleAreaHeight, aiLeft, 0);
			}
			else
			{
				this.drawMonster(this._defender, puzzleAreaWidth, puzzleAreaHeight);
			}
		}
		
		// Display interface
		if(!this._isPuzzleOver)
		{
			this.drawInterface(puzzleAreaWidth, puzzleAreaHeight);
		}
		
		GUI.EndGroup();
		
		// Marks that at least one repaint has happened. drawInterface waits for it before showing
		// the network chrono.
		if (Event.current.type == EventType.Repaint)
			this._firstAnimationPlayed = true;
		
		// Tutorial arrow for scenario 0 at objective index 14, drawn only while no window is open.
		// Sizes come from the full screen width; at 1920 by 1080 the size is 180 and the rect is
		// (660, 911, 180, 180).
		if(ScenariiManager.Instance.Scenario != null && ScenariiManager.Instance.Scenario.ScenarioID >= 0
			&& ScenariiManager.Instance.Scenario.ScenarioID == 0
			&& ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 14
			&& this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
		{
			int size = Convert.ToInt32(Screen.width*3/32);
			drawArrow(new Rect((int)(Screen.width*11/32), (int)(Screen.height*27/32), size, size), "right");
		}
	} // FightingInteractionManager::OnGUI()
	
	/// <summary>
	/// Draws the arrow only in the visible part of the blink cycle. The texture is loaded each call
	/// from its name plus the direction suffix.
	/// </summary>
	private void drawArrow(Rect arrowRect, string arrowDirection)
	{
		if(this._arrowTiltingCounter <= 6000)
			GUI.DrawTexture(arrowRect, Resources.Load("GUI/tutorialVisualHelpingArrow_"+ arrowDirection) as Texture);
	}
	
	// Display the interface buttons at the bottom right corner.
	private void drawInterface(int puzzleAreaWidth, int puzzleAreaHeight)
	{
		// current playing unit
		Unit u = this._ruleManager.PlayingUnit;
		
		// Launch attack button
		Texture attackButtonTex = this._skin.GetStyle("AttackButton").normal.background;
		// The width × texture width ÷ texture width factor reduces to puzzleAreaWidth / 8, and the
		// height keeps the texture's aspect ratio. For example, a 1440-wide area and a 200 by 100
		// texture give 180 by 90 at x = 652, aligned to the bottom edge.
		int attackButtonWidth = puzzleAreaWidth/8 * attackButtonTex.width / attackButtonTex.width;
		int attackButtonHeight = puzzleAreaWidth/8 * attackButtonTex.height / attackButtonTex.width;
		Rect attackButtonRect = new Rect(puzzleAreaWidth*87/192, puzzleAreaHeight - attackButtonHeight, attackButtonWidth, attackButtonHeight);
		// Strike is greyed out when there is no playing unit, when it cannot strike, or when the
		// side to play is CPU or remote. It is also greyed during grid animation, before the first
		// strike, while any window exists in the scene, and after the puzzle is over.
		if(u == null || !u.CanStrike() || ((this._ruleManager.AttackerIsCPU || MultiPlayer.Instance.WasClient) && this._ruleManager.Attacker == u) ||
			((this._ruleManager.DefenderIsCPU || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot) && this._ruleManager.Defender == u) ||
			this._gridVisual.PlayingAnimations != 0 || !this._ruleManager.FirstStrikeDone || FindObjectsOfType(typeof(PRIRERENWindow)).Length != 0 ||
			this._isPuzzleOver)
		{
			GUI.DrawTexture(attackButtonRect, this._assetHolder.StrikeButtonDisabledTex);
		}
		else
		{
			if (GUI.Button(attackButtonRect, string.Empty, this._skin.GetStyle("AttackButton")))
			{
				// The strike goes through DoMove like any move. The rules then raise MoveDone, and
				// onMoveDone starts coDisplayAttack.
				this._ruleManager.DoMove(new StrikeMove());
		    }	
		}
		
		
		// Retreat button
		Texture escapeButtonTex = this._skin.GetStyle("EscapeButton").normal.background;
		// A ninth of the area width, placed one third across. For example, 1440 gives 160 wide at
		// x = 480.
		int escapeButtonWidth = puzzleAreaWidth/9 * escapeButtonTex.width / escapeButtonTex.width;
		int escapeButtonHeight = puzzleAreaWidth/9 * escapeButtonTex.height / escapeButtonTex.width;
		Rect escapeButtonRect = new Rect(puzzleAreaWidth*32/96, puzzleAreaHeight - escapeButtonHeight, escapeButtonWidth, escapeButtonHeight);
		// Because && binds tighter than ||, this enables the button in two cases. The first is a
		// human attacker's turn in single-player, with an idle grid, first strike done, a scenario
		// that allows retreat and no window. The second is any network or bot game with no window
		// open, whoever is playing.
		if(this._ruleManager.PlayingUnit == this._ruleManager.Attacker && !this._ruleManager.AttackerIsCPU &&
			this._gridVisual.PlayingAnimations == 0 && this._ruleManager.FirstStrikeDone &&
			ScenariiManager.Instance.Scenario != null && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingRetreatEvent(), false) &&
			FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0 ||
			(MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot)
			== true && FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0)
		{
			if (GUI.Button(escapeButtonRect, string.Empty, this._skin.GetStyle("EscapeButton")))
			{
				// Online, a retreat only sets TestRetreat and asks the opponent through the menu
				// manager; nothing ends locally at this point.
				if (MultiPlayer.Instance.WasServer || MultiPlayer.Instance.WasClient || MultiPlayer.Instance.PlayVSBot)
				{
					// Asking opponent
					MultiPlayer.Instance.TestRetreat = true;
					(FindObjectOfType(typeof(MenuMultiManager)) as MenuMultiManager).AskForRetreat();
				}
				else
				{
					// The flag is set before Retreat, so the interface stops drawing in the same
					// frame even if the rules react later.
					this._isPuzzleOver = true;
					this._ruleManager.Retreat(true);
				}
	        }
		}
		else
		{
			GUI.DrawTexture(escapeButtonRect, this._assetHolder.RetreatButtonDisabledTex);
		}
		
		// Auto button
		Texture autoButtonTex = this._skin.GetStyle("AutoButton").normal.background;
		// An eleventh of the area width, at 56/96 across, with its bottom quarter below the area
		// edge because y uses three quarters of the height. For example, 1440 gives 130 wide at x
		// = 840.
		int autoButtonWidth = puzzleAreaWidth/11 * autoButtonTex.width / autoButtonTex.width;
		int autoButtonHeight = puzzleAreaWidth/11 * autoButtonTex.height / autoButtonTex.width;
		Rect autoButtonRect = new Rect(puzzleAreaWidth * 56/96, puzzleAreaHeight - autoButtonHeight*3/4,
			autoButtonWidth, autoButtonHeight);

		
		// In network or bot play, the same spot shows a countdown on the local side's turn instead
		// of the auto button.
		if(MultiPlayer.Instance.IsRunning)
		{
			if((_ruleManager.PlayingUnit == _ruleManager.Attacker && ((MultiPlayer.Instance.WasServer) || MultiPlayer.Instance.PlayVSBot)) ||
				(_ruleManager.PlayingUnit == _ruleManager.Defender && MultiPlayer.Instance.WasClient))
			{
				// Draw chrono
				if(this._playTimer > 0 && this._gridVisual.PlayingAnimations == 0 && this._playingAnimations == 0 && this._firstAnimationPlayed)
				{
					// The width comes from integer division, and the height keeps the chrono
					// texture's aspect ratio.
					float w = puzzleAreaWidth/8;
					float h = this._assetHolder.FightingChronoTexture.height * w / this._assetHolder.FightingChronoTexture.width;
					Rect r = new Rect(puzzleAreaWidth*56/96, puzzleAreaHeight - h, w, h);
					GUI.DrawTexture(r, this._assetHolder.FightingChronoTexture);
					GUI.Label(new Rect(r.xMin + r.width * 0.05f, r.yMin + r.height * 0.35f, r.width/2, r.height/2), ((int)this._playTimer).ToString(), this._assetHolder.FightingInterfaceSkin.GetStyle("ChronoLabel_D20"));
				}
			}
		}
		else
		{
			// Auto-resolve is offered offline once the first strike is done, the grid is idle,
			// there is no window here, and there is either no scenario or a scenario that allows
			// it.
			if (this._gridVisual.PlayingAnimations == 0 && this._ruleManager.FirstStrikeDone &&
				((ScenariiManager.Instance.Scenario != null && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingAutoResolverEvent(), false))
				|| ScenariiManager.Instance.Scenario == null)
				&& this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
			{
				if (GUI.Button(autoButtonRect, string.Empty, this._skin.GetStyle("AutoButton")))
				{
					// Unregister unused events to avoid errors
					this._ruleManager.MoveDone -= onMoveDone;
					this._ruleManager.ResultDone -= this._gridVisual.DisplayResult;
					this._ruleManager.TurnEnded -= this.onTurnEnded;
					this._ruleManager.HintMoveComputed -= this._gridVisual.SetHintMove;
					this._ruleManager.PuzzleShuffled -= onPuzzleShuffled;
					
					// The resolver is built for the human side: the defender when the attacker is
					// CPU, otherwise the attacker. It is not stored here. PuzzleFinished,
					// TokenMorphed and UsedItemsTransmitted stay subscribed, so the resolved fight
					// still reaches onPuzzleFinished.
					new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager,
						this._ruleManager.AttackerIsCPU ? this._ruleManager.Defender : this._ruleManager.Attacker);
					this._isPuzzleOver = true;
				}
			}
			else
			{
				GUI.DrawTexture(autoButtonRect, this._assetHolder.AutoButtonDisabledTex);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Draws the monster panel at the right edge. It shows the picture, created once, above a life
	/// bar and one power bar per attack item. Item world positions are recorded so power-up tokens
	/// can fly to them.
	/// </summary>
	private void drawMonster(Unit unit, int puzzleAreaWidth, int puzzleAreaHeight)
	{
		// Font scale steps with screen width. Widths of 1200 or less keep the scale at 0, which
		// OnGUI set; the end of this method sets it back to 0.
		if(Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(16);
		}
		else if(Screen.width > 1600)
		{
			AFontHelper.set_scale_factor(10);
		}
		else if(Screen.width > 1400)
		{
			AFontHelper.set_scale_factor(8);
		}
		else if(Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(4);
		}
		
		// Only the first sub-unit is shown, and it is cast to Monster.
		if (unit.SubUnits.Count > 0)
		{
			Monster monster = unit.SubUnits[0] as Monster;

			// The panel is 1/4.5 of the area width, so a 1440 area gives 320, and it takes the
			// full height.
			int playerWidth = Convert.ToInt32(puzzleAreaWidth/4.5f);
			int playerHeight = puzzleAreaHeight;

			GUI.BeginGroup(new Rect(puzzleAreaWidth - playerWidth, 0, playerWidth, playerHeight));
			
			// The cheat slider edits the real defender's monster and then copies the value into
			// the clone, so the bar updates at once.
			if (BuildInfo.DebugCheatCodes && _cheatInterface)
			{
				Monster defenderMonster = this._ruleManager.Defender.SubUnits[0] as Monster;
				defenderMonster.HitPoints = GUI.HorizontalSlider(new Rect(0, 0, playerWidth, playerHeight /48), defenderMonster.HitPoints, 1, defenderMonster.MaxHitPoints);
				monster.HitPoints = defenderMonster.HitPoints;
			}
			
			// The picture uses 17/32 of the height, and the bars take the rest below it.
			int monsterHeight = playerHeight*17/32;
			// Built on the first draw only. Its screen rect is computed then and not updated
			// later.
			if (monsterTGO == null)
			{
				monsterTGO = new GameObject();
				monsterTGO.transform.localScale = Vector3.zero;
				monsterTGO.transform.position = new Vector3(0, 0, 2);
				monsterTGO.layer = 8;
				GUITexture guiTexture = monsterTGO.AddComponent<GUITexture>();
				Texture monsterTexture = Resources.Load("Monsters/" + GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender).ToString()) as Texture;
				int monsterEffectiveHeight = monsterHeight*30/32;
				// The width keeps a fixed 426:839 proportion to the height. At 1080 high,
				// monsterHeight is 573, the effective height 537, and the width 272.
				int monsterWidth = 426 * monsterEffectiveHeight/ 839;
				guiTexture.texture = monsterTexture;
				int x = playerWidth;
				Vector2 point = GUIUtility.GUIToScreenPoint(new Vector2((x - monsterWidth)/2, Screen.height - monsterHeight));
				guiTexture.pixelInset = new Rect(point.x, point.y, monsterWidth, monsterEffectiveHeight/1);
			}
			// The bar block is 7/8 of the panel width, centred, and fills the height under the
			// picture.
			int unitWidth = playerWidth*7/8;
			int unitHeight = playerHeight - monsterHeight;
			GUI.BeginGroup(new Rect((playerWidth - unitWidth)/2, (playerHeight - unitHeight), unitWidth, unitHeight));

			int lifeWidth = unitWidth;
			// Each attack row is 15/80 of the block height, and the life row is two thirds of one
			// attack row.
			int lifeHeight = unitHeight*15/80;
			int glHeight = lifeHeight * 2/3;

			GUI.BeginGroup(new Rect(0, 0, lifeWidth, glHeight));
			int masterLifeWidth = lifeWidth;
			int masterLifeHeight = lifeWidth*this._assetHolder.MonsterLifeEmptyTexture.height/this._assetHolder.MonsterLifeEmptyTexture.width;
			GUI.DrawTexture(new Rect(0,(glHeight - masterLifeHeight)/2, masterLifeWidth, masterLifeHeight), this._assetHolder.MonsterLifeEmptyTexture);

			int eWidth = masterLifeWidth/12;
			int aWidth = masterLifeWidth/12;
			// The full texture is clipped by a group whose width is a 1/12 left cap plus the inner
			// width scaled by hit points. For example, a 240 bar with 50/100 hit points clips at
			// 20 + 200 × 0.5 = 120.
			GUI.BeginGroup(new Rect(0, 0, eWidth + (float)(masterLifeWidth - (eWidth + aWidth))*monster.HitPoints/monster.MaxHitPoints, masterLifeHeight));
			GUI.DrawTexture(new Rect(0, (glHeight - masterLifeHeight)/2, masterLifeWidth, masterLifeHeight), this._assetHolder.MonsterLifeFullTexture);
			GUI.EndGroup();
			GUI.EndGroup();

			// One row per filled slot in the first third. Row i sits at glHeight + i × lifeHeight,
			// so an empty slot leaves a gap rather than moving later rows up.
			for (int i = 0 ; i < ((Personnage)monster).ItemInventory.Length / 3 ; i++)
			{
				Item currentItem = ((Personnage)monster).ItemInventory[i];

				if (currentItem != null)
				{
					GUI.BeginGroup(new Rect(0, (lifeHeight * i) + glHeight, lifeWidth, lifeHeight));

					int nameWidth = lifeWidth*23/32;
					int nameHeight = lifeHeight*12/32;

					GUI.BeginGroup(new Rect(lifeWidth - nameWidth, 0, nameWidth, nameHeight));
					// The attack name is a localization key built from the defender's region
					// number and the slot index.
					GUI.Label(new Rect(0,0, nameWidth, nameHeight), LocalizationManager.Instance.GetString("Monster/" + GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender).ToString() + "/Attack/" + i.ToString()), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 14, TextAnchor.MiddleCenter, Color.black));
					GUI.EndGroup();

					int itemLifeWidth = lifeWidth;
					int itemLifeHeight = this._assetHolder.MonsterPowerEmptyTexture.height*itemLifeWidth/this._assetHolder.MonsterPowerEmptyTexture.width;

					GUI.DrawTexture(new Rect(0,(lifeHeight - itemLifeHeight)/2, itemLifeWidth, itemLifeHeight), this._assetHolder.MonsterPowerEmptyTexture);
					int ewWidth = itemLifeWidth*9/32;
					int iwlWwidth = itemLifeWidth/12;

					// Same clipping scheme as the life bar, with a 9/32 left cap and a 1/12 right
					// cap, scaled by current over maximum power.
					GUI.BeginGroup(new Rect(0, 0, ewWidth + (itemLifeWidth - (ewWidth + iwlWwidth))*((Personnage)monster).ItemInventory[i].CurrentPowerPoints/((Personnage)monster).ItemInventory[i].MaxPowerPoints, itemLifeHeight));
					GUI.DrawTexture(new Rect(0, (lifeHeight - itemLifeHeight)/2, itemLifeWidth, itemLifeHeight), this._assetHolder.MonsterPowerFullTexture);
					GUI.EndGroup();

					// The token that charges this attack is drawn at the left of the row.
					GUI.DrawTexture(new Rect(itemLifeWidth*19/128-itemLifeHeight*17/48, (lifeHeight - itemLifeHeight*17/24)/2, itemLifeHeight*17/24, itemLifeHeight*17/24), this._assetHolder.TokenTextures[(int)((Personnage)monster).ItemInventory[i].RequiredToken]);
					
					// Converts the icon's group position to screen space and flips y, because GUI
					// y grows downward and camera y grows upward. It then casts a ray to the y = 0
					// plane and throws if the ray does not hit it.
					Vector2 item_p = GUIUtility.GUIToScreenPoint(new Vector2(((itemLifeWidth*19/128 - itemLifeHeight*17/48)/2), (lifeHeight - itemLifeHeight*17/24)/4));
					item_p.y = Screen.height - item_p.y;
					Ray item_r = Camera.main.ScreenPointToRay(item_p);
					Plane item_pl = new Plane(Vector3.up, 0);
					float item_rDist;
					if (!item_pl.Raycast(item_r, out item_rDist)) { throw new Exception("raycast2 oops"); }
					this._itemWorldPos[((Personnage)monster).ItemInventory[i]] = item_r.GetPoint(item_rDist);
					if (BuildInfo.DebugCheatCodes && _cheatInterface)
					{
						((Personnage)monster).ItemInventory[i].SetPowerPoints(GUI.HorizontalSlider(new Rect(lifeHeight, 0, lifeWidth - lifeHeight, lifeHeight), ((Personnage)monster).ItemInventory[i].CurrentPowerPoints, 0, ((Personnage)monster).ItemInventory[i].MaxPowerPoints));
						if (GUI.Button(new Rect(0, 0, itemLifeWidth/3, itemLifeHeight/3), "print"))
						{
						}
					}
					GUI.EndGroup();
				}
			}


      GUI.EndGroup();
			GUI.EndGroup();
			// Restores the default font scale for the rest of OnGUI.
			AFontHelper.set_scale_factor(0);
		}
	}
	
	#region Private functions
	
	/// <summary>
	/// Draws one side's column of sub-unit rows: portrait, item icons, power gauge and life gauge,
	/// plus the defense bonus label and, for ships, a hull bar. On repaint it also moves the
	/// portrait GUITextures and records their world positions for power-up flights.
	/// </summary>
	private void drawPlayer(Unit unit, int puzzleAreaWidth, int puzzleAreaHeight, bool isLeftPlayer, float shiftPosition)
	{
		// The defense bonus is drawn only on the defender's panel and only when it is not
		// negative. The symbol and the text share one rect, so the text overlays the symbol; 0.25
		// prints as 25%.
		if (this._ruleManager.DefenseBonus >= 0 && unit == this._defender)
		{
			// Print value sign
			if (isLeftPlayer)
			{
				GUI.Label(new Rect(puzzleAreaWidth*9/40, puzzleAreaHeight*4/5, 100, 100), this._assetHolder.DefenseSymbol, this._skin.GetStyle("PercentageLabel"));
				GUI.Label(new Rect(puzzleAreaWidth*9/40, puzzleAreaHeight*4/5, 100, 100), (100*this._ruleManager.DefenseBonus).ToString() + "%", this._skin.GetStyle("PercentageLabel"));
			}
			else
			{
				GUI.Label(new Rect(puzzleAreaWidth*31/40 - 100, puzzleAreaHeight*4/5, 100, 100), this._assetHolder.DefenseSymbol, this._skin.GetStyle("PercentageLabel"));
				GUI.Label(new Rect(puzzleAreaWidth*31/40 - 100, puzzleAreaHeight*4/5, 100, 100), (100*this._ruleManager.DefenseBonus).ToString() + "%", this._skin.GetStyle("PercentageLabel"));
			}
		}
		
		// The column is 38/180 of the area width and each row is a sixth of the height. For
		// example, 1440 by 1080 gives 304 wide, rows of 180, and a gap of 1080/24/4 = 11.
		int playerWidth = Convert.ToInt32(puzzleAreaWidth * 38.0f/180.0f);
		int unitHeight = puzzleAreaHeight/6;
		int unitOffset = puzzleAreaHeight/24/4;
		// itemHeight becomes a twelfth of the height if any hero in this unit has an item in its
		// first third, and stays 0 otherwise. One value applies to every row.
		int itemHeight = 0;
		foreach(SubUnit su in unit.SubUnits)
		{
			if (su is Personnage)
			{
				for (int i = 0 ; i < (su as Personnage).ItemInventory.Length/3 ; i++)
				{
					if (((su as Personnage).ItemInventory[i] != null))
					{
						itemHeight = puzzleAreaHeight/12;
					}
				}
			}
		}
		// Kept at 0, so subUnitHeight equals unitHeight and the gauge column is the column width
		// minus one portrait.
		int playerOffsetNonShip = 0;

		int subUnitHeight = unitHeight - playerOffsetNonShip;

		int nameWidth = playerWidth - subUnitHeight;
		
		// Both sides are measured and the taller total is used, so the two columns share one
		// height and vertical position. The itemHeight of the unit being drawn is used for both
		// sides. For example, three plain rows give 3 × 180 + 2 × 11 = 562.
		int totalAttackerHeight = 0;
		foreach(SubUnit su in this._attacker.SubUnits)
		{
			totalAttackerHeight += su is Personnage ? unitHeight + itemHeight : unitHeight;
		}
		totalAttackerHeight += unitOffset * (this._attacker.SubUnits.Count - 1);
		int totalDefenderHeight = 0;
		foreach(SubUnit su in this._defender.SubUnits)
		{
			totalDefenderHeight += su is Personnage ? unitHeight + itemHeight : unitHeight;
		}
		totalDefenderHeight += unitOffset * (this._defender.SubUnits.Count - 1);
		int totalHeight = totalAttackerHeight > totalDefenderHeight ? totalAttackerHeight : totalDefenderHeight;
		// For ships the expression reduces to 5 × unitHeight + 4 × unitOffset + itemHeight −
		// totalHeight, which aligns the column's bottom with a fixed five-row block; 944 − 562
		// gives y = 382. Other units are centred, which gives (1080 − 562) / 2 = 259.
		int totalChoiceBoxY = unit is Ship ? puzzleAreaHeight - (puzzleAreaHeight - (5 * unitHeight + 4 * unitOffset + itemHeight)) - totalHeight : (puzzleAreaHeight-totalHeight)/2;

		Rect subUnitGroup;
		Rect nameLabelGroup;
		Rect counterLabelGroup;
		// On the left the portrait sits at the inner edge after the gauges, and the column moves
		// by shiftPosition × width plus 5, so 0.1 on 1440 gives 149. On the right the layout is
		// mirrored and the offset is ignored.
		if (isLeftPlayer)
		{
			subUnitGroup = new Rect((shiftPosition * puzzleAreaWidth) + 5, totalChoiceBoxY, playerWidth, totalHeight);
			nameLabelGroup = new Rect(nameWidth, 0, subUnitHeight, subUnitHeight);
			counterLabelGroup = new Rect(0, 0, nameWidth, subUnitHeight);
		}
		else
		{
			subUnitGroup = new Rect(puzzleAreaWidth - playerWidth - 5, totalChoiceBoxY, playerWidth, totalHeight);
			nameLabelGroup = new Rect(0, 0, subUnitHeight, subUnitHeight);
			counterLabelGroup = new Rect(subUnitHeight, 0, nameWidth, subUnitHeight);
		}
		GUI.BeginGroup(subUnitGroup);

		// Rows are stacked from the bottom. Row i starts at totalHeight − (unitHeight × (i + 1) +
		// unitOffset × i + item height), so index 0 is the lowest row.
		for (int i = 0 ; i < unit.SubUnits.Count ; i++)
		{
			Texture emptyLifeTexture;
			Texture fullLifeTexture;
			Texture emptyPowerTexture;
			Texture fullPowerTexture;
			if(unit.SubUnits[i] is Personnage)
			{
				// A hero's group is taller by itemHeight, and its item strip sits under the
				// portrait at y = unitHeight.
				GUI.BeginGroup(new Rect(0, totalHeight - (unitHeight * (i + 1) + unitOffset * i + itemHeight + playerOffsetNonShip),
									playerWidth, unitHeight + itemHeight));
				GUI.BeginGroup(new Rect(0, unitHeight, playerWidth, itemHeight));

				Personnage p = unit.SubUnits[i] as Personnage;
				// Slots are spaced by itemHeight but each group is itemWidth wide. On the left
				// they are right-aligned; for example, a width of 304, an item height of 90 and 3
				// slots give x = 34, 124 and 214.
				int itemWidth = playerWidth/3;
				for (int j = 0 ; j < p.ItemInventory.Length / 3 ; j++)
				{
					if (isLeftPlayer)
					{
						GUI.BeginGroup(new Rect(playerWidth - itemHeight*((p.ItemInventory.Length / 3) - j), 0, itemWidth, itemHeight));
					}
					else
					{
						GUI.BeginGroup(new Rect(itemHeight * j, 0, itemWidth, itemHeight));
					}
					// Icons use 80% of the strip height.
					Rect itemRect = new Rect((itemWidth - itemHeight) / 2, 0, itemHeight*0.8f, itemHeight*0.8f);
					if (p.ItemInventory[j] != null)
					{
						GUI.DrawTexture(itemRect, Resources.Load("items/" + p.ItemInventory[j].ItemID.ToString()) as Texture);
						
						if((p.ItemInventory[j].UsableInFight && p.ItemInventory[j].CanStrike))
							GUI.DrawTexture(itemRect, this._assetHolder.UnitReady);
						
						// The click is read first, and the window opens only when the grid is idle
						// and no window is attached here.
						if (GUI.Button(itemRect,"", this._skin.GetStyle("SubUnitDetailButton")) && this._gridVisual.PlayingAnimations == 0 && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
		       			{
							ItemDescriptionWindow idw = this.gameObject.AddComponent<ItemDescriptionWindow>() as ItemDescriptionWindow;
							idw.SetItemToDisplay(p.ItemInventory[j]);
		       			}
						// Records where power-up tokens for this item land: the projection of the
						// icon's top-left area onto the y = 0 plane.
						Vector2 item_p = GUIUtility.GUIToScreenPoint(new Vector2((itemWidth - itemHeight)/4, 0));
						item_p.y = Screen.height - item_p.y;
						Ray item_r = Camera.main.ScreenPointToRay(item_p);
						Plane item_pl = new Plane(Vector3.up, 0);
						float item_rDist;
						if (!item_pl.Raycast(item_r, out item_rDist)) { throw new Exception("raycast3 oops"); }
						this._itemWorldPos[p.ItemInventory[j]] = item_r.GetPoint(item_rDist);
						
						if(p.ItemInventory[j].UsableInFight)
						{
							int itemPowerWidth = (int)(itemWidth*0.8f);
							int itemPowerHeight = (int)(itemWidth*this._assetHolder.ItemPowerEmptyTexture.height)/this._assetHolder.ItemPowerEmptyTexture.width;
							GUI.BeginGroup(new Rect(0, itemHeight - itemPowerHeight, itemPowerWidth, itemPowerHeight));
							GUI.DrawTexture(new Rect(0,0, itemPowerWidth, itemPowerHeight), this._assetHolder.ItemPowerEmptyTexture);
							int itemPowerEmptyWidth = itemPowerWidth*1/8;
							int itemPowerFullWidth = itemPowerWidth*1/8;
							// The power fill has 1/8 caps on each side. For example, a width of 80
							// at half power clips at 10 + 60 × 0.5 = 40.
							GUI.BeginGroup(new Rect(0,0, itemPowerEmptyWidth + (itemPowerWidth - (itemPowerEmptyWidth + itemPowerFullWidth))*p.ItemInventory[j].CurrentPowerPoints/p.ItemInventory[j].MaxPowerPoints, itemPowerHeight));
							GUI.DrawTexture(new Rect(0,0, itemPowerWidth, itemPowerHeight), this._assetHolder.ItemPowerFullTexture);
							GUI.EndGroup();
							GUI.EndGroup();
						}
						// Debug cheat
						if (BuildInfo.DebugCheatCodes && _cheatInterface)
						{
							p.ItemInventory[j].SetPowerPoints(GUI.HorizontalSlider(new Rect(0, 0, itemWidth, itemHeight), p.ItemInventory[j].CurrentPowerPoints, 0, p.ItemInventory[j].MaxPowerPoints));
						}
					}
					else
					{
						GUI.DrawTexture(itemRect, this._assetHolder.EmptyItemBackground);
					}
					GUI.EndGroup();
				}
			// Closes the item strip group. The hero's row group stays open until the end of the
			// loop body.
			GUI.EndGroup();
				// Heroes use their own gauge art, and every other sub-unit uses the unit set.
				emptyLifeTexture = this._assetHolder.HeroLifeEmptyTexture;
				fullLifeTexture = this._assetHolder.HeroLifeFullTexture;
				emptyPowerTexture = this._assetHolder.HeroPowerEmptyTexture;
				fullPowerTexture = this._assetHolder.HeroPowerFullTexture;
			}
			else
			{
				GUI.BeginGroup(new Rect(0, totalHeight - (unitHeight * (i + 1) + unitOffset * i + playerOffsetNonShip),
									playerWidth, unitHeight));
				emptyLifeTexture = this._assetHolder.UnitLifeEmptyTexture;
				fullLifeTexture = this._assetHolder.UnitLifeFullTexture;
				emptyPowerTexture = this._assetHolder.UnitPowerEmptyTexture;
				fullPowerTexture = this._assetHolder.UnitPowerFullTexture;
			}
			
			GUI.BeginGroup(nameLabelGroup);

			// Screen positions are valid only on Repaint. GUITexture rects use a bottom-up y,
			// which is why Screen.height − y − size appears. Every drawn clone needs a _unitTGO
			// and _tokenTGO entry from createTGO, or the lookup throws.
			if(Event.current.type == EventType.Repaint)
			{
				if(isLeftPlayer)
				{
					Vector2 p1 = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
					this._unitTGO[unit.SubUnits[i]].guiTexture.pixelInset =
						new Rect(p1.x, Screen.height - p1.y - unitHeight, unitHeight, unitHeight);
					p1 = GUIUtility.GUIToScreenPoint(new Vector2(unitHeight*3/4, 0));
					this._tokenTGO[unit.SubUnits[i]].guiTexture.pixelInset =
						new Rect(p1.x, Screen.height - p1.y - unitHeight/4, unitHeight/4, unitHeight/4);
				}
				else
				{
					// On the right the portrait rect starts at its right edge with a negative
					// width, so the picture is mirrored to face left. The token goes to the
					// opposite corner from the left-side layout.
					Vector2 p1 = GUIUtility.GUIToScreenPoint(new Vector2(unitHeight, 0));
					this._unitTGO[unit.SubUnits[i]].guiTexture.pixelInset =
						new Rect(p1.x, Screen.height - p1.y - unitHeight, -unitHeight, unitHeight);
					p1 = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
					this._tokenTGO[unit.SubUnits[i]].guiTexture.pixelInset =
						new Rect(p1.x, Screen.height - p1.y - unitHeight/4, unitHeight/4, unitHeight/4);
				}
				// The portrait centre is projected onto the plane y = 0.5 (normal up, distance
				// −0.5). coDisplaySuPowerUp later flies tokens to this point.
				Vector2 p = GUIUtility.GUIToScreenPoint(new Vector2(unitHeight/2, unitHeight/2));
				p.y = Screen.height - p.y;
				Ray r = Camera.main.ScreenPointToRay(p);
				Plane pl = new Plane(Vector3.up, -0.5f);
				float rDist;
				if (!pl.Raycast(r, out rDist)) { throw new Exception("raycast1 oops"); }
				this._suWorldPos[unit.SubUnits[i]] = r.GetPoint(rDist);
			}

			// Debug buttons and sliders change the real unit first and then copy hit points and
			// power into the clone. KILL removes half of the real maximum minus 1.
			if (BuildInfo.DebugCheatCodes && _cheatInterface)
			{
				Unit dUnit = unit == this._attacker ? this._ruleManager.Attacker : this._ruleManager.Defender;
				if(GUI.Button(new Rect(0, 0, unitHeight/2, unitHeight/4), "PWR"))
				{
					dUnit.SubUnits[i].SetPowerPoints(dUnit.SubUnits[i].MaxPowerPoints);
				}
				if(GUI.Button(new Rect(0, unitHeight/4, unitHeight/2, unitHeight/4), "KILL"))
				{
					dUnit.SubUnits[i].HitPoints -= dUnit.SubUnits[i].RealMaxHitPoints/2 - 1;
        }
				dUnit.SubUnits[i].HitPoints = GUI.HorizontalSlider(new Rect(0, unitHeight*3/4, unitHeight/2, unitHeight/4), dUnit.SubUnits[i].HitPoints, 1, dUnit.SubUnits[i].RealMaxHitPoints);
				dUnit.SubUnits[i].SetPowerPoints(GUI.HorizontalSlider(new Rect(0, unitHeight/2, unitHeight/2, unitHeight/4), dUnit.SubUnits[i].CurrentPowerPoints, 0, dUnit.SubUnits[i].MaxPowerPoints));
				unit.SubUnits[i].HitPoints = dUnit.SubUnits[i].HitPoints;
				unit.SubUnits[i].SetPowerPoints(dUnit.SubUnits[i].CurrentPowerPoints);
			}

			// The detail window is not offered for barbarian units. It also needs an idle grid and
			// no window here or anywhere in the scene.
			if (GUI.Button(new Rect(0, 0, unitHeight, unitHeight),"", this._skin.GetStyle("SubUnitDetailButton")) && unit.Civilization != CivilizationType.Barbare && 
				this._gridVisual.PlayingAnimations == 0 && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0 && FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0)
       		{
				SubUnitWindow suw = this.gameObject.AddComponent<SubUnitWindow>() as SubUnitWindow;
				suw.SetSUToDisplay(unit.SubUnits[i]);
       		}
			// A ready marker overlays the portrait once power reaches its maximum.
			if(unit.SubUnits[i].CurrentPowerPoints >= unit.SubUnits[i].MaxPowerPoints)
			{
				GUI.DrawTexture(new Rect(unitHeight/4, unitHeight/4, unitHeight/2, unitHeight/2), this._assetHolder.UnitReady);
			}
			GUI.EndGroup();

			GUI.BeginGroup(counterLabelGroup);

			int powerWidth = fullPowerTexture.width * unitHeight / fullPowerTexture.height;
			GUI.BeginGroup(new Rect(0, 0, nameWidth/2, unitHeight));
			
			// The damage factor is the absolute stat value. When the value is negative and the
			// unit has a hero, the hero's StrikeBonus is subtracted if its filter is empty or
			// lists this type, and key × multiplier is subtracted for each eligible item. For
			// example, −10 with bonus 2 and one 0.5 item gives 10 − 2 + 5 = 13.
			KeyValuePair<float, int> pair = unit.SubUnits[i].GetDamagesStats();
			float damagesFactor = pair.Key < 0f ? - pair.Key : pair.Key;
			Personnage personnage = unit.GetPersonnage();
			if (personnage != null && pair.Key < 0f)
			{
				damagesFactor -= personnage.StrikeBonusSUFilter.Count == 0 || personnage.StrikeBonusSUFilter.Contains(unit.SubUnits[i].GetType()) ? personnage.StrikeBonus : 0;
				for (int k = 0 ; k < personnage.ItemInventory.Length/3 ; k++)
				{
					if (personnage.ItemInventory[k] != null)
					{
						if(!personnage.ItemInventory[k].StrikeBonusOnlyForShip || 
							(personnage.ItemInventory[k].StrikeBonusOnlyForShip && unit is Ship))
						{
							damagesFactor -= pair.Key * personnage.ItemInventory[k].StrikeBonusAdditionnalMultiplicator;
						}
					}
				}
			}
			// The missing-power label slides down as power empties. For example, a 180 row at
			// 25/100 power is moved (180 − 45) × 0.4 = 54.
			float shiftDamages = (unitHeight - (unit.SubUnits[i].CurrentPowerPoints/unit.SubUnits[i].MaxPowerPoints) * unitHeight)*SHIFT_VECTOR_INITIAL_VALUE;
			int labelDamagesWidth = powerWidth;
			int labelDamagesHeight = 120*labelDamagesWidth/80;
			int labelWidth = 0;
			GUI.DrawTexture(new Rect((nameWidth/2) - labelDamagesWidth, labelWidth + shiftDamages, labelDamagesWidth, labelDamagesHeight), this._assetHolder.PowerCount);
			// The label shows how many points are still needed, with no decimals.
			string counterDamageString = (unit.SubUnits[i].MaxPowerPoints - unit.SubUnits[i].CurrentPowerPoints).ToString("F0");
			GUI.Label(new Rect((nameWidth/2) - labelDamagesWidth, labelWidth + shiftDamages, labelDamagesWidth, labelDamagesHeight), counterDamageString, this._skin.GetStyle("CounterLabelNegative"));
			GUI.DrawTexture(new Rect((nameWidth/2) - powerWidth, 0, powerWidth, unitHeight), emptyPowerTexture);
			float lifeCoef = 0.8f;
			// The fill height is 80% of the row scaled by power plus a 10% base. For example,
			// 50/100 on 180 gives 72 + 18 = 90. The group starts that far from the bottom and the
			// texture is shifted up, so only its lower part shows.
			int newPowerHeight = Convert.ToInt32(unit.SubUnits[i].CurrentPowerPoints*(unitHeight*lifeCoef)/unit.SubUnits[i].MaxPowerPoints + unitHeight*((1-lifeCoef)/2));
			GUI.BeginGroup(new Rect(0, unitHeight - newPowerHeight, nameWidth/2, unitHeight));
			GUI.DrawTexture(new Rect((nameWidth/2) - powerWidth, newPowerHeight - unitHeight, powerWidth, unitHeight), fullPowerTexture);
			GUI.EndGroup();
			GUI.EndGroup();

			int lifeWidth = fullLifeTexture.width * unitHeight / fullLifeTexture.height;
			GUI.BeginGroup(new Rect(nameWidth/2, 0, nameWidth/2, unitHeight));
			int labelLifeWidth = lifeWidth;
			int labelLifeHeight = 120*labelLifeWidth/73;
			float lifeShift = 0.3f;
			// The life label moves down by 30% of the lost height. For example, 30/120 on 180
			// gives (180 − 45) × 0.3 = 40.5, which Convert.ToInt32 rounds to even, 40.
			int shiftLife = Convert.ToInt32((unitHeight - unitHeight*unit.SubUnits[i].HitPoints/unit.SubUnits[i].RealMaxHitPoints) * lifeShift);
			GUI.DrawTexture(new Rect(0, shiftLife, labelLifeWidth, labelLifeHeight), this._assetHolder.LifeCount);
			// Hit points are shown rounded up, so 0.2 remaining still shows 1.
			GUI.Label(new Rect(0, shiftLife, labelLifeWidth, labelLifeHeight), Math.Ceiling(unit.SubUnits[i].HitPoints).ToString(), this._skin.GetStyle("CounterLabel"));
			GUI.DrawTexture(new Rect(0, 0, lifeWidth, unitHeight), emptyLifeTexture);
			float lifeCoef2 = 0.8f;
			// Built like the power fill. Its 10% base uses lifeCoef, which has the same 0.8 as
			// lifeCoef2. For example, 30/120 on 180 gives 36 + 18 = 54.
			int newLifeHeight = Convert.ToInt32(unit.SubUnits[i].HitPoints*(unitHeight*lifeCoef2)/unit.SubUnits[i].RealMaxHitPoints + unitHeight*((1-lifeCoef)/2));
			GUI.BeginGroup(new Rect(0, unitHeight - newLifeHeight, nameWidth/2, unitHeight));
			GUI.DrawTexture(new Rect(0, newLifeHeight - unitHeight, lifeWidth, unitHeight), fullLifeTexture);
			GUI.EndGroup();
			GUI.EndGroup();

			GUI.EndGroup();

			GUI.EndGroup();
		}
		GUI.EndGroup();
		// Ships also get a hull bar centred at four fifths of the height, 9/16 of the area wide
		// and a seventh of the height tall. The icon sits on the panel's own side.
		if(unit is Ship)
		{
			int HpShipZoneWidth = puzzleAreaWidth*9/16;
			int HpShipZoneHeight = puzzleAreaHeight/7;
			GUI.BeginGroup(new Rect((puzzleAreaWidth - HpShipZoneWidth)/2, puzzleAreaHeight * 4/5,
											HpShipZoneWidth, HpShipZoneHeight));
			int HpShipShipIconSize = HpShipZoneHeight*4/5;							
			Rect shipIconRect;
			Rect shipHpRect;
			if(isLeftPlayer)
			{
				shipIconRect = new Rect(0, (HpShipZoneHeight - HpShipShipIconSize) /2 , HpShipShipIconSize, HpShipShipIconSize);
				// The bar's height term reduces to the zone height, and its width keeps the empty
				// texture's aspect ratio.
				shipHpRect = new Rect((HpShipShipIconSize * 9)/10, 0, HpShipZoneHeight * this._assetHolder.ShipLifeEmptyTexture.width/ this._assetHolder.ShipLifeEmptyTexture.height, HpShipZoneHeight * this._assetHolder.ShipLifeEmptyTexture.height / this._assetHolder.ShipLifeEmptyTexture.height);
			}
			else
			{
				shipIconRect = new Rect(HpShipZoneWidth - HpShipShipIconSize, (HpShipZoneHeight - HpShipShipIconSize) /2 , HpShipShipIconSize, HpShipShipIconSize);
				shipHpRect = new Rect(HpShipZoneWidth - ((HpShipShipIconSize * 9)/10) - HpShipZoneHeight * this._assetHolder.ShipLifeEmptyTexture.width / this._assetHolder.ShipLifeEmptyTexture.height, 0, HpShipZoneHeight * this._assetHolder.ShipLifeEmptyTexture.width / this._assetHolder.ShipLifeEmptyTexture.height, HpShipZoneHeight * this._assetHolder.ShipLifeEmptyTexture.height / this._assetHolder.ShipLifeEmptyTexture.height);
			}
			string shipIconPath = "SubUnits/Portraits/" + unit.Civilization + "/Bateau";
			
			Texture HpShipShipIcon = Resources.Load(shipIconPath) as Texture;
			GUI.BeginGroup(shipIconRect);
			GUI.DrawTexture(new Rect(0, 0, HpShipShipIconSize, HpShipShipIconSize), HpShipShipIcon);
			if (BuildInfo.DebugCheatCodes && _cheatInterface)
			{
				Ship s = unit as Ship;
				s.HitPoints = Convert.ToInt32(GUI.HorizontalSlider(new Rect(0, shipIconRect.yMin *0 /4, shipIconRect.width /2, shipIconRect.height /4), s.HitPoints, 0, s.MaxHitPoints));
			}
			GUI.EndGroup();
			
			GUI.DrawTexture(shipHpRect, this._assetHolder.ShipLifeEmptyTexture);
			
			float lifeCoef3 = 0.75f;
			// The bar uses 75% of its height, with a 12.5% margin at each end. For example, a 154
			// bar gives an offset of 19, an area of 116 and, at 60/100 hit points, a fill of 69 by
			// integer math. The clip group then runs from y + 66 to the bar's bottom.
			int HpShipLifeBarOffset = Convert.ToInt32(shipHpRect.height * (1 - lifeCoef3) / 2);
			int HpShipLifeAreaSize = Convert.ToInt32(shipHpRect.height - (2 * HpShipLifeBarOffset));
			
			int lifePart = Convert.ToInt32(HpShipLifeAreaSize * (unit as Ship).HitPoints / (unit as Ship).MaxHitPoints);
			int lifePartBar = lifePart + HpShipLifeBarOffset;
			GUI.BeginGroup(new Rect(shipHpRect.xMin, shipHpRect.yMin + HpShipLifeBarOffset + (HpShipLifeAreaSize - lifePart), shipHpRect.width, lifePart + HpShipLifeBarOffset));
			GUI.DrawTexture(new Rect(0, lifePartBar - shipHpRect.height, shipHpRect.width, shipHpRect.height), this._assetHolder.ShipLifeFullTexture);

			GUI.EndGroup();
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Draws a single portrait cell in a zone. The square is zone.height wide, at the inner side.
	/// On repaint it moves the portrait and the quarter-size token and stores the world position;
	/// the cell also carries the detail button and the ready marker.
	/// </summary>
	private void DrawUnit(Rect zone, SubUnit unit, bool isLeft)
	{
		Vector2 pos = new Vector2(isLeft ? zone.width - zone.height : 0, 0);
		GUI.BeginGroup(zone);
		if (Event.current.type == EventType.Repaint)
		{
			// Keep GUITexture updated
			Vector2 p = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
			float tokenRatio = 0.25f;
			this._unitTGO[unit].guiTexture.pixelInset =
				new Rect(p.x + pos.x, Screen.height - p.y - zone.height, zone.height, zone.height);
			this._tokenTGO[unit].guiTexture.pixelInset =
				new Rect(p.x + (isLeft ? zone.width - zone.height*tokenRatio : zone.height*(1 - tokenRatio)),
					Screen.height - p.y - zone.height*tokenRatio,
					zone.height*tokenRatio, zone.height*tokenRatio);
			// store WorldPos
			this.UpdateWorldPos(zone, unit);
		}
		if (GUI.Button(new Rect(pos.x, pos.y, zone.height, zone.height),"", this._skin.GetStyle("SubUnitDetailButton")) && unit.Civilization != CivilizationType.Barbare &&
			this._gridVisual.PlayingAnimations == 0 && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
		{
			SubUnitWindow suw = this.gameObject.AddComponent<SubUnitWindow>() as SubUnitWindow;
			suw.SetSUToDisplay(unit);
		}
		if (unit.CanStrike)
		{
			GUI.DrawTexture(new Rect(pos.x + zone.height*0.25f, pos.y + zone.height*0.25f, zone.height*0.5f, zone.height*0.5f), this._assetHolder.UnitReady);
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Reserves a layout row only if some slot anywhere in the array is filled, then draws the
	/// first third of the slots. Each icon opens a description window and records the icon's world
	/// position for power-up flights.
	/// </summary>
	private void DrawItemInventory(Item[] items)
	{
		Rect itemZone = new Rect();
		bool emptyItemList = true;
		
		foreach (Item i in items)
		{
			if (i != null)
			{
				emptyItemList = false;
				itemZone = GUILayoutUtility.GetRect(Screen.height * this._unitWidth, Screen.height * this._itemHeight);
				break;
			}
		}
		if (!emptyItemList)
		{
			GUI.BeginGroup(itemZone);
			for (int i = 0 ; i < items.Length/3 ; i++)
			{
				float width = Screen.height * this._itemHeight;
				Rect itemRect = new Rect((itemZone.width - width) / 2, 0, width*0.8f, width*0.8f);
				if (items[i] != null)
				{
					GUI.DrawTexture(itemRect, Resources.Load("items/" + items[i].ItemID.ToString()) as Texture);
					if (GUI.Button(itemRect,"", this._skin.GetStyle("SubUnitDetailButton")) && this._gridVisual.PlayingAnimations == 0 && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
					{
						ItemDescriptionWindow idw = this.gameObject.AddComponent<ItemDescriptionWindow>() as ItemDescriptionWindow;
						idw.SetItemToDisplay(items[i]);
					}
					Vector2 item_p = GUIUtility.GUIToScreenPoint(new Vector2((itemZone.width - width)/4, 0));
					item_p.y = Screen.height - item_p.y;
					Ray item_r = Camera.main.ScreenPointToRay(item_p);
					Plane item_pl = new Plane(Vector3.up, 0);
					float item_rDist;
					if (!item_pl.Raycast(item_r, out item_rDist)) { throw new Exception("raycast3 oops"); }
					this._itemWorldPos[items[i]] = item_r.GetPoint(item_rDist);
							
					if(items[i].UsableInFight)
					{
						int itemPowerWidth = (int)(itemZone.width*0.8f);
						int itemPowerHeight = (int)(itemZone.width*this._assetHolder.ItemPowerEmptyTexture.height)/this._assetHolder.ItemPowerEmptyTexture.width;
						GUI.BeginGroup(new Rect(0, width - itemPowerHeight, itemPowerWidth, itemPowerHeight));
						GUI.DrawTexture(new Rect(0,0, itemPowerWidth, itemPowerHeight), this._assetHolder.ItemPowerEmptyTexture);
						int itemPowerEmptyWidth = itemPowerWidth*1/8;
						int itemPowerFullWidth = itemPowerWidth*1/8;
						GUI.BeginGroup(new Rect(0,0, itemPowerEmptyWidth + (itemPowerWidth - (itemPowerEmptyWidth + itemPowerFullWidth))*items[i].CurrentPowerPoints/items[i].MaxPowerPoints, itemPowerHeight));
						GUI.DrawTexture(new Rect(0,0, itemPowerWidth, itemPowerHeight), this._assetHolder.ItemPowerFullTexture);
						GUI.EndGroup();
						GUI.EndGroup();
					}
					
					if (BuildInfo.DebugCheatCodes && _cheatInterface)
					{
						items[i].SetPowerPoints(GUI.HorizontalSlider(new Rect(0, 0, itemZone.width, width), items[i].CurrentPowerPoints, 0, items[i].MaxPowerPoints));
					}
				}
			}
			GUI.EndGroup();
		}
	}
	
	// Layout group, used on GUI only.
	private void DrawGauge(Rect zone, SubUnit unit, Unit group)
	{
		// Applies the same damage-factor rule as drawPlayer, with the hero taken from the group
		// passed in.
		KeyValuePair<float, int> pair = unit.GetDamagesStats();
		float damagesFactor = pair.Key < 0f ? - pair.Key : pair.Key;
		Personnage hero = group.GetPersonnage();
		if (hero != null && pair.Key < 0f)
		{
			damagesFactor -= hero.StrikeBonusSUFilter.Count == 0 || hero.StrikeBonusSUFilter.Contains(unit.GetType()) ?
				hero.StrikeBonus : 0;
			for (int i = 0 ; i < hero.ItemInventory.Length/3 ; i++)
			{
				if (hero.ItemInventory[i] != null)
				{
					if(!hero.ItemInventory[i].StrikeBonusOnlyForShip || 
						(hero.ItemInventory[i].StrikeBonusOnlyForShip && group is Ship))
					{

						damagesFactor -= pair.Key * hero.ItemInventory[i].StrikeBonusAdditionnalMultiplicator;
					}
				}
			}
		}
		
		Texture greenTex = unit is Personnage ? this._assetHolder.HeroPowerFullTexture : this._assetHolder.UnitPowerFullTexture;
		Texture redTex = unit is Personnage ? this._assetHolder.HeroPowerEmptyTexture : this._assetHolder.UnitPowerEmptyTexture;
		Texture blueTex = unit is Personnage ? this._assetHolder.HeroLifeFullTexture : this._assetHolder.UnitLifeFullTexture;
		Texture whiteTex = unit is Personnage ? this._assetHolder.HeroLifeEmptyTexture : this._assetHolder.UnitLifeEmptyTexture;
		
		Texture damagesLabelTex = this._assetHolder.PowerCount;
		Texture hitpointsLabelTex = this._assetHolder.LifeCount;
		
		GUI.BeginGroup(zone);
		
		// calculate
		float greenHeight = unit.CurrentPowerPoints/unit.MaxPowerPoints * zone.height;
		float blueHeight = unit.HitPoints/unit.MaxHitPoints * zone.height;
		
		float labelWidth = damagesLabelTex.width * zone.height / greenTex.height;
		float labelHeight = damagesLabelTex.height * zone.height / greenTex.height;
		// Labels start 8 pixels above the zone and move down by 0.4 of the empty part of their
		// gauge.
		Rect labelRect = new Rect(zone.width * 0.5f - (zone.height*redTex.width/redTex.height), -8 + (zone.height - greenHeight)*SHIFT_VECTOR_INITIAL_VALUE, labelWidth, labelHeight);
		GUI.DrawTexture(labelRect, damagesLabelTex);
		GUI.Label(labelRect, (unit.MaxPowerPoints - unit.CurrentPowerPoints).ToString("F0"), this._skin.GetStyle("CounterLabelNegative"));
		
		labelWidth = hitpointsLabelTex.width * zone.height / blueTex.height;
		labelHeight = hitpointsLabelTex.height * zone.height / blueTex.height;
		labelRect = new Rect(zone.width * 0.5f, -8 + (zone.height - blueHeight)*SHIFT_VECTOR_INITIAL_VALUE, labelWidth, labelHeight);
		GUI.DrawTexture(labelRect, hitpointsLabelTex);
		GUI.Label(labelRect, unit.HitPoints.ToString("F0"), this._skin.GetStyle("CounterLabel"));
		
		// red
		float textureHeight = zone.height;
		float textureWidth = textureHeight * redTex.width / redTex.height;
		// The empty texture shows through a group covering the top part, and the full texture
		// through a group covering the bottom part, offset upward. With a 30 fill in a 100 zone,
		// the red group is 70 tall and the green group starts at 70 with the texture at y = −70.
		GUI.BeginGroup(new Rect(zone.width * 0.5f - textureWidth , 0 , textureWidth, (float)(textureHeight - greenHeight)));
		GUI.DrawTexture(new Rect(0,0, textureWidth, textureHeight), redTex);
		GUI.EndGroup();
		
		// green
		GUI.BeginGroup(new Rect(zone.width * 0.5f - textureWidth, (float)(textureHeight - greenHeight) , textureWidth, (float)greenHeight));
		GUI.DrawTexture(new Rect(0,(float)(greenHeight - textureHeight), textureWidth, textureHeight), greenTex);
		GUI.EndGroup();
		
		// white
		textureHeight = zone.height;
		textureWidth = textureHeight * whiteTex.width / whiteTex.height;
		GUI.BeginGroup(new Rect(zone.width * 0.5f, 0 , textureWidth, (float)(textureHeight - blueHeight)));
		GUI.DrawTexture(new Rect(0,0, textureWidth, textureHeight), whiteTex);
		GUI.EndGroup();
		
		// blue
		GUI.BeginGroup(new Rect(zone.width * 0.5f, (float)(textureHeight - blueHeight) , textureWidth, (float)blueHeight));
		GUI.DrawTexture(new Rect(0,(float)(blueHeight - textureHeight), textureWidth, textureHeight), blueTex);
		GUI.EndGroup();
		
		GUI.EndGroup();
	}
	
	private void UpdateWorldPos(Rect zone, SubUnit unit)
	{
		// Projects the zone's left square centre onto the y = 0.5 plane, as drawPlayer does, and
		// throws if the ray misses that plane.
		Vector2 p = GUIUtility.GUIToScreenPoint(new Vector2(zone.height*0.5f, zone.height*0.5f));
		p.y = Screen.height - p.y;
		Ray r = Camera.main.ScreenPointToRay(p);
		Plane pl = new Plane(Vector3.up, -0.5f);
		float rDist;
		if (!pl.Raycast(r, out rDist)) { throw new Exception("raycast1 oops"); }
		this._suWorldPos[unit] = r.GetPoint(rDist);
	}
	
	#endregion
	
	#region UI Events
	
	#region Internal decision logic
	
	private void onTurnEnded()
	{
		// Deferred: Update calls turnEnded once no animation is playing.
		this._turnEnded = true;
	}
	
	private void turnEnded()
	{
		// The local player plays next unless the side to play next (the same side again after a
		// replay) is a CPU or the remote player. It is passed to DoNextTurn and used as InteractionEnabled.
		bool playerTurn = !((this._ruleManager.NextPlayingUnit == this._ruleManager.Attacker && (this._ruleManager.AttackerIsCPU || MultiPlayer.Instance.WasClient)) ||
						  (this._ruleManager.NextPlayingUnit == this._ruleManager.Defender && ((this._ruleManager.DefenderIsCPU || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot))));
		
		// Before the first strike, the grid gets a plain DoNextTurn; after it, the grid is also
		// told whose turn it is.
		if (this._ruleManager.FirstStrikeDone)
		{
			this._gridVisual.DoNextTurn(playerTurn);
		}
		else
		{
			this._gridVisual.DoNextTurn();
		}
		// The grid takes input only when the local player is the one to play.
		this._gridVisual.InteractionEnabled = playerTurn;
	}
	
	#endregion
	
	#region Animation Rendering
	
	// Coroutine used to display a numeric amount floating above the unit.
	private System.Collections.IEnumerator coDisplayPowerUpAmount(GameObject tgo, float amount)
	{
		// A temporary label on layer 9, parented to the portrait object and destroyed at the end.
		// The amount is truncated to an integer.
		GameObject textGameObject = new GameObject();
		textGameObject.layer = 9;
		textGameObject.transform.localScale = Vector3.zero;
		textGameObject.transform.parent = tgo.transform;
		GUIText guiText = textGameObject.AddComponent<GUIText>();
		guiText.text = "+" + ((int)amount).ToString();
		guiText.font = this._assetHolder.PowerUpFont;
		guiText.alignment = TextAlignment.Center;
		guiText.anchor = TextAnchor.MiddleCenter;

		float x = tgo.guiTexture.pixelInset.xMin + tgo.guiTexture.pixelInset.width * 0.5f;
		float duration = 0.5f;
		float k = 0f;
		Color powerColor0 = new Color(0f, 0f, 0f, 0f);
		Color powerColor1 = new Color(0f, 0f, 0f, 1f);
		// Rises over 0.5 s with ease-out k(2 − k) to 0.4 portrait heights above the centre while
		// fading in. For example, a 180 portrait at k = 0.5 is 0.75 × 72 = 54 above.
		while (k < 1f)
		{
			k = Math.Min(1f, k + Time.deltaTime / duration);
			float y = tgo.guiTexture.pixelInset.yMin + tgo.guiTexture.pixelInset.height * 0.5f +
				SHIFT_VECTOR_INITIAL_VALUE * tgo.guiTexture.pixelInset.height * k * (2f - k);
			guiText.pixelOffset = new Vector2(x, y);
			guiText.material.color = Color.Lerp(powerColor0, powerColor1, k*(2f - k));
			yield return new WaitForEndOfFrame();
		}
		
		// Then fades out over 0.2 s without moving.
		duration = 0.2f;
		k = 0f;
		while (k < 1f)
		{
			k = Math.Min(1f, k + Time.deltaTime / duration);
			guiText.material.color = Color.Lerp(powerColor1, powerColor0, k);
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(textGameObject);
	} // FightingInteractionManager::coDisplayPowerUpAmount()
	
	/// <summary>
	/// Each call flies one token from a grid cell to the portrait. Only the call flagged last
	/// applies the new power to the clone, shows +amount, checks the trophy and plays the sound.
	/// For example, a clone at 40 with a new value of 55 shows +15.
	/// </summary>
	private System.Collections.IEnumerator coDisplaySuPowerUp(KeyValuePair<SubUnit, float> kv, Vector3 p0, Vector3 p1, bool isLast)
	{
		yield return StartCoroutine(this._gridVisual.coDisplayPowerUp(kv.Key.RequiredToken, p0, p1, 1f, 0.3f));
		if (isLast)
		{
			yield return new WaitForSeconds(0.1f);
			// Read before the update, so the trophy and the filled sound compare the old and new
			// values.
			float initialPP = this._suToClone[kv.Key].CurrentPowerPoints;
			StartCoroutine(this.coDisplayPowerUpAmount(this._unitTGO[this._suToClone[kv.Key]].gameObject, kv.Value - this._suToClone[kv.Key].CurrentPowerPoints));
			this._suToClone[kv.Key].SetPowerPoints(kv.Value);
			
			// TROPHIES
			if(!MultiPlayer.Instance.WasClient && !MultiPlayer.Instance.WasServer && !MultiPlayer.Instance.PlayVSBot)
			{
				// The trophy counts only offline, on a human side's turn, and only when the gauge
				// goes from exactly 0 to full in one move.
				if(initialPP == 0 && this._suToClone[kv.Key].CurrentPowerPoints == this._suToClone[kv.Key].MaxPowerPoints)
					if(this._ruleManager.PlayingUnit == this._ruleManager.Attacker && !this._ruleManager.AttackerIsCPU ||
						this._ruleManager.PlayingUnit == this._ruleManager.Defender && !this._ruleManager.DefenderIsCPU)
					{
						SaveManager.Instance.Trophies.PowerGaugeFilledInOnMove();
					}
			}
			// The filled sound plays only when the gauge crosses into full; other gains play the
			// plain gauge-up sound.
			if (this._suToClone[kv.Key].CurrentPowerPoints >= this._suToClone[kv.Key].MaxPowerPoints &&
				initialPP < this._suToClone[kv.Key].MaxPowerPoints)
			{
				this._assetHolder.audio.PlayOneShot(this._assetHolder.SoundPowergaugeFilled, SaveManager.Instance.SoundVolume);
			}
			else
			{
				this._assetHolder.audio.PlayOneShot(this._assetHolder.SoundPowergaugeUp, SaveManager.Instance.SoundVolume);
			}
		}
	} // FightingInteractionManager::coDisplaySuPowerUp()
	
	/// <summary>
	/// Token flights are shown only when the playing unit is a monster with sub-units. In every
	/// case, the last call applies the item's new power to the clone and picks the sound by whether
	/// the item just became able to strike.
	/// </summary>
	private System.Collections.IEnumerator coDisplayItemPowerUp(KeyValuePair<Item, float> kv, Vector3 p0, Vector3 p1, bool isLast)
	{
		if (this._ruleManager.PlayingUnit.SubUnits.Count > 0 && this._ruleManager.PlayingUnit is MonsterUnit)
		{
			yield return StartCoroutine(this._gridVisual.coDisplayPowerUp(kv.Key.RequiredToken, p0, p1, 1f, 0.3f));
		}
		if (isLast)
		{
			// Read before the wait and the update, so the comparison uses the pre-move state.
			bool previousItemCanStrike = this._itemToClone[kv.Key].CanStrike;
			yield return new WaitForSeconds(0.1f);
			this._itemToClone[kv.Key].SetPowerPoints(kv.Value);
			if (this._itemToClone[kv.Key].CanStrike && !previousItemCanStrike)
			{
				this._assetHolder.audio.PlayOneShot(this._assetHolder.SoundPowergaugeFilled, SaveManager.Instance.SoundVolume);
			}
			else
			{
				this._assetHolder.audio.PlayOneShot(this._assetHolder.SoundPowergaugeUp, SaveManager.Instance.SoundVolume);
			}
		}
	} // FightingInteractionManager::coDisplayItemPowerUp()
	
	/// <summary>
	/// Runs for each result step the grid displays. It first plays the naval broadside if the
	/// waiting ship's clone still differs from the real ship on the last hit. It then records
	/// offline trophies and starts token flights for every sub-unit and item whose clone power
	/// differs from the real value.
	/// </summary>
	private System.Collections.IEnumerator onResultStepDisplayed(PlayResult result, int hitCount, bool lastHit)
	{
		// The waiting side is the one not playing. The attacker's ship is used by default and
		// replaced by the defender's when the attacker plays.
		Ship waitingShip = this._attacker as Ship;
		Ship waitingRealShip = this._ruleManager.Attacker as Ship;
		if (this._ruleManager.PlayingUnit == this._ruleManager.Attacker)
		{
			waitingShip = this._defender as Ship;
			waitingRealShip = this._ruleManager.Defender as Ship;
		}
		if (waitingShip != null && waitingShip.HitPoints != waitingRealShip.HitPoints && lastHit)
		{
			// The damage is real minus clone, so a loss is negative and shows in red. A new value
			// at or below 0 shows the skull instead, and the clone is synced after the animation.
			yield return StartCoroutine(this.coDisplayNavalAttack(waitingRealShip.HitPoints - waitingShip.HitPoints, waitingRealShip.HitPoints));
			waitingShip.HitPoints = waitingRealShip.HitPoints;
		}
		
		// Trophies are offline only and only on a human side's turn. This check uses Unity's
		// Network flags instead of the MultiPlayer ones.
		if(!Network.isClient && !Network.isServer && !MultiPlayer.Instance.PlayVSBot)
		{
			if (this._ruleManager.PlayingUnit == this._ruleManager.Attacker && !this._ruleManager.AttackerIsCPU ||
				this._ruleManager.PlayingUnit == this._ruleManager.Defender && !this._ruleManager.DefenderIsCPU)
			{
				SaveManager.Instance.Trophies.HandlePuzzleHitCount(hitCount);
				SaveManager.Instance.Trophies.HandlePuzzleMaxAlignment(result.MaxAlignment);
			}
		}

		foreach (KeyValuePair<SubUnit, float> kv in (result as FightingPlayResult).SubUnitPower)
		{
			// A nonzero difference between clone and real means this gain has not been shown yet.
			float delta = this._suToClone[kv.Key].CurrentPowerPoints - kv.Key.CurrentPowerPoints;
			if (delta != 0f)
			{
				// One flight per wipe of the required token, 0.1 s apart. n counts down so that
				// only the final flight applies the value; with 3 wipes, n goes 2, 1, 0.
				int n = result.WipesForToken[kv.Key.RequiredToken].Count;
				foreach (int i in result.WipesForToken[kv.Key.RequiredToken])
				{
					Vector3 p0 = this._gridVisual.indexToWorld(i) + Vector3.up * 0.2f;
					Vector3 p1 = this._suWorldPos[this._suToClone[kv.Key]];
					--n;
					StartCoroutine(this.coDisplaySuPowerUp(kv, p0, p1, n == 0));
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		// Items repeat the same scheme, with targets from _itemWorldPos through the item clone.
		foreach (KeyValuePair<Item, float> kv in (result as FightingPlayResult).ItemPower)
		{
			float delta = this._itemToClone[kv.Key].CurrentPowerPoints - kv.Key.CurrentPowerPoints;
			if (delta != 0f)
			{
				int n = result.WipesForToken[kv.Key.RequiredToken].Count;
				foreach (int i in result.WipesForToken[kv.Key.RequiredToken])
				{
					Vector3 p0 = this._gridVisual.indexToWorld(i) + Vector3.up * 0.2f;
					Vector3 p1 = this._itemWorldPos[this._itemToClone[kv.Key]];
					--n;
					StartCoroutine(this.coDisplayItemPowerUp(kv, p0, p1, n == 0));
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		yield return 0;
	} // FightingInteractionManager::onResultStepDisplayed()
	
	/// <summary>
	/// Swaps go back to the grid to animate. Strikes first show the items used, if any, and then
	/// start the fight animation.
	/// </summary>
	private void onMoveDone(Move move)
	{
		if (move is SwapMove)
		{
			this._gridVisual.DisplayMove(move);
		}
		else if (move is StrikeMove)
		{
			if (this._lastStrikeUsedItems.Count > 0)
			{
                // The list is copied because coDisplayAttack clears _lastStrikeUsedItems when it
                // ends, which would empty a list shared with the window.
                List<int> list = new List<int>();
                foreach (int item in this._lastStrikeUsedItems)
                {
                    list.Add(item);
                }
                
				ItemReleaseWindow itemReleaseWindow = this.gameObject.AddComponent<ItemReleaseWindow>() as ItemReleaseWindow;
				itemReleaseWindow.SetItemsToDisplay(list, this._lastStrikeItemsUsedByCPU);
			}
			this.StartCoroutine(this.coDisplayAttack((StrikeMove)move));
		}
	}

	/// <summary>
	/// Count of this class's running fight animations. Update, coGameOver and the chrono wait for
	/// it to be 0. The naval animation adds and removes 1, while coDisplayAttack waits for 0, sets
	/// it to 1 and removes 1.
	/// </summary>
	private int _playingAnimations = 0;
	#endregion

	#region FightingUnitAnimations
	/// <summary>
	/// Slides a half-screen-tall sprite in from or out to one side, over duration seconds with an
	/// accelerating k² curve. The inner edge is screen width / 2 ± screen height × 4/6; for
	/// example, at 1920 by 1080 the right edge stops at 1680 and the left at 240. A negative width
	/// mirrors the sprite, so unflipped right-side sprites face left.
	/// </summary>
	private System.Collections.IEnumerator coDisplaySubUnit(GUITexture guiTexture, float duration, bool isRight, bool moveIn,
		bool flip)
	{
		if (moveIn)
		{
			this._assetHolder.audio.PlayOneShot(this._assetHolder.SoundM3ShiftNoise[RandomGenerator.Instance.Next(this._assetHolder.SoundM3ShiftNoise.Length)], SaveManager.Instance.SoundVolume);
		}
		int height = Screen.height / 2;
		int top = (Screen.height - height) / 2;
		int width = guiTexture.texture.width * height / guiTexture.texture.height;
		float k = 0f;
		while (k < 1f)
		{
			// The first frame is yielded before any update, so the sprite keeps its previous rect
			// for one frame.
			yield return new WaitForEndOfFrame();
			k = Math.Min(k + Time.deltaTime / duration, 1f);
			if (isRight)
			{
				if (moveIn)
				{
					if (flip)
						guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width, Screen.width/2 + (Screen.height * 4/6) - width, k*k), top, width, height);
					else
						guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width + width, Screen.width/2 + (Screen.height * 4/6), k*k), top, -width, height);
				}
				else
				{
					if (flip)
						guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width/2 + (Screen.height * 4/6) - width, Screen.width, k*k), top, width, height);
					else
						guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width/2 + (Screen.height * 4/6), Screen.width + width, k*k), top, -width, height);	
				}
			}
			else
			{
				if (moveIn)
				{
					if (flip)
						guiTexture.pixelInset = new Rect(Mathf.Lerp(0 , (Screen.width/2 - (Screen.height * 4/6) + width), k*k), top, -width, height);
					else
						guiTexture.pixelInset = new Rect(Mathf.Lerp(-width, Screen.width/2 - (Screen.height * 4/6), k*k), top, width, height);
				}
				else
				{
					if (flip)
						guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width/2 - (Screen.height * 4/6) + width, 0, k*k), top, -width, height);
					else
						guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width/2 - (Screen.height * 4/6), -width, k*k), top, width, height);
				}
			}
		}
	} // FightingInteractionManager::coDisplaySubUnit())

	/// <summary>
	/// Disables input, slides the attacker panel, and then ends the puzzle. With 0.7 s,
	/// _shiftVector crosses zero at 0.2 s, and the offset growth is scaled by elapsed time, so the
	/// leftward part dominates. A duration of 0 or less skips the slide but still calls
	/// PuzzleFinished.
	/// </summary>
	private IEnumerator coShiftPlayerForRetreat(float duration, float amplitude)
	{
		this._gridVisual.InteractionEnabled = false;
		if (duration > 0)
		{
			float t0 = Time.time;
			while (this._shiftVector > SHIFT_VECTOR_FINAL_VALUE)
			{
				Vector3 initialPosition = new Vector3(SHIFT_VECTOR_INITIAL_VALUE, 0, 0);
				Vector3 finalPosition = new Vector3(SHIFT_VECTOR_FINAL_VALUE, 0, 0);
				this._shiftVector = Vector3.Lerp(initialPosition, finalPosition, (Time.time - t0) / duration).x;
				this._shiftPositionFactor += this._shiftVector *
					(Time.deltaTime * amplitude * (Time.time - t0));
				yield return new WaitForEndOfFrame();
			}
		}
		GameSingleton.Instance.PuzzleFinished();
	} // FightingInteractionManager::coShiftPlayerForRetreat()

	/// <summary>
	/// Plays a ship-versus-ship strike over a sea backdrop while the interface is hidden and input
	/// is off. The steps are: fade in, slide attacker, slide defender, blood flash with sound and a
	/// damage number or skull, red tint, then everything slides and fades out. The counter is
	/// raised for the whole sequence.
	/// </summary>
	private IEnumerator coDisplayNavalAttack(int damage, int newHitPoints)
	{
		this._playingAnimations++;
		this._gridVisual.InteractionEnabled = false;
		this._showInterface = false;
		
		GameObject effectRoot = new GameObject("Effect Root");
		// Zero scale lets each GUITexture and GUIText be sized purely by pixelInset or
		// pixelOffset. Layer 9 keeps the effects apart from the layer-8 portraits.
		effectRoot.transform.localScale = Vector3.zero;
		effectRoot.layer = 9;
		// The children are instantiated from the root before any component is added, so they start
		// with only a transform. Their z values order drawing: damage 4 over shadow 3 over flash 2
		// over figures 1 over the background.
		GameObject attackerRoot = Instantiate(effectRoot) as GameObject;
		GameObject defenderRoot = Instantiate(effectRoot) as GameObject;
		GameObject flashRoot = Instantiate(effectRoot) as GameObject;
		GameObject damageRoot = Instantiate(effectRoot) as GameObject;
		GameObject damageShadowRoot = Instantiate(effectRoot) as GameObject;
		attackerRoot.transform.parent = effectRoot.transform;
		attackerRoot.transform.localPosition = new Vector3(0, 0, 1);
		defenderRoot.transform.parent = effectRoot.transform;
		defenderRoot.transform.localPosition = new Vector3(0, 0, 1);
		flashRoot.transform.parent = effectRoot.transform;
		flashRoot.transform.localPosition = new Vector3(0, 0, 2);
		damageRoot.transform.parent = effectRoot.transform;
		damageRoot.transform.localPosition = new Vector3(0, 0, 4);
		damageShadowRoot.transform.parent = effectRoot.transform;
		damageShadowRoot.transform.localPosition = new Vector3(0, 0, 3);
		GUITexture bgTexture = effectRoot.AddComponent<GUITexture>();
		bgTexture.texture = Resources.Load("SubUnits/Combat/Sea") as Texture;
		float ratio = Screen.height / 576f;
		// The background is scaled from 1024 by 576 to the screen height. For example, 1080 gives
		// a ratio of 1.875 and a 1920 by 1080 rect.
		bgTexture.pixelInset = new Rect((Screen.width - ratio * 1024) / 2f, 0f, ratio * 1024f, ratio * 576f);
		GUITexture bloodTexture = flashRoot.AddComponent<GUITexture>();
		yield return StartCoroutine(this.coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.3f));
		GUITexture attackerTexture = attackerRoot.AddComponent<GUITexture>();
		GUITexture defenderTexture = defenderRoot.AddComponent<GUITexture>();
		GUITexture damageTexture = damageRoot.AddComponent<GUITexture>();
		GUIText damageText = damageRoot.AddComponent<GUIText>();
		GUIText damageShadowText = damageShadowRoot.AddComponent<GUIText>();
		damageTexture.texture = this._assetHolder.Skull;
		damageText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
		damageShadowText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
		CivilizationType playingCiv = this._ruleManager.PlayingUnit.Civilization;
		attackerTexture.texture = Resources.Load("SubUnits/Combat/" + playingCiv + "/Bateau") as Texture;
		// The striking ship comes from the right when the playing side is the CPU.
		bool attackerIsRight = ((this._ruleManager.DefenderIsCPU && this._ruleManager.PlayingUnit == this._ruleManager.Defender) ||
			(this._ruleManager.AttackerIsCPU && this._ruleManager.PlayingUnit == this._ruleManager.Attacker));
		yield return StartCoroutine(this.coDisplaySubUnit(attackerTexture, SHIFT_VECTOR_INITIAL_VALUE, attackerIsRight, true, false));
		yield return new WaitForSeconds(0.3f);
		CivilizationType waitingCiv = this._ruleManager.PlayingUnit == this._ruleManager.Attacker ? this._ruleManager.Defender.Civilization : this._ruleManager.Attacker.Civilization;
		defenderTexture.texture = Resources.Load("SubUnits/Combat/" + waitingCiv + "/Bateau") as Texture;
		yield return StartCoroutine(this.coDisplaySubUnit(defenderTexture, SHIFT_VECTOR_INITIAL_VALUE, !attackerIsRight, true, false));
		bloodTexture.texture = this._assetHolder.Blood;
		bloodTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		// The flash starts with no size. coScale then grows it over 0.1 s to 292 by 512, centred
		// on screen.
		bloodTexture.pixelInset = new Rect(0f, 0f, 0f, 0f);
		StartCoroutine(this.coScale(bloodTexture, 0.1f, 292, 512));
		this._assetHolder.audio.PlayOneShot(this._soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, typeof(Ship), PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
		Coroutine damageCoroutine;
		if(newHitPoints <= 0)
		{
			damageCoroutine = StartCoroutine(this.coDisplaySkull(waitingCiv, typeof(Ship), damage, 1f, defenderTexture, damageTexture));
		}
		else
		{
			damageCoroutine = StartCoroutine(this.coDisplayDamage(waitingCiv, typeof(Ship), damage, 1f, defenderTexture, damageRoot, damageShadowRoot));
		}
		StartCoroutine(this.coFade(defenderTexture, Color.grey, new Color(0.8f, 0f, 0f), 0.2f));
		yield return StartCoroutine(this.coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(1f, 1f, 1f, 0.5f), 0.05f));
		yield return StartCoroutine(this.coFade(bgTexture, new Color(1f, 1f, 1f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.2f));
		yield return StartCoroutine(this.coFade(defenderTexture, new Color(0.8f, 0f, 0f), Color.grey, 0.6f));
		StartCoroutine(this.coFade(bloodTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0f), 0.2f));
		// Waits for the skull or number coroutine before the ships slide out, so the number stays
		// on screen over its full rise.
		yield return damageCoroutine;
		yield return StartCoroutine(this.coDisplaySubUnit(defenderTexture, SHIFT_VECTOR_INITIAL_VALUE, !attackerIsRight, false, false));
		yield return StartCoroutine(this.coDisplaySubUnit(attackerTexture, SHIFT_VECTOR_INITIAL_VALUE, attackerIsRight, false, false));
		yield return StartCoroutine(this.coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0f), 0.3f));
		Destroy(effectRoot);
		this._showInterface = true;
		
		this._gridVisual.InteractionEnabled = true;
		this._playingAnimations--;
	} // FightingInteractionManager::coDisplayNavalAttack()

	private bool _firstAnimationPlayed = false;
	
	/// <summary>
	/// Waits for any running fight animation, claims the counter, then waits for the grid and any
	/// window to finish. For each striking type, it slides in the attacker and shows each target
	/// once with its summed damage. Finally it rebuilds the clones from the real units and
	/// recreates all portraits.
	/// </summary>
	private IEnumerator coDisplayAttack(StrikeMove move)
	{
		while (this._playingAnimations != 0)
		{
			yield return new WaitForEndOfFrame();
		}
		this._playingAnimations = 1;
		while (this._gridVisual.PlayingAnimations != 0 || this.gameObject.GetComponents<PRIRERENWindow>().Length > 0)
		{
			yield return new WaitForEndOfFrame();
		}
		// A strike with no entries skips straight to the resync below.
		bool playAttack = move.Strikes.Count > 0;
		if (playAttack)
		{
			this._showInterface = false;
			// The attacker comes from the right when the playing side is not local, meaning a CPU
			// or the remote player.
			bool attackerIsRight = ((MultiPlayer.Instance.WasServer || this._ruleManager.DefenderIsCPU || MultiPlayer.Instance.PlayVSBot) && this._ruleManager.PlayingUnit == this._ruleManager.Defender)
									|| ((MultiPlayer.Instance.WasClient || this._ruleManager.AttackerIsCPU) && this._ruleManager.PlayingUnit == this._ruleManager.Attacker);
			this._gridVisual.InteractionEnabled = false;
			GameObject effectRoot = new GameObject("Effect Root");
			effectRoot.transform.localScale = Vector3.zero;
			effectRoot.layer = 9;
			GameObject attackerRoot = Instantiate(effectRoot) as GameObject;
			GameObject defenderRoot = Instantiate(effectRoot) as GameObject;
			GameObject flashRoot = Instantiate(effectRoot) as GameObject;
			GameObject damageRoot = Instantiate(effectRoot) as GameObject;
			GameObject damageShadowRoot = Instantiate(effectRoot) as GameObject;
			attackerRoot.transform.parent = effectRoot.transform;
			attackerRoot.transform.localPosition = new Vector3(0, 0, 1);
			defenderRoot.transform.parent = effectRoot.transform;
			defenderRoot.transform.localPosition = new Vector3(0, 0, 1);
			flashRoot.transform.parent = effectRoot.transform;
			flashRoot.transform.localPosition = new Vector3(0, 0, 2);
			damageRoot.transform.parent = effectRoot.transform;
			damageRoot.transform.localPosition = new Vector3(0, 0, 4);
			damageShadowRoot.transform.parent = effectRoot.transform;
			damageShadowRoot.transform.localPosition = new Vector3(0, 0, 3);
			GUITexture bgTexture = effectRoot.AddComponent<GUITexture>();
			bgTexture.texture = Resources.Load("SubUnits/Combat/Ground") as Texture;
			float ratio = Screen.height / 576f;
			bgTexture.pixelInset = new Rect((Screen.width - ratio * 1024) / 2f, 0f, ratio * 1024f, ratio * 576f);
			GUITexture bloodTexture = flashRoot.AddComponent<GUITexture>();
			yield return StartCoroutine(this.coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.3f));
			GUITexture attackerTexture = attackerRoot.AddComponent<GUITexture>();
			GUITexture defenderTexture = defenderRoot.AddComponent<GUITexture>();
			GUITexture damageTexture = damageRoot.AddComponent<GUITexture>();
			GUIText damageText = damageRoot.AddComponent<GUIText>();
			GUIText damageShadowText = damageShadowRoot.AddComponent<GUIText>();
			damageTexture.texture = this._assetHolder.Skull;
			damageText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
			damageShadowText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
			CivilizationType playingCiv = this._ruleManager.PlayingUnit.Civilization;
			
			foreach (KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>> kv in move.Strikes)
			{
				// Sums nonzero hits per target. For example, [(A, −5), (B, 0), (A, −7)] gives A =
				// −12, and B is skipped.
				IDictionary<SubUnit, float> consolidatedAttacks = new Dictionary<SubUnit, float>();
				foreach (KeyValuePair<SubUnit, float> kv2 in kv.Value)
				{
					if (kv2.Value != 0f)
					{
						if (!consolidatedAttacks.ContainsKey(kv2.Key))
						{
							consolidatedAttacks[kv2.Key] = 0f;
						}
						consolidatedAttacks[kv2.Key] += kv2.Value;
					}
				}
				BoardRulesManager brm = GameSingleton.Instance.BoardRulesManager;
				
				// Southern-barbarian art and sounds are picked by the defender's region.
				bool strikingUnitIsSouthBarbarian = playingCiv == CivilizationType.Barbare
					&& brm != null && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(this._ruleManager.Defender));
				
				// A monster attacker's art is named by its own side's region.
				if(playingCiv == CivilizationType.Monster)
				{
					// If this is a monster
					attackerTexture.texture = Resources.Load("SubUnits/Combat/"
						+ playingCiv + "/"
						+ (this._ruleManager.PlayingUnit == this._ruleManager.Attacker ?
							GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Attacker) : 
							GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender))) as Texture;
				}
				else
				{
					attackerTexture.texture = Resources.Load("SubUnits/Combat/" + playingCiv + "/" +
						(strikingUnitIsSouthBarbarian ? kv.Key.Name + "_south" : kv.Key.Name)) as Texture;
				}
				// Not yielded: the 0.4 s slide-in overlaps the 0.3 s wait below.
				StartCoroutine(
					this.coDisplaySubUnit(attackerTexture, SHIFT_VECTOR_INITIAL_VALUE,
						attackerIsRight, true, false));
				yield return new WaitForSeconds(0.3f);
				foreach (KeyValuePair<SubUnit, float> kv2 in kv.Value)
				{
					// Only the first occurrence of a target is drawn, with the summed value.
					// Removing the key afterward skips later duplicates.
					if (consolidatedAttacks.ContainsKey(kv2.Key))
					{
						bool strikedUnitIsSouthBarbarian = kv2.Key.Civilization == CivilizationType.Barbare
							&& brm != null && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(this._ruleManager.Defender));
						
						if (kv2.Key.Civilization == CivilizationType.Monster)
						{
							int monsterRegion = GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender);
							defenderTexture.texture = Resources.Load("SubUnits/Combat/" + kv2.Key.Civilization + "/" + monsterRegion.ToString()) as Texture;
						}
						else
						{
							defenderTexture.texture = Resources.Load("SubUnits/Combat/" + kv2.Key.Civilization + "/" +
								(strikedUnitIsSouthBarbarian ? kv2.Key.GetType().Name + "_south" : kv2.Key.GetType().Name)) as Texture;
						}
						yield return StartCoroutine(this.coDisplaySubUnit(defenderTexture, SHIFT_VECTOR_INITIAL_VALUE, !attackerIsRight, true, false));
						Logger.Log("Total damage:" + consolidatedAttacks[kv2.Key]);
						// The heal art is chosen from the sign of this first entry, not from the
						// sum.
						bloodTexture.texture = kv2.Value > 0f ? this._assetHolder.Heal : this._assetHolder.Blood;
						bloodTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						bloodTexture.pixelInset = new Rect(0f, 0f, 0f, 0f);
						StartCoroutine(this.coScale(bloodTexture, 0.1f, 292, 512));
						if (playingCiv == CivilizationType.Monster)
						{
							// play Monster sound here
							int monsterRegion = GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender);
							this._assetHolder.audio.PlayOneShot(this._soundAssetHolder.GetRandomContextualSoundForMonster(monsterRegion, PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
						}
						else
						{
							// Southern-barbarian cavalry and priests borrow the scout and special
							// strike sounds.
							if(strikingUnitIsSouthBarbarian && kv.Key == typeof(Cavalerie))
							{
								this._assetHolder.audio.PlayOneShot(this._soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, typeof(Eclaireur), PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
							}
							else if(strikingUnitIsSouthBarbarian && kv.Key == typeof(Pretre))
							{
								this._assetHolder.audio.PlayOneShot(this._soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, typeof(Special), PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
							}
							else
							{
								this._assetHolder.audio.PlayOneShot(this._soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, kv.Key, PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
							}
						}
						// A skull is shown when the total reaches the negative of the real
						// maximum. For example, with a maximum of 50, −50 gives a skull while −49
						// shows −49.
						if (consolidatedAttacks[kv2.Key] <= -kv2.Key.RealMaxHitPoints)
						{
							StartCoroutine(this.coDisplaySkull(kv2.Key.Civilization, kv2.Key.GetType(), consolidatedAttacks[kv2.Key], 0.8f, defenderTexture, damageTexture));
						}
						else
						{
							StartCoroutine(this.coDisplayDamage(kv2.Key.Civilization, kv2.Key.GetType(), consolidatedAttacks[kv2.Key], 0.8f, defenderTexture, damageRoot, damageShadowRoot));
						}
						StartCoroutine(this.coFade(defenderTexture, Color.grey, new Color(0.8f, 0f, 0f), 0.2f));
						yield return StartCoroutine(this.coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(1f, 1f, 1f, 0.5f), 0.05f));
						yield return StartCoroutine(this.coFade(bgTexture, new Color(1f, 1f, 1f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.2f));
						yield return StartCoroutine(this.coFade(defenderTexture, new Color(0.8f, 0f, 0f), Color.grey, 0.6f));
						StartCoroutine(this.coFade(bloodTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0f), 0.2f));
						yield return StartCoroutine(this.coDisplaySubUnit(defenderTexture, 0.2f, !attackerIsRight, false, false));
						consolidatedAttacks.Remove(kv2.Key);
					}
				}
				yield return StartCoroutine(this.coDisplaySubUnit(attackerTexture, 0.2f, attackerIsRight, false, false));
			}
			yield return StartCoroutine(this.coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0f), 0.3f));
			Destroy(effectRoot);
			this._showInterface = true;
		}
		// The clone lists are rebuilt in real order, keeping only the living sub-units, so dead
		// ones drop out of the panels.
		this._attacker.SubUnits.Clear();
		foreach (SubUnit su in this._ruleManager.Attacker.SubUnits)
		{
				if (!su.IsDead)
				{
					this._attacker.SubUnits.Add(this._suToClone[su]);
				}
    }
		this._defender.SubUnits.Clear();
		foreach (SubUnit su in this._ruleManager.Defender.SubUnits)
		{
				if (!su.IsDead)
				{
					this._defender.SubUnits.Add(this._suToClone[su]);
				}
    }
		// Every mapped clone, dead or alive, takes the real hit points and power, and items in the
		// first third take the real item power.
		foreach (KeyValuePair<SubUnit, SubUnit> kv in this._suToClone)
		{
			kv.Value.HitPoints = kv.Key.HitPoints;
			kv.Value.SetPowerPoints(kv.Key.CurrentPowerPoints);
			if (kv.Value is Personnage)
			{
					Personnage perso = kv.Value as Personnage;
					for (int i = 0 ; i < perso.ItemInventory.Length/3 ; i++)
					{
						if (perso.ItemInventory[i] != null && (kv.Key as Personnage).ItemInventory[i] != null)
						{
							perso.ItemInventory[i].SetPowerPoints((kv.Key as Personnage).ItemInventory[i].CurrentPowerPoints);
						}
					}
			}
		}
		
		// All portrait objects are destroyed and rebuilt from the new lists, so dead sub-units get
		// none.
		foreach (KeyValuePair<SubUnit, GameObject> kv in this._unitTGO)
		{
			Destroy(kv.Value); 
		}
		this._unitTGO.Clear();
		foreach (KeyValuePair<SubUnit, GameObject> kv in this._tokenTGO)
		{
			Destroy(kv.Value); 
		}
		this._tokenTGO.Clear();
		this.createTGO(this._attacker);
		this.createTGO(this._defender);
		this._lastStrikeUsedItems.Clear();
		
		this._playingAnimations--;
	} // FightingInteractionManager::coDisplayAttack())

	/// <summary>
	/// Creates a portrait and a token GUITexture for each living sub-unit that has none yet.
	/// Monster units are skipped, because drawMonster shows them. The token sits at z 2, above the
	/// portrait at z 1, both on layer 8.
	/// </summary>
	private void createTGO(Unit unit)
	{
		foreach (SubUnit su in unit.SubUnits)
		{
			if (!this._unitTGO.ContainsKey(su) && !su.IsDead && !(unit is MonsterUnit))
			{
				GameObject textureGO = new GameObject("textureGO", new Type[] {typeof(GUITexture)});
				textureGO.layer = 8;
				textureGO.transform.localScale = Vector3.zero;
				textureGO.transform.Translate(0, 0, 1);
				BoardRulesManager brm = GameSingleton.Instance.BoardRulesManager;
				// A barbarian defender in a southern region gets the _south portrait variant.
				if(unit == this._defender && brm != null && this._ruleManager.Defender.Civilization == CivilizationType.Barbare && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(this._ruleManager.Defender)))
				{
					textureGO.guiTexture.texture =
						Resources.Load("SubUnits/Portraits/" + unit.Civilization	+ "/" + su.GetType().Name + "_south")
						as Texture;
				}
				else
				{
					textureGO.guiTexture.texture =
						Resources.Load("SubUnits/Portraits/" + unit.Civilization	+ "/" + su.GetType().Name)
						as Texture;
				}
				this._unitTGO[su] = textureGO;
				
				GameObject tokenGO = new GameObject("textureGO", new Type[] {typeof(GUITexture)});
				tokenGO.layer = 8;
				tokenGO.transform.localScale = Vector3.zero;
				tokenGO.transform.Translate(0, 0, 2);
				tokenGO.guiTexture.texture = this._assetHolder.TokenTextures[(int)su.RequiredToken];
				this._tokenTGO[su] = tokenGO;
			}
		}
	} // FightingInteractionManager::createTGO()

	private IEnumerator coDisplaySkull(CivilizationType strikedCivilization, Type strikedSubUnitType, float value, float duration,
		GUITexture defenderTexture, GUITexture damageTexture)
	{

		// The death sound is delayed 0.3 s to line up with the hit. Southern barbarians again
		// substitute scout and special sounds.
		if (strikedCivilization == CivilizationType.Monster)
		{
			int monsterRegion = GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender);
			StartCoroutine(
				this.coPlayShiftedSound(
					this._soundAssetHolder.GetRandomContextualSoundForMonster(monsterRegion, PuzzleSoundContext.Death),
					0.3f));
		}
		else
		{
			bool isSouthestBarbarian = strikedCivilization == CivilizationType.Barbare
				&& GameSingleton.Instance.BoardRulesManager != null
				&& MapInfo.Instance.IsSouthernBarbarianRegion(GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(this._ruleManager.Defender));
			if (isSouthestBarbarian)
			{
				if (strikedSubUnitType == typeof(Cavalerie))
				{
					StartCoroutine(
							this.coPlayShiftedSound(
							this._soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, typeof(Eclaireur), PuzzleSoundContext.Death), 0.3f));
				}
				else if (strikedSubUnitType == typeof(Pretre))
				{
					StartCoroutine(
							this.coPlayShiftedSound(
							this._soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, typeof(Special), PuzzleSoundContext.Death), 0.3f));
				} 
				else
				{
					StartCoroutine(
							this.coPlayShiftedSound(
							this._soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, strikedSubUnitType, PuzzleSoundContext.Death), 0.3f));
				}
			}
			else
			{
				StartCoroutine(
						this.coPlayShiftedSound(
						this._soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, strikedSubUnitType, PuzzleSoundContext.Death), 0.3f));
			}
		}
		
		damageTexture.enabled = true;
		// The skull grows from nothing to a fifth of the screen height while rising from the
		// middle to four fifths of the height with ease-out. For example, at 1080 high it ends 216
		// tall.
		float ratio = (float)(Screen.height/5) / (float)damageTexture.texture.height;
		float width = ratio * damageTexture.texture.width;
		float height = ratio * damageTexture.texture.height;
		float x = (defenderTexture.pixelInset.xMin + defenderTexture.pixelInset.xMax)/2;
		float k = 0f;
		while (k < 1f)
		{
			float currentWidth = Mathf.Lerp(0f, width, k);
			float currentHeight = Mathf.Lerp(0f, height, k);
			damageTexture.pixelInset = new Rect(x - currentWidth / 2, Mathf.Lerp(Screen.height/2, 4*Screen.height/5, k*(2 - k)) - currentHeight / 2, currentWidth /1, currentHeight/1);
			yield return new WaitForEndOfFrame();
			k = Math.Min(k + Time.deltaTime / duration, 1f);
		}
		damageTexture.enabled = false;
	} // FightingInteractionManager::coDisplaySkull()

	private IEnumerator coDisplayDamage(CivilizationType strikedCivilization, Type strikedSubUnitType, float value, float duration,
		GUITexture defenderTexture, GameObject damageRoot, GameObject damageShadowRoot)
	{
		GUIText guiText = damageRoot.GetComponent<GUIText>();
		GUIText guiShadowText = damageShadowRoot.GetComponent<GUIText>();
		guiText.enabled = true;
		guiShadowText.enabled = true;
		// The number is floored, so −12.4 shows −13. Negative values are red and others green; the
		// text rises from 7/10 to 19/20 of the screen height.
		guiText.text = Mathf.Floor(value).ToString();
		guiShadowText.text = guiText.text;
		float k = 0f;
		while (k < 1f)
		{
			guiText.pixelOffset = new Vector2((defenderTexture.pixelInset.xMin + defenderTexture.pixelInset.xMax)/2, Mathf.Lerp(Screen.height*7/10, 19*Screen.height/20, k*(2-k)));
			if(value < 0)
				guiText.material.color = new Color(1, 0, 0, 1);
			else
				guiText.material.color = new Color(96f/255.0f, 194f/255.0f, 13f/255.0f, 1f);
			// The shadow is offset 5 right and 5 down and fades out as k².
			guiShadowText.pixelOffset = guiText.pixelOffset + new Vector2(5, -5);
			guiShadowText.material.color = new Color(0, 0, 0, 1 - k*k);
			yield return new WaitForEndOfFrame();
			k = Math.Min(k + Time.deltaTime / duration, 1f);
		}
		guiText.enabled = false;
		guiShadowText.enabled = false;
	} // FightingInteractionManager::coDisplayDamage()

	private System.Collections.IEnumerator coPlayShiftedSound(AudioClip clip, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Plays the clip after the delay, at the saved sound volume.
		this._assetHolder.audio.PlayOneShot(clip, SaveManager.Instance.SoundVolume);
	} // FightingInteractionManager::coPlayShiftedSound()

	private IEnumerator coFade(GUITexture texture, Color color0, Color color1, float duration)
	{
		float k = 0f;
		while (k < 1f)
		{
			// The first frame is yielded before changing the colour. Because k is clamped, the
			// final colour is exactly color1, and a zero duration finishes on the next frame.
			yield return new WaitForEndOfFrame();
			k = Math.Min(k + Time.deltaTime / duration, 1f);
			texture.color = Color.Lerp(color0, color1, k);
		}
		yield break;
	} // FightingInteractionManager::coFade()

	private IEnumerator coScale(GUITexture texture, float duration, float originalWidth, float originalHeight)
	{
		float width = originalWidth;
		float height = originalHeight;
		float k = 0f;
		while (k < 1f)
		{
			yield return new WaitForEndOfFrame();
			k = Math.Min(k + Time.deltaTime / duration, 1f);
			float currentWidth = Mathf.Lerp(0f, width, k);
			float currentHeight = Mathf.Lerp(0f, height, k);
			// Grows the texture from nothing to the given size, kept centred on the screen.
			texture.pixelInset = new Rect((Screen.width - currentWidth) / 2f, (Screen.height - currentHeight) / 2f, currentWidth, currentHeight);
		}
		yield break;
	} // FightingInteractionManager::coScale()
	#endregion
	
	private void onUsedItemsTransmitted(List<int> usedItems, bool usedByEnnemy)
	{
	    // Stores the event's list reference and who used the items. The next strike in onMoveDone
	    // reads them.
	    this._lastStrikeUsedItems = usedItems;
		this._lastStrikeItemsUsedByCPU = usedByEnnemy;
	} // FightingInteractionManager::onUsedItemsTransmitted()
	
	#endregion

	#region Game State
	/// <summary>
	/// Set by a retreat, by auto-resolve and by OnDisable. While true, OnGUI draws no buttons.
	/// </summary>
	private bool _isPuzzleOver = false;
	#endregion

	#region Members
	/// <summary>
	/// True when the items of the last strike were used by the opposing side. It is passed to the
	/// item release window.
	/// </summary>
	private bool _lastStrikeItemsUsedByCPU = false;
	private List<int> _lastStrikeUsedItems = new List<int>();
	/// <summary>
	/// Raised by onTurnEnded and consumed by Update once no animation is playing.
	/// </summary>
	private bool _turnEnded = false;
	#endregion
} // class FightingInteractionManager
