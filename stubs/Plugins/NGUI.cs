/*
 * Stand-in for the NGUI 2.x user-interface library: the widgets keep their state (text, sprite,
 * fill, slider value, colour), buttons and checkboxes answer the player's taps (OnClick), the alpha
 * tween fades a widget and reports when it is done, and UIScreen prints the active UI as text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = new Color(1f, 1f, 1f, 1f);

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public virtual void MarkAsChanged() { }

	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
}

/// <summary>Sends its function to the target (or its own object) when tapped.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = "";
	public bool includeChildren;

	void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		if (string.IsNullOrEmpty(functionName)) return;
		if (includeChildren)
			receiver.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A toggle: a tap flips it; every change of state calls onStateChange. In a radio group
/// (radioButtonRoot) a tap only checks it, and checking one unchecks the others.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public bool startsChecked;
	public Transform radioButtonRoot;
	public OnStateChange onStateChange;
	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { Set(value); }
	}

	void Start()
	{
		mChecked = startsChecked;
		mStarted = true;
	}

	void OnClick()
	{
		if (radioButtonRoot == null || !isChecked) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			startsChecked = state;
			return;
		}
		if (mChecked == state) return;
		mChecked = state;
		if (state && radioButtonRoot != null) UncheckOthers(radioButtonRoot);
		if (onStateChange != null) onStateChange(state);
	}

	void UncheckOthers(Transform node)
	{
		UICheckbox other = node.GetComponent<UICheckbox>();
		if (other != null && other != this && other.radioButtonRoot == radioButtonRoot) other.isChecked = false;
		foreach (Transform child in node) UncheckOthers(child);
	}
}

/// <summary>Base of the tweens: runs over its duration in real time, then sends callWhenFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	protected float mFactor;
	float mLastTime = -1f;

	protected abstract void OnUpdate(float factor);

	protected void Restart(float newDuration)
	{
		duration = newDuration;
		mFactor = 0f;
		mLastTime = -1f;
		eventReceiver = null;
		callWhenFinished = null;
		enabled = true;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mLastTime < 0f ? 0f : now - mLastTime;
		mLastTime = now;
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + delta / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor >= 1f)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : 1f;
		tween.to = alpha;
		tween.Restart(duration);
		return tween;
	}
}

public static class NGUITools
{
	/// <summary>Makes a copy of the prefab under the parent, reset to the parent's origin and layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A random whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}

/// <summary>The player's text view of the screen: each active object with UI parts, one a line;
/// more adds what the host shows of an object beyond its widgets.</summary>
public static class UIScreen
{
	public static string Dump(System.Func<GameObject, string> more)
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject go in Host.SceneObjects())
			if (go.transform.parent == null) Dump(go, text, more);
		return text.ToString();
	}

	static void Dump(GameObject go, StringBuilder text, System.Func<GameObject, string> more)
	{
		if (!go.activeSelf) return;
		List<string> parts = new List<string>();
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled) parts.Add("\"" + label.text + "\"");
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && sprite.alpha > 0f)
			parts.Add("sprite " + sprite.spriteName + (sprite is UIFilledSprite ? " fill " + F(((UIFilledSprite)sprite).fillAmount) : ""));
		UIInput input = go.GetComponent<UIInput>();
		if (input != null) parts.Add("input \"" + input.text + "\"");
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) parts.Add("slider " + F(slider.sliderValue));
		UICheckbox checkbox = go.GetComponent<UICheckbox>();
		if (checkbox != null) parts.Add(checkbox.isChecked ? "[x]" : "[ ]");
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && collider.enabled && (go.GetComponent<UIButtonMessage>() != null || checkbox != null))
			parts.Add("(click)");
		string extra = more(go);
		if (!string.IsNullOrEmpty(extra)) parts.Add(extra);
		if (parts.Count > 0) text.Append(go.name).Append(": ").Append(string.Join(" ", parts)).Append('\n');
		foreach (Transform child in go.transform) Dump(child.gameObject, text, more);
	}

	static string F(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
