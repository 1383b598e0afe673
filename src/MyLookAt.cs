using UnityEngine;

/// <summary>
/// Turns its object toward target every frame; DestinationPoint sets the target.
/// </summary>
public class MyLookAt : MonoBehaviour {
	public Transform target;

	void Update () {
		if (target != null)
			transform.LookAt (target);
	}
}
