using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves round the closed route lstKeyFrame at speed units per second: Forward runs from key currKey
/// to the next, past the last key on to the first; Reverse runs the same loop backwards.
/// </summary>
public class RotationObject : MonoBehaviour {
	public float speed = 300f;
	public List<Vector3> lstKeyFrame;
	public int currKey = 0;
	public Vector3 currPos;
	public AnimationOrTween.Direction dir;
	MovableObject.STATE s;

	public void SetState (MovableObject.STATE _s){
		s = _s;
	}

	void Start () {
		this.transform.localPosition = currPos;
	}

	void Update () {
		if (s == MovableObject.STATE.MOVE){
			UpdatePos(ISingleton<TimeManager>.Instance.deltaTime * speed);
		}
	}

	/// <summary>
	/// Walks the given distance; a step longer than the rest of a segment goes on along the next ones.
	/// </summary>
	void UpdatePos (float distance){
		int count = lstKeyFrame.Count;
		while (true){
			int next = (currKey + 1) % count;
			Vector3 dstPos = (dir == AnimationOrTween.Direction.Forward) ? lstKeyFrame[next] : lstKeyFrame[currKey];
			Vector3 diff = dstPos - currPos;
			if (distance <= diff.magnitude){
				currPos += diff.normalized * distance;
				break;
			}
			distance -= diff.magnitude;
			currPos = dstPos;
			currKey = (dir == AnimationOrTween.Direction.Forward) ? next : (currKey + count - 1) % count;
		}
		this.transform.localPosition = currPos;
	}
}
