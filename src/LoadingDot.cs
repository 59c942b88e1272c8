/*
 * Animated loading indicator. It is placed on the left or right from the saved LR setting, lights
 * one dot at a time every updateTime seconds, and hides its own GameObject after loadingScreenTime
 * seconds, or at once if SocialAPI.bLogin is already set in Start.
 */
using UnityEngine;
using System.Collections;

public class LoadingDot : MonoBehaviour {
	
	public UISprite[] dots;

	private int currentOn = 0;

	public float updateTime = 0.3f;

	private float currTime = 0;

	private float loadingScreenTime = 10.0f; 

	// Use this for initialization
	void Start () {	

		if (Record.GetLR() > 0) {
			transform.localPosition = new Vector3 (46, 0, 0);
		} else {
			transform.localPosition = new Vector3 (-46, 0, 0);
		}

		StartCoroutine (UpdateDot ());

		if (SocialAPI.bLogin) {
			gameObject.SetActive(false);
		}
	}

	IEnumerator UpdateDot()
	{
		while (true) {
			yield return new WaitForSeconds (updateTime);

			currentOn++;
			// Wraps the index: with three dots it lights 1, 2, 0, 1 ..., so after the first wait
			// index 1 is lit.
			currentOn = currentOn % dots.Length;

			for (int i = 0; i < dots.Length; i++) {
				dots [i].spriteName = "dot_02";
			}

			dots[currentOn].spriteName = "dot_01";
		}
	}

	// Update is called once per frame
	void Update () {

		currTime += Time.deltaTime;

		// Deactivating the object also stops the UpdateDot coroutine.
		if (currTime > loadingScreenTime) {
			gameObject.SetActive (false);
		}
	}
}
