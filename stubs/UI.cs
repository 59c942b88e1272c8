// Stand-in for the UI kit: widgets (texture, sprite, label), panels, buttons, toggles, position
// tweens and event delegates. A tap is the OnClick message to an object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Color hover;
	public Color defaultColor;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick() { value = !value; }
}

/// <summary>Moves localPosition between from and to while enabled, then disables itself and runs onFinished.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float direction = 1f;

	public void PlayForward() { direction = 1f; enabled = true; }

	public void PlayReverse() { direction = -1f; enabled = true; }

	public void ResetToBeginning()
	{
		tweenFactor = direction > 0f ? 0f : 1f;
		transform.localPosition = from + (to - from) * tweenFactor;
	}

	void Update()
	{
		tweenFactor = Math.Clamp(tweenFactor + direction * Time.deltaTime / duration, 0f, 1f);
		transform.localPosition = from + (to - from) * tweenFactor;
		if (tweenFactor == (direction > 0f ? 1f : 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback callback) { this.callback = callback; }

	internal object Target { get { return callback.Target; } }

	internal EventDelegate Retarget(object target)
	{
		return new EventDelegate((Callback)Delegate.CreateDelegate(typeof(Callback), target, callback.Method));
	}

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

	public static void Remove(List<EventDelegate> list, Callback callback)
	{
		list.RemoveAll(d => d.callback == callback);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// There is no Toggle = 0 member here, unlike NGUI's AnimationOrTween.Direction.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}
}
