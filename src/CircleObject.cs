/*
 * Moves an object around pivot at a fixed radius while its state is MOVE; the radius is measured
 * once at Start from currPos to pivot.
 */
using UnityEngine;

public class MovableObject
{
	public enum STATE
	{
		STOP,
		MOVE
	}
}

public class CircleObject : MonoBehaviour
{

	public MovableObject.STATE s;

	public float speed = 1f;

	public Vector3 currPos;
	public Vector3 pivot;

	public bool ccw;

	public float currAngle;

	float offset;

	public void SetState(MovableObject.STATE _s)
	{
		this.s = _s;
	}

	protected virtual void Start()
	{
		offset = (currPos - pivot).magnitude;
	}

	protected virtual void Update()
	{
		if (s == MovableObject.STATE.MOVE)
		{
			// Each frame adds deltaTime × speed × 2 degrees, negated when ccw is false, with % 360
			// applied to that frame's step.
			currAngle += ISingleton<TimeManager>.Instance.deltaTime * speed * 2f * (ccw ? 1f : -1f) % 360f;

			// Angle 0 puts the object straight above the pivot; the rotation is about Z.
			Vector3 v = Vector3.up * offset;

			v = Quaternion.Euler(0f, 0f, currAngle) * v;

			v += pivot;

			this.transform.localPosition = v;
		}
	}
}
