// Engine stand-in: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool pDestroyed;
		string pName;

		public virtual string name { get { return pName; } set { pName = value; } }

		internal virtual bool IsAlive() { return !pDestroyed; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || !o.IsAlive(); }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyObject(Object obj) { Engine.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.pKeepOnLoad = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.pComponents)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> r = new List<T>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.pComponents)
						if (c is T) r.Add((T)c);
			return r.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> pComponents = new List<Component>();
		internal bool pActiveSelf = true;
		internal bool pKeepOnLoad;
		internal readonly bool pIsAsset;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.PrefabMode) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			pIsAsset = asset;
			pComponents.Add(new Transform { pGameObject = this });
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get { return (Transform)pComponents[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return pActiveSelf; } }
		public bool activeInHierarchy
		{
			get { Transform p = transform.parent; return pActiveSelf && (p == null ? !pIsAsset : p.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (pActiveSelf == value) return;
			pActiveSelf = value;
			Engine.SyncActivation(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.pGameObject = this;
			pComponents.Add(c);
			Engine.SyncActivation(this);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in pComponents)
				if (type.IsInstanceOfType(c) && !c.pDestroyed) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> r = new List<T>();
			foreach (GameObject go in transform.Hierarchy())
				foreach (Component c in go.pComponents)
					if (c is T && !c.pDestroyed) r.Add((T)(object)c);
			return r.ToArray();
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in pComponents.ToArray())
				if (c is MonoBehaviour && Engine.IsRunning(c)) Engine.Call(c, methodName);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject pGameObject;
		internal bool pAwoken, pStarted, pEnabledCalled;

		internal override bool IsAlive() { return !pDestroyed && pGameObject != null && pGameObject.IsAlive(); }
		public GameObject gameObject { get { return pGameObject; } }
		public Transform transform { get { return pGameObject.transform; } }
		public override string name { get { return pGameObject.name; } set { pGameObject.name = value; } }
		public T GetComponent<T>() { return pGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return pGameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return pGameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool pEnabled = true;
		public bool enabled
		{
			get { return pEnabled; }
			set { if (pEnabled != value) { pEnabled = value; Engine.SyncActivation(pGameObject); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform pParent;
		internal readonly List<Transform> pChildren = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return pParent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (pParent != null) pParent.pChildren.Remove(this);
				pParent = value;
				if (value != null) value.pChildren.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				Engine.SyncActivation(pGameObject);
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { return pParent == null ? this : pParent.root; } }
		public int childCount { get { return pChildren.Count; } }
		/// <summary>
		/// An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException here,
		/// whereas Unity throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int i) { return pChildren[i]; }

		public Vector3 lossyScale
		{
			get { return pParent == null ? localScale : Vector3.Scale(pParent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return pParent == null ? localPosition : pParent.position + pParent.rotation * Vector3.Scale(pParent.lossyScale, localPosition); }
			set
			{
				if (pParent == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(pParent.rotation) * (value - pParent.position);
				Vector3 s = pParent.lossyScale;
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return pParent == null ? localRotation : pParent.rotation * localRotation; }
			set { localRotation = pParent == null ? value : Quaternion.Inverse(pParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(pChildren).GetEnumerator(); }

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return pGameObject;
			foreach (Transform c in pChildren.ToArray())
				foreach (GameObject g in c.Hierarchy()) yield return g;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// The header text is ignored in this stub, while Unity's HeaderAttribute keeps it in its
	/// header field to show in the Inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class Header : Attribute { public Header(string header) { } }
}
