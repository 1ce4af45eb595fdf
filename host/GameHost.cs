using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: resets the engine and the game's statics, builds the scene, runs the frames
/// and turns the typed commands of README into the touches NGUI and Control.Update would receive.
/// </summary>
public class GameHost
{
	public const float Frame = 1f / 30;
	readonly StringWriter output = new StringWriter();

	public readonly string PrefsFile;

	public GameHost(string prefsFile = null)
	{
		PrefsFile = prefsFile;
		ResetStatics();
		EngineHost.Reset();
		EngineHost.Out = output;
		EngineHost.PrefsFile = prefsFile;
		EngineHost.Loading = true;
		SceneBuilder.Build();
		EngineHost.Loading = false;
		for (int i = 0; i < 300 && !Booted; i++)
			EngineHost.Step(Frame);
		EngineHost.Run(1f, Frame);
	}

	/// <summary>True once the loading screen is gone and Control takes input.</summary>
	public static bool Booted { get { return Profile.loaded && preloader.instance != null && !preloader.instance.gameObject.activeSelf; } }

	/// <summary>What the game printed since the last call.</summary>
	public string TakeOutput()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	/// <summary>Sets every static of the game's code back to its first value, as a new process would have it.</summary>
	static void ResetStatics()
	{
		foreach (Type t in typeof(Control).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters || t.Namespace == "UnityEngine")
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null)
			{
				// Reflection's Invoke does not run a type initializer twice; a call in IL does.
				DynamicMethod rerun = new DynamicMethod("cctor", null, null, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
	}

	/// <summary>Runs one command line and returns what it printed.</summary>
	public string Do(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return "";
		switch (a[0])
		{
			case "tap": Tap(Need(a[1])); break;
			case "drag": Drag(Need(a[1]), float.Parse(a[2]), float.Parse(a[3]), null); break;
			case "dragto":
			{
				GameObject go = Need(a[1]), target = Need(a[2]);
				Vector3 from = ScreenOf(go), to = ScreenOf(target);
				Drag(go, to.x - from.x, to.y - from.y, target);
				break;
			}
			case "tapmap": TapMap(ScreenOf(Need(a[1]))); break;
			case "hold": Hold(Need(a[1]), a.Length > 3 ? float.Parse(a[2]) : 0, a.Length > 3 ? float.Parse(a[3]) : 0); break;
			case "pan": Pan(float.Parse(a[1]), float.Parse(a[2])); break;
			case "key":
				EngineHost.SetKey(KeyCode.Escape, true); EngineHost.Step(Frame);
				EngineHost.SetKey(KeyCode.Escape, false); Settle(); break;
			case "wait":
			{
				// a long wait runs at most 300 frames, each longer than 1/30 s
				float seconds = float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture);
				EngineHost.Run(seconds, Math.Max(Frame, seconds / 300));
				break;
			}
			case "pause": EngineHost.Broadcast("OnApplicationPause", true); Settle(); break;
			case "resume": EngineHost.Broadcast("OnApplicationPause", false); Settle(); break;
			case "show": output.Write(Show(a.Length > 1 ? Need(a[1]) : null)); break;
			case "quit": EngineHost.Broadcast("OnApplicationQuit"); break;
			default: output.WriteLine("unknown command: " + a[0]); break;
		}
		return TakeOutput();
	}

	static void Settle() { EngineHost.Run(1f, Frame); }

	public static GameObject Find(string name)
	{
		// NAME#N: the Nth active object of a name that several share (Sticker(Clone)#2)
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
		{
			string shared = name.Substring(0, hash);
			return EngineHost.SceneRoots.SelectMany(r => r.GetComponentsInChildren<Transform>())
				.Where(t => t.name == shared && t.gameObject.activeInHierarchy).Select(t => t.gameObject).ElementAtOrDefault(n - 1);
		}
		GameObject go = GameObject.Find(name);
		if (go != null || name.Contains("/"))
			return go;
		// a name that is not a root: look through the whole active scene
		foreach (GameObject root in EngineHost.SceneRoots)
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.name == name && t.gameObject.activeInHierarchy)
					return t.gameObject;
		return null;
	}

	GameObject Need(string name)
	{
		GameObject go = Find(name);
		if (go == null)
			throw new ArgumentException("no active object named " + name);
		return go;
	}

	/// <summary>Screen point of a farm object through the main camera, or of a UI object through its own camera.</summary>
	public static Vector3 ScreenOf(GameObject go)
	{
		Camera cam = Camera.main;
		foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
			if (c != cam && go.transform.IsChildOf(c.transform.parent != null ? c.transform.parent : c.transform))
				cam = c;
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		p.z = 0;
		return p;
	}

	void Tap(GameObject go)
	{
		EngineHost.MousePosition = ScreenOf(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step(Frame);
		if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Settle();
	}

	void Drag(GameObject go, float dx, float dy, GameObject target)
	{
		const int steps = 10;
		Vector3 start = ScreenOf(go);
		EngineHost.MousePosition = start;
		EngineHost.MouseHeld = true;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step(Frame);
		for (int i = 1; i <= steps && go != null; i++)
		{
			EngineHost.MousePosition = start + new Vector3(dx * i / steps, dy * i / steps, 0);
			go.SendMessage("OnDrag", new Vector2(dx / steps, dy / steps), SendMessageOptions.DontRequireReceiver);
			EngineHost.Step(Frame);
		}
		EngineHost.MouseHeld = false;
		if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (target != null && go != null) target.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
		Settle();
	}

	void TapMap(Vector3 screen)
	{
		EngineHost.MousePosition = screen;
		EngineHost.MouseHeld = true;
		EngineHost.Step(Frame);
		EngineHost.Step(Frame);
		EngineHost.MouseHeld = false;
		Settle();
	}

	void Hold(GameObject go, float dx, float dy)
	{
		Vector3 start = ScreenOf(go);
		EngineHost.MousePosition = start;
		EngineHost.MouseHeld = true;
		EngineHost.Run(1.2f, Frame);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.MousePosition = start + new Vector3(dx * i / 10, dy * i / 10, 0);
			EngineHost.Step(Frame);
		}
		EngineHost.MouseHeld = false;
		Settle();
	}

	void Pan(float dx, float dy)
	{
		Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		EngineHost.MousePosition = start;
		EngineHost.MouseHeld = true;
		EngineHost.Step(Frame);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.MousePosition = start + new Vector3(dx * i / 10, dy * i / 10, 0);
			EngineHost.Step(Frame);
		}
		EngineHost.MouseHeld = false;
		Settle();
	}

	/// <summary>The active objects under root (default: every visible root) with their labels' text and sprites' names.</summary>
	public static string Show(GameObject root)
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in root != null ? new[] { root } : EngineHost.SceneRoots.Where(g => g.activeSelf).ToArray())
			Show(go.transform, 0, sb);
		return sb.ToString();
	}

	static void Show(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf)
			return;
		sb.Append(new string(' ', depth * 2)).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.enabled)
			sb.Append(" \"").Append(label.text).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled)
			sb.Append(" [").Append(sprite.spriteName).Append(']');
		sb.AppendLine();
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), depth + 1, sb);
	}
}
