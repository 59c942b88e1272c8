using UnityEngine;

public class RotationCoin : RotationObject {
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player"){
			// Destroy is deferred, so the position read below is still valid.
			Destroy (this.gameObject);
			ISingleton<GameManager>.Instance.DecCoin ();
			ISingleton<GameManager>.Instance.CoinExplosion(transform.localPosition, transform.parent);
		}
	}
}
