/*
 * Produces smoothly drifting pseudo-random values. Each PerlinNoiseWave moves a random start point
 * across Unity's Perlin noise field at a fixed velocity. PerlinNoiseWaveVector drives three
 * independent waves and scales them into a Vector3 roughly centred on zero. Callers advance the
 * waves with Update before calling Sample.
 */
using UnityEngine;

public struct PerlinNoiseWave
{
	private Vector2 m_Direction;
	private Vector2 m_Position;
	
	public PerlinNoiseWave( float speed )
	{
		m_Position = new Vector2( Random.value, Random.value );
		Vector3 direction = Random.onUnitSphere;
		// Only the x and y of a unit-sphere point are kept, so drift speed varies per wave from
		// zero up to speed.
		m_Direction = speed * new Vector2( direction.x, direction.y );
	}
	
	
	public void Update( float deltaTime )
	{
		m_Position += deltaTime * m_Direction;
	}
	
	
	public float Sample()
	{
		return Mathf.PerlinNoise( m_Position.x, m_Position.y );
	}
}


public struct PerlinNoiseWaveVector
{
	private PerlinNoiseWave m_XWave, m_YWave, m_ZWave;
	private Vector3 m_Multiplier;
	
	public PerlinNoiseWaveVector( float speed, Vector3 multiplier )
	{
		m_XWave = new PerlinNoiseWave( speed );
		m_YWave = new PerlinNoiseWave( speed );
		m_ZWave = new PerlinNoiseWave( speed );
		m_Multiplier = multiplier;
	}
	
	
	public void Update( float deltaTime )
	{
		m_XWave.Update( deltaTime );
		m_YWave.Update( deltaTime );
		m_ZWave.Update( deltaTime );
	}


	public Vector3 Sample()
	{
		return NTMaths.MultiplyBy( m_Multiplier,
									m_XWave.Sample(), m_YWave.Sample(), m_ZWave.Sample() )
				- 0.5f * m_Multiplier;
	}
}
