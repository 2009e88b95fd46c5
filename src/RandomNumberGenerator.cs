using System;
// There are two Random Classes so this one is explicit...although more verbose
public class RandomNumberGenerator : Randomizer {

	public int MySeed = 0;
	/// <summary>
	/// Seeded, so two generators built with the same seed give the same sequence.
	/// </summary>
	private System.Random random = null;

	public RandomNumberGenerator(int seed) {
		MySeed = seed;
		random = new System.Random(MySeed);
	}

	/// <summary>
	/// Returns a value in [0, 1).
	/// </summary>
	public override float GetValue() {
		return (float)random.NextDouble();
	}
}
