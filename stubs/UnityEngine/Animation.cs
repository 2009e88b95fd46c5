// Part of the stand-in for Unity's UnityEngine assembly: the legacy Animation component, its states and clips, which move nothing but keep Unity's timing of what is playing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class Motion : Object
	{
	}

	public class AnimationClip : Motion
	{
		// In seconds; set by the asset's data, since there are no curves to measure.
		[field: SerializeField] public float length { get; set; }
		[field: SerializeField] public WrapMode wrapMode { get; set; }
		// The root motion, in the object's own space, per second of the clip; set by the asset's data.
		[field: SerializeField] public Vector3 averageSpeed { get; set; }
	}

	// Equals null once what it refers to is gone, as Unity's does.
	public class TrackedReference
	{
		internal bool removed;

		static bool IsNull(TrackedReference r)
		{
			return (object)r == null || r.removed;
		}

		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y)
		{
			return !(x == y);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	// Its time runs on Time.time at its speed. A state that plays once (wrap mode Once or Default)
	// stops and rewinds when its time reaches the end, or 0 when played backwards; the others play
	// until stopped.
	public sealed class AnimationState : TrackedReference
	{
		readonly Animation owner;
		bool playing;
		float startedAt, startTime, stateSpeed = 1f;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		WrapMode Wrap
		{
			get { return wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode; }
		}

		bool PlaysOnce
		{
			get { return Wrap == WrapMode.Once || Wrap == WrapMode.Default; }
		}

		// A queued state starts later than it was asked to play.
		float Position
		{
			get { return playing ? startTime + Math.Max(0f, Time.time - startedAt) * stateSpeed : startTime; }
		}

		void Refresh()
		{
			if (playing && PlaysOnce && (stateSpeed > 0f && Position >= length || stateSpeed < 0f && Position <= 0f))
			{
				playing = false;
				startTime = 0f;
			}
		}

		void Freeze()
		{
			Refresh();
			startTime = Position;
			startedAt = Math.Max(startedAt, Time.time);
		}

		public float speed
		{
			get { return stateSpeed; }
			set
			{
				Freeze();
				stateSpeed = value;
			}
		}

		public float time
		{
			get
			{
				Refresh();
				return Position;
			}
			set
			{
				Refresh();
				startTime = value;
				startedAt = Math.Max(startedAt, Time.time);
			}
		}

		public bool enabled
		{
			get
			{
				Refresh();
				return playing;
			}
			set
			{
				Freeze();
				if (value && !playing)
				{
					startedAt = Time.time;
				}
				playing = value;
			}
		}

		// Seconds until the state ends by itself; infinite if it never does.
		internal float Remaining
		{
			get
			{
				Refresh();
				if (!playing)
				{
					return 0f;
				}
				if (!PlaysOnce || stateSpeed == 0f)
				{
					return float.PositiveInfinity;
				}
				return Math.Max(0f, startedAt - Time.time) + (stateSpeed > 0f ? length - Position : -Position) / stateSpeed;
			}
		}

		// A state already playing goes on from where it is, as in Unity.
		internal void Start(float targetWeight, float delay)
		{
			Refresh();
			if (!playing)
			{
				playing = true;
				startedAt = Time.time + delay;
			}
			weight = targetWeight;
		}

		internal void Stop()
		{
			playing = false;
			startTime = 0f;
		}
	}

	// The clips are kept in serialized lists so that a copy made by Instantiate has them; the
	// states are made from them when first needed.
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip defaultClip;
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] List<string> clipNames = new List<string>();
		List<AnimationState> states;

		[field: SerializeField] public WrapMode wrapMode { get; set; }

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = clips.Select((c, i) => new AnimationState(this, c, clipNames[i])).ToList();
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.FirstOrDefault(s => s.name == name); }
		}

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToList().GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States.Add(new AnimationState(this, clip, newName));
			clips.Add(clip);
			clipNames.Add(newName);
		}

		public void RemoveClip(string clipName)
		{
			RemoveWhere(s => s.name == clipName);
		}

		void RemoveWhere(Func<AnimationState, bool> match)
		{
			for (int i = States.Count - 1; i >= 0; i--)
			{
				if (match(states[i]))
				{
					states[i].removed = true;
					states.RemoveAt(i);
					clips.RemoveAt(i);
					clipNames.RemoveAt(i);
				}
			}
		}

		AnimationState Find(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			}
			return state;
		}

		void StopOthers(AnimationState state, PlayMode mode)
		{
			foreach (AnimationState other in States.Where(s => s != state && (mode == PlayMode.StopAll || s.layer == state.layer)))
			{
				other.Stop();
			}
		}

		public bool Play()
		{
			return defaultClip != null && Play(defaultClip.name);
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return false;
			}
			StopOthers(state, mode);
			state.Start(1f, 0f);
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
		}

		// The state starts when the others it waits for end by themselves, or never if one of
		// them loops.
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return null;
			}
			float delay = queue == QueueMode.PlayNow ? 0f : States.Where(s => s != state && (mode == PlayMode.StopAll || s.layer == state.layer)).Select(s => s.Remaining).DefaultIfEmpty(0f).Max();
			if (delay == 0f)
			{
				StopOthers(state, mode);
				state.Start(1f, 0f);
			}
			else if (!float.IsInfinity(delay))
			{
				state.Start(1f, delay);
			}
			return state;
		}

		// Other states go on playing.
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState state = Find(animation);
			if (state != null)
			{
				state.Start(targetWeight, 0f);
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.Stop();
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		// After Update, the clips that are playing move the object by their root motion.
		internal void ApplyRootMotion(float deltaTime)
		{
			foreach (AnimationState state in States.Where(s => s.enabled && s.clip != null && s.clip.averageSpeed != Vector3.zero).ToList())
			{
				transform.position += transform.rotation * (state.clip.averageSpeed * (deltaTime * state.speed));
			}
		}
	}
}
