/*
 * Holds editor-assigned textures, GUI skins, audio clips, a font and a prefab as public fields, so
 * other code can reach shared assets through one component. Start keeps the GameObject alive
 * across scene loads. Nothing here loads, checks or changes the assets: each slot holds whatever
 * was assigned in the Unity inspector, and an unassigned slot stays null. Array fields have no
 * length or order checks here, so their layout is set only by how they were filled in the editor.
 */
using UnityEngine;
using PRIREREN;

/// <summary>
/// Being a MonoBehaviour, it exists only when attached to a GameObject. Unity serializes its public
/// fields, so the values set on the scene object or prefab are restored when that object loads.
/// </summary>
public class AssetHolder : MonoBehaviour
{
	/// <summary>
	/// The fields are independent of each other and only grouped by blank lines and the section
	/// comments. Renaming a field changes its serialized name, so the value already assigned in the
	/// inspector under the old name is lost.
	/// </summary>
	public Texture IconMoney;
	public Texture IconMoneyDisabled;
	public Texture IconBouclier;
	public Texture IconSoin;
    public Texture IconCadreComposition;
	
	public Texture IconCoeur;
    public Texture IconMovement;
	
	public Texture IconUpkeep;
	public Texture IconUpkeepDisabled;

    public Texture CadreGauche;
    public Texture CadreDroite;

    public Texture MultiTitle;

    // Popup de trophee
    public GUISkin TrophyUnlockedWindowSkin;
    public Texture TrophyPopupWallpaper;
    public Texture ScoreTexture;
    public Texture GoalTrophy;
    public Texture GoalTrophyBroken;

    /// <summary>
    /// GUISkin fields feed Unity's immediate-mode GUI. Each window gets its own skin, so changing
    /// one window's styles leaves the others untouched.
    /// </summary>
    public GUISkin BeginTurnWindowSkin;
    public GUISkin UserMenuWindowSkin;

    public GUISkin BeforeFightingWindowSkin;
    public GUISkin CityWindowSkin;
    public GUISkin VDLMWindowSkin;
    public GUISkin SpecialLocationWindowSkin;
    public GUISkin RegionWindowSkin;
    public GUISkin HeroWindowSkin;
    public GUISkin GeneralSubUnitWindowSkin;

    public GUISkin FightingResultWindowSkin;
    public GUISkin EventWindowSkin;

    public GUISkin GeneralWindowSkin;
    public GUISkin SaveLoadWindowSkin;
    public GUISkin ProfileWindowSkin;
    public GUISkin ItemDescriptionWindowSkin;
    public GUISkin ParametersWindowSkin;
    public GUISkin EndWindowSkin;
    public GUISkin DialogWindowSkin;
    public GUISkin EnteringMissionWindowSkin;
    public GUISkin QuestWindowSkin;
    public GUISkin MissionClearedWindowSkin;
    public GUISkin DispensableGoalsNotificationWindowSkin;
    public GUISkin PRIRERENWindowZManagerSkin;
    public GUISkin StandardPopupSkin;
    public GUISkin CreditsManagerSkin;
    public GUISkin ItemReleaseWindowSkin;
    
    public Texture SelectedSaveTexture;

    /// <summary>
    /// Texture arrays are read by index. An index past the length assigned in the inspector throws
    /// IndexOutOfRangeException. A slot left empty in the inspector still exists, but it holds
    /// null.
    /// </summary>
    public Texture[] TopBarUpperLayer;
    public Texture[] TopBarUnderLayer;
    public Texture MoneyToken;
    public Texture[] UnknowUnitTex;			// From far to near
    public Texture ShipToken;
    public Texture AccomplishedGoalVisualTex;
    public Texture FailedGoalVisualTex;
    public Texture[] MagnifyBarSegmentsTex;		// From bottom to top
    public Texture MagnifyBarThumbTex;
    public Texture ButtonPlayDisabledTex;
    public Texture[] UnitToUnitButtonDisabledTex;
    public GUISkin[] CivilizationSkins;
    public Texture[] LevelTextures;
    public Texture[] TokenTextures;
    public Texture LifeEmptyTexture;
    public Texture LifeFullTexture;
    public Texture SubUnitWindow_LifeBarEmpty;
    public Texture SubUnitWindow_LifeBarFull;
    public Texture DebugSquareTex;
    public Texture RedCrossTex;
    public Texture[] DetailLevelTextures;
    public Texture SaveButtonDisabledTex;
    public Texture LoadButtonDisabledTex;

    public Texture CityWindowRecruitLayer;
    public Texture CityWindowUpgradeLayer;
    public Texture CityDefenseUpgradeLayer;
    public Texture CityLobbyLayer;
    public Texture CityBuildingsLayer;
    public Texture CityDefensePriceDeco;
    public Texture CityWindowRecruitNoMoneyTexture;
    public Texture[] CityUpgradeLeftVisuals;
    public Texture[] CityUpgradeRightVisuals;
    public Texture[] CityDefenseCarrouselVisuals;
    public Texture[] CityStarsLevelTextures;

    public Texture[] RegionWindowVisuals;
    public Texture BuildButtonDisabled;
    public Texture AutoButtonDisabledTex;
    public Texture EscapeButtonDisableTex;
    public Texture MoneyLootVisualTex;
    public Texture MoneyLootVisualTexDisabled;
    public Texture IncomeSymbolTex;

    public Texture GeneralSectionLayer;
    public Texture GeneralItemsInventoryLayer;
    public Texture AntiClockwiseButtonDisabledTex;
    public Texture ClockwiseButtonDisabledTex;
    public Texture ItemsBuyButtonDisabledTex;
    public Texture ItemsBuyButtonTex;
    public Texture ItemsSellButtonDisabledTex;

    public Texture MusicSliderBackgroundTex;
    public Texture MusicSliderThumbTex;
    public Texture EffectsSliderBackgroundTex;
    public Texture EffectsSliderThumbTex;
    public Texture ResolutionSliderBackgroundTex;
    public Texture ResolutionSliderThumbTex;
        
    public Texture CasqueLeftTex;
    public Texture CasqueRightTex;
    public Texture EndWindowDefeatTex;
    public Texture EndWindowVictoryTex;
    public Texture[] DialogWindowWallpapersTex;
    public Texture[] CivBannerTex;
	public Texture[] CivDisabledBannerTex;
    public Texture LeftTitlePictureTex;
    public Texture RightTitlePictureTex;
    public Texture CarrouselTitleSideTex;
    public Texture CarrouselTitleFlippedSideTex;
    public Texture CarrouselVictoryChoiceTex;
    public Texture CarrouselPlayerNumberChoiceTex;
    public Texture CarrouselDifficultyChoiceTex;
    public Texture CarrouselHardButtonTex;
    public Texture CarrouselHardButtonDisabledTex;
    public Texture CarrouselMediumButtonTex;
    public Texture CarrouselMediumButtonDisabledTex;
    public Texture CarrouselEasyButtonTex;
    public Texture CarrouselEasyButtonDisabledTex;
    public Texture CarrouselObstructionTex;
	
	/// <summary>
	/// An AudioClip is only asset data and plays through an AudioSource. This class creates no
	/// AudioSource and sets no volume, pitch or looping.
	/// </summary>
	public AudioClip SoundLandDrop;
	public AudioClip SoundAirDrop;
	public AudioClip SoundSeaDrop;
    public AudioClip SoundShipLoading;
    public AudioClip SoundMenuButtonsBounce;
    public AudioClip SoundOpenWindow;
    public AudioClip SoundCloseWindow;
	public AudioClip SoundWindowTabNavigation;
	public AudioClip SoundWindowCashNoise;
	public AudioClip SoundGoalFailed;
	public AudioClip SoundGoalReached;
	public AudioClip SoundGoalUnlocked;
	public AudioClip SoundValidateButton;
	public AudioClip SoundClic;
	public AudioClip SoundInventoryItemMoved;
	public AudioClip SoundStandardPressButton;
	public AudioClip SoundMoney;
	public AudioClip SoundStartTurn;
	public AudioClip SoundCityUpgrade;
	public AudioClip SoundCivilizationDestruction;
	public AudioClip SoundSelectUnit;
    public AudioClip SoundM3Victory;
    public AudioClip SoundM3Defeat;
    public AudioClip SoundPonay;
    public AudioClip SoundWooooh;
    public AudioClip SoundExecution;
    public AudioClip SoundCharacterCarrouselSelector;
    public AudioClip[] BoardOrientalMusics;
    public AudioClip[] BoardOccidentalMusics;

    public Font PowerUpFont;

    public GUISkin FightingInterfaceSkin;
    public GUISkin EventInterfaceSkin;
    public Texture FightingChronoTexture;
    public Texture UnitLifeEmptyTexture;
    public Texture UnitLifeFullTexture;
    public Texture UnitPowerEmptyTexture;
    public Texture UnitPowerFullTexture;
    public Texture HeroLifeEmptyTexture;
    public Texture HeroLifeFullTexture;
    public Texture HeroPowerEmptyTexture;
    public Texture HeroPowerFullTexture;
    public Texture MonsterLifeEmptyTexture;
    public Texture MonsterLifeFullTexture;
    public Texture MonsterPowerEmptyTexture;
    public Texture MonsterPowerFullTexture;
    public Texture ShipLifeEmptyTexture;
    public Texture ShipLifeFullTexture;
    public Texture ItemPowerEmptyTexture;
    public Texture ItemPowerFullTexture;
    public Texture PowerCount;
    public Texture LifeCount;
    public Texture UnitReady;
    public Texture DefenseSymbol;
    public Texture EmptyItemBackground;
    public Texture EventBarEmptyTexture;
    public Texture EventBarFullTexture;
    public Texture StrikeButtonDisabledTex;
    public Texture RetreatButtonDisabledTex;
    public Texture Blood;
    public Texture Heal;
    public Texture Skull;
	
	/// <summary>
	/// Holding a prefab reference does not put an instance in the scene. An instance exists only
	/// once something instantiates it.
	/// </summary>
	public GameObject CursorPrefab;

	// Sfx
	public AudioClip SoundTokensInversion;
	public AudioClip SoundTokensRotation;
	public AudioClip SoundTokenDestruction;
    public AudioClip SoundTokenDestruction4;
    public AudioClip SoundTokenDestruction5;
	public AudioClip SoundShipTokenDestruction;
	public AudioClip SoundBomb;
	public AudioClip SoundPowergaugeFilled;
	public AudioClip SoundPowergaugeUp;
	public AudioClip SoundGetKey;
	public AudioClip SoundMonsterEncounter;

    public AudioClip SoundCombo4;
    public AudioClip SoundCombo5;
    public AudioClip SoundCombo6;
    public AudioClip SoundCombo6More;

    public AudioClip[] SoundM3ShiftNoise;

	// Musiques
	public AudioClip[] ConfrontationPlaylist;
	public AudioClip[] SeaFightPlaylist;
	public AudioClip[] MonsterFightPlaylist;
	public AudioClip[] OrientalSearchPlaylist;
	public AudioClip[] OccidentalSearchPlaylist;
	public AudioClip[] EventPlaylist;
	
	void Start ()
	{
		// DontDestroyOnLoad acts on the whole GameObject. That object and every component on it
		// survive scene changes, so the asset references here stay reachable after a level is
		// loaded.
		DontDestroyOnLoad(this.gameObject);
	}
	
}
