// The start: reads the settings from the environment, builds the scene, then runs frames and reads one command a line
// from standard input. Standard output carries only what the scripts log; the player's own notes go to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static int Main() {
		Screen.width = Setting("COLORING_WIDTH", 1024);
		Screen.height = Setting("COLORING_HEIGHT", 768);
		Screen.dpi = Setting("COLORING_DPI", 96);
		Application.persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("COLORING_DATA") ?? "data");
		Directory.CreateDirectory(Application.persistentDataPath);
		string language = Environment.GetEnvironmentVariable("COLORING_LANGUAGE");
		if (!string.IsNullOrEmpty(language)) {
			Application.systemLanguage = Enum.Parse<SystemLanguage>(language, true);
		}
		if (Environment.GetEnvironmentVariable("COLORING_OFFLINE") == "1") {
			Application.internetReachability = NetworkReachability.NotReachable;
		}

		Host.Loading = true;
		Scene.Build();
		Host.LoadScene();
		Scene.PlaceStampBar();
		Frames(5);

		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try {
				Command(line);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			Frames(2);
		}
		return 0;
	}

	static int Setting(string name, int value) {
		string s = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(s) ? value : int.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			try {
				Host.Frame();
			} catch (Exception e) {
				Debug.LogException(e);
			}
			if (Host.QuitRequested) {
				Console.Error.WriteLine("Quit");
				Environment.Exit(0);
			}
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Command(string line) {
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (verb) {
		case "click":
			Click(rest);
			break;
		case "tap":
			Vector3 p = new Vector3(F(a[0]), F(a[1]), 0);
			Host.SetPointer(p, true);
			Frames(1);
			Host.SetPointer(p, false);
			Frames(1);
			break;
		case "drag":
			Vector3 from = new Vector3(F(a[0]), F(a[1]), 0), to = new Vector3(F(a[2]), F(a[3]), 0);
			int moves = a.Length > 4 ? int.Parse(a[4]) : 15;
			Host.SetPointer(from, true);
			Frames(1);
			for (int i = 1; i <= moves; i++) {
				Host.SetPointer(Vector3.Lerp(from, to, i / (float)moves), true);
				Frames(1);
			}
			if (a.Length > 5 && a[5] == "hold") break;
			Host.SetPointer(to, false);
			Frames(1);
			break;
		case "pinch":
			Vector2 c = new Vector2(Screen.width / 2f, (CanvasBackground.Instance.CanvasMinY + Screen.height) / 2f);
			for (int i = 0; i <= 10; i++) {
				Vector2 d = new Vector2(Screen.height * (0.1f + 0.01f * i), 0);
				Host.SetTouches(c - d, c + d);
				// A finger still down from `drag ... hold` lifts as the two fingers land.
				if (i == 0) Host.SetPointer(c - d, false);
				Frames(1);
			}
			Host.SetTouches();
			Frames(1);
			break;
		case "back":
			Host.PressKey(KeyCode.Escape);
			Frames(1);
			break;
		case "wait":
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			Frames(Mathf.RoundToInt(F(a[0]) * fps));
			break;
		case "pause":
		case "resume":
			Host.Pause(verb == "pause");
			Frames(1);
			break;
		case "shot":
			Shot(rest);
			break;
		case "show":
			Show(rest);
			break;
		default:
			Console.Error.WriteLine("unknown command: " + line);
			break;
		}
	}

	/// <summary>An active button or toggle by name; a page or gallery thumbnail by its name, NAME/share and NAME/delete.</summary>
	static void Click(string name) {
		GameObject go = GameObject.Find(name) ?? Thumbnail(name);
		Toggle toggle = go == null ? null : go.GetComponent<Toggle>();
		Button button = go == null ? null : go.GetComponent<Button>();
		if (toggle != null && toggle.enabled) {
			// As a toggle group: the others go off; a toggle that is on already is pressed again.
			foreach (Transform sibling in go.transform.parent) {
				Toggle other = sibling.GetComponent<Toggle>();
				if (other != null && other != toggle) other.isOn = false;
			}
			toggle.isOn = false;
			toggle.isOn = true;
		} else if (button != null && button.enabled) {
			button.onClick.Invoke();
		} else {
			Console.Error.WriteLine("click: nothing active to click named " + name);
		}
	}

	/// <summary>A page or gallery thumbnail by its name, or a child of one as NAME/CHILD; only active ones unless asked.</summary>
	static GameObject Thumbnail(string name, bool activeOnly = true) {
		InitColoringpageIndex index = InitColoringpageIndex.instance;
		GameObject thumb;
		if (!index.SavedDrawingThumbnails.TryGetValue(name, out thumb) && !index.ColoringThumbNails.TryGetValue(name, out thumb)) {
			int slash = name.LastIndexOf('/');
			thumb = slash < 0 ? null : Thumbnail(name.Substring(0, slash), activeOnly);
			Transform child = thumb == null ? null : thumb.transform.Find(name.Substring(slash + 1));
			thumb = child == null ? null : child.gameObject;
		}
		return thumb != null && (thumb.activeInHierarchy || !activeOnly) ? thumb : null;
	}

	/// <summary>Prints what an object shows: active or not, its text, its image's sprite and colour, its toggle.</summary>
	static void Show(string name) {
		GameObject go = GameObject.All.Find(g => g.name == name && g.inScene) ?? Thumbnail(name, false);
		if (go == null) {
			Console.WriteLine("show " + name + ": none");
			return;
		}
		Text text = go.GetComponent<Text>();
		Image image = go.GetComponent<Image>();
		Toggle toggle = go.GetComponent<Toggle>();
		Slider slider = go.GetComponent<Slider>();
		Animator animator = go.GetComponent<Animator>();
		UnityEngine.EventSystems.EventSystem events = go.GetComponent<UnityEngine.EventSystems.EventSystem>();
		Console.WriteLine("show " + name + ": " + (go.activeInHierarchy ? "active" : "inactive")
			+ " size=" + ((RectTransform)go.transform).sizeDelta
			+ (text != null ? " text=" + text.text : "")
			+ (image != null ? " sprite=" + (image.sprite != null ? image.sprite.name : "none") + " color=" + image.color : "")
			+ (toggle != null ? " on=" + toggle.isOn : "")
			+ (slider != null ? " value=" + slider.value : "")
			+ (animator != null ? " animator=" + animator.enabled + "/" + animator.speed + string.Concat(animator.bools.Select(b => " " + b.Key + "=" + b.Value)) : "")
			+ (events != null ? " dragThreshold=" + events.pixelDragThreshold : ""));
	}

	/// <summary>The main camera rendered at screen size, as PNG.</summary>
	static void Shot(string file) {
		Camera camera = Camera.main;
		var rt = new RenderTexture(Screen.width, Screen.height, 0);
		RenderTexture keepTarget = camera.targetTexture, keepActive = RenderTexture.active;
		camera.targetTexture = rt;
		camera.Render();
		RenderTexture.active = rt;
		var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		File.WriteAllBytes(file, tex.EncodeToPNG());
		camera.targetTexture = keepTarget;
		RenderTexture.active = keepActive;
	}
}
