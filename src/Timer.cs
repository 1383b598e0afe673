using UnityEngine;

/// <summary>
/// Counts the level's time down in scaled time; when it runs out the level fails.
/// </summary>
public class Timer : MonoBehaviour {
	public float timeLeft = 180;

	void Update () {
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
			GameConstants.isLevelFail = true;
	}
}
