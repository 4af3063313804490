// The start: does Unity's part. Registers the scenes, loads "Splash", runs 0.02 s frames and reads typed
// commands, printing the logs as they come and what each command changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.apptutti.ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public const float FrameTime = 0.02f;

	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.Load("prefs.txt");
		Scenes.Register();
		SceneManager.LoadScene("Splash");
		Console.WriteLine("commands: click NAME | tap NAME | key escape | axis H V | hold/release/press NAME | goto NAME | wait SECONDS | show NAME | prefs | gizmos | video on|off | quit");
		Command("wait 2");
		for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
			try { Command(line.Trim()); }
			catch (Exception e) when (e is FormatException or IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
	}

	static void Command(string line)
	{
		var scene = Engine.objects;
		var before = State();
		var words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		float seconds = 0.1f;
		switch (words[0])
		{
		case "tap" or "goto" when Find(arg) == null: Console.WriteLine("no object " + arg); return;
		case "click": Click(arg); break;
		case "tap": Tap(arg); break;
		case "key" when arg == "escape": Input.keysDown.Add(KeyCode.Escape); break;
		case "axis":
			var values = arg.Split(' ').Select(float.Parse).ToArray();
			Input.axes["Horizontal"] = values[0];
			Input.axes["Vertical"] = values[1];
			break;
		case "hold": Input.buttonsHeld.Add(arg); Input.buttonsDown.Add(arg); break;
		case "release": Input.buttonsHeld.Remove(arg); break;
		case "press": Input.buttonsDown.Add(arg); break;
		case "goto": Goto(arg); break;
		case "wait": seconds = float.Parse(arg); break;
		case "show":
			foreach (var go in Engine.objects.Where(o => o.name == arg))
				foreach (var item in Describe(go, true))
					Console.WriteLine("  " + item.Key + " = " + item.Value);
			return;
		case "prefs":
			foreach (var pref in PlayerPrefs.values)
				Console.WriteLine("  " + pref.Key + " = " + pref.Value);
			return;
		case "gizmos": Engine.Send("OnDrawGizmos"); return;
		case "video": APPTUTTiAds.videoAvailable = arg == "on"; return;
		case "quit": Application.quit = true; return;
		default: Console.WriteLine("unknown command: " + line); return;
		}
		Run(seconds);
		if (Engine.objects != scene)
			Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		else
		{
			var after = State();
			foreach (var item in before.Where(item => !after.ContainsKey(item.Key) && item.Value is "on" or "off"))
				Console.WriteLine("  " + item.Key + ": gone");
			foreach (var item in after.Where(item => !before.TryGetValue(item.Key, out var old) || old != item.Value))
				Console.WriteLine("  " + item.Key + ": " + (before.TryGetValue(item.Key, out var old) ? old + " -> " : "") + item.Value);
		}
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++)
			Engine.Frame(FrameTime);
	}

	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

	// As a scene's listener: only an active, enabled button answers.
	public static void Click(string name)
	{
		var button = Engine.objects.Where(o => o.name == name && o.activeInHierarchy)
			.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
		if (button == null)
			Console.WriteLine("no active button " + name);
		else
			Engine.Call(button.onClick.Invoke);
	}

	// The mouse goes down over the object, as the main camera sees it.
	public static void Tap(string name)
	{
		Input.mousePosition = Find(name).transform.position - Camera.main.transform.position;
		Input.mouseDown = true;
	}

	public static void Goto(string name) => Find("player").transform.position = Find(name).transform.position;

	static Dictionary<string, string> State()
	{
		var state = new Dictionary<string, string>();
		foreach (var item in Engine.objects.SelectMany(go => Describe(go, false)))
			state[item.Key] = item.Value;
		foreach (var pref in PlayerPrefs.values)
			state["prefs " + pref.Key] = pref.Value.ToString();
		return state;
	}

	static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

	// The object's state; in full, its scripts' plain fields and its children too.
	static IEnumerable<KeyValuePair<string, string>> Describe(GameObject go, bool full)
	{
		var items = new List<(string, object)> { ("", go.activeSelf ? "on" : "off"), (" position", go.transform.position) };
		if (go.transform.rotation.eulerAngles != Vector3.zero)
			items.Add((" rotation", go.transform.rotation.eulerAngles));
		foreach (var c in go.GetComponents<Component>())
		{
			switch (c)
			{
			case Text t: items.Add((" text", t.text)); break;
			case Image i: items.Add((" fill", i.fillAmount.ToString("0.##"))); items.Add((" color", i.color)); break;
			case AudioSource a: items.Add((" mute", a.mute)); items.Add((" plays", a.plays)); break;
			case Button b: items.Add((" enabled", b.enabled)); break;
			case BoxCollider b: items.Add((" collider", b.enabled)); break;
			case Animation a: items.Add((" animation", a.played + " x" + a.plays)); break;
			case Animator a: items.AddRange(a.parameters.Select(p => (" " + p.Key, p.Value is float f ? f.ToString("0.##") : p.Value))); break;
			case Rigidbody r: items.Add((" velocity", r.velocity)); break;
			case MonoBehaviour m when full:
				items.AddRange(m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
					.Where(f => f.FieldType.IsPrimitive).Select(f => (" " + m.GetType().Name + "." + f.Name, f.GetValue(m))));
				break;
			}
		}
		foreach (var (key, value) in items)
			yield return new KeyValuePair<string, string>(Path(go) + key, Convert.ToString(value, CultureInfo.InvariantCulture));
		if (full)
			foreach (Transform child in go.transform)
				foreach (var item in Describe(child.gameObject, true))
					yield return item;
	}
}
