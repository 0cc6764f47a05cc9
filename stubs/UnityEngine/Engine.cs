// Stand-in for the Unity 4 engine (UnityEngine): the player loop behind the objects — registration,
// messages found by name, coroutines, cloning, destruction, triggers and level loads. Plain replacement
// written from this game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static bool inFrame;
		internal static int building;
		internal static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static string pendingLevel;
		static readonly Dictionary<long, (Collider, Collider)> touching = new Dictionary<long, (Collider, Collider)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			pendingAwake.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			touching.Clear();
			inFrame = false;
			building = 0;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		static bool Live(GameObject go) { return !go.destroyed && !go.IsAsset; }

		// ---- messages ----
		internal static MethodInfo FindMessage(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
				if (found != null) break;
			}
			messageCache[key] = found;
			return found;
		}

		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMessage(c.GetType(), message, args.Length);
			// As in Unity, a message may be declared without its argument (e.g. OnLevelWasLoaded()).
			if (m == null && args.Length > 0 && (m = FindMessage(c.GetType(), message, 0)) != null) args = new object[0];
			if (m == null) return null;
			try { return m.Invoke(c, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Host.ReportException(e.InnerException ?? e, c, message); }
			return null;
		}

		// ---- life cycle ----
		internal static void ComponentAdded(Component c)
		{
			if (building > 0 || c.owner.IsAsset || !c.owner.activeInHierarchy) { pendingAwake.Add(c); return; }
			Awake(c);
		}

		static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		internal static void FlushAwake()
		{
			if (building > 0) return;
			for (int i = 0; i < pendingAwake.Count; i++)
			{
				Component c = pendingAwake[i];
				if (c.destroyed) { pendingAwake.RemoveAt(i--); continue; }
				if (c.owner.IsAsset || !c.owner.activeInHierarchy) continue;
				pendingAwake.RemoveAt(i--);
				Awake(c);
				i = -1; // Awake may have changed what is pending
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive) FlushAwake();
			if (!now && wasActive) StopCoroutinesBelow(go);
		}

		static void StopCoroutinesBelow(GameObject go)
		{
			foreach (Component c in go.components) if (c is MonoBehaviour b) b.StopAllCoroutines();
			foreach (Transform child in go.transform) StopCoroutinesBelow(child.gameObject);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (Live(go) && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed && b.awoken) list.Add(b);
			return list;
		}

		internal static void Frame()
		{
			inFrame = true;
			try
			{
				FlushAwake();
				// Start, before each behaviour's first Update (also for those that Start itself creates).
				for (bool more = true; more;)
				{
					more = false;
					foreach (MonoBehaviour b in Behaviours())
						if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
						{
							b.started = true; more = true;
							Send(b, "Start");
						}
				}
				// Only Update is sent in this loop. This stub never sends FixedUpdate or
				// LateUpdate, while Unity sends both every frame.
				foreach (MonoBehaviour b in Behaviours())
					if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
				StepCoroutines();
				Triggers();
				// OnGUI is sent once per frame here. Unity calls it several times a frame, once
				// for each GUI event such as layout and repaint.
				foreach (MonoBehaviour b in Behaviours())
					if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnGUI");
				ProcessDestroy();
			}
			finally { inFrame = false; }
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadNow(level); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { routine = routine, methodName = name };
			if (!owner.gameObject.activeInHierarchy)
			{
				Host.Print("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			owner.coroutines.Add(co);
			Step(owner, co);
			return co;
		}

		static void Step(MonoBehaviour owner, Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Host.ReportException(e, owner, co.methodName ?? "coroutine"); more = false; }
			if (!more || co.done) { co.done = true; owner.coroutines.Remove(co); return; }
			object y = co.routine.Current;
			co.waitingFor = y;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		static void StepCoroutines()
		{
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine co in b.coroutines.ToArray())
				{
					if (co.done || b.destroyed || !b.gameObject.activeInHierarchy) continue;
					if (Time.frameCount < co.resumeFrame) continue;
					if (co.waitingFor is WaitForSeconds && Time.time < co.resumeTime - 1e-5f) continue;
					if (co.waitingFor is Coroutine inner && !inner.done) continue;
					Step(b, co);
				}
		}

		// ---- triggers: enabled colliders overlapping in x/y, one of them a trigger; OnTriggerExit when two
		// that still take part move apart ----
		static void Triggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
				if (Live(go) && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) colliders.Add(col);
			Dictionary<long, (Collider, Collider)> now = new Dictionary<long, (Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Here a pair needs only one trigger collider to get trigger messages. Unity
					// also needs a Rigidbody on at least one of the two objects before it sends
					// them.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					// Each collider is treated as a circle in x and y, and z is ignored. Unity
					// tests the real collider shapes in 3D. For example, radii 1 and 2 give r = 3,
					// so the pair touches while d.x² + d.y² is below 9, which means the centres
					// are less than 3 apart.
					Vector3 d = a.transform.position - b.transform.position;
					float r = a.WorldRadius + b.WorldRadius;
					if (d.x * d.x + d.y * d.y >= r * r) continue;
					long key = PairKey(a, b);
					now[key] = (a, b);
					if (!touching.ContainsKey(key)) entered.Add((a, b));
				}
			List<(Collider, Collider)> left = new List<(Collider, Collider)>();
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key) && colliders.Contains(pair.Value.Item1) && colliders.Contains(pair.Value.Item2)) left.Add(pair.Value);
			touching.Clear();
			foreach (var pair in now) touching.Add(pair.Key, pair.Value);
			// This stub never sends OnTriggerStay. Unity sends it every frame that a pair keeps
			// overlapping.
			foreach (var (a, b) in entered)
			{
				SendAll(a.gameObject, "OnTriggerEnter", b);
				SendAll(b.gameObject, "OnTriggerEnter", a);
			}
			foreach (var (a, b) in left)
			{
				SendAll(a.gameObject, "OnTriggerExit", b);
				SendAll(b.gameObject, "OnTriggerExit", a);
			}
		}

		static long PairKey(Collider a, Collider b)
		{
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		static void SendAll(GameObject go, string message, params object[] args)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, message, args);
		}

		// ---- destruction ----
		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyPending) return;
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
			if (!inFrame && building == 0) ProcessDestroy();
		}

		static void ProcessDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
				{
					if (o is GameObject go) DestroyNow(go);
					else if (o is Component c && !c.destroyed)
					{
						if (c is MonoBehaviour b) b.StopAllCoroutines();
						c.destroyed = true;
						c.owner.components.Remove(c);
					}
				}
			}
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			DestroyTree(go);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (Component c in go.components) { if (c is MonoBehaviour b) b.StopAllCoroutines(); c.destroyed = true; }
			go.destroyed = true;
			objects.Remove(go);
		}

		// ---- cloning ----
		static readonly HashSet<string> standIns = new HashSet<string> { "UnityEngine", "EZGUI", "LeanTween" };

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>();
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.assetRoot = false;
				copy.dontDestroy = false;
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
				copy.transform.localScale = source.transform.lossyScale;
				foreach (var pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { building--; }
			FlushAwake();
			if (original is Component oc) return (Object)map[oc];
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeFlag = source.activeFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = go;
				go.components.Add(n);
				pendingAwake.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
#pragma warning disable SYSLIB0050 // [NonSerialized] marks the engine's own bookkeeping, as Unity's serializer reads it
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
#pragma warning restore SYSLIB0050
					bool copy = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || standIns.Contains(t.Assembly.GetName().Name);
					if (!copy) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : value;
			if (value is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list) n.Add(Remap(e, map));
				return n;
			}
			// Any other class instance stays shared between the original and the copy. Unity
			// instead copies fields of serializable classes by value, so each clone gets its own
			// instance.
			return value;
		}

		// ---- finding ----
		static IEnumerable<GameObject> Active()
		{
			foreach (GameObject go in objects.ToArray()) if (Live(go) && go.activeInHierarchy) yield return go;
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				foreach (GameObject go in Active()) if (Host.PathOf(go) == path) return go;
				return null;
			}
			foreach (GameObject go in Active()) if (go.name == name) return go;
			return null;
		}

		internal static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Active()) if (go.tag == tag) return go;
			return null;
		}

		internal static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Active()) if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			// Only components are gathered, so asking for GameObject gives an empty array here.
			// Unity returns the game objects themselves.
			List<Component> found = new List<Component>();
			foreach (GameObject go in Active())
				foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		internal static Camera MainCamera()
		{
			foreach (GameObject go in Active())
				if (go.tag == "MainCamera")
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
			return null;
		}

		// ---- levels ----
		internal static void RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name)) { Host.Print("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			if (inFrame) pendingLevel = name;
			else LoadNow(name);
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.IsAsset && go.transform.parentTransform == null && !go.dontDestroy) DestroyNow(go);
			pendingDestroy.Clear();
			touching.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Host.Print("[level] " + name);
			Build(scenes[name]);
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			FlushAwake();
			if (!inFrame) ProcessDestroy();
		}
	}
}
