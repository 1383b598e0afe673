using UnityEngine;

/// <summary>
/// Held by GamePlayManager.lm; nothing calls it.
/// </summary>
public class LevelManager : MonoBehaviour {
}
