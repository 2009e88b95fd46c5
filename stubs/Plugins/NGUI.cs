// Stand-in for the NGUI plug-in (Tasharen's UI toolkit), written from the game's calls: only the
// types and members that src/ uses, with real behaviour where the game reads its state back
// (activation, labels and sprites, checkboxes, grids, tweens, springs, localisation). Nothing is
// drawn; clicks arrive as SendMessage("OnClick") from the host, as NGUI's UICamera would send them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

	public enum EnableCondition { DoNothing = 0, EnableThenPlay }

	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	// No audio is played by the stand-in, whatever the clip.
	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f, 1f);
	}

	/// <summary>
	/// The volume and pitch are ignored and null always comes back, where NGUI returns the
	/// AudioSource that played the clip.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		return null;
	}

	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, prefab == null ? null : (GameObject)UnityEngine.Object.Instantiate(prefab));
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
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

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// Detached at once, so that loops over a parent's children see it gone before the end of the frame.
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		UnityEngine.Object.Destroy(obj);
	}

	// As NGUI does it: the object is activated, and its children too when none of them is active.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		go.SetActive(state);
		List<Transform> children = go.transform.Cast<Transform>().ToList();
		if (state && !children.Any(c => c.gameObject.activeSelf))
		{
			foreach (Transform child in children)
			{
				SetActive(child.gameObject, true);
			}
		}
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

// The strings come from the text asset Resources/Localization, lines "key = value".
public sealed class Localization
{
	static Localization current;
	Dictionary<string, string> strings;

	public static Localization instance
	{
		get { return current ?? (current = new Localization()); }
	}

	/// <summary>
	/// Only stored: changing it loads no other strings, unlike NGUI, where setting the current
	/// language loads that language's text asset.
	/// </summary>
	public string currentLanguage = "English";

	// The game's debug switch: localised strings get a '+' so that unlocalised ones stand out.
	public bool LookingForUnlocalisedText { get; set; }

	Dictionary<string, string> Strings
	{
		get
		{
			if (strings == null)
			{
				strings = new Dictionary<string, string>();
				TextAsset asset = Resources.Load("Localization") as TextAsset;
				foreach (string line in asset == null ? new string[0] : (asset.text ?? "").Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0 && !line.StartsWith("//"))
					{
						strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
					}
				}
			}
			return strings;
		}
	}

	public string Get(string key)
	{
		string value;
		return IsStringInDatabase(key, out value) ? value : key;
	}

	public bool IsStringInDatabase(string key, out string value)
	{
		if (key != null && Strings.TryGetValue(key, out value))
		{
			if (LookingForUnlocalisedText)
			{
				value += "+";
			}
			return true;
		}
		value = null;
		return false;
	}
}

// What the tweens and buttons colour: the widget on their object.
interface INGUIWidget
{
	Color color { get; set; }
}

public class UILabel : MonoBehaviour, INGUIWidget
{
	[SerializeField] string mText = "";
	public Color effectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	[field: SerializeField] public Color color { get; set; } = Color.white;

	/// <summary>
	/// Does nothing, as do the MarkAsChanged methods of UISprite and UITexture below; in NGUI it
	/// flags the widget so that its geometry is rebuilt.
	/// </summary>
	public void MarkAsChanged()
	{
	}
}

public class UISprite : MonoBehaviour, INGUIWidget
{
	[SerializeField] float mFillAmount = 1f;
	[field: SerializeField] public UIAtlas atlas { get; set; }
	[field: SerializeField] public string spriteName { get; set; } = "";
	[field: SerializeField] public Color color { get; set; } = Color.white;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public Material material
	{
		get { return atlas != null ? atlas.spriteMaterial : null; }
	}

	public UIAtlas.Sprite GetAtlasSprite()
	{
		return atlas == null || atlas.spriteList == null ? null : atlas.spriteList.FirstOrDefault(s => s != null && s.name == spriteName);
	}

	public void MarkAsChanged()
	{
	}
}

public class UITexture : MonoBehaviour
{
	[SerializeField] Texture mTexture;
	[field: SerializeField] public Material material { get; set; }

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : material != null ? material.mainTexture : null; }
		set { mTexture = value; }
	}

	public void MarkAsChanged()
	{
	}

	public void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null)
		{
			transform.localScale = new Vector3(tex.width, tex.height, 1f);
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "";
	}

	[field: SerializeField] public Material spriteMaterial { get; set; }
	[field: SerializeField] public List<Sprite> spriteList { get; set; } = new List<Sprite>();

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}
}

public class UIPanel : MonoBehaviour
{
	// Centre (x, y) and size (z, w) of the visible area, in the panel's own space.
	[field: SerializeField] public Vector4 clipRange { get; set; }

	// Moves a panel's object and its clip area the other way, so the visible area stays put.
	internal static void MoveTo(Transform t, Vector3 localPosition)
	{
		UIPanel panel = t.GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = localPosition - t.localPosition;
			panel.clipRange -= new Vector4(offset.x, offset.y, 0f, 0f);
		}
		t.localPosition = localPosition;
	}
}

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
}

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;
	[SerializeField] bool mEnabled = true;
	Color mColor;
	bool mInit;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider col = collider;
			if (col != null)
			{
				col.enabled = value;
			}
			UpdateColor(value, false);
		}
	}

	// The colour of the target widget when the button was first used.
	public Color defaultColor
	{
		get
		{
			if (!mInit)
			{
				mInit = true;
				INGUIWidget widget = Target();
				mColor = widget != null ? widget.color : Color.clear;
			}
			return mColor;
		}
	}

	INGUIWidget Target()
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		return go.GetComponent<INGUIWidget>();
	}

	/// <summary>
	/// The colour is set at once whatever immediate is; NGUI's button fades to the new colour over
	/// a short time unless immediate is true.
	/// </summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Color color = defaultColor;
		INGUIWidget widget = Target();
		if (widget != null)
		{
			widget.color = shouldBeEnabled ? color : disabledColor;
		}
	}
}

/// <summary>
/// An empty body: NGUI's UIButtonScale scales its target on hover and press, and nothing reacts
/// here.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>
/// An empty body: NGUI's UIButtonSound plays a clip on click or press, and no sound is played here.
/// </summary>
public class UIButtonSound : MonoBehaviour
{
}

/// <summary>
/// An empty body: NGUI's UIButtonTween plays its target's tweens on a click or other trigger, and
/// none are started here.
/// </summary>
public class UIButtonTween : MonoBehaviour
{
}

/// <summary>
/// An empty body: NGUI's UIPlaySound plays its clip on its trigger, and nothing is played here.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
}

/// <summary>
/// Has no check sprite and no radio-button group. In NGUI, checking one box of a group unchecks the
/// others; here each box only flips its own state.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public OnStateChange onStateChange;
	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;
			if (onStateChange != null)
			{
				onStateChange(value);
			}
		}
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToList();
		if (sorted)
		{
			children = children.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		}
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, depth) : new Vector3(0f, -cellHeight * i, depth);
		}
	}
}

// A scrolled panel: dragging (OnPress/OnDrag on a UIDragPanelContents) moves it along the axes its
// content spreads over, and the cells are the children of its children.
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public Vector2 relativePositionOnReset = Vector2.zero;
	public OnDragFinished onDragFinished;

	// The centres of the active cells, in the panel's space.
	internal bool ContentRange(out Vector2 min, out Vector2 max)
	{
		List<Vector3> points = new List<Vector3>();
		foreach (Transform content in transform)
		{
			foreach (Transform cell in content)
			{
				if (cell.gameObject.activeInHierarchy)
				{
					points.Add(transform.InverseTransformPoint(cell.position));
				}
			}
		}
		min = new Vector2(points.Select(p => p.x).DefaultIfEmpty().Min(), points.Select(p => p.y).DefaultIfEmpty().Min());
		max = new Vector2(points.Select(p => p.x).DefaultIfEmpty().Max(), points.Select(p => p.y).DefaultIfEmpty().Max());
		return points.Count > 0;
	}

	// Puts the clip centre at relativePositionOnReset across the cells: 0 is the first (left or
	// top) cell, 1 the last.
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 min, max;
		if (panel == null || !ContentRange(out min, out max))
		{
			return;
		}
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.enabled = false;
		}
		// The range comes from the cells' centres, where NGUI measures the bounds of the panel's
		// widgets.
		Vector4 clip = panel.clipRange;
		Vector3 offset = Vector3.zero;
		if (max.x > min.x)
		{
			offset.x = Mathf.Lerp(min.x, max.x, relativePositionOnReset.x) - clip.x;
		}
		if (max.y > min.y)
		{
			offset.y = Mathf.Lerp(max.y, min.y, relativePositionOnReset.y) - clip.y;
		}
		UIPanel.MoveTo(transform, transform.localPosition - offset);
	}

	public bool IsSettled()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		return spring == null || !spring.enabled;
	}

	/// <summary>
	/// An empty body: there are no scroll bars here, while NGUI sets its scroll bars' values from
	/// the content bounds.
	/// </summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	internal void Drag(Vector2 delta)
	{
		Vector2 min, max;
		ContentRange(out min, out max);
		Vector3 move = new Vector3(max.x > min.x ? delta.x : 0f, max.y > min.y ? delta.y : 0f, 0f);
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.enabled = false;
		}
		UIPanel.MoveTo(transform, transform.localPosition + move);
	}

	/// <summary>
	/// On release NGUI keeps the panel moving with momentum and springs it back inside its bounds;
	/// here the panel stays where it was dragged, and only onDragFinished runs.
	/// </summary>
	internal void Release()
	{
		if (onDragFinished != null)
		{
			onDragFinished();
		}
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	UIDraggablePanel Panel()
	{
		if (draggablePanel == null)
		{
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
		return enabled && draggablePanel != null && draggablePanel.enabled ? draggablePanel : null;
	}

	void OnPress(bool pressed)
	{
		UIDraggablePanel panel = Panel();
		if (panel != null && !pressed)
		{
			panel.Release();
		}
	}

	void OnDrag(Vector2 delta)
	{
		UIDraggablePanel panel = Panel();
		if (panel != null)
		{
			panel.Drag(delta);
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	// Springs the draggable panel so that the child nearest the clip centre sits in it.
	public void Recenter(bool immediate)
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		UIPanel panel = drag == null ? null : drag.GetComponent<UIPanel>();
		if (panel == null)
		{
			return;
		}
		Transform dt = drag.transform;
		Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			float distance = (dt.InverseTransformPoint(child.position) - center).sqrMagnitude;
			if (child.gameObject.activeInHierarchy && distance < best)
			{
				best = distance;
				closest = child;
			}
		}
		if (closest == null)
		{
			return;
		}
		Vector2 min, max;
		drag.ContentRange(out min, out max);
		Vector3 offset = dt.InverseTransformPoint(closest.position) - center;
		offset = new Vector3(max.x > min.x ? offset.x : 0f, max.y > min.y ? offset.y : 0f, 0f);
		SpringPanel spring = SpringPanel.Begin(drag.gameObject, dt.localPosition - offset, springStrength);
		if (immediate)
		{
			spring.ForceComplete();
		}
	}
}

// Moves a panel's object towards target, by a share of the distance each frame (real time).
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	float threshold;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		return Begin(go, pos, strength, null);
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = onFinished;
		sp.threshold = 0f;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		if (threshold == 0f)
		{
			threshold = (target - before).magnitude * 0.005f;
		}
		float share = 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), Mathf.Min(Time.unscaledDeltaTime, 1f) * 1000f);
		Vector3 after = Vector3.Lerp(before, target, share);
		if ((after - target).magnitude <= threshold)
		{
			ForceComplete();
			return;
		}
		UIPanel.MoveTo(transform, after);
	}

	public void ForceComplete()
	{
		UIPanel.MoveTo(transform, target);
		enabled = false;
		if (onFinished != null)
		{
			onFinished();
		}
	}
}

// Shows in turn the sprites of the atlas whose names start with namePrefix, in name order.
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	bool active = true;
	float elapsed;
	int index;

	public bool isPlaying
	{
		get { return active; }
	}

	public void Reset()
	{
		active = true;
		elapsed = 0f;
		index = 0;
		Show(Frames());
	}

	List<string> Frames()
	{
		UISprite sprite = GetComponent<UISprite>();
		IEnumerable<UIAtlas.Sprite> all = sprite == null || sprite.atlas == null ? null : sprite.atlas.spriteList;
		return (all ?? new UIAtlas.Sprite[0]).Where(s => s != null && s.name.StartsWith(namePrefix ?? "")).Select(s => s.name).OrderBy(n => n, StringComparer.Ordinal).ToList();
	}

	void Show(List<string> frames)
	{
		if (index < frames.Count)
		{
			GetComponent<UISprite>().spriteName = frames[index];
		}
	}

	void Update()
	{
		List<string> frames = Frames();
		active &= framesPerSecond > 0 && frames.Count > 1;
		for (elapsed += Time.deltaTime; active && elapsed >= 1f / framesPerSecond; elapsed -= 1f / framesPerSecond)
		{
			if (++index >= frames.Count)
			{
				index = 0;
				active = loop;
			}
			if (active)
			{
				Show(frames);
			}
		}
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public void Execute()
	{
		if (callback != null)
		{
			callback();
		}
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		Add(list, callback, false);
	}

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null || list.Any(d => d != null && d.callback == callback))
		{
			return;
		}
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list != null && list.RemoveAll(d => d != null && d.callback == callback) > 0;
	}

	// A callback may add to or remove from the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToList())
		{
			if (del == null || !list.Contains(del))
			{
				continue;
			}
			if (del.oneShot)
			{
				list.Remove(del);
			}
			del.Execute();
		}
	}
}

// A tween runs while enabled: Update moves its factor from 0 to 1 (or back) over duration,
// samples it, and when done disables itself and then calls onFinished.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool started;
	float delayLeft;
	float factor;
	float perDelta = 1f;
	bool skipped;

	public float amountPerDelta
	{
		get
		{
			float rate = duration > 0f ? 1f / duration : 1000f;
			return perDelta < 0f ? -rate : rate;
		}
	}

	public AnimationOrTween.Direction direction
	{
		get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	public bool wasSkipped
	{
		get { return skipped; }
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			started = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f)
		{
			delayLeft -= delta;
			return;
		}
		// The factor reaches OnUpdate unchanged, so every tween here is linear; NGUI first passes
		// it through the tween's easing method and animation curve.
		factor += amountPerDelta * delta;
		if (style == Style.Loop && factor > 1f)
		{
			factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			factor = Mathf.Clamp01(factor);
			perDelta = -perDelta;
		}
		if (style == Style.Once && (duration <= 0f || factor > 1f || factor < 0f))
		{
			factor = Mathf.Clamp01(factor);
			Finish();
		}
		else
		{
			OnUpdate(factor, false);
		}
	}

	void Finish()
	{
		OnUpdate(factor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Play(bool forward)
	{
		perDelta = forward ? 1f : -1f;
		skipped = false;
		enabled = true;
	}

	public void Toggle()
	{
		perDelta = factor > 0f ? -perDelta : 1f;
		skipped = false;
		enabled = true;
	}

	public void Reset()
	{
		started = false;
		skipped = false;
		factor = perDelta < 0f ? 1f : 0f;
		OnUpdate(factor, false);
	}

	// Jumps to the end of the current direction; a running tween finishes there at once.
	public void SkipToEnd()
	{
		skipped = true;
		factor = perDelta < 0f ? 0f : 1f;
		if (enabled)
		{
			Finish();
		}
		else
		{
			OnUpdate(factor, true);
		}
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.started = false;
		comp.skipped = false;
		comp.duration = duration;
		comp.factor = 0f;
		comp.perDelta = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

// The alpha is that of the UILabel or UISprite on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get
		{
			INGUIWidget widget = GetComponent<INGUIWidget>();
			return widget != null ? widget.color.a : mAlpha;
		}
		set
		{
			mAlpha = value;
			INGUIWidget widget = GetComponent<INGUIWidget>();
			if (widget != null)
			{
				Color c = widget.color;
				c.a = value;
				widget.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.OnUpdate(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
