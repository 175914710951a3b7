// Small helpers that make game objects the way the editor would have saved them.
using UnityEngine;

static class Make
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	public static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		TextMesh t = Add<TextMesh>(name, parent, x, y);
		t.text = text;
		return t;
	}

	public static clMenuTouchComponent Button(string name, Transform parent, float x, float y, string notification)
	{
		clMenuTouchComponent b = Add<clMenuTouchComponent>(name, parent, x, y);
		b.touchUpNotification = notification;
		return b;
	}

	/// <summary>A menu pivot that shows at (x, y) and hides at (hx, hy), outside the view.</summary>
	public static clMenuPositionComponent Pivot(string name, Transform parent, float x, float y, float hx, float hy)
	{
		clMenuPositionComponent p = Add<clMenuPositionComponent>(name, parent, hx, hy);
		p.showingPosition = new Vector3(x, y, 0);
		p.hiddenPosition = new Vector3(hx, hy, 0);
		return p;
	}

	public static T With<T>(this GameObject go, System.Action<T> set) where T : Component
	{
		T c = go.AddComponent<T>();
		set(c);
		return c;
	}
}
