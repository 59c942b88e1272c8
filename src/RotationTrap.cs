using UnityEngine;

/// <summary>
/// Hazard on a closed route that makes the player explode on contact.
/// </summary>
public class RotationTrap : RotationObject {
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player"){
			ISingleton<GameManager>.Instance.PlayerExplosion (other.gameObject);
		}
	}
}
