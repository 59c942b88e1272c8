using UnityEngine;

/// <summary>
/// Small helpers for building objects in code, as the engine's asset files would describe them.
/// </summary>
static class Build
{
	/// <summary>The UI root's scale: 720 pixels of height are 2 world units.</summary>
	public const float UIScale = 2f / 720f;

	public static GameObject Obj(string name, Transform parent, int layer = 5)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj(name, parent.transform, parent.layer);
		go.SetActive(active);
		return go;
	}

	public static Texture2D Art(string name)
	{
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	public static UITexture Tex(GameObject go, string art, int size = 20)
	{
		UITexture t = go.AddComponent<UITexture>();
		t.mainTexture = Art(art);
		t.width = t.height = size;
		return t;
	}

	public static BoxCollider Box(GameObject go, float size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(size, size, 5f);
		b.isTrigger = trigger;
		return b;
	}

	public static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<UISprite>();
		UIButton b = go.AddComponent<UIButton>();
		EventDelegate.Add(b.onClick, onClick);
		return b;
	}

	/// <summary>A menu button that slides between its shown place (from) and a hidden one (to).</summary>
	public static TweenPosition Slide(UIButton button, Vector3 shown)
	{
		button.transform.localPosition = shown;
		TweenPosition tp = button.gameObject.AddComponent<TweenPosition>();
		tp.from = shown;
		tp.to = shown + new Vector3(0f, -400f, 0f);
		tp.duration = 0.3f;
		tp.enabled = false;
		return tp;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}
}
