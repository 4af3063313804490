/*
 * Checks the splash and main-menu scenes: how a first start seeds the unlock prefs, when the menu
 * buttons appear, which panels each button opens, when interstitials show, how the sound and music
 * prefs mute their sources, and how level buttons pick, unlock and load levels. Buttons go through
 * Click, level buttons through Tap and time through Run. The base class resets the menu's static
 * session flags, so each test starts a fresh session.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SplashOpensTheMainMenu()
	{
		Load("Splash");
		Run(0.02f);
		// Load's 0.04 s plus 0.02 s more is enough for the splash to switch scenes.
		Assert.Equal("mainmenu", Scene);
	}

	[Fact]
	public void FirstMenuStartSeedsLevelOneAndOpensTheButtonsByTheCount()
	{
		PlayerPrefs.SetInt("coinsPrefs", 250);
		Load("mainmenu");
		// An empty prefs store gets level 1 unlocked, and the saved coin count is shown.
		Assert.Equal(1, Pref("unloprefs"));
		Assert.Equal(1, Pref("Level1Unlocked"));
		Assert.Equal("250", Text("coins"));
		Assert.True(Find("1").GetComponent<BoxCollider>().enabled);
		Assert.False(Find("1").transform.Find("lock").gameObject.activeSelf);
		// The next button can be picked but keeps its lock.
		Assert.True(Find("2").GetComponent<BoxCollider>().enabled);
		Assert.True(Find("2").transform.Find("lock").gameObject.activeSelf);
		Assert.False(Find("3").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void MainMenuButtonsAppearOneByOne()
	{
		Load("mainmenu");
		// At 0.46 s play is still hidden and by 0.52 s it shows; settings follows by 0.72 s and
		// more by 1.52 s.
		Run(0.42f);
		Assert.False(Active("play"));
		Run(0.06f);
		Assert.True(Active("play"));
		Assert.False(Active("settings"));
		Run(0.2f);
		Assert.True(Active("settings"));
		Run(0.8f);
		Assert.True(Active("more"));
	}

	[Fact]
	public void OneInterstitialPerAppSession()
	{
		Load("mainmenu");
		Load("mainmenu");
		// A second menu load in the same session adds no interstitial.
		Assert.Equal(1, Logged("interstitial shown"));
	}

	[Fact]
	public void MenuPanelsOpenAndClose()
	{
		Load("mainmenu");
		Run(2);
		Click("play");
		Assert.True(Active("levelselection") && Active("swipe"));
		Assert.False(Active("mainmenupanel"));
		Click("levelback");
		Assert.True(Active("mainmenupanel"));
		Assert.False(Active("levelselection") || Active("swipe"));
		Click("settings");
		Assert.True(Active("settingspanel"));
		Click("closesettings");
		Assert.False(Active("settingspanel"));
		Click("rateus");
		Click("more");
		Assert.Equal(2, Logged("OpenURL"));
	}

	[Fact]
	public void EveryThirdPlayShowsAnInterstitial()
	{
		Load("mainmenu");
		Run(2);
		for (int press = 1; press <= 6; press++)
		{
			Click("play");
			Click("levelback");
			// Integer division: presses 1 and 2 give 1, the menu's own interstitial, then 3 gives
			// 2 and 6 gives 3.
			Assert.Equal(1 + press / 3, Logged("interstitial shown"));
		}
	}

	[Fact]
	public void SoundAndMusicFollowTheirButtonsAndPrefs()
	{
		Load("mainmenu");
		Run(2);
		Click("settings");
		Click("soundon");
		Click("musicon");
		// A pref of 1 means off for both; the music setting survives a reload, and the off buttons
		// turn both back on.
		Assert.Equal(1, Pref("soprefs"));
		Assert.Equal(1, Pref("muprefs"));
		Assert.True(Muted("click") && Muted("music"));
		Assert.True(Active("soundoff") && Active("musicoff"));
		Load("mainmenu");
		Assert.True(Muted("music") && Find("musicoff").activeSelf);
		Run(2);
		Click("settings");
		Click("soundoff");
		Click("musicoff");
		Assert.False(Muted("click") || Muted("music"));

		PlayerPrefs.SetInt("soprefs", 1);
		Load("Demo", 1);
		Assert.True(Muted("click"));
		Assert.False(Muted("music"));
		// A lose sets the exit flag, and both managers mute.
		PlayerPrefs.SetInt("soprefs", 0);
		Load("Demo", 1);
		Assert.False(Muted("click"));
		Goto("gameover1");
		Run(0.1f);
		Assert.True(Muted("click") && Muted("music") && Muted("footsteps"));
	}

	[Fact]
	public void ClickingALevelButtonSelectsIt()
	{
		Load("mainmenu");
		Run(2);
		Click("play");
		Tap("2");
		Run(0.02f);
		Assert.Equal("关卡 2", Text("selectedlevel"));
		// Tapping a button selects it, stores it as the level to load and plays its animation.
		Assert.Equal(2, Pref("letoloPrefs"));
		Assert.Equal(1, Find("2").GetComponent<Animation>().plays);
		// A locked button's collider is off, so the ray does not hit it.
		Tap("3");
		Run(0.02f);
		Assert.Equal("关卡 2", Text("selectedlevel"));
	}

	[Fact]
	public void UnlockedLevelLoadsDemoWithTheEasedBar()
	{
		Load("mainmenu");
		Run(2);
		Click("play");
		Tap("1");
		Run(0.02f);
		var bar = Find("loadingbar").GetComponent<Image>();
		Click("levelplay");
		Assert.True(Active("loading"));
		Run(0.02f);
		Assert.Equal("Demo", Scene);
		// One 0.02 s frame of loading gives the eased fill 0.1585 to four places.
		Assert.Equal(0.1585f, bar.fillAmount, 4);
		Assert.Equal(1, Pref("letoloPrefs"));
	}

	[Fact]
	public void LockedLevelUnlocksAfterTheVideoForTheLevelKept()
	{
		Load("mainmenu");
		Run(2);
		Click("play");
		Tap("2");
		Run(0.02f);
		Click("levelplay");
		Assert.Equal(0, Pref("Level2Unlocked"));
		// Picking another level while the video runs does not change which one unlocks.
		Tap("1");
		Run(0.04f);
		Assert.Equal("mainmenu", Scene);
		Assert.Equal(1, Pref("Level2Unlocked"));
		Assert.Equal(2, Pref("unloprefs"));
		// The video unlocks level 2 as picked before it started, raises the unlock count to 2,
		// writes no level-0 key and opens button 3.
		Assert.False(PlayerPrefs.values.ContainsKey("Level0Unlocked"));
		Assert.False(Find("2").transform.Find("lock").gameObject.activeSelf);
		Assert.True(Find("3").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ExitAsksWithTheGamesPanel()
	{
		Load("mainmenu");
		Run(2);
		Click("exit");
		Assert.True(Active("exitpanel"));
		Click("exitno");
		Assert.False(Active("exitpanel"));
		// Escape is read from keysDown, which is cleared after each frame, so it opens the panel
		// once.
		Input.keysDown.Add(KeyCode.Escape);
		Run(0.02f);
		Assert.True(Active("exitpanel"));
		Click("exityes");
		Assert.True(Application.quit);
	}
}
