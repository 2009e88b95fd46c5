// Stand-in for Hutong Games' PlayMaker plug-in (PlayMakerFSM and HutongGames.PlayMaker), written from
// the game's calls. The FSM graphs live in scene data that does not exist here, so a PlayMakerFSM only
// records and logs each event it is sent; the scene's builder (the host) registers with On(...) what
// the graph does on an event. The six actions in src/HutongGames/PlayMaker/Actions run on the
// FsmStateAction base: the host binds an action to an Fsm, then calls Reset, OnEnter and OnUpdate.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public List<string> ReceivedEvents = new List<string>();

	private Fsm fsm;
	private Dictionary<string, List<Action>> handlers = new Dictionary<string, List<Action>>();

	public Fsm Fsm
	{
		get
		{
			if (fsm == null)
			{
				fsm = new Fsm(this);
			}
			return fsm;
		}
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}

	public void On(string eventName, Action action)
	{
		List<Action> list;
		if (!handlers.TryGetValue(eventName, out list))
		{
			list = new List<Action>();
			handlers[eventName] = list;
		}
		list.Add(action);
	}

	internal void Receive(string eventName)
	{
		ReceivedEvents.Add(eventName);
		Debug.Log("[fsm] " + gameObject.name + ": " + eventName);
		List<Action> list;
		if (handlers.TryGetValue(eventName, out list))
		{
			foreach (Action action in list.ToArray())
			{
				action();
			}
		}
	}
}

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		private readonly PlayMakerFSM component;

		internal Fsm(PlayMakerFSM component)
		{
			this.component = component;
		}

		internal GameObject Owner
		{
			get { return component != null ? component.gameObject : null; }
		}

		public void Event(string eventName)
		{
			component.Receive(eventName);
		}

		public void BroadcastEvent(string eventName, bool excludeSelf)
		{
			foreach (PlayMakerFSM other in UnityEngine.Object.FindObjectsOfType<PlayMakerFSM>())
			{
				if (excludeSelf && other == component)
				{
					continue;
				}
				other.Fsm.Event(eventName);
			}
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null)
			{
				return null;
			}
			return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? Owner : ownerDefault.GameObject;
		}
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; set; }

		// Set by Finish(); the host clears it when it enters the state again.
		public bool Finished { get; set; }

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public void Finish()
		{
			Finished = true;
		}
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	// Which object an action works on: the FSM's own, or the one given.
	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public GameObject GameObject;
	}

	public class FsmString
	{
		public string Value;
	}

	public class FsmFloat
	{
		public float Value;
	}

	public class FsmVector2
	{
		public Vector2 Value;
	}

	public class FsmVector3
	{
		public Vector3 Value;
	}

	public class FsmTexture
	{
		public Texture Value;
	}

	public enum ActionCategory
	{
		Physics,
		ScriptControl,
		Vector3
	}

	public enum UIHint
	{
		Variable
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategory Category;

		public ActionCategoryAttribute(ActionCategory category)
		{
			Category = category;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public string Text;

		public TooltipAttribute(string text)
		{
			Text = text;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHint Hint;

		public UIHintAttribute(UIHint hint)
		{
			Hint = hint;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public Type Type;

		public CheckForComponentAttribute(Type type)
		{
			Type = type;
		}
	}
}
