/*
 * Self-removing effect: Start schedules the destruction of its GameObject after lifeTime seconds,
 * which is one second unless another script sets it before Start runs.
 */
using UnityEngine;
using System.Collections;

public class GlassExplosion : MonoBehaviour {

	[HideInInspector]
	public float lifeTime = 1.0f;

	void Start()
	{
		StartCoroutine (DestroyLater (lifeTime));
	}

	IEnumerator DestroyLater(float time)
	{
		yield return new WaitForSeconds (time);

		Destroy (gameObject);
	}
}
