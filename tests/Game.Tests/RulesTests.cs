/*
 * Exercises the rules beneath the screens without running the game: statistics and their stored
 * preferences, theme rows, purchase and play achievements, the mission ladder, analytics tracking
 * and screen history. The constructor creates Statistics with the "45" prefix, so totals are
 * stored under keys such as "45_scoreTotal". It also clears the static report list. Only the
 * navigation test loads the game.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under the screens: statistics, missions, achievements, tracking and navigation.
/// </summary>
public class RulesTests : SceneTest
{
	public RulesTests()
	{
		new Statistics("45");
		Umeng.Analytics.ClearReports();
	}

	[Fact]
	public void BestScoreKeepsTheHighestAndTotalsPersist()
	{
		Statistics.scoreBest = 12;
		// Setting the best score to 7 after 12 keeps 12, while both scores add to the stored total
		// of 19.
		Statistics.scoreBest = 7;
		Statistics.scoreTotal += 12;
		Statistics.scoreTotal += 7;

		Assert.Equal(12, Statistics.scoreBest);
		Assert.Equal(19, PlayerPrefs.GetInt("45_scoreTotal"));
	}

	[Fact]
	public void NamedThemesAreTheirOwnRows()
	{
		Assert.Equal("Hell", DB.colors.Hell.id);
		Assert.Equal("Mono Grey Dark", DB.colors.MonoGreyDark.id);
		Assert.Equal("Mono Black n Orange", DB.colors.MonoBlackNOrange.id);
		// There is no Lime row, so looking it up gives null.
		Assert.Null(DB.colors.Lime);
	}

	[Fact]
	public void OwningEverythingIsKnownAndPurchaseCountsUnlockAchievements()
	{
		for (int i = 0; i < DB.colors.Length; i++)
		{
			Statistics.SetColorAqurired(i, true);
		}
		Assert.True(Statistics.IsAllColorsAquired());
		// Owning every colour does not mean owning every character.
		Assert.False(Statistics.IsAllCharactersAquired());

		Statistics.aquiredAvatars = 4;
		Assert.Equal(0, PlayerPrefs.GetInt("achievement_buyAvatar5"));
		// The achievement unlocks when the count reaches 5 and not at 4.
		Statistics.aquiredAvatars++;
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_buyAvatar5"));
	}

	[Fact]
	public void PlaysUnlockByCountAndBySevenDaysInARow()
	{
		Statistics.gamesPlayed = 100;
		PlayerPrefs.SetString("45_playDateLast", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
		PlayerPrefs.SetInt("45_playDaysInRow", 6);
		// The last play was yesterday with 6 days already in a row, so this play makes 7 and
		// unlocks the full-week achievement. 100 games unlock the 100-game achievement but not the
		// 500 one.
		Statistics.TrackPlay();

		Assert.Equal(1, PlayerPrefs.GetInt("achievement_playGames100"));
		Assert.Equal(0, PlayerPrefs.GetInt("achievement_playGames500"));
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_playFullWeek"));

		PlayerPrefs.SetString("45_playDateLast", DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"));
		// A three-day gap since the last play resets the streak to 1.
		Statistics.TrackPlay();
		Assert.Equal(1, PlayerPrefs.GetInt("45_playDaysInRow"));
	}

	[Fact]
	public void TenBouncesInARunUnlockTheirAchievement()
	{
		Statistics.bounces = 0;
		for (int i = 0; i < 9; i++)
		{
			Statistics.bounces++;
		}
		Assert.Equal(0, PlayerPrefs.GetInt("achievement_bounce10times"));
		Statistics.bounces++;
		// Nine bounces leave the achievement locked; the tenth unlocks it.
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_bounce10times"));
	}

	[Fact]
	public void TheMissionLadderFormatsItsCopyAndValidatesByType()
	{
		MissionManager.ConfirmCurrent();
		Assert.Equal("分数 达到10分\n在游戏中", MissionManager.current.copy);
		// The first argument is the score: 9 fails and 10 passes for the first mission.
		Assert.False(MissionManager.ValidateMission(9, 0, 0, 0, 0, 0, 0, 0f));
		Assert.True(MissionManager.ValidateMission(10, 0, 0, 0, 0, 0, 0, 0f));

		MissionManager.MissionComplete();
		Assert.Equal(MissionBase.eType.coins, MissionManager.current.type);
		// The coins mission ignores large values in every other argument and passes on the third
		// argument alone.
		Assert.False(MissionManager.ValidateMission(50, 50, 0, 99, 50, 50, 50, 99f));
		Assert.True(MissionManager.ValidateMission(0, 0, 1, 0, 0, 0, 0, 0f));

		PlayerPrefs.SetInt("missionPosition", 4);
		MissionManager.ConfirmCurrent();
		Assert.Equal(MissionBase.eType.seconds, MissionManager.current.type);
		// The seconds mission passes on the last argument, 10 seconds.
		Assert.True(MissionManager.ValidateMission(0, 0, 0, 0, 0, 0, 0, 10f));

		PlayerPrefs.SetInt("missionPosition", DB.missions.Length);
		MissionManager.ConfirmCurrent();
		Assert.Null(MissionManager.current);
		// Past the end of the ladder there is no current mission, and every check fails.
		Assert.False(MissionManager.ValidateMission(999, 999, 999, 999, 999, 999, 999, 999f));
	}

	[Fact]
	public void AnAchievementIsUnlockedAndReportedOnce()
	{
		int reports = 0;
		// The handler counts only log messages that mention score50, so a second report would
		// raise the count to 2.
		Application.logMessageReceived += (message, trace, type) => reports += message.Contains("score50") ? 1 : 0;
		DB.achievements.score50.Unlock();
		DB.achievements.score50.Unlock();

		Assert.Equal(1, reports);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_score50"));
	}

	[Fact]
	public void TrackingPairsKeysWithValuesAndTimedEventsCarryTheirDuration()
	{
		DB.tracking.select_item.Track("color", "3");
		// The report must contain the event label and both "=color" and "=3", which shows each key
		// was paired with its value.
		Assert.Contains(Umeng.Analytics.Reports, r => r.Contains(DB.tracking.select_item.eventLabel) && r.Contains("=color") && r.Contains("=3"));

		DataTracking timed = DB.tracking.visit_screen_game;
		Assert.True(timed.isTimed);
		timed.Track("False", "bubble", "OML");
		EngineHost.RunSeconds(3.5f);
		timed.TrackEnd("False", "bubble", "OML");
		// The 3.5 s wait is reported as a whole number of seconds, 3, at the end of the last
		// report.
		Assert.EndsWith(" 3", Umeng.Analytics.Reports[Umeng.Analytics.Reports.Count - 1]);
	}

	[Fact]
	public void NavigationRemembersWhereItCameFrom()
	{
		LoadGame();
		GuiManager gui = Main.guiManager;
		gui.Goto("settings");
		gui.Goto("colors");
		// The characters screen is opened with false. Going back from it lands on settings rather
		// than colors, and hides the characters screen.
		gui.Goto("characters", false);

		Assert.Equal("colors", gui.lastStateId);
		gui.GoBack();
		Assert.Equal("settings", State);
		Assert.False(gui.stateCustCharacters.gameObject.activeSelf);

		gui.RefreshScreen();
		// After the refresh, the last state id is settings. Going back then reaches home, and the
		// history list is empty.
		Assert.Equal("settings", gui.lastStateId);
		gui.GoBack();
		Assert.Equal("home", State);
		Assert.Empty(gui.previousStateId);
	}
}
