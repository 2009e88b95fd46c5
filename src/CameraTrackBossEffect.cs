/*
 * Shifts the camera along x by an amount that grows with the horizontal player-boss separation
 * between MinSeparation and MaxSeparation, weighted by BossWeight. AssignTransforms must supply
 * both transforms before Update reads them. Start arms a blend-in, so the shift ramps up from zero
 * over BlendInTime.
 */
using UnityEngine;

public class CameraTrackBossEffect : CameraTransformEffect
{
	private Transform m_PlayerTransform;
	private Transform m_BossTransform;

	private CameraTrackBossEffectParameters m_Parameters;

	private float m_BlendInTime;

	public CameraTrackBossEffect(CameraTrackBossEffectParameters parameters)
	{
		m_Parameters = parameters;
	}

	public void AssignTransforms(Transform playerTransform, Transform bossTransform)
	{
		m_PlayerTransform = playerTransform;
		m_BossTransform = bossTransform;
	}

	public bool IsFinished
	{
		get
		{
			return false;
		}
	}

	public void Start()
	{
		m_BlendInTime = m_Parameters.BlendInTime;
	}

	public virtual void Update(float deltaTime, ref CameraTransform camTransform)
	{
		float separation = m_PlayerTransform.position.x - m_BossTransform.position.x;
		float separationSquared = NTMaths.Square(separation);
		float t = 1f;
		if (m_BlendInTime > 0f)
		{
			// Example: BlendInTime 3 with 1.5 left gives t 0.5. The first frame after Start gives
			// t 0, because the countdown is read before it is decremented.
			t = m_BlendInTime / m_Parameters.BlendInTime;
			t = 1f - Mathf.Clamp(t, 0f, 1f);
			m_BlendInTime -= deltaTime;
		}
		// Past MaxSeparation on either side, separation becomes +MaxSeparation, so the fraction
		// tops out at 1.
		if (separationSquared > NTMaths.Square(m_Parameters.MaxSeparation))
		{
			separation = m_Parameters.MaxSeparation;
		}
		// Below MinSeparation no offset is added. Abs makes the added offset non-negative
		// whichever side the boss is on.
		if (separationSquared > NTMaths.Square(m_Parameters.MinSeparation))
		{
			separation = Mathf.Abs(separation);
			float separationRange = m_Parameters.MaxSeparation - m_Parameters.MinSeparation;
			float separationFraction = (separation - m_Parameters.MinSeparation) / separationRange;
			// The product comes to (separation minus MinSeparation) times the weight. Example:
			// separation 6, Min 1, weight 0.5 gives 2.5.
			camTransform.Position.x += separationFraction * separationRange * m_Parameters.BossWeight * t;
		}
	}
}
