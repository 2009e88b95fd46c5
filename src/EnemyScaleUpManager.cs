using System;

/// <summary>
/// Holds how much stronger enemies are than their parameters say; both multipliers stay 1 unless
/// something scales enemies up.
/// </summary>
public class EnemyScaleUpManager : SingletonBehaviour<EnemyScaleUpManager>
{
	[Serializable]
	public class ScaleUp
	{
		public float healthMultiplier = 1.0f;
		public float damageMultiplier = 1.0f;
	}

	public ScaleUp CurrentScaleUp = new ScaleUp();
}
