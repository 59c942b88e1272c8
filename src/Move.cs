/*
 * Moving platform that carries the player. On contact it works out which axis the platform is
 * travelling along and switches the player into wall-moving state, passing the player's reversed
 * direction as the up side.
 */
using UnityEngine;

public class Move : DynamicObject {

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			Actor actor = other.gameObject.GetComponent<Actor>();
			UpdatePlayerDir (actor, actor.GetInverseDir (actor.dir));
		}
	}

	public void UpdatePlayerDir(Actor actor, Actor.ACTOR_DIR up)
	{
		Vector3 diff;
		// Reads segment currKey to currKey+1 in its travel direction, so currKey+1 must be a valid
		// index. For example, keys (0,0) and (0,50) give (0,1) going forward and (0,-1) going
		// backward.
		if (dir == AnimationOrTween.Direction.Forward) {
			Vector3 key1 = lstKeyFrame [currKey];
			Vector3 key2 = lstKeyFrame [currKey+1];
			
			diff = key2 - key1;
		} else {
			Vector3 key1 = lstKeyFrame [currKey+1];
			Vector3 key2 = lstKeyFrame [currKey];
			
			diff = key2 - key1;
		}

		diff.Normalize ();
		
		Actor.ACTOR_DIR newDir = Actor.ACTOR_DIR.LEFT;
		// A dot product above 0.9 means within about 26 degrees of that axis; a diagonal that
		// matches no axis keeps the LEFT default.
		if (Vector3.Dot (diff, new Vector3 (-1, 0, 0)) > 0.9f) {
			newDir = Actor.ACTOR_DIR.LEFT;
		}
		
		if (Vector3.Dot (diff, new Vector3 (1, 0, 0)) > 0.9f) {
			newDir = Actor.ACTOR_DIR.RIGHT;
		}
		
		if (Vector3.Dot (diff, new Vector3 (0, 1, 0)) > 0.9f) {
			newDir = Actor.ACTOR_DIR.TOP;
		}
		
		if (Vector3.Dot (diff, new Vector3 (0, -1, 0)) > 0.9f) {
			newDir = Actor.ACTOR_DIR.BOTTOM;
		}
		
		actor.SetStateMoveWall (newDir, up, this);
	}


}
