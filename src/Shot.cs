using UnityEngine;

/// <summary>
/// A turret's shot: flies along dir while the player is not stopped, and is gone at the first wall.
/// </summary>
public class Shot : MonoBehaviour {

	[HideInInspector]
	public Vector3 dir;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public Game game;

	void Update () {
		if (game.player.GetState() != Actor.ACTOR_STATE.STOP) {
			transform.localPosition += dir * speed * ISingleton<TimeManager>.Instance.deltaTime;
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			ISingleton<GameManager>.Instance.PlayerExplosion (other.gameObject);
		} else if (other.GetComponent<Wall>() != null) {
			ISingleton<GameManager>.Instance.ShotExplosion2 (transform.localPosition, transform.parent);
			Destroy (gameObject);
		}
	}
}
