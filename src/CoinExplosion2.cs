/*
 * Removes its own GameObject lifeTime seconds after Start through a coroutine; the default is one
 * second.
 */
using UnityEngine;
using System.Collections;

public class CoinExplosion2 : MonoBehaviour {
	[HideInInspector]
	public float lifeTime = 1f;
	// Use this for initialization
	void Start () {
		StartCoroutine (DestroyLater(lifeTime));
	}

	IEnumerator DestroyLater (float time){
		yield return new WaitForSeconds(time);

		Destroy (this.gameObject);

	}
}
