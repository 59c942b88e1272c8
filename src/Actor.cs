/*
 * Steers a sprite around the edges of UI-layer colliders, one frame at a time. Update moves it
 * along dir at currentSpeed toward desirePos, which CheckBoundary finds by casting three parallel
 * rays ahead and keeping the nearest hit in the game object's local space. On arrival the actor
 * turns onto the surface it reached and casts a new target. Rays cast against up probe the floor
 * for slow zones, ledges and landing. Tap and Jump start a dash and a curved hop, while MOVEWALL
 * hands positioning to LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Actor : MonoBehaviour
{
	public enum ACTOR_DIR : int
	{
		RIGHT = 0,
		TOP,
		LEFT,
		BOTTOM,
	};
	public enum ACTOR_STATE : int
	{
		STOP = 0,
		MOVE,
		TURNNING,
		JUMPING,
		MOVEWALL,
	};
	public ACTOR_DIR dir;
	public ACTOR_DIR up;
	/// <summary>
	/// Update advances only MOVE, TURNNING and JUMPING; MOVEWALL is handled in LateUpdate, and STOP
	/// leaves the actor still.
	/// </summary>
	protected ACTOR_STATE state;        
	/// <summary>
	/// Target point in the game object's local space, already pulled back from the hit surface by
	/// offset along the heading.
	/// </summary>
	protected Vector3 desirePos;
	/// <summary>
	/// Clearance between the actor's centre and surfaces; it also sets the sideways spread of probe
	/// rays (offset - 1 = 13) and, with 5 added, the 19-unit reach for floor contact.
	/// </summary>
	private float offset = 14f;
	[HideInInspector] public ACTOR_STATE oldState = ACTOR_STATE.MOVE;
	[HideInInspector] public Game game;    
	[HideInInspector] public float speed;
	private float currentSpeed;
	protected bool isInWall;
	public float jumpHeight = 60f;
	public float jumpTime = 1f;
	public AnimationCurve jumpCurve;
	float currJumpTime;
	float startJumpHeight;
	[HideInInspector]
	public Move parentMove;

	/// <summary>
	/// Set when CheckEndLine reverses the heading; it blocks another reversal until moveLength
	/// passes 50 units of travel.
	/// </summary>
	bool turnDir;
	float moveLength;

	/// <summary>
	/// Glass colliders that CheckGlass(dir, up) disabled so boundary rays pass through; RepairGlass
	/// turns them back on.
	/// </summary>
	List<BoxCollider> lstGlassCollider = new List<BoxCollider>();

	public ACTOR_STATE GetState()
	{
		return state;
	}

	public static Vector3 GetDir(ACTOR_DIR _dir)
	{
		switch (_dir)
		{
			case ACTOR_DIR.RIGHT: return new Vector3(1, 0);
			case ACTOR_DIR.TOP: return new Vector3(0, 1);
			case ACTOR_DIR.LEFT: return new Vector3(-1, 0);
			case ACTOR_DIR.BOTTOM: return new Vector3(0, -1);
		};
		return Vector3.right;
	}

	/// <summary>
	/// game must already be assigned, because CheckBoundary reads its transform to convert hit
	/// points.
	/// </summary>
	protected virtual void Start()
	{
		oldState = ACTOR_STATE.MOVE;
		currentSpeed = speed;
		CheckBoundary(dir, up, false);
		UpdateDir();
	}

	protected virtual void Update()
	{
		if (state == ACTOR_STATE.MOVE || state == ACTOR_STATE.TURNNING || state == ACTOR_STATE.JUMPING)
		{
			if (state == ACTOR_STATE.MOVE)
			{
				// Floor probes run only while walking. CheckEndLine may reverse dir here, which is
				// why dirVec is read afterwards.
				CheckWall();
				CheckEndLine();
			}
			Vector3 dirVec = GetDir(dir);

			Vector3 oldPos = transform.localPosition;
			Vector3 newPos = oldPos + dirVec * ISingleton<TimeManager>.Instance.deltaTime * currentSpeed;

			if (turnDir)
			{
				moveLength += ISingleton<TimeManager>.Instance.deltaTime * currentSpeed;
				if (moveLength > 50f )
				{
					turnDir = false;
					moveLength = 0f;
				}
			}

			bool isReached = false;
			switch (dir)
			{
				case ACTOR_DIR.RIGHT:
					// The arrival test uses the position before this frame's step, padded by
					// offset. Example: heading RIGHT with desirePos.x = 200, arrival happens once
					// x exceeds 186, and x is then snapped to 200.
					if (oldPos.x + offset > desirePos.x)
					{
						isReached = true;
					}
					break;
				case ACTOR_DIR.LEFT:
					if (oldPos.x - offset < desirePos.x)
					{
						isReached = true;
					}
					break;
				case ACTOR_DIR.TOP:
					if (oldPos.y + offset > desirePos.y)
					{
						isReached = true;
					}
					break;
				case ACTOR_DIR.BOTTOM:
					if (oldPos.y - offset < desirePos.y)
					{
						isReached = true;
					}
					break;
			}


			if (isReached)
			{
				// UI setting.
				switch (dir)
				{
					case ACTOR_DIR.RIGHT:
					case ACTOR_DIR.LEFT:
						oldPos.x = desirePos.x;
						break;
					case ACTOR_DIR.TOP:
					case ACTOR_DIR.BOTTOM:
						oldPos.y = desirePos.y;
						break;
				}
				transform.localPosition = oldPos;

				// Update dir.
				ACTOR_DIR temp = dir;
				// Heading RIGHT with up TOP becomes heading TOP with up LEFT, so the actor climbs
				// the surface it reached.
				dir = up;
				up = GetInverseDir(temp);
				// Find desirePos.
				CheckBoundary(dir, up);
				// State Setting.
				state = ACTOR_STATE.MOVE;
				// Arrival ends any dash or jump: Tap's quadruple speed and the jump timer reset,
				// and the MOVE state also skips the jump block below.
				currentSpeed = speed;
				currJumpTime = 0;
				turnDir = false;
			}
			else
			{
				transform.localPosition = newPos;
			}
			if (state == ACTOR_STATE.JUMPING)
			{
				currJumpTime += ISingleton<TimeManager>.Instance.deltaTime;
				float t = currJumpTime / jumpTime;
				Vector3 pos = transform.localPosition;
				// Zeroes the coordinate along up so it can be rebuilt from the jump baseline plus
				// the curve. Example: up TOP, baseline y = 100, jumpHeight 60, curve value 0.5
				// gives y = 130. Once t passes 1, y returns to 100 and the jump ends.
				Vector3 vecInit = GetInitHeightVector(up);
				pos.x *= vecInit.x;
				pos.y *= vecInit.y;
				if (t > 1)
				{
					pos += GetDir(up) * startJumpHeight;
					state = ACTOR_STATE.MOVE;
					currJumpTime = 0;
				}
				else
				{
					pos += GetDir(up) * startJumpHeight + GetDir(up) * jumpCurve.Evaluate(t) * jumpHeight;
				}
				transform.localPosition = pos;
			}
			if (state == ACTOR_STATE.MOVE)
			{
				UpdateDir();
			}
		}
	}

	protected virtual void LateUpdate ()
	{
		if (state == ACTOR_STATE.MOVEWALL)
		{
			if (parentMove != null)
			{
				// Rides the Move object, sitting offset + 8 = 22 units out along up from its
				// position.
				transform.localPosition = parentMove.transform.localPosition;
				transform.localPosition += GetDir(up) * (offset + 8);
				parentMove.UpdatePlayerDir(this, up);
        	}

			UpdateDir();
		}
	}

	/// <summary>
	/// Keeps the axis across up and clears the axis along it.
	/// </summary>
	Vector3 GetInitHeightVector(ACTOR_DIR _up)
	{
		switch (_up)
		{
			case ACTOR_DIR.RIGHT:
				return new Vector3(0, 1, 1);
			case ACTOR_DIR.TOP:
				return new Vector3(1, 0, 1);
			case ACTOR_DIR.LEFT:
				return new Vector3(0, 1, 1);
			case ACTOR_DIR.BOTTOM:
				return new Vector3(1, 0, 1);
		};
		return Vector3.left;
	}

	/// <summary>
	/// With checkGlass, single-life glass panels in the path are switched off first so the target
	/// lands beyond them, and they are switched back on at the end.
	/// </summary>
	protected void CheckBoundary(ACTOR_DIR _dir, ACTOR_DIR _up, bool checkGlass = false)
	{
		if (checkGlass)
			CheckGlass(_dir, _up);
		RaycastHit hit;
		Ray ray;
		ray = new Ray();
		ray.direction = GetDir(_dir);
		ray.origin = transform.position;
		int mask = 1 << LayerMask.NameToLayer("UI");

		// Side rays start 13 units either side along up, so an edge is caught by whichever side of
		// the actor meets it first.
		Vector3 offsetVec = game.transform.localToWorldMatrix.MultiplyVector(GetDir(_up) * (offset - 1));

		Vector3 vec1 = Vector3.zero;
		Vector3 vec2 = Vector3.zero;
		Vector3 vec3 = Vector3.zero;

		GameObject targetObj = null;
		GameObject targetObj1 = null;
		GameObject targetObj2 = null;
		GameObject targetObj3 = null;

		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			vec1 = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			targetObj1 = hit.collider.gameObject;
		}
		else
		{
			Debug.LogError("error");
		}

		ray.origin = transform.position + offsetVec;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			vec2 = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			targetObj2 = hit.collider.gameObject;
		}

		ray.origin = transform.position - offsetVec;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			vec3 = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			targetObj3 = hit.collider.gameObject;
		}

		Vector3 targetHitVec = Vector3.zero;

		// Keeps the hit nearest the actor's local position; when distances are equal, the later
		// ray wins (vec3, then vec2).
		if (Vector3.Magnitude(transform.localPosition - vec1) < Vector3.Magnitude(transform.localPosition - vec2))
		{
			if (Vector3.Magnitude(transform.localPosition - vec1) < Vector3.Magnitude(transform.localPosition - vec3))
			{
				targetHitVec = vec1;
				targetObj = targetObj1;
			}
			else
			{
				targetHitVec = vec3;
				targetObj = targetObj3;
			}
		}
		else
		{
			if (Vector3.Magnitude(transform.localPosition - vec2) < Vector3.Magnitude(transform.localPosition - vec3))
			{
				targetHitVec = vec2;
				targetObj = targetObj2;
			}
			else
			{
				targetHitVec = vec3;
				targetObj = targetObj3;
			}
		}

		desirePos = targetHitVec;
		// Pulls the target back so the actor stops with its centre 14 units short of the surface.
		desirePos -= GetDir(_dir) * offset;

		UpdateDesirePos();

		if (checkGlass)
			RepairGlass();
	}

	/// <summary>
	/// Each pass casts the same three rays as CheckBoundary. While the nearest hit holds a Glass
	/// child with lifeCount 1, that glass's parent BoxCollider is disabled and recorded, and the
	/// cast repeats to find what lies beyond.
	/// </summary>
	protected void CheckGlass(ACTOR_DIR _dir, ACTOR_DIR _up)
	{
		// The previous list is dropped without re-enabling its colliders, so RepairGlass has to
		// follow each call, as CheckBoundary does.
		lstGlassCollider.Clear();
		while (true)
		{
			RaycastHit hit;
			Ray ray;
			ray = new Ray();
			ray.direction = GetDir(_dir);
			ray.origin = transform.position;
			int mask = 1 << LayerMask.NameToLayer("UI");

			Vector3 offsetVec = game.transform.localToWorldMatrix.MultiplyVector(GetDir(_up) * (offset - 1));

			Vector3 vec1 = Vector3.zero;
			Vector3 vec2 = Vector3.zero;
			Vector3 vec3 = Vector3.zero;

			GameObject targetObj = null;
			GameObject targetObj1 = null;
			GameObject targetObj2 = null;
			GameObject targetObj3 = null;

			if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
			{
				if (hit.collider.gameObject.layer != LayerMask.NameToLayer("UI"))
					Debug.Log(hit.collider.name + " " + hit.collider.gameObject.layer);
				vec1 = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
				targetObj1 = hit.collider.gameObject;
			}
			else
			{
				Debug.LogError("error");
			}

			ray.origin = transform.position + offsetVec;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
			{
				vec2 = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
				targetObj2 = hit.collider.gameObject;
			}

			ray.origin = transform.position - offsetVec;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
			{
				vec3 = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
				targetObj3 = hit.collider.gameObject;
			}

			Vector3 targetHitVec = Vector3.zero;

			if (Vector3.Magnitude(transform.localPosition - vec1) < Vector3.Magnitude(transform.localPosition - vec2))
			{
				if (Vector3.Magnitude(transform.localPosition - vec1) < Vector3.Magnitude(transform.localPosition - vec3))
				{
					targetHitVec = vec1;
					targetObj = targetObj1;
				}
				else
				{
					targetHitVec = vec3;
					targetObj = targetObj3;
				}
			}
			else
			{
				if (Vector3.Magnitude(transform.localPosition - vec2) < Vector3.Magnitude(transform.localPosition - vec3))
				{
					targetHitVec = vec2;
					targetObj = targetObj2;
				}
				else
				{
					targetHitVec = vec3;
					targetObj = targetObj3;
				}
			}

			// No ray hit anything, so there is no glass to pass through.
			if (targetObj == null)
				break;
			Glass glass = targetObj.GetComponentInChildren<Glass>();
			if (glass == null)
			{
				break;
			}
			else
			{
				if (glass.lifeCount == 1)
				{
					BoxCollider box = glass.transform.parent.gameObject.GetComponent<BoxCollider>();
					box.enabled = false;
					lstGlassCollider.Add(box);
				}
				else
					break;
			}
		}
	}


	protected void RepairGlass()
	{
		for (int i = 0; i < lstGlassCollider.Count; i++)
		{
			lstGlassCollider[i].enabled = true;
		}

	}

	void Turn()
	{
	}

	public ACTOR_DIR GetInverseDir(ACTOR_DIR _dir)
	{
		switch (_dir)
		{
			case ACTOR_DIR.RIGHT: return ACTOR_DIR.LEFT;
			case ACTOR_DIR.TOP: return ACTOR_DIR.BOTTOM;
			case ACTOR_DIR.LEFT: return ACTOR_DIR.RIGHT;
			case ACTOR_DIR.BOTTOM: return ACTOR_DIR.TOP;
		};
		return ACTOR_DIR.RIGHT;
	}

	/// <summary>
	/// Dashes toward the side up points at. The target is cast along up, through single-life glass,
	/// before dir and up trade places, and speed is quadrupled until arrival.
	/// </summary>
	protected void Tap()
	{
		CheckBoundary(up, dir, true);
		ACTOR_DIR temp = dir;
		dir = up;
		up = temp;
		currentSpeed = speed * 4;
		turnDir = false;
	}

	/// <summary>
	/// Records the position's component along up as the jump baseline; JUMPING must also be set for
	/// Update to animate it. Example: up LEFT at x = 30 gives a baseline of -30, and GetDir(LEFT) *
	/// -30 restores x = 30.
	/// </summary>
	protected void Jump()
	{
		Vector3 pos = transform.localPosition;
		Vector3 dirVec = GetDir(up);
		startJumpHeight = Vector3.Dot(pos, dirVec);
	}

	/// <summary>
	/// Casts three rays against up, from the centre and from offset ahead and behind along dir.
	/// Returns true when any hit lies within 19 game-local units; both points are converted first,
	/// so game scaling doesn't change the threshold.
	/// </summary>
	protected bool CheckLand()
	{
		Ray ray;
		ray = new Ray();
		ray.direction = GetDir(GetInverseDir(up));
		ray.origin = transform.position;
		RaycastHit hit;
		int mask = 1 << LayerMask.NameToLayer("UI");
		Vector3 offsetVec = game.transform.localToWorldMatrix.MultiplyVector(GetDir(dir) * offset);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			Vector3 hitPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			Vector3 originPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(ray.origin);
			if ((hitPos - originPos).magnitude < offset + 5)
			{
				return true;
			}
		}

		ray.origin = transform.position + offsetVec;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			Vector3 hitPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			Vector3 originPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(ray.origin);
			if ((hitPos - originPos).magnitude < offset + 5)
			{
				return true;
			}
		}
		ray.origin = transform.position - offsetVec;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			Vector3 hitPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			Vector3 originPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(ray.origin);
			if ((hitPos - originPos).magnitude < offset + 5)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A collider below named SlowWall halves speed and sets isInWall; any other hit restores full
	/// speed, and a miss leaves speed unchanged.
	/// </summary>
	protected void CheckWall()
	{
		Ray ray;
		ray = new Ray();
		ray.direction = GetDir(GetInverseDir(up));
		ray.origin = transform.position;
		RaycastHit hit;
		int mask = 1 << LayerMask.NameToLayer("UI");
		Vector3 offsetVec = game.transform.localToWorldMatrix.MultiplyVector(GetDir(dir) * offset);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			if (hit.collider.name == "SlowWall")
			{
				currentSpeed = speed * 0.5f;
				isInWall = true;
			}
			else
			{
				currentSpeed = speed;
				isInWall = false;
			}
		}
	}

	/// <summary>
	/// Returns the collider object directly below if it is named Glass, else null.
	/// </summary>
	public GameObject CheckGlass()
	{
		Ray ray;
		ray = new Ray();
		ray.direction = GetDir(GetInverseDir(up));
		ray.origin = transform.position;
		RaycastHit hit;
		int mask = 1 << LayerMask.NameToLayer("UI");
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			if (hit.collider.name == "Glass")
			{
				return hit.collider.gameObject;
			}
			else
				return null;
		}
		else
			return null;
	}

	/// <summary>
	/// Probes ahead and behind along dir report ground within 19 units as rightWall and leftWall.
	/// If the centre ray hits beyond 0.05 world units, the heading reverses and a new target is
	/// cast, unless only the forward probe touched ground.
	/// </summary>
	protected void CheckEndLine()
	{
		Ray ray;
		ray = new Ray();
		ray.direction = GetDir(GetInverseDir(up));
		ray.origin = transform.position;
		RaycastHit hit;
		int mask = 1 << LayerMask.NameToLayer("UI");
		Vector3 offsetVec;
		bool turn = false;

		bool leftWall = false;
		bool rightWall = false;

		offsetVec = game.transform.localToWorldMatrix.MultiplyVector(GetDir(dir) * offset);
		ray.origin = transform.position + offsetVec;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			Vector3 hitPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			Vector3 originPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(ray.origin);
			if ((hitPos - originPos).magnitude < offset + 5)
			{
				rightWall = true;
			}
		}
		ray.origin = transform.position - offsetVec;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			Vector3 hitPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);
			Vector3 originPos = game.transform.worldToLocalMatrix.MultiplyPoint3x4(ray.origin);
			if ((hitPos - originPos).magnitude < offset + 5)
			{
				leftWall = true;
			}
		}


		offsetVec = GetDir(dir) * offset;

		ray.direction = GetDir(GetInverseDir(up));
		ray.origin = transform.position;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask) && hit.distance > 0.05f)
		{
			if (!turnDir)
			{
				if (rightWall && !leftWall)
				{

				}
				else
				{
					dir = GetInverseDir(dir);
					CheckBoundary(dir, up);
					turnDir = true;
				}
			}
			turn = true;
		}
	}

	/// <summary>
	/// oldState changes only on a real transition, so repeated calls with the same state keep the
	/// earlier one.
	/// </summary>
	public void SetState(ACTOR_STATE _s)
	{
		if (state == _s)
			return;
		oldState = state;
		state = _s;
	}

	/// <summary>
	/// Rotates the sprite and sets an x scale of 1 or -1 for each dir and up pair; for example,
	/// heading LEFT with up TOP uses no rotation and a scale of -1.
	/// </summary>
	void UpdateDir()
	{
		switch (dir)
		{
			case ACTOR_DIR.RIGHT:
				if (up == ACTOR_DIR.TOP)
				{
					transform.localRotation = Quaternion.Euler(0, 0, 0);
					transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					transform.localRotation = Quaternion.Euler(0, 0, 180);
					transform.localScale = new Vector3(-1, 1, 1);
				}
				break;
			case ACTOR_DIR.LEFT:
				if (up == ACTOR_DIR.TOP)
				{
					transform.localRotation = Quaternion.Euler(0, 0, 0);
					transform.localScale = new Vector3(-1, 1, 1);
				}
				else
				{
					transform.localRotation = Quaternion.Euler(0, 0, 180);
					transform.localScale = new Vector3(1, 1, 1);
				}
				break;
			case ACTOR_DIR.TOP:
				if (up == ACTOR_DIR.LEFT)
				{
					transform.localRotation = Quaternion.Euler(0, 0, 90);
					transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					transform.localRotation = Quaternion.Euler(0, 0, -90);
					transform.localScale = new Vector3(-1, 1, 1);
				}
				break;
			case ACTOR_DIR.BOTTOM:
				if (up == ACTOR_DIR.LEFT)
				{
					transform.localRotation = Quaternion.Euler(0, 0, 90);
					transform.localScale = new Vector3(-1, 1, 1);
				}
				else
				{
					transform.localRotation = Quaternion.Euler(0, 0, -90);
					transform.localScale = new Vector3(1, 1, 1);
				}
				break;
		}
	}

	protected virtual void UpdateDesirePos()
	{

	}

	/// <summary>
	/// Update skips MOVEWALL, so after this call the actor follows _move from LateUpdate until
	/// another state is set.
	/// </summary>
	public void SetStateMoveWall(ACTOR_DIR _dir, ACTOR_DIR _up, Move _move)
	{
		dir = _dir;
		up = _up;
		parentMove = _move;
		CheckBoundary(dir, up, false);
		state = ACTOR_STATE.MOVEWALL;
	}
}
