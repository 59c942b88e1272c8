/*
 * Player contact destroys this coin, lowers the manager's coin count and spawns an explosion where
 * it was.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player"){
			Destroy (this.gameObject);
			ISingleton<GameManager>.Instance.DecCoin ();
			ISingleton<GameManager>.Instance.CoinExplosion(transform. localPosition, transform.parent);
		}
	}
}
