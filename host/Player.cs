// Starts the game as the Unity player does, and carries out the typed commands (click, tap, key, hold, release, wait, screen, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

	// Starts afresh: prefs from the named file, the host's scenes and prefabs, then the first scene (or GAME_SCENE's).
	public static void Start(string prefsFile)
	{
		PlayerLoop.Reset();
		LetGo();
		PlayerPrefs.filePath = prefsFile;
		PlayerLoop.sceneLoader = Scenes.Load;
		PlayerLoop.assetLoader = Prefabs.Load;
		PlayerLoop.LoadLevel(Environment.GetEnvironmentVariable("GAME_SCENE") ?? Scenes.First);
		// The loading screen loads the title at the end of the first frame; the second frame starts it.
		PlayerLoop.Step();
		PlayerLoop.Step();
	}

	public static void Stop()
	{
		PlayerPrefs.Save();
	}

	public static void Frames(float seconds)
	{
		for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / PlayerLoop.step)); i > 0 && !PlayerLoop.quitRequested; i--)
			PlayerLoop.Step();
	}

	public static void Execute(string line)
	{
		line = line.Trim();
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "": case "#": break;
			case "click": Click(Find(rest, true)); break;
			case "tap": Tap(Find(rest, false)); break;
			case "key": Key(rest); break;
			case "hold": Hold(rest); break;
			case "release": Release(); break;
			case "wait": Frames(Seconds(rest)); break;
			case "set": Set(rest); break;
			case "screen": Console.Write(Screen()); break;
			case "quit": PlayerLoop.quitRequested = true; break;
			default: Console.WriteLine("unknown command: " + verb + " (click NAME, tap NAME, key KEY [SECONDS], hold KEY, release, wait SECONDS, set NAME VALUE, screen, quit)"); break;
		}
	}

	static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// NGUI's tap: the object is hovered, pressed, released and clicked, then a frame runs.
	public static void Click(GameObject go)
	{
		UICamera.hoveredObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		PlayerLoop.Step();
		UICamera.hoveredObject = null;
	}

	// A mouse click on a world object: the pointer is put over its collider, the button goes down for a frame, then up.
	public static void Tap(GameObject go)
	{
		Collider c = go.GetComponent<Collider>() ?? go.GetComponentInChildren<Collider>();
		Camera cam = Camera.main;
		Input.mousePosition = cam.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position);
		Input.SetMouseButton(0, true);
		PlayerLoop.Step();
		Input.SetMouseButton(0, false);
		PlayerLoop.Step();
	}

	static KeyCode[] Keys(string s) => s.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();

	// Presses the keys for that long, lets go of those not held, and runs the frame of the release and the one after it.
	static void Key(string rest)
	{
		string[] p = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		KeyCode[] keys = Keys(p[0]);
		foreach (KeyCode k in keys) Input.SetKey(k, true);
		Frames(p.Length > 1 ? Seconds(p[1]) : PlayerLoop.step);
		foreach (KeyCode k in keys.Except(held)) Input.SetKey(k, false);
		PlayerLoop.Step();
		PlayerLoop.Step();
	}

	// Presses the keys and keeps them down while later commands run; a frame runs.
	static void Hold(string rest)
	{
		foreach (KeyCode k in Keys(rest))
		{
			held.Add(k);
			Input.SetKey(k, true);
		}
		PlayerLoop.Step();
	}

	// Lets all held keys go, then runs a frame.
	static void Release()
	{
		LetGo();
		PlayerLoop.Step();
	}

	static void LetGo()
	{
		foreach (KeyCode k in held) Input.SetKey(k, false);
		held.Clear();
	}

	// Moves a slider to VALUE (0..1), picks VALUE in a popup list or sets a toggle (true/false); then its onChange runs, and a frame.
	static void Set(string rest)
	{
		int space = rest.LastIndexOf(' ');
		GameObject go = Find(rest.Substring(0, space), false);
		string value = rest.Substring(space + 1);
		UISlider slider = go.GetComponent<UISlider>();
		UIToggle toggle = UIToggle.current = go.GetComponent<UIToggle>();
		UIPopupList list = UIPopupList.current = go.GetComponent<UIPopupList>();
		if (slider != null) slider.value = Seconds(value);
		if (toggle != null) toggle.value = bool.Parse(value);
		if (list != null) list.value = value;
		EventDelegate.Execute(slider?.onChange ?? toggle?.onChange ?? list.onChange);
		UIToggle.current = null;
		UIPopupList.current = null;
		PlayerLoop.Step();
	}

	// The active object of that name; for a click, as NGUI's camera finds it, one with an enabled collider (one that answers a click first).
	public static GameObject Find(string name, bool clickable)
	{
		List<GameObject> all = Active().Where(g => g.name == name).ToList();
		GameObject go = clickable ? all.FirstOrDefault(IsButton) ?? all.FirstOrDefault(Hit) : all.FirstOrDefault();
		if (go == null) throw new ArgumentException("no active object named '" + name + "'" + (clickable ? " with an enabled collider" : ""));
		return go;
	}

	static IEnumerable<GameObject> Active() =>
		((Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform))).Select(t => t.gameObject).Where(g => g.activeInHierarchy);

	static readonly string[] handlers = { "OnClick", "OnPress" };

	static bool Hit(GameObject g)
	{
		Collider c = g.GetComponent<Collider>();
		return c != null && c.enabled;
	}

	// A button: an active object with an enabled collider and a component that answers a click or a press.
	public static bool IsButton(GameObject g)
	{
		if (!Hit(g)) return false;
		foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
			foreach (string h in handlers)
				if (m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(x => x.Name == h)) return true;
		return false;
	}

	// The window, every active label's text and slider, toggle or popup list's value, then the active buttons' names.
	public static string Screen()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder("scene: " + Application.loadedLevelName + "\n");
		s.Append("window: ").Append(UnityEngine.Screen.width).Append('x').Append(UnityEngine.Screen.height).Append(UnityEngine.Screen.fullScreen ? " fullscreen\n" : " windowed\n");
		Transform cam = ((GameCamera)UnityEngine.Object.FindObjectOfType(typeof(GameCamera)))?.transform;
		if (cam != null) s.Append("camera: ").Append(cam.position).Append(" angles ").Append(cam.eulerAngles).Append('\n');
		List<GameObject> all = Active().ToList();
		foreach (GameObject g in all)
			foreach (Component c in g.GetComponents<Component>())
			{
				string v = c is UILabel l ? (l.enabled && !string.IsNullOrEmpty(l.text) ? l.text.Replace("\n", " / ") : null)
					: c is UISlider sl ? sl.value.ToString(CultureInfo.InvariantCulture) : c is UIToggle t ? t.value.ToString() : (c as UIPopupList)?.value;
				if (v != null) s.Append(c is UILabel ? "label " : "value ").Append(g.name).Append(": ").Append(v).Append('\n');
			}
		s.Append("buttons: ").Append(string.Join(" | ", all.Where(IsButton).Select(g => g.name).Distinct())).Append('\n');
		return s.ToString();
	}
}
