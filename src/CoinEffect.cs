using UnityEngine;
using System.Collections;

public class CoinEffect : MonoBehaviour {

	[HideInInspector]
	public string prefabName;
	UITexture[] textures;
	[HideInInspector]
	public Transform clearedParent;
	// Use this for initialization
	void Start () {
		textures = this.gameObject.GetComponentsInChildren<UITexture>();
	}

	/// <summary>
	/// Hiding the textures and the collider makes the coin vanish at once while the respawn
	/// coroutine runs on this object.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.tag == "PlayerEffect"){
			foreach (UITexture myTexture in textures){
				myTexture.enabled = false;
			}
			GetComponent<Collider>().enabled = false;
			ISingleton<GameManager>.Instance.CoinEffectExplosion(transform.localPosition, transform.parent);

			StartCoroutine(CreatePrefab());
		}
	}

	/// <summary>
	/// After 0.3 s, spawns a fresh copy from Resources at the same local position under
	/// clearedParent, then removes this one.
	/// </summary>
	IEnumerator CreatePrefab (){
		yield return new WaitForSeconds (0.3f);
		GameObject goCoinPrefab = (GameObject)Resources.Load (prefabName);
		GameObject goCoin = Instantiate (goCoinPrefab);
		goCoin.transform.parent = clearedParent;
		goCoin.transform.localScale = Vector3.one;
		goCoin.transform.localPosition = transform.localPosition;
		Destroy (gameObject);
	}
}
