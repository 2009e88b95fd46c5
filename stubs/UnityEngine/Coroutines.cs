// Part of the stand-in for Unity's UnityEngine assembly: coroutines and what they may yield.
// The frame loop in Engine.cs resumes each coroutine when what it waits for is over.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator Routine;
		internal readonly MonoBehaviour Owner;
		internal bool Finished;
		object waitingFor;
		float resumeTime;
		int resumeFrame;

		internal Coroutine(IEnumerator routine, MonoBehaviour owner)
		{
			Routine = routine;
			Owner = owner;
		}

		internal void Stop()
		{
			Finished = true;
			Owner.coroutines.Remove(this);
		}

		internal bool WaitsForEndOfFrame
		{
			get { return waitingFor is WaitForEndOfFrame; }
		}

		// Whether what the coroutine yielded is over, at the given phase of the frame.
		internal bool Ready(bool endOfFrame)
		{
			if (Finished || endOfFrame != WaitsForEndOfFrame)
			{
				return false;
			}
			switch (waitingFor)
			{
				case WaitForSeconds _:
					return Time.time >= resumeTime;
				case Coroutine inner:
					return inner.Finished;
				case AsyncOperation operation:
					return operation.isDone;
				case WWW www:
					return www.isDone;
				case WaitForEndOfFrame _:
					return true;
				default:
					return Time.frameCount > resumeFrame;
			}
		}

		internal void Step()
		{
			bool moved;
			try
			{
				moved = Routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				moved = false;
			}
			if (!moved)
			{
				Stop();
				return;
			}
			waitingFor = Routine.Current;
			resumeFrame = Time.frameCount;
			if (waitingFor is WaitForSeconds wait)
			{
				resumeTime = Time.time + wait.seconds;
			}
		}
	}
}
