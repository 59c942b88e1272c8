/*
 * Enemy that runs back and forth along a path. It sits 14 units off its surface along up, kills
 * the player on touch like Monster, and reverses direction each time it passes the first or last
 * key frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PingpongMonster : Actor
{
	public List<Vector3> lstKeyFrame;
	private bool start = false;
	private Vector3 oldPos;
	protected override void Start()
	{
		// Applied once before Actor.Start; the end checks shift the key frames by the same 14
		// units so they match.
		Vector3 up1 = GetDir (up);
		this.transform.localPosition += up1 * 14;

		base.Start();
	}

    void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Player")
		{
			ISingleton<GameManager>.Instance.PlayerExplosion(other.gameObject);
		}
    }

	void FixedUpdate()
	{
		if (start) {
			bool passing = false;
			
			Vector3 currPos = this.transform.localPosition;
			Vector3 key1 = lstKeyFrame [0];
			Vector3 up1 = GetDir (up);
			key1 += up1 * 14;
			
			Vector3 diff2 = currPos - key1;
			Vector3 diff3 = oldPos - key1;
			
			// It has passed an end when it is within 28 units and the vectors from that end to the
			// current and previous positions point opposite ways (negative dot). Then dir flips
			// and CheckBoundary runs.
			if (diff2.magnitude < 28 && Vector3.Dot (diff2, diff3) < 0) {
				
				dir = GetInverseDir (dir);
				CheckBoundary (dir, up, false);
				passing = true;
			}
			
			key1 = lstKeyFrame [lstKeyFrame.Count - 1];
			up1 = GetDir (up);
			key1 += up1 * 14;
			
			diff2 = currPos - key1;
			diff3 = oldPos - key1;
			
			if (diff2.magnitude < 28 && Vector3.Dot (diff2, diff3) < 0) {
				dir = GetInverseDir (dir);
				CheckBoundary (dir, up, false);
				passing = true;
			}

			// oldPos keeps its earlier value on a frame that reversed.
			if (!passing)
				oldPos = this.transform.localPosition;

		} else {
			// The first physics step only records a position, because the crossing test needs a
			// previous one.
			oldPos = this.transform.localPosition;
			start = true;
		}
	}
}
