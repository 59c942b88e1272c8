/*
 * The player's actor. Start and Update defer to Actor, and Touch turns a tap into the next action
 * for the current state.
 */
using UnityEngine;
using System.Collections;

public class Player : Actor
{
	protected override void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update ();
	}

	public void Touch()
	{
		// From STOP, a tap restores the state saved in oldState and tells game to switch to MOVE
		// and its emitters to SHOT.
		if (state == ACTOR_STATE.STOP)
		{
			this.state = this.oldState;

			game.SetState(ACTOR_STATE.MOVE);
			game.SetEmitterState(Emitter.EMITTER_STATE.SHOT);
		}
		else if (state == ACTOR_STATE.MOVE)
		{
			// Outside a wall, a tap turns only when CheckLand succeeds. Inside one it always
			// jumps, and it plays a different sound.
			if (isInWall == false)
			{
				if (CheckLand())
				{
					state = ACTOR_STATE.TURNNING;
					Tap();

					ISingleton<SoundManager>.Instance.PlaySound("jump");
				}
			}
			else
			{
				state = ACTOR_STATE.JUMPING;
				Jump();

				ISingleton<SoundManager>.Instance.PlaySound("jumpslow");
			}
		}
		else if (state == ACTOR_STATE.MOVEWALL)
		{
			// While riding a Move object, its collider is made solid for the CheckLand test and
			// the turn. EnableTrigger makes it a trigger again one frame later.
			BoxCollider bc = this.parentMove.GetComponent<BoxCollider>();
			bc.isTrigger = false;
			if (CheckLand())
			{
				state = ACTOR_STATE.TURNNING;
				Tap();
			}

			StartCoroutine(EnableTrigger());
		}
	}

	IEnumerator EnableTrigger()
	{
		// Waits one frame before restoring the trigger.
		yield return null;

		BoxCollider bc = this.parentMove.GetComponent<BoxCollider>();
		bc.isTrigger = true;
	}
}
