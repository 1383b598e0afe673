using UnityEngine;

/// <summary>
/// Sits on the enemy's detection trigger: the player entering it makes the enemy detect the player.
/// </summary>
public class PlayerDetect : MonoBehaviour {
	public EnemyAI enemyAI;

	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {
			enemyAI.playerDetected = true;
			enemyAI.changeAnimatorBool ("playerDetected", true);
		}
	}
}
