using UnityEngine;


/// <summary>
/// Pulls the right hand toward IKTarget while enabled; the animator layer must have IK Pass turned
/// on for this callback to run.
/// </summary>
public class IKHandling : MonoBehaviour {
	private Animator anim;
	public float IKWeight =1;
	public Transform IKTarget;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();

	}
	void OnAnimatorIK()
	{
		anim.SetIKPositionWeight (AvatarIKGoal.RightHand, IKWeight);
		anim.SetIKPosition (AvatarIKGoal.RightHand, IKTarget.position);
	}

	// Update is called once per frame
	void Update () {

	}
}
