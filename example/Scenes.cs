// Builds the game's scenes as Unity would load them from their scene files: the objects, tags, components and
// references that the scripts look up, with buttons calling their click handlers as a scene's listener does.
// Each load makes fresh objects. Art and sound are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// Deliveries, bombs, water rescue (replacement bodies), level time and briefing, a level a row.
	public static readonly (int deliveries, int bombs, bool water, float time, string statement)[] Levels =
	{
		(1, 0, false, 60, "把伤员送到救护点"),
		(2, 0, false, 70, "救出两名伤员"),
		(1, 1, false, 80, "拆除炸弹，救出伤员"),
		(2, 2, false, 90, "拆除两枚炸弹，救出两名伤员"),
		(2, 0, true, 90, "从水中救出落水者"),
		(3, 0, false, 100, "救出三名伤员"),
		(2, 3, false, 110, "拆除三枚炸弹，救出两名伤员"),
		(1, 1, true, 110, "拆除炸弹，从水中救人"),
		(1, 2, false, 120, "先拆除全部炸弹，再救出伤员"),
		(2, 2, false, 130, "最后的任务：拆弹救人"),
	};

	public static void Register()
	{
		Engine.Register("Splash", () => Make("splash").AddComponent<Splash>());
		Engine.Register("mainmenu", MainMenu);
		Engine.Register("Demo", Demo);
	}

	// At the parent's spot unless given one.
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged", Vector3? at = null)
	{
		var go = new GameObject(name) { tag = tag };
		go.SetActive(active);
		go.transform.parent = parent?.transform;
		go.transform.localPosition = default;
		if (at != null)
			go.transform.position = at.Value;
		return go;
	}

	static Button AddButton(string name, GameObject parent, Action<Button> click, bool active = true)
	{
		var button = Make(name, parent, active).AddComponent<Button>();
		button.gameObject.AddComponent<Animation>();
		button.onClick.AddListener(() => click(button));
		return button;
	}

	static GameObject Sound(string name, GameObject parent = null)
	{
		var go = Make(name, parent);
		go.AddComponent<AudioSource>();
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		var label = Make(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Bar(string name, GameObject parent, bool active = true, string tag = "Untagged") => Make(name, parent, active, tag).AddComponent<Image>();

	static Camera MainCamera(Vector3 at) => Make("Main Camera", tag: "MainCamera", at: at).AddComponent<Camera>();

	static void MainMenu()
	{
		MainCamera(new Vector3(0, 0, -10));
		var menu = Make("menu").AddComponent<mainmenuUI>();
		var ui = menu.gameObject;
		Action<Button> click = menu.mainMenuButtonClick;
		menu.buttonClickSound = Sound("click", ui);
		menu.GameObjectbackgroundAudioGameobject = Sound("music", ui);

		menu.mainMenuPanel = Make("mainmenupanel", ui);
		menu.animatButtons = new[] { "play", "settings", "exit", "rateus", "more" }
			.Select(name => AddButton(name, menu.mainMenuPanel, click, false).gameObject).ToArray();
		menu.coinsText = new[] { Label("coins", menu.mainMenuPanel) };

		menu.settingsPanel = Make("settingspanel", ui, false);
		AddButton("closesettings", menu.settingsPanel, click);
		menu.soundButtons = new[] { "soundon", "soundoff" }.Select(name => AddButton(name, menu.settingsPanel, click).gameObject).ToArray();
		menu.musicButtons = new[] { "musicon", "musicoff" }.Select(name => AddButton(name, menu.settingsPanel, click).gameObject).ToArray();

		menu.levelSelectionPanel = Make("levelselection", ui, false);
		AddButton("levelback", menu.levelSelectionPanel, click);
		AddButton("levelplay", menu.levelSelectionPanel, click);
		menu.selectedLevel = Label("selectedlevel", menu.levelSelectionPanel);
		// Level buttons in a row before the camera, locked until the menu opens them.
		menu.levelsgameObjects = Enumerable.Range(1, 10).Select(n =>
		{
			var level = Make(n.ToString(), menu.levelSelectionPanel, at: new Vector3(2 * n, 0, 0));
			level.AddComponent<BoxCollider>().enabled = false;
			level.AddComponent<Animation>();
			Make("Text", level, false);
			Make("lock", level);
			return level;
		}).ToArray();
		menu.touchSwipePanel = Make("swipe", ui, false);

		menu.exitPanel = Make("exitpanel", ui, false);
		AddButton("exityes", menu.exitPanel, click);
		AddButton("exitno", menu.exitPanel, click);
		menu.loadingPanel = Make("loading", ui, false);
		menu.loadimg = Bar("loadingbar", menu.loadingPanel);
	}

	static void Demo()
	{
		var camera = MainCamera(new Vector3(0, 5, -10));
		var hud = Make("hud");
		var game = Make("GameController", tag: "GameController").AddComponent<gameplayController>();
		game.gameObject.AddComponent<AudioSource>();
		Action<Button> click = game.gamePlayButtonClicks;
		game.levelsPrefabs = Enumerable.Range(1, Levels.Length).Select(n => Engine.Asset(() => Level(n))).ToArray();
		game.levelTimers = Levels.Select(level => level.time).ToArray();

		game.buttonClickSound = Sound("click");
		game.buttonClickSound.AddComponent<SManager>();
		game.footstepsAudioGameobject = Sound("footsteps");
		game.footstepsAudioGameobject.AddComponent<SManager>();
		game.buzzerSound = Sound("buzzer");
		Sound("music").AddComponent<soundmusicManager>();

		game.timerImage = Bar("timer", hud);
		Bar("progress", hud, tag: "Progressbar").fillAmount = 0;
		AddButton("pause", hud, click);
		game.tutorialImages = new[] { "tutorial1", "tutorial2" }.Select(name =>
		{
			var image = Make(name, hud, false);
			image.AddComponent<Animation>();
			return image;
		}).ToArray();

		game.pausePanelGameobject = Make("pausepanel", hud, false);
		AddButton("resume", game.pausePanelGameobject, click);
		AddButton("home", game.pausePanelGameobject, click);
		game.winPanelGameobject = Make("winpanel", hud, false);
		game.coinText = Label("wincoins", game.winPanelGameobject, "100");
		game.doubleButton = AddButton("double", game.winPanelGameobject, click);
		AddButton("next", game.winPanelGameobject, click);
		AddButton("home", game.winPanelGameobject, click);
		game.losePanelGameobject = Make("losepanel", hud, false);
		AddButton("revive", game.losePanelGameobject, click);
		AddButton("replay", game.losePanelGameobject, click);
		AddButton("home", game.losePanelGameobject, click);
		game.novideoPanelGameobject = Make("novideopanel", hud, false);
		AddButton("closenovideo", game.novideoPanelGameobject, click);
		game.loadingPanel = Make("loading", hud, false);
		game.loadimg = Bar("loadingbar", game.loadingPanel);

		var player = Make("player");
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animator>();
		player.AddComponent<BasicBehaviour>().playerCamera = camera.transform;
		var move = player.AddComponent<MoveBehaviour>();
		move.deadBodyDestinationPoint = Make("carry", player, at: new Vector3(0, 1, 0.5f));
		move.blackPanel = Make("blackpanel", hud, false);
		move.blackPanel.AddComponent<Animation>();
		move.blackPanel.AddComponent<Image>().color = new Color(0, 0, 0, 1);
		move.bomberTimerImage = Bar("bombtimer", hud, false);
		move.bombTimerGameobject = move.bomberTimerImage.gameObject;
		move.bombDiffusedText = Label("message", hud, active: false);
		Make("marker", Make("markers", tag: "mmark"));
		Make("ground", at: new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);

		var briefing = Make("briefing").AddComponent<brefingText>();
		briefing.MissionStatements = Levels.Select(level => level.statement).ToArray();
		briefing.brefingTextGameObject = Label("briefingtext", hud);
		briefing.typingsound = Sound("typing");
		AddButton("skip", hud, button => briefing.stopTypingSound());

		var rotor = Make("rotor", at: new Vector3(-20, 10, 0));
		rotor.AddComponent<mainrouterrotation>().mainRouter = Make("blades", rotor);
		var path = Make("path").AddComponent<pathGizmos>();
		path.points = new[] { (0, 0), (30, 0), (30, 30), (0, 30) }
			.Select((p, i) => Make("point" + (i + 1), path.gameObject, at: new Vector3(p.Item1, 0, p.Item2))).ToArray();
	}

	// A level prefab: the spawn point, then each object at its own spot along a line; triggers are 2 m boxes.
	static GameObject Level(int n)
	{
		var row = Levels[n - 1];
		var root = Make("level" + n, tag: "levelcontroller");
		Make("spawn" + n, root, tag: "insp");
		int spot = 0;
		GameObject Place(string name, GameObject parent, string tag = "Untagged", bool active = true) =>
			Make(name, parent, active, tag, new Vector3(5 * ++spot, 0, 0));
		GameObject Trigger(GameObject go)
		{
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2, 2, 2);
			return go;
		}

		var level = root.AddComponent<levelController>();
		level.deliveryMission = true;
		level.deliveryThings = row.deliveries;
		level.bombMission = row.bombs > 0;
		level.BombThings = row.bombs;
		level.waterMission = row.water;
		level.deliveryGameObjects = Make("bodies" + n, root);
		level.bombGameObjects = Make("bombs" + n, root);
		level.replacementBodies = Make("rescue" + n, root);
		for (int k = 1; k <= row.deliveries; k++)
		{
			var body = Place($"body{n}-{k}", level.deliveryGameObjects, active: false);
			Trigger(Make($"pickup{n}-{k}", body, tag: "missionsp"));
			if (row.water)
				Trigger(Place($"repbody{n}-{k}", level.replacementBodies, "repBody", false));
		}
		for (int k = 1; k <= row.bombs; k++)
			Trigger(Place($"bomb{n}-{k}", level.bombGameObjects, "bomb", false));
		level.destinationPosition = Trigger(Place("destination" + n, root, "missionep", false));
		Trigger(Place("timekit" + n, root, "timekit"));
		Trigger(Place("warning" + n, root, "Warning"));
		Trigger(Place("gameover" + n, root, "GameOver"));
		return root;
	}
}
