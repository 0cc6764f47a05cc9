using UnityEngine;

// Seeded random numbers: a level seeded with its number plays out the same way each time.
public class RandomGen : MonoBehaviour {

	public static RandomGen instance;
	private ulong mySeed = 1;
	private bool myRandomEnabled = true;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void SetSeed(ulong seed) {
		mySeed = seed * 6364136223846793005UL + 1442695040888963407UL;
	}

	// While disabled every draw gives its lowest value.
	public void EnableRandom(bool enable) {
		myRandomEnabled = enable;
	}

	private uint Next() {
		mySeed = mySeed * 6364136223846793005UL + 1442695040888963407UL;
		// Takes the top 31 bits of the state, so the result never exceeds int.MaxValue.
		return (uint)(mySeed >> 33);
	}

	// A whole number from min to max, both included.
	public uint GetRandom(uint min, uint max) {
		if (!myRandomEnabled || max <= min) return min;
		// The ulong cast keeps max - min + 1 from wrapping: a range of 0 to uint.MaxValue spans
		// 2^32 values.
		return min + (uint)(Next() % ((ulong)max - min + 1));
	}

	public float GetRandomFloat(float min, float max) {
		if (!myRandomEnabled) return min;
		// Dividing by int.MaxValue maps Next() onto 0 to 1.
		return min + (max - min) * (Next() / (float)int.MaxValue);
	}

	// True in percent out of 100 draws.
	public bool GetBiasRandom(uint percent) {
		if (!myRandomEnabled) return false;
		return Next() % 100 < percent;
	}
}
