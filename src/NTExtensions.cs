using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers on engine types used across the game.
/// </summary>
public static class NTExtensions
{
	public static T GetOrCreateComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component == null)
		{
			component = gameObject.AddComponent<T>();
		}
		return component;
	}

	public static T GetOrCreateComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.GetOrCreateComponent<T>();
	}

	public static T AddComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// The first component that implements the interface T.
	/// </summary>
	public static T GetInterfaceComponent<T>(this GameObject gameObject) where T : class
	{
		return gameObject.GetComponents<Component>().OfType<T>().FirstOrDefault();
	}

	public static T GetInterfaceComponent<T>(this Component component) where T : class
	{
		return component.gameObject.GetInterfaceComponent<T>();
	}

	public static void ForEachComponent<T>(this GameObject gameObject, Action<T> action) where T : class
	{
		foreach (T component in gameObject.GetComponents<Component>().OfType<T>().ToList())
		{
			action(component);
		}
	}

	public static void ForEachComponent<T>(this Component component, Action<T> action) where T : class
	{
		component.gameObject.ForEachComponent(action);
	}

	/// <summary>
	/// Parents the child to the transform, keeping the child's world placement until the caller
	/// sets its local one.
	/// </summary>
	public static void Attach(this Transform transform, Transform child)
	{
		child.parent = transform;
	}

	/// <summary>
	/// The item at the index, or the default when the list is shorter.
	/// </summary>
	public static T GetSafe<T>(this List<T> list, int index)
	{
		return index >= 0 && index < list.Count ? list[index] : default(T);
	}

	/// <summary>
	/// Sets the item at the index, first growing the list with defaults when it is shorter.
	/// </summary>
	public static void SetSafe<T>(this List<T> list, int index, T value)
	{
		while (list.Count <= index)
		{
			list.Add(default(T));
		}
		list[index] = value;
	}

	/// <summary>
	/// Searches the whole hierarchy below the transform, depth first, for a child of that name.
	/// </summary>
	public static Transform FindRecursively(this Transform transform, string name)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = child.FindRecursively(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void SetX(this Transform transform, float x)
	{
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	public static float LastTime(this AnimationCurve curve)
	{
		return curve.length == 0 ? 0.0f : curve[curve.length - 1].time;
	}

	/// <summary>
	/// Adds the clip to the object's Animation under its own name, on the given layer.
	/// </summary>
	public static AnimationState AddAnimation(this GameObject gameObject, AnimationClip clip, int layer, bool additive)
	{
		Animation animation = gameObject.GetOrCreateComponent<Animation>();
		if (animation[clip.name] == null)
		{
			animation.AddClip(clip, clip.name);
		}
		AnimationState state = animation[clip.name];
		state.layer = layer;
		state.blendMode = additive ? AnimationBlendMode.Additive : AnimationBlendMode.Blend;
		return state;
	}

	public static void PlayAnimation(this GameObject gameObject, AnimationClip clip, int layer, float blendTime)
	{
		gameObject.PlayAnimation(clip, layer, blendTime, PlayMode.StopSameLayer, false);
	}

	public static void PlayAnimation(this GameObject gameObject, AnimationClip clip, int layer, float blendTime, PlayMode mode, bool additive)
	{
		if (clip == null)
		{
			return;
		}
		gameObject.AddAnimation(clip, layer, additive);
		gameObject.animation.CrossFade(clip.name, blendTime, mode);
	}

	/// <summary>
	/// Whether the tag is one that the project defines; finding by an undefined tag throws.
	/// </summary>
	public static bool IsTagValid(this string tag)
	{
		if (string.IsNullOrEmpty(tag))
		{
			return false;
		}
		try
		{
			GameObject.FindGameObjectsWithTag(tag);
			return true;
		}
		catch (UnityException)
		{
			return false;
		}
	}

	/// <summary>
	/// Whether the device's quality level is the given one or higher.
	/// </summary>
	public static bool AtLeastQualityLevel(this int minQuality)
	{
		return QualitySettings.GetQualityLevel() >= minQuality;
	}

	/// <summary>
	/// Whether the device's quality level is the given one or lower.
	/// </summary>
	public static bool LowerQualityLevel(this int maxQuality)
	{
		return QualitySettings.GetQualityLevel() <= maxQuality;
	}

	/// <summary>
	/// Whether the device's quality level is exactly the given one.
	/// </summary>
	public static bool MatchQualityLevel(this int quality)
	{
		return QualitySettings.GetQualityLevel() == quality;
	}

	/// <summary>
	/// Whether the device's quality level is one of the given ones; an unset list matches none.
	/// </summary>
	public static bool MatchQualityLevel(this QualityLevel[] qualities)
	{
		return qualities != null && qualities.Any(quality => ((int)quality).MatchQualityLevel());
	}

	public static Vector2 GetCurrentResolution()
	{
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// The highest value of the enum.
	/// </summary>
	public static int GetEnumLastValue(Type enumType)
	{
		return Enum.GetValues(enumType).Cast<int>().Max();
	}

	/// <summary>
	/// Enemies whose position the main camera sees.
	/// </summary>
	public static int GetOnScreenEnemyCount()
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return 0;
		}
		return GameObject.FindGameObjectsWithTag("Enemy").Count(enemy =>
		{
			Vector3 point = camera.WorldToScreenPoint(enemy.transform.position);
			return point.z > 0.0f && point.x >= 0.0f && point.x <= Screen.width && point.y >= 0.0f && point.y <= Screen.height;
		});
	}

	/// <summary>
	/// The element with the smallest value of the selector, or the default for an empty sequence.
	/// </summary>
	public static T Min<T>(IEnumerable<T> source, Func<T, float> selector)
	{
		T best = default(T);
		float bestValue = float.MaxValue;
		foreach (T item in source)
		{
			float value = selector(item);
			if (value < bestValue)
			{
				best = item;
				bestValue = value;
			}
		}
		return best;
	}

	/// <summary>
	/// The camera's current placement and field of view, as a starting point for camera pipes.
	/// </summary>
	public static CameraTransform GetCameraTransform(this Camera camera)
	{
		CameraTransform camTransform = new CameraTransform();
		camTransform.Position = camera.transform.position;
		camTransform.Rotation = camera.transform.rotation;
		camTransform.FOV = camera.fieldOfView;
		return camTransform;
	}

	public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
	{
		foreach (T item in source)
		{
			action(item);
		}
	}

	/// <summary>
	/// Adds count newly made elements to the end of the list.
	/// </summary>
	public static void EnlargeNew<T>(this List<T> list, int count) where T : new()
	{
		for (int i = 0; i < count; i++)
		{
			list.Add(new T());
		}
	}
}
