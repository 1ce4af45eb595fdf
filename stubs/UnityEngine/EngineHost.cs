// Stand-in for the Unity engine (UnityEngine): the player loop. EngineHost is the host's handle on it; Engine keeps
// the objects and does the lifecycle, messages, coroutines, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		static bool loading;

		public static TextWriter Out { get; set; } = Console.Out;
		public static string ResourcesDir { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PrefsFile { get; set; }
		public static Vector3 MousePosition;
		public static bool MouseHeld;
		public static int TouchCount;
		public static bool QuitRequested { get; internal set; }
		public static void SetKey(KeyCode k, bool held) { if (held) Input.keys.Add(k); else Input.keys.Remove(k); }
		// A fixed seed for Random, for a test that needs fixed draws.
		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		// While true nothing is woken; setting it false is the scene load: Awake/OnEnable of every active object
		// created meanwhile, in creation order.
		public static bool Loading
		{
			get { return loading; }
			set
			{
				loading = value;
				if (!value)
					for (int i = 0; i < Engine.behaviours.Count; i++) Engine.Refresh(Engine.behaviours[i]);
			}
		}

		// Forgets every object (they compare == null afterwards), time, input, coroutines and the loaded prefs.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.pending.Clear(); Engine.coroutines.Clear();
			Time.time = Time.deltaTime = 0; Time.frameCount = 0;
			MousePosition = Vector3.zero; MouseHeld = false; TouchCount = 0; Input.Clear();
			GUIUtility.hotControl = 0;
			Screen.width = 1024; Screen.height = 768;
			PlayerPrefs.Forget();
			loading = false;
			QuitRequested = false;
		}

		// One frame: input edges, Start of new behaviours, Update, coroutines, LateUpdate, then the frame's Destroys.
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			Input.NextFrame();
			MonoBehaviour[] all = Engine.behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (b.isOn && !b.started && !b.destroyed) { b.started = true; Engine.Call(b, "Start"); }
			foreach (MonoBehaviour b in all)
				if (b.isOn && b.started && !b.destroyed) Engine.Call(b, "Update");
			foreach (Coroutine c in Engine.coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.frame != Time.frameCount && Engine.Ready(c)) Engine.Advance(c);
			}
			foreach (MonoBehaviour b in all)
				if (b.isOn && b.started && !b.destroyed) Engine.Call(b, "LateUpdate");
			while (Engine.pending.Count > 0)
			{
				Object[] dead = Engine.pending.ToArray();
				Engine.pending.Clear();
				foreach (Object o in dead) Engine.Kill(o);
			}
			Engine.objects.RemoveAll(o => o.destroyed);
			Engine.behaviours.RemoveAll(b => b.destroyed);
			Engine.coroutines.RemoveAll(c => c.done);
		}

		public static void Run(float seconds, float dt = 1f / 30)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Step(dt);
		}

		// Marks a tree as a prefab asset: never woken or updated, not found; Instantiate clones it into the scene.
		public static void MakeAsset(GameObject go)
		{
			go.asset = true;
			Engine.RefreshTree(go);
		}

		// SendMessage (no receiver needed) to every active scene object, e.g. OnApplicationPause/OnApplicationQuit.
		public static void Broadcast(string message, object arg = null)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && !go.InAsset && go.activeInHierarchy) Engine.Send(go, message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Root objects of the scene (prefab assets excluded) in creation order.
		public static IEnumerable<GameObject> SceneRoots
		{
			get { return Engine.objects.FindAll(go => !go.destroyed && go.transform.parent == null && !go.asset); }
		}
	}

	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pending = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Add(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
		}

		// Awake once when first on an active scene object (not while Loading); OnEnable/OnDisable as it turns on and off.
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed || b.dead) return;
			bool active = b.gameObject.activeInHierarchy && !b.gameObject.InAsset;
			if (active && !b.awoken && !EngineHost.Loading)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed) return;
				active = b.gameObject.activeInHierarchy && !b.gameObject.InAsset;
			}
			bool on = active && b.enabled && b.awoken;
			if (on == b.isOn) return;
			b.isOn = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (GameObject g in Tree(go))
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b) Refresh(b);
		}

		static List<GameObject> Tree(GameObject go, List<GameObject> list = null)
		{
			list = list ?? new List<GameObject>();
			list.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Tree(t.gameObject, list);
			return list;
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed || o is Transform) return;
			if (o is Component comp)
			{
				if (comp is MonoBehaviour mb) Ending(new[] { mb });
				comp.go.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			GameObject go = (GameObject)o;
			List<GameObject> tree = Tree(go);
			List<MonoBehaviour> bs = new List<MonoBehaviour>();
			foreach (GameObject g in tree) foreach (Component c in g.components) if (c is MonoBehaviour b) bs.Add(b);
			Ending(bs);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
		}

		// OnDisable, then OnDestroy if it was ever woken; once only, even if OnDestroy destroys it again.
		static void Ending(IList<MonoBehaviour> bs)
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in bs) if (!b.dead) { b.dead = true; live.Add(b); }
			foreach (MonoBehaviour b in live) if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
			foreach (MonoBehaviour b in live) if (b.awoken) Call(b, "OnDestroy");
		}

		// A method of that name in the script or its bases (any access level): one taking arg if it fits, else a
		// parameterless one, as Unity's messages pick it.
		static MethodInfo Find(Type type, string name, object arg)
		{
			Type argType = arg?.GetType();
			if (methods.TryGetValue((type, name, argType), out MethodInfo found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Fields))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && none == null) none = m;
					if (ps.Length == 1 && one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
				}
			found = arg != null ? one ?? none : none ?? one;
			methods[(type, name, argType)] = found;
			return found;
		}

		// Exceptions are logged and the frame goes on, as in Unity. A Start that is a coroutine is started.
		internal static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name, null);
			if (m == null || m.GetParameters().Length > 0) return;
			if (Invoke(b, m, null) is IEnumerator routine && !b.destroyed) b.StartCoroutine(routine);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
		{
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		// Every MonoBehaviour of the object, enabled or not; an error when nobody takes a required message.
		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour b && !b.destroyed ? Find(b.GetType(), name, arg) : null;
				if (m == null) continue;
				received = true;
				Invoke((MonoBehaviour)c, m, arg);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Runs the routine to its next yield; a yielded IEnumerator runs nested inside it.
		internal static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); break; }
				if (!more) { c.stack.Pop(); continue; }
				if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = top.Current;
				if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
			c.done = true;
			// what waited on this one (yield return StartCoroutine(...)) goes on in the same frame
			foreach (Coroutine w in coroutines.ToArray())
				if (w.wait == c && !w.done) { w.wait = null; Advance(w); }
		}

		internal static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds) return Time.time >= c.until - 1e-4f;
			if (c.wait is Coroutine k) return k.done;
			if (c.wait is WWW www) return www.isDone;
			return true;
		}

		// Clones the object's whole tree with every component; the clone (named "<name>(Clone)", no parent) is woken
		// at once if active. Returns the clone of what was given (GameObject or component).
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Clone(src.transform, null, map);
			clone.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, c.GetType(), map, 0);
			RefreshTree(clone);
			return (Object)map[original];
		}

		static GameObject Clone(Transform t, Transform parent, Dictionary<object, object> map)
		{
			GameObject src = t.gameObject, go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.active = src.activeSelf;
			Transform nt = go.transform;
			nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
			if (parent != null) { nt.mParent = parent; parent.children.Add(nt); }
			map[src] = go;
			map[t] = nt;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour cb) ((Behaviour)nc).mEnabled = cb.enabled;
				Add(go, nc);
				map[c] = nc;
			}
			foreach (Transform child in t.children) Clone(child, nt, map);
			return go;
		}

		static bool EngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// Plain classes Unity serializes by value: [Serializable], not abstract or generic, not Unity objects or System types.
		static bool SerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Every instance field but [NonSerialized] and readonly ones, public and private (see Copy for the values).
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; !EngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Copy(f.GetValue(src), map, depth, out object v))
						f.SetValue(dst, v);
		}

		// References into the cloned tree go to the clones, others stay; arrays and Lists are copied element by element,
		// [Serializable] class instances deeply; other reference values (dictionaries, delegates...) are not copied.
		static bool Copy(object v, Dictionary<object, object> map, int depth, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) copy = m; return true; }
			Type t = v.GetType();
			if (v is Array a && t.GetArrayRank() == 1)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth, out object e) ? e : a.GetValue(i), i);
				copy = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) nl.Add(Copy(item, map, depth, out object e) ? e : item);
				copy = nl;
				return true;
			}
			if (!SerializableClass(t) || depth > 7) return false;
			copy = New(t);
			CopyFields(v, copy, t, map, depth + 1);
			return true;
		}

		// Unity's serialized defaults for the public and [SerializeField] fields of a new component: null string → "",
		// array → empty, List → new, [Serializable] class → new instance (its fields likewise).
		internal static void SerializedDefaults(object o, Type type, int depth)
		{
			for (Type t = type; !EngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(o);
					if (ft == typeof(string)) { if (v == null) f.SetValue(o, ""); }
					else if (ft.IsArray) { if (v == null && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0)); }
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(o, Activator.CreateInstance(ft)); }
					else if (SerializableClass(ft) && depth < 7)
					{
						if (v == null) f.SetValue(o, v = New(ft));
						SerializedDefaults(v, ft, depth + 1);
					}
				}
		}
	}
}
