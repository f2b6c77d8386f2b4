using UnityEngine;

public class PlayerHealth : MonoBehaviour {
	public int Health = 3;

	// A 1UP target gives one more life.
	public void AddHealth () {
		Health++;
	}
}
