using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.apptutti.ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh app session: empty PlayerPrefs, the menu's session counters cleared, a video to be had.
public abstract class GameTest
{
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		PlayerPrefs.file = null;
		PlayerPrefs.DeleteAll();
		Debug.output = log.Add;
		Input.axes.Clear();
		Input.buttonsHeld.Clear();
		APPTUTTiAds.videoAvailable = true;
		Application.quit = false;
		typeof(mainmenuUI).GetField("isShow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(mainmenuUI).GetField("levelShow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		Scenes.Register();
	}

	// Loads the scene and runs its first frame; a level is picked as the menu picks it.
	protected void Load(string scene, int level = 0)
	{
		if (level > 0)
			PlayerPrefs.SetInt("letoloPrefs", level);
		SceneManager.LoadScene(scene);
		Run(0.04f);
	}

	protected static void Run(float seconds) => Program.Run(seconds);
	protected static GameObject Find(string name) => Program.Find(name);
	protected static void Click(string name) => Program.Click(name);
	protected static void Tap(string name) => Program.Tap(name);
	protected static void Goto(string name) => Program.Goto(name);
	protected static string Text(string name) => Find(name).GetComponent<Text>().text;
	protected static float Fill(string name) => Find(name).GetComponent<Image>().fillAmount;
	protected static bool Muted(string name) => Find(name).GetComponent<AudioSource>().mute;
	protected static bool Active(string name) => Find(name)?.activeInHierarchy == true;
	protected static int Pref(string key) => PlayerPrefs.GetInt(key);
	protected static string Scene => SceneManager.GetActiveScene().name;
	protected static gameplayController Game => Find("GameController").GetComponent<gameplayController>();
	protected static Animator Anim => Find("player").GetComponent<Animator>();
	protected int Logged(string text) => log.Count(line => line.Contains(text));

	// Picks up the body and hands it in at the level's destination.
	protected static void Deliver(string body, int level)
	{
		Goto(body);
		Run(1.1f);
		Goto("destination" + level);
		Run(1.1f);
	}
}
