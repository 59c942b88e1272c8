/*
 * Circling coin: on player contact it decrements the coin count, plays an explosion and destroys
 * itself.
 */
using UnityEngine;

public class CircleCoin : CircleObject
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			GameManager.Instance.DecCoin();
			GameManager.Instance.CoinExplosion(this.transform.localPosition, this.transform.parent);
			DestroyObject(this.gameObject);
		}
	}
}
