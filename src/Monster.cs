/*
 * Enemy actor whose only added behaviour is its trigger: any collider tagged Player that touches
 * it is passed to GameManager.PlayerExplosion. Start and Update just defer to Actor.
 */
using UnityEngine;

public class Monster : Actor
{
	protected override void Start()
	{
		base.Start();
	}

    void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Player")
		{
			ISingleton<GameManager>.Instance.PlayerExplosion(other.gameObject);
		}
    }

	// Update is called once per frame
	protected override void Update () {
		base.Update ();
	}
}
