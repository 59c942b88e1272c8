/*
 * Circling hazard that triggers the player explosion on player contact.
 */
using UnityEngine;

public class CircleTrap : CircleObject
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			GameManager.Instance.PlayerExplosion(other.gameObject);
		}
	}
}
