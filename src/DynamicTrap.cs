/*
 * A moving trap that makes the manager explode any Player-tagged collider touching it.
 */
using UnityEngine;

public class DynamicTrap : DynamicObject {
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player"){
			ISingleton<GameManager>.Instance.PlayerExplosion (other.gameObject);
		}
	}
}
