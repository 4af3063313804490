/*
 * Drives the Demo scene level by level through the shared GameTest helpers and checks the game's
 * rules from outside: which prefab and timer a load picks, how the countdown and buzzer behave,
 * and what pickups, deliveries, bombs, triggers, buttons and ads change. Each test picks a level
 * through the selected-level pref, advances time with Run and steps through the level with Goto
 * and Click. Timings in the asserts are sums of those Run lengths plus the 0.04 s that each Load
 * already runs. Results are read from active objects, UI text and fills, saved prefs and logged
 * lines.
 */
using com.apptutti.ad;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void LevelStartsWithItsPrefabTimerAndTutorial()
	{
		Load("Demo", 1);
		Assert.NotNull(Find("level1(Clone)"));
		Assert.Null(Find("level2(Clone)"));
		// 110 s is level 1's starting timer; precision 0 rounds before comparing.
		Assert.Equal(110, Game.currentLevelTimer, 0);
		Assert.Equal(Vector3.zero, Find("player").transform.position);
		// With Load's 0.04 s, tutorial 1 is checked at about 2.02 s of level time, then after 4
		// more seconds when its animation has played once, then a second later when tutorial 2 has
		// replaced it.
		Run(1.98f);
		Assert.True(Active("tutorial1"));
		Run(4);
		Assert.Equal(1, Find("tutorial1").GetComponent<Animation>().plays);
		Run(1);
		Assert.False(Active("tutorial1"));
		Assert.True(Active("tutorial2"));
		// Every load reads fresh timers, so the 50 s are added once.
		Click("pause");
		Load("Demo", 3);
		Assert.Equal(130, Game.levelTimers[2]);
		Assert.False(Active("tutorial1"));
	}

	[Fact]
	public void TimerCountsDownBuzzesAndLosesAtZero()
	{
		Load("Demo", 1);
		Run(1);
		// Load's 0.04 s plus this second leave 110 − 1.04 = 108.96, which rounds to 109; 108.96 /
		// 110 ≈ 0.9905 matches 109 / 110 ≈ 0.9909 to two places.
		Assert.Equal(109, Game.currentLevelTimer, 0);
		Assert.Equal(109f / 110, Fill("timer"), 2);
		Assert.True(Muted("buzzer"));
		// The buzzer is still muted at 16.58 s left and sounds by 16.48 s, so its threshold lies
		// between those values.
		Game.currentLevelTimer = 16.6f;
		Run(0.02f);
		Assert.True(Muted("buzzer"));
		Run(0.1f);
		Assert.False(Muted("buzzer"));
		Game.currentLevelTimer = 0.01f;
		Run(0.02f);
		Assert.True(Active("losepanel"));
		Assert.Equal(1, Logged("interstitial shown"));
	}

	[Fact]
	public void BuzzerStaysMutedWithSoundOff()
	{
		// A pref of 1 means sound off, which keeps the buzzer muted even with 5 s left.
		PlayerPrefs.SetInt("soprefs", 1);
		Load("Demo", 1);
		Game.currentLevelTimer = 5;
		Run(0.1f);
		Assert.True(Muted("buzzer"));
	}

	[Fact]
	public void TimeKitAddsAFifthCappedAtTheFullTime()
	{
		Load("Demo", 1);
		// A fifth of the 110 s full time is 22, so 50 becomes 72; after the reload the timer is
		// already full, and the cap keeps it at 110.
		Game.currentLevelTimer = 50;
		Goto("timekit1");
		Run(0.02f);
		Assert.Equal(72, Game.currentLevelTimer, 0);
		Assert.Equal("获得时间", Text("message"));
		Load("Demo", 1);
		Goto("timekit1");
		Run(0.02f);
		Assert.Equal(110, Game.currentLevelTimer, 0);
	}

	[Fact]
	public void DeliveryWinsTheLevel()
	{
		// Level 1 is the highest unlocked, so this win raises the unlock count from 1 to 2,
		// unlocks level 2, pays 100 coins and counts one ad.
		PlayerPrefs.SetInt("unloprefs", 1);
		Load("Demo", 1);
		Goto("body1-1");
		Run(0.02f);
		Assert.True(Active("blackpanel") && Active("destination1"));
		Run(1);
		Assert.Equal(Find("carry").transform, Find("body1-1").transform.parent);
		Goto("destination1");
		Run(0.02f);
		Assert.Equal("包裹送达", Text("message"));
		Assert.Equal(1, Find("footsteps").GetComponent<AudioSource>().plays);
		Assert.False(Active("marker") || Active("destination1"));
		// The delivered body is gone a second later, its single delivery fills progress, and the
		// win panel follows two seconds on.
		Run(1);
		Assert.Null(Find("body1-1"));
		Assert.Equal(1, Fill("progress"));
		Run(2);
		Assert.True(Active("winpanel"));
		Assert.Equal(1, Find("GameController").GetComponent<AudioSource>().plays);
		Assert.Equal(100, Pref("coinsPrefs"));
		Assert.Equal(2, Pref("unloprefs"));
		Assert.Equal(1, Pref("Level2Unlocked"));
		Assert.Equal(1, Pref("adscoprefs"));
		Assert.Equal(1, Logged("interstitial shown"));
	}

	[Fact]
	public void WinUnlocksOnlyFromTheHighestLevel()
	{
		// Winning level 2 with 3 already unlocked leaves the count at 3, though coins are still
		// paid.
		PlayerPrefs.SetInt("unloprefs", 3);
		Load("Demo", 2);
		Deliver("body2-1", 2);
		Assert.Equal("干得漂亮", Text("message"));
		Assert.True(Active("body2-2"));
		Deliver("body2-2", 2);
		Run(2);
		Assert.True(Active("winpanel"));
		Assert.Equal(3, Pref("unloprefs"));
		Assert.Equal(100, Pref("coinsPrefs"));
	}

	[Fact]
	public void BombDefusesWhileStayingAndRestartsOnReentry()
	{
		Load("Demo", 3);
		Goto("bomb3-1");
		// Half the fill after a second in the bomb implies a 2 s defuse; leaving hides the timer
		// and re-entering starts it over at 0.
		Run(1);
		Assert.True(Active("bombtimer"));
		Assert.Equal(0.5f, Fill("bombtimer"), 1);
		Goto("spawn3");
		Run(0.02f);
		Assert.False(Active("bombtimer"));
		Goto("bomb3-1");
		Run(0.02f);
		Assert.Equal(0, Fill("bombtimer"));
		Run(2.1f);
		Assert.Null(Find("bomb3-1"));
		Assert.False(Active("bombtimer"));
		Assert.Equal("炸弹已拆除", Text("message"));
		// A defuse clears the level's bomb mission flag and its bomb count.
		var level = Find("level3(Clone)").GetComponent<levelController>();
		Assert.False(level.bombMission);
		Assert.Equal(0, level.BombThings);
	}

	[Fact]
	public void NextBombShowsAfterEachOneOnceTheDeliveriesAreDone()
	{
		Load("Demo", 4);
		Deliver("body4-1", 4);
		Deliver("body4-2", 4);
		// Once both deliveries are done, defusing the first bomb must reveal the second, log its
		// name once and raise no exception.
		Goto("bomb4-1");
		Run(2.2f);
		Assert.True(Active("bomb4-2"));
		Assert.Equal("炸弹已拆除", Text("message"));
		Assert.Equal(1, Logged("bomb4-2"));
		Assert.Equal(0, Logged("Exception"));
		Goto("bomb4-2");
		Run(4.5f);
		Assert.True(Active("winpanel"));
	}

	[Fact]
	public void LevelNineHoldsItsDeliveryUntilTheLastBomb()
	{
		Load("Demo", 9);
		Assert.False(Active("body9-1"));
		Goto("bomb9-1");
		Run(2.2f);
		Assert.False(Active("body9-1"));
		Goto("bomb9-2");
		Run(2.2f);
		Assert.True(Active("body9-1"));
	}

	[Fact]
	public void WaterRescueBringsEachRealBodyThenTheNextReplacement()
	{
		Load("Demo", 5);
		Assert.True(Active("repbody5-1"));
		// Touching the replacement body hides the real one briefly and then shows it within 0.12
		// s; the next replacement appears only after that body is delivered.
		Goto("repbody5-1");
		Run(0.06f);
		Assert.False(Active("body5-1"));
		Run(0.06f);
		Assert.True(Active("body5-1"));
		Assert.False(Active("repbody5-2"));
		Deliver("body5-1", 5);
		Assert.True(Active("repbody5-2"));
	}

	[Fact]
	public void WarningShowsItsMessageAndGameOverLoses()
	{
		Load("Demo", 2);
		Goto("warning2");
		Run(0.02f);
		Assert.Equal("没时间了，快救人", Text("message"));
		Assert.True(Active("message"));
		Run(1);
		Assert.False(Active("message"));
		Goto("gameover2");
		Run(0.02f);
		Assert.True(Active("losepanel"));
	}

	[Fact]
	public void GameButtonsPauseResumeAndLeave()
	{
		Load("Demo", 1);
		// timeScale 0 freezes the countdown, so a further second of Run leaves the timer
		// unchanged.
		Click("pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("pausepanel"));
		Assert.Equal(1, Logged("interstitial shown"));
		float left = Game.currentLevelTimer;
		Run(1);
		Assert.Equal(left, Game.currentLevelTimer);
		Click("resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("pausepanel"));
		Click("pause");
		Click("home");
		Run(0.02f);
		Assert.Equal("mainmenu", Scene);
		Load("Demo", 1);
		var game = Game;
		Goto("gameover1");
		Run(0.02f);
		// Replay reloads the scene, so Game finds a new controller and the lose panel is gone.
		Click("replay");
		Run(0.02f);
		Assert.NotSame(game, Game);
		Assert.False(Active("losepanel"));
	}

	[Fact]
	public void NextGoesUpAndWrapsAfterTen()
	{
		Load("Demo", 3);
		// The win panel is switched on by hand so next can be clicked; level 10's next wraps to
		// level 1.
		Find("winpanel").SetActive(true);
		Click("next");
		Run(0.04f);
		Assert.Equal(4, Pref("letoloPrefs"));
		Assert.NotNull(Find("level4(Clone)"));
		Load("Demo", 10);
		Find("winpanel").SetActive(true);
		Click("next");
		Run(0.04f);
		Assert.Equal(1, Pref("letoloPrefs"));
		Assert.NotNull(Find("level1(Clone)"));
	}

	[Fact]
	public void ReviveRefillsTheTimerOrSaysNoVideo()
	{
		Load("Demo", 1);
		Run(1);
		Goto("gameover1");
		Run(0.02f);
		// The timer was near 109; after the video frame a revive refills it to 110 and the
		// countdown goes on. With no video, the no-video panel opens over the lose panel.
		Click("revive");
		Assert.True(Active("losepanel"));
		Run(0.04f);
		Assert.False(Active("losepanel"));
		Assert.Equal(110, Game.currentLevelTimer, 0);
		Run(1);
		Assert.Equal(109, Game.currentLevelTimer, 0);
		APPTUTTiAds.videoAvailable = false;
		Game.showLosepanel();
		Click("revive");
		Run(0.04f);
		Assert.True(Active("novideopanel") && Active("losepanel"));
		Click("closenovideo");
		Assert.False(Active("novideopanel"));
	}

	[Fact]
	public void DoubleCoinsOnce()
	{
		Load("Demo", 1);
		Deliver("body1-1", 1);
		Run(2);
		// Doubling takes the 100-coin win to 200 in text and prefs and disables the button, so a
		// second click changes nothing.
		Click("double");
		Run(0.04f);
		Assert.Equal("200", Text("wincoins"));
		Assert.Equal(200, Pref("coinsPrefs"));
		Assert.False(Find("double").GetComponent<Button>().enabled);
		Click("double");
		Run(0.04f);
		Assert.Equal("200", Text("wincoins"));
	}

	[Fact]
	public void BriefingTypesTheLevelsStatementThenGoes()
	{
		Load("Demo", 2);
		Run(0.1f);
		Assert.False(Muted("typing"));
		Assert.InRange(Text("briefingtext").Length, 1, 5);
		// xUnit's StartsWith takes the expected start first, so this checks that the typed text is
		// a prefix of the full statement.
		Assert.StartsWith(Text("briefingtext"), "救出两名伤员");
		Run(0.3f);
		Assert.Equal("救出两名伤员", Text("briefingtext"));
		Assert.True(Muted("typing"));
		// By 0.44 s the statement is complete, the typing sound muted and the briefing object
		// destroyed; skip mutes the sound at once.
		Assert.Null(Find("briefing"));
		Load("Demo", 2);
		Click("skip");
		Assert.True(Muted("typing"));
	}

	[Fact]
	public void RotorTurnsFiveHundredDegreesASecond()
	{
		Load("Demo", 1);
		var start = Find("blades").transform.rotation.eulerAngles.z;
		Run(0.5f);
		// 500° a second for 0.5 s is 250°, wrapped into 0 to 360 as eulerAngles are.
		Assert.Equal((start + 250) % 360, Find("blades").transform.rotation.eulerAngles.z, 0);
	}

	[Fact]
	public void PathGizmosDrawAClosedLoop()
	{
		Load("Demo", 1);
		Engine.Send("OnDrawGizmos");
		// Four lines join the path's points, the last running from (0, 0, 30) back to the origin
		// to close the loop.
		Assert.Equal(4, Logged("DrawLine"));
		Assert.Contains("Gizmos.DrawLine (0, 0, 30) -> (0, 0, 0)", log);
	}
}
