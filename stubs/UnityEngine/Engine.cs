// Engine stand-in: the frame loop, the life-cycle messages, deferred destruction, trigger overlaps
// and scene loading. The host drives it; the scripts reach it through Object, Application and Time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>While true, new game objects are prefab assets: no messages until instantiated.</summary>
		public static bool PrefabMode;

		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static readonly HashSet<long> sOverlaps = new HashSet<long>();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		static string sPendingScene;
		static bool sBuilding;

		internal static void Register(GameObject go) { sObjects.Add(go); }
		internal static List<GameObject> LiveObjects() { return new List<GameObject>(sObjects); }

		public static void RegisterScene(string name, Action builder) { sScenes[name] = builder; }
		internal static void RequestScene(string name) { sPendingScene = name; }

		/// <summary>Destroys every object that DontDestroyOnLoad did not keep, then builds the scene again.</summary>
		public static void LoadScene(string name)
		{
			sPendingScene = null;
			foreach (GameObject go in sObjects.ToArray())
				if (go.transform.parent == null && !go.transform.root.gameObject.pKeepOnLoad) DestroyNow(go);
			sBuilding = true;
			int first = sObjects.Count;
			sScenes[name]();
			sBuilding = false;
			foreach (GameObject go in sObjects.GetRange(first, sObjects.Count - first).ToArray())
				SyncOne(go);
		}

		internal static bool IsRunning(Component c)
		{
			Behaviour b = c as Behaviour;
			return c.IsAlive() && c.pGameObject.activeInHierarchy && (b == null || b.enabled);
		}

		/// <summary>Calls Awake on components that came alive and OnEnable/OnDisable where that changed.</summary>
		internal static void SyncActivation(GameObject root)
		{
			if (sBuilding || root.pIsAsset || !root.IsAlive()) return;
			foreach (GameObject go in root.transform.Hierarchy()) SyncOne(go);
		}

		static void SyncOne(GameObject go)
		{
			foreach (Component c in go.pComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || c.pDestroyed) continue;
				if (!c.pAwoken && go.activeInHierarchy)
				{
					c.pAwoken = true;
					Call(c, "Awake");
				}
				bool run = c.pAwoken && IsRunning(c);
				if (run != c.pEnabledCalled)
				{
					c.pEnabledCalled = run;
					Call(c, run ? "OnEnable" : "OnDisable");
				}
			}
		}

		static MethodInfo Find(Type t, string name, int args)
		{
			string key = t.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (sMethods.TryGetValue(key, out m)) return m;
			for (Type s = t; s != null && s != typeof(MonoBehaviour) && m == null; s = s.BaseType)
				foreach (MethodInfo mi in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
			sMethods[key] = m;
			return m;
		}

		public static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		static List<Component> Running()
		{
			List<Component> r = new List<Component>();
			foreach (GameObject go in sObjects.ToArray())
				foreach (Component c in go.pComponents.ToArray())
					if (c is MonoBehaviour && IsRunning(c)) r.Add(c);
			return r;
		}

		/// <summary>One frame: Start, Update, LateUpdate, triggers, rendering, OnGUI, then the end of the frame.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			bool started = true;
			while (started)
			{
				started = false;
				foreach (Component c in Running())
					if (!c.pStarted && IsRunning(c)) { c.pStarted = true; started = true; Call(c, "Start"); }
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (Component c in Running())
					if (c.pStarted && IsRunning(c)) Call(c, message);
			// Trigger messages are sent here, after LateUpdate. Unity sends them in its physics
			// step, before Update.
			Triggers();
			foreach (Camera cam in Object.FindObjectsOfType<Camera>())
				if (cam.enabled)
					foreach (Component c in cam.gameObject.pComponents.ToArray())
						if (c is MonoBehaviour && IsRunning(c)) Call(c, "OnPostRender");
			foreach (Component c in Running())
				if (c.pStarted && IsRunning(c)) Call(c, "OnGUI");
			EndOfFrame();
			Input.EndFrame();
		}

		static void Triggers()
		{
			List<Collider> cols = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled) cols.Add(c);
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					// Only OnTriggerEnter is sent, once, when a pair starts to overlap. Unity also
					// sends OnTriggerStay and OnTriggerExit, which this stub never sends.
					long key = Math.Min(a.pId, b.pId) * 1000000L + Math.Max(a.pId, b.pId);
					now.Add(key);
					if (sOverlaps.Contains(key)) continue;
					foreach (Component c in a.gameObject.pComponents.ToArray())
						if (c is MonoBehaviour && IsRunning(c)) Call(c, "OnTriggerEnter", b);
					foreach (Component c in b.gameObject.pComponents.ToArray())
						if (c is MonoBehaviour && IsRunning(c)) Call(c, "OnTriggerEnter", a);
				}
			sOverlaps.Clear();
			sOverlaps.UnionWith(now);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null)) sDestroyQueue.Add(obj);
		}

		/// <summary>
		/// Queued destructions are carried out only here, after rendering and OnGUI. Unity carries
		/// them out before rendering.
		/// </summary>
		static void EndOfFrame()
		{
			while (sDestroyQueue.Count > 0)
			{
				Object[] queue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (sPendingScene != null)
			{
				string scene = sPendingScene;
				sPendingScene = null;
				LoadScene(scene);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.pDestroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				if (c.pEnabledCalled) Call(c, "OnDisable");
				if (c.pAwoken) Call(c, "OnDestroy");
				c.pDestroyed = true;
				c.pGameObject.pComponents.Remove(c);
				return;
			}
			List<GameObject> all = new List<GameObject>(go.transform.Hierarchy());
			foreach (GameObject g in all)
				foreach (Component c in g.pComponents.ToArray())
				{
					if (c.pEnabledCalled) Call(c, "OnDisable");
					if (c.pAwoken) Call(c, "OnDestroy");
				}
			if (go.transform.parent != null) go.transform.parent.pChildren.Remove(go.transform);
			foreach (GameObject g in all)
			{
				g.pDestroyed = true;
				sObjects.Remove(g);
			}
		}

		/// <summary>Sends a message with no argument to every running script (OnApplicationQuit and the like).</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (Component c in Running()) Call(c, message, args);
		}
	}

	/// <summary>Instantiate: clones a hierarchy and copies the fields the engine would have saved.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasPrefabMode = Engine.PrefabMode;
			Engine.PrefabMode = false;
			GameObject copy = CloneTree(source, null, map);
			Engine.PrefabMode = wasPrefabMode;
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			Engine.SyncActivation(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.layer = source.layer;
			go.pActiveSelf = source.pActiveSelf;
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) parent.pChildren.Add(t);
			SetParentRaw(t, parent);
			foreach (Component c in source.pComponents)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.pGameObject = go;
				go.pComponents.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.pChildren) CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly FieldInfo sParentField = typeof(Transform).GetField("pParent", BindingFlags.Instance | BindingFlags.NonPublic);
		static void SetParentRaw(Transform t, Transform parent) { sParentField.SetValue(t, parent); }

		static bool Saved(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SavedType(f.FieldType);
		}

		static bool SavedType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SavedType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SavedType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.Namespace == "UnityEngine" && t.IsValueType || t.IsSerializable && !t.IsGenericType;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type s = type; s != null && s != typeof(MonoBehaviour) && s != typeof(object); s = s.BaseType)
				foreach (FieldInfo f in s.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Saved(f)) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
		}

		static object Copy(object value, Type type, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (uo != null) { Object mapped; return map.TryGetValue(uo, out mapped) ? mapped : uo; }
			if (value is Array)
			{
				Array a = (Array)value;
				Array r = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), type.GetElementType(), map), i);
				return r;
			}
			if (value is System.Collections.IList && type.IsGenericType)
			{
				System.Collections.IList l = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object o in (System.Collections.IList)value) l.Add(Copy(o, type.GetGenericArguments()[0], map));
				return l;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt.Namespace == "UnityEngine") return value;
			object copy = Activator.CreateInstance(vt, true);
			CopyFields(value, copy, vt, map);
			return copy;
		}
	}
}
