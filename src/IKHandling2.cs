using UnityEngine;


/// <summary>
/// Same as IKHandling, but for the left hand; used for the rocket pose.
/// </summary>
public class IKHandling2 : MonoBehaviour {
	private Animator anim;
	public float IKWeight =1;
	public Transform IKTarget;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();

	}
	void OnAnimatorIK()
	{
		anim.SetIKPositionWeight (AvatarIKGoal.LeftHand, IKWeight);
		anim.SetIKPosition (AvatarIKGoal.LeftHand, IKTarget.position);
	}

	// Update is called once per frame
	void Update () {

	}
}
