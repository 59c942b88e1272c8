/*
 * Moves an object back and forth along a chain of keyframes at speed units per second, using
 * TimeManager's delta and only in MOVE state. currPos holds the point along the path, and Start
 * places the transform there. A step that passes the end of a segment carries the leftover
 * distance into the next one. At either end of the list the direction flips, so the object goes
 * back and forth.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicObject : MonoBehaviour {
	public float speed = 300f;
	public List<Vector3> lstKeyFrame;
	public int currKey = 0;
	private float	f;
	public Vector3 	currPos;
	public AnimationOrTween.Direction dir;
	MovableObject.STATE s;

	public void SetState (MovableObject.STATE _s){
		s = _s;	
	}

	void Start () {
		UpdatePos(0);
	}

	void Update () {
		if (s == MovableObject.STATE.MOVE){
			UpdatePos(ISingleton<TimeManager>.Instance.deltaTime);
		}
	}

	private void UpdatePos (float delta){
		Vector3 dirV, srcPos, dstPos;

		if (dir == AnimationOrTween.Direction.Forward) {
			srcPos = lstKeyFrame[currKey];
			dstPos = lstKeyFrame[currKey+1];
			dirV = dstPos - srcPos;
			dirV.Normalize();
		}
		else {
			srcPos = lstKeyFrame[currKey+1];
			dstPos = lstKeyFrame[currKey];
			dirV = dstPos - srcPos;
			dirV.Normalize();
		}
		Vector3 pos = currPos + dirV * speed * delta;


		currPos = pos;
		float magX = Vector3.Magnitude (srcPos - dstPos);
		float magCurr = Vector3.Magnitude(srcPos - pos);
		// magCurr above magX means the step overshot dstPos, so the position clamps to dstPos and
		// the overshoot becomes delta2.
		if (magCurr > magX){
			currPos = dstPos;
		}
		else{
			currPos = pos;
		}

		while (magCurr > magX){
			float delta2 = magCurr - magX;

			if (dir == AnimationOrTween.Direction.Forward){
				currKey ++;
				// At least two keyframes are needed. With four, passing segment 2 forward makes
				// currKey 3, which flips to Reverse and sets currKey to 2, so that segment is
				// walked back.
				if (currKey >= lstKeyFrame.Count - 1){
					dir = AnimationOrTween.Direction.Reverse;
					currKey = lstKeyFrame.Count - 2;

				}
			}
			else {
				currKey --;
				if (currKey < 0){
					dir = AnimationOrTween.Direction.Forward;
					currKey = 0;
				}
			}

				if (dir == AnimationOrTween.Direction.Forward) {
					srcPos = lstKeyFrame[currKey];
					dstPos = lstKeyFrame[currKey+1];
					dirV = dstPos - srcPos;
					dirV.Normalize();
				}
				else {
					srcPos = lstKeyFrame[currKey+1];
					dstPos = lstKeyFrame[currKey];
					dirV = dstPos - srcPos;
					dirV.Normalize();
				}
				pos = currPos + dirV * delta2;
				
				
				magX = Vector3.Magnitude (srcPos - dstPos);
				magCurr = Vector3.Magnitude(srcPos - pos);
				if (magCurr > magX){
					currPos = dstPos;
				}
				else{
					currPos = pos;
				}
		}
		this.transform.localPosition = currPos;
	}
}
