// Part of the plug-in stand-ins: the native plug-ins (Facebook, Prime31, Samsung IAP) answer the
// game through messages to a hidden object, which arrive on a later frame. Their stand-ins post each
// callback here, and it runs on the next frame, from a hidden object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class NextFrame : MonoBehaviour
{
	static NextFrame instance;
	static readonly Queue<Action> pending = new Queue<Action>();

	internal static void Post(Action action)
	{
		pending.Enqueue(action);
		if (instance == null)
		{
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<NextFrame>();
		}
	}

	void Update()
	{
		for (int count = pending.Count; count > 0 && pending.Count > 0; count--)
		{
			Action action = pending.Dequeue();
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
