/*
 * Plays the stage-clear wipe. Start shifts the content when the LR record is positive and writes
 * the stage number into the labels. It also moves the game's frame objects under frameParent and
 * gives them this object's layer. Update then slides the panel's clip offset and both bars from 0
 * toward 1282 over scaleTime seconds. When the time runs out, it clears the manager's clear-effect
 * texture, turns back on and destroys itself and the bars.
 */
using UnityEngine;

public class ClearEffect2 : MonoBehaviour {
	
	public Texture2D subTex;
	public Vector3 startPos;
	public float scaleTime = 5.0f;
	public float scaleMax = 1.0f;
	public Texture2D backgroundTex;
	public UITexture uiTex;
	Vector3 offset;
	float currTime;
	public bool inside;
	public UIPanel panel;
	Vector4 param;
	public Transform offsetParent;
	public Transform frameParent;
	[HideInInspector]
	public Transform wallParent;

	[HideInInspector]
	public GameObject topBarInstance;
	[HideInInspector]
	public GameObject bottomBarInstance;

	public UILabel[] lifeCount;
	public GameObject[] stageInfo;
	
	// Use this for initialization
	void Start () {
		if (Record.GetLR() > 0){
			// With a positive LR record, the content is shifted 92 units right; otherwise it stays
			// at the origin.
			offset = new Vector3 (92, 0, 0);
		}
		else {
			offset = Vector3.zero;
		}
		
		foreach (UILabel myLabel in lifeCount){
			// Shows the zero-based stage plus one, so stage 0 reads as 1.
			myLabel.text = (Record.GetCurrentStage() + 1).ToString();
		}
		offsetParent.localPosition = offset;


		Game gameScript = ISingleton<GameManager>.Instance.game;
		
		int myLayer = this.gameObject.layer;
		
		gameScript.frameParent2.parent = frameParent;
		
		GameManager.SetLayerRecursive(gameScript.frameParent2, myLayer);
		
		foreach (Transform myTransform in gameScript.rights) {
			myTransform.parent = frameParent;
			GameManager.SetLayerRecursive(myTransform, myLayer);
		}

		// Turning the parent off and on again sends the reparented children through Unity's
		// disable and enable callbacks under their new parent.
		frameParent.gameObject.SetActive(false);
		frameParent.gameObject.SetActive(true);

		// Entry 1 shows only on the first stage and entry 0 on every other, so stageInfo needs at
		// least two entries.
		bool isFirst = (Record.GetCurrentStage() == 0);
		stageInfo[0].SetActive(!isFirst);
		stageInfo[1].SetActive(isFirst);
	}
	
	// Update is called once per frame
	void Update () {
		if (currTime < scaleTime){
			currTime += Time.deltaTime;
			float lerpVal = currTime/scaleTime;
			lerpVal = Mathf.Max(0f, lerpVal);
			// For example, halfway through scaleTime lerpVal is 0.5 and the clip x is 641.
			float clipOffset = lerpVal * 1282;
			Vector2 clip = panel.clipOffset;
			clip.x = clipOffset;
			panel.clipOffset = clip;
			// The bars are optional; Unity's boolean check skips unset or destroyed ones.
			if (topBarInstance){
				topBarInstance.transform.localPosition = new Vector3(clipOffset, 0, 0);
			}
			if (bottomBarInstance) {
				bottomBarInstance.transform.localPosition = new Vector3(clipOffset, 0, 0);
			}

		}
		else {
			ISingleton<GameManager>.Instance.clearEffectTexture = null;
			ISingleton<GameManager>.Instance.enableBack = true;
			Destroy(gameObject);
			Destroy(topBarInstance);
			Destroy(bottomBarInstance);
		}
	}
}
