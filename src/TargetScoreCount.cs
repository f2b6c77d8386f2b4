using UnityEngine;

/// <summary>
/// Points a target, plate or bottle group gives when BulletScript scores it.
/// </summary>
public class TargetScoreCount : MonoBehaviour {
	public int ScoreCount;
}
