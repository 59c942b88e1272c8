using UnityEngine;

/// <summary>
/// Hazard that runs round the walls like a monster, at the snake speed.
/// </summary>
public class Snake : Actor
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			ISingleton<GameManager>.Instance.PlayerExplosion(other.gameObject);
		}
	}
}
