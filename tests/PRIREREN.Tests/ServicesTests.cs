/*
 * Exercises the game's save, profile, trophy, localization and item services directly, without
 * running frames. The save test points the shared SaveManager at a fresh temp folder and then puts
 * back the game's own folder. The locale test restores the previous locale. The other tests build
 * their own SaveManager, LocalizationManager or ItemsInfo, so the only state they carry between
 * steps is what they write to disk.
 */
using System;
using System.IO;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using Xunit;

/// <summary>
/// The game's own services: saved games, profiles and settings, trophies, texts, items.
/// </summary>
public class ServicesTests
{
	private static string tempFolder()
	{
		// A Guid in "N" form gives 32 hex digits with no dashes, so each call gets its own folder.
		// The trailing slash matches the form of the default save path given to Initialize.
		return Path.Combine(Path.GetTempPath(), "PRIREREN_services_" + Guid.NewGuid().ToString("N")) + "/";
	}

	[Fact]
	public void GameSavedMidScenarioIsListedLoadsBackAndIsDeleted()
	{
		GameSingleton game = GameSingleton.Instance;
		// Disk writes are on here because saves are read back below; with operation_ off, nothing
		// reaches the folder.
		SaveManager.Instance.operation_ = true;
		SaveManager.Instance.Initialize(tempFolder());
		try
		{
			SaveManager.Instance.SetProfileName("Tester");
			// War treasure as Persia, as the free-game menu sets it up: the human nation first.
			BoardRulesManager brm = game.CreateBoardRulesManager(true, Difficulty.Easy);
			brm.BoardState.AddPlayer(new Player(0, false, CivilizationType.Perse, string.Empty));
			brm.BoardState.AddPlayer(new Player(0, true, CivilizationType.Rome, string.Empty));
			ScenariiManager.Instance.SetScenario(new ScenarioTresorDeGuerre(Difficulty.Easy, brm));
			// Four calls to NextTurn move play on before saving, so the header's turn and playing
			// civilization come from an advanced board.
			for (int i = 0; i < 4; i++)
				brm.BoardState.NextTurn();

			// False marks a manual save, which keeps its own ID.
			SaveHeader saved = game.SaveState(new SaveHeader(false));

			Assert.Contains(saved.ID, SaveManager.Instance.GetAllID());
			// Despite its name, GetSaveHeaderFromIndex is given the save's ID here.
			SaveHeader listed = SaveManager.Instance.GetSaveHeaderFromIndex(saved.ID);
			Assert.Equal(brm.GetCurrentTurn(), listed.TurnNumber);
			Assert.Equal(brm.GetCurrentPlayer().Civilization, listed.PlayingCiv);
			Assert.Equal("Tester", listed.ProfileName);
			RemovableGSDataContainer loadedGame = SaveManager.Instance.LoadFromID(saved.ID);
			Assert.Equal(CivilizationType.Perse, loadedGame.Scenario.HumanCivilization);
			BoardRulesManager loaded = loadedGame.BRM;
			Assert.Equal(brm.GetCurrentTurn(), loaded.GetCurrentTurn());
			Assert.Equal(brm.GetCurrentPlayer().Civilization, loaded.GetCurrentPlayer().Civilization);
			Assert.Equal(brm.GetCurrentMoney(), loaded.GetCurrentMoney());

			// An autosave takes the place of the previous autosave; other saves stay.
			int autoID = game.SaveState(new SaveHeader(true)).ID;
			// A second autosave reuses the first autosave's ID. That leaves two saves: the manual
			// one and one autosave.
			Assert.Equal(autoID, game.SaveState(new SaveHeader(true)).ID);
			Assert.Equal(2, SaveManager.Instance.GetAllID().Count);

			SaveManager.Instance.DeleteSaveFromIndex(saved.ID);
			Assert.DoesNotContain(saved.ID, SaveManager.Instance.GetAllID());
		}
		finally
		{
			// Back to the folder the game uses, for the tests that follow.
			game.Reset();
			// Sends the shared manager back to the default folder under persistentDataPath, so
			// later code doesn't write into the temp folder.
			SaveManager.Instance.Initialize(UnityEngine.Application.persistentDataPath + "/PRIREREN_Savegames/");
		}
	}

	[Fact]
	public void ProfileSettingsScoresAndTrophiesSurviveANewSaveManager()
	{
		string folder = tempFolder();
		// A new SaveManager rather than Instance, so only what is written to the folder reaches
		// the second manager.
		SaveManager first = new SaveManager();
		first.Initialize(folder);
		first.SetProfileName("Ann");
		first.MusicVolume = 0.25f;
		first.LocaleID = LocaleID.French;
		first.HighScores.AddEntry("Ann", CivilizationType.Perse, Difficulty.Easy, 100);
		// Two entries with the same score of 100; reading back must keep their order.
		first.HighScores.AddEntry("Bob", CivilizationType.Grece, Difficulty.Hard, 100);
		first.SaveGlobal();
		int unlocks = 0;
		first.Trophies.TrophyUnlocked += delegate(int id) { unlocks++; };
		first.Trophies.PowerGaugeFilledInOnMove();
		first.Trophies.PowerGaugeFilledInOnMove();
		first.Trophies.AddSubUnitsKill(60);
		first.MarkMissionAsFinished(0);
		first.SaveProfile();
		// Two gauge fills and 60 kills fire TrophyUnlocked once; after reloading, trophy 36 is the
		// one found unlocked.
		Assert.Equal(1, unlocks);

		SaveManager second = new SaveManager();
		second.Initialize(folder);
		Assert.Equal("Ann", second.GetProfileName());
		Assert.Equal(0.25f, second.MusicVolume);
		Assert.Equal(LocaleID.French, second.LocaleID);
		// The score tables come back as they were saved, equal scores in their order.
		Assert.Equal(first.HighScores.CombatEntries, second.HighScores.CombatEntries);
		Assert.Equal(first.HighScores.MissionEntries, second.HighScores.MissionEntries);
		Assert.True(second.Trophies.IsUnlocked(36));
		Assert.Equal((int)MissionScoreType.Completed, second.MissionStats[0]);
		// The kill count goes on from the saved one.
		second.Trophies.AddSubUnitsKill(40);
		Assert.True(second.Trophies.IsUnlocked(31));

		second.DeleteProfileName("Ann");
		// Deleting the only profile leaves no current profile and an empty list.
		Assert.Null(second.GetProfileName());
		Assert.Empty(second.GetAllProfileNames());
	}

	[Fact]
	public void NothingIsWrittenWhileOperationIsOff()
	{
		string folder = tempFolder();
		SaveManager manager = new SaveManager();
		manager.operation_ = false;
		manager.Initialize(folder);
		manager.SetProfileName("Bob");
		manager.Trophies.PowerGaugeFilledInOnMove();
		manager.SaveProfile();
		manager.SaveGlobal();

		Assert.Equal("Bob", manager.GetProfileName());
		// Even Initialize didn't create the folder, while the name is still kept in memory.
		Assert.False(Directory.Exists(folder));
	}

	[Fact]
	public void CampaignOpensMissionsInOrderAndTheDemoStopsAfterTheFirstCivilization()
	{
		// Never initialized, so all of this stays in memory.
		SaveManager manager = new SaveManager();
		Assert.Equal(0, manager.GetNextMission(false));
		for (int mission = 0; mission < 4; mission++)
		{
			manager.MarkMissionAsFinished(mission);
			manager.Trophies.CampaignScenarioWon();
		}

		// Finishing mission 3 marks mission 4 as played; mission 5 stays at 0.
		Assert.Equal((int)MissionScoreType.Played, manager.MissionStats[4]);
		Assert.Equal(0, manager.MissionStats[5]);
		Assert.Equal(4, manager.GetNextMission(false));
		// With true, GetNextMission returns MISSION_COUNT instead of 4, so no mission is open
		// after missions 0 to 3.
		Assert.Equal(SaveManager.MISSION_COUNT, manager.GetNextMission(true));
		Assert.True(manager.Trophies.IsUnlocked(2));
		// Four campaign wins unlock trophy 2 but not trophy 3.
		Assert.False(manager.Trophies.IsUnlocked(3));
	}

	[Fact]
	public void TextsComeFromTheChosenLocaleAndSwitchWithIt()
	{
		LocaleID previous = SaveManager.Instance.LocaleID;
		try
		{
			// SetLocale switches the texts and also stores the locale in SaveManager, which is
			// checked below.
			GameSingleton.Instance.SetLocale(LocaleID.French);
			string french = LocalizationManager.Instance.GetString(LocalizationID.ID_GAME_LOADING);
			GameSingleton.Instance.SetLocale(LocaleID.English);
			string english = LocalizationManager.Instance.GetString(LocalizationID.ID_GAME_LOADING);

			// A missing key comes back as its own name, so this shows the English text was
			// actually loaded.
			Assert.NotEqual("ID_GAME_LOADING", english);
			Assert.NotEqual(english, french);
			Assert.Equal(LocaleID.English, SaveManager.Instance.LocaleID);
		}
		finally
		{
			GameSingleton.Instance.SetLocale(previous);
		}
	}

	[Fact]
	public void LocaleLinesAreSplitAtTheFirstEqualSignAndMissingKeysComeBack()
	{
		LocalizationManager texts = new LocalizationManager();
		// Comment and blank lines are skipped. The escaped \n becomes a newline and the trailing
		// \r is dropped. "City/3/Name=a=b {0}" splits at its first '=', giving "a=b {0}", which is
		// then formatted with "Roma".
		texts.ParseLocale("# comment\n\nID_GAME_LOADING=Wait\\nplease\r\nNOT_AN_ID=x\n", "City/3/Name=a=b {0}\n");

		Assert.Equal("Wait\nplease", texts.GetString(LocalizationID.ID_GAME_LOADING));
		Assert.Equal("a=b Roma", texts.GetString("City/3/Name", "Roma"));
		Assert.Equal("ID_CITY_INCOME", texts.GetString(LocalizationID.ID_CITY_INCOME));
		// A missing path key comes back as the key itself, unformatted.
		Assert.Equal("City/4/Name", texts.GetString("City/4/Name", "Roma"));
	}

	[Fact]
	public void ItemsLoadWithTheCostsAndParametersGiven()
	{
		ItemsInfo items = new ItemsInfo();
		// Fields are split on ';'. For item 2, the rank -1 is read as NO_FIGHT_RANK, usable 0 as
		// false, and its one parameter 1.5 as DefenseBonus.
		items.LoadCSV("# id;buy;sell;rank;usable;pp;params\n2;120;60;-1;0;0;1.5\n\n26;300;150;2;1;40;10;-5\n");

		Assert.Equal(120, items.GetBuyCost(2));
		Assert.Equal(60, items.GetSellCost(2));
		Assert.Equal(PRIREREN.Items.Item.NO_FIGHT_RANK, items.GetFightRank(2));
		Assert.False(items.GetUsableInFight(2));
		Assert.True(items.GetUsableInFight(26));
		Assert.Equal(40, items.GetMaxPowerPoints(26));
		Assert.Equal(1.5f, items.GetItemFromID(2).DefenseBonus);
		Assert.Equal(26, items.GetItemFromID(26).ItemID);
	}
}
