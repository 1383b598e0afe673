using UnityEngine;

/// <summary>
/// Shows the muzzle flash while shouldShow is true.
/// </summary>
public class MuzzleFire : MonoBehaviour {
	public bool shouldShow;
	public GameObject muzzleFlash;

	void Update () {
		muzzleFlash.SetActive (shouldShow);
	}
}
