using System;
using System.Collections.Generic;

/// <summary>
/// A base camera followed by effects applied in the order they were added. Finished effects are
/// dropped after their update.
/// </summary>
public class CameraTransformPipe : CameraTransformBase
{
	private CameraTransformBase m_Base;

	private List<CameraTransformEffect> m_Effects = new List<CameraTransformEffect>();

	public CameraTransformPipe(CameraTransformBase camBase)
	{
		m_Base = camBase;
	}

	public CameraTransform Update(float deltaTime)
	{
		CameraTransform camTransform = m_Base.Update(deltaTime);
		// A copy, so effects may be added or removed while the pipe runs.
		foreach (CameraTransformEffect effect in m_Effects.ToArray())
		{
			effect.Update(deltaTime, ref camTransform);
			if (effect.IsFinished)
			{
				m_Effects.Remove(effect);
			}
		}
		return camTransform;
	}

	public void AddEffect(CameraTransformEffect effect)
	{
		m_Effects.Add(effect);
	}

	public void RemoveEffect(CameraTransformEffect effect)
	{
		m_Effects.Remove(effect);
	}

	/// <summary>
	/// Counts the effects that are of the type or derive from it.
	/// </summary>
	public int GetEffectCountByType(Type type)
	{
		int count = 0;
		foreach (CameraTransformEffect effect in m_Effects)
		{
			if (type.IsInstanceOfType(effect))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the base camera that was replaced, so it can be put back later.
	/// </summary>
	public CameraTransformBase ReplaceBase(CameraTransformBase newBase)
	{
		CameraTransformBase oldBase = m_Base;
		m_Base = newBase;
		return oldBase;
	}
}
