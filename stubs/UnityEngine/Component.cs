// Part of the stand-in for Unity's UnityEngine assembly: Component, Behaviour and MonoBehaviour,
// with Invoke, InvokeRepeating and coroutines run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each Component forwards its name, tag, lookups and messages to its owning GameObject;
	/// Behaviour reports changes to enabled to the engine, and MonoBehaviour keeps its own lists of
	/// pending invocations and coroutines.
	/// </summary>
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }

		public Camera camera { get { return owner.camera; } }
		public Animation animation { get { return owner.animation; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invocations = new List<Engine.Invocation>();

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Engine.Invocation(methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(i => i.MethodName == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return invocations.Any(i => i.MethodName == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity logs an error and starts no coroutine on an inactive GameObject, but this stub
			// starts it without checking.
			Coroutine coroutine = new Coroutine(routine, this);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToList())
			{
				coroutine.Stop();
			}
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
