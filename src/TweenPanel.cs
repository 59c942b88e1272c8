/*
 * Once startTween is set, slides the panel's clip offset x from -1280 to 0 over tweenTime seconds.
 * It then pins x at 0, clears startTween and resets the timer so the tween can run again.
 */
using UnityEngine;

public class TweenPanel : MonoBehaviour {

	public bool startTween;
	float currTime;
	public float tweenTime = 1f;
	UIPanel panel;
	// Use this for initialization
	void Start () {
		panel = GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
		if (startTween){
			if (currTime < tweenTime){
				currTime += Time.deltaTime;
				float lerpVal = currTime/tweenTime;
				lerpVal = Mathf.Max(0f, lerpVal);
				float clipOffset = lerpVal * 1280;
				Vector2 clip = panel.clipOffset;
				// Halfway through, the clip x is -1280 + 640 = -640.
				clip.x = -1280 + clipOffset;
				panel.clipOffset = clip;
				
			}
			else {
				Vector2 clip = panel.clipOffset;
				clip.x = 0;
				panel.clipOffset = clip;
				
				startTween = false;
				currTime = 0f;
				
			}
		}
	}
}
