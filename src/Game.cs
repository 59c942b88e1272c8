/*
 * Runs one play session of a stage. Start pulls speeds, the stage name and the skin colour from
 * the GameManager singleton, then LoadStage reads a comma-separated text asset from Resources and
 * turns each row into a prefab instance chosen by the row's first field. Every spawned object is
 * placed by the same mapping, local position = (x, y − 720, 0) + defaultPos, so UpdateLR has to
 * set defaultPos before LoadStage runs. Monsters, snakes, ping-pong monsters, movable objects and
 * emitters are kept in private lists so SetState, SetMovableObjectState and SetEmitterState can
 * stop or start them together when a menu opens or closes. ContinueGame2 rebuilds the player,
 * monsters and snakes from the raw rows stored during loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Game : MonoBehaviour {
	/// <summary>
	/// Serializable so the public monsters array can be edited per element in the Unity Inspector.
	/// </summary>
	[System.Serializable]
	public struct MonsterInfo {
		public Actor.ACTOR_DIR dir;
		public Actor.ACTOR_DIR up;
		public Transform startPos;
		public float speed;
	}

	/// <summary>
	/// Pairs a spawned Monster with the split stage row it came from, so ContinueGame2 can destroy
	/// it and respawn it from that row at its starting position.
	/// </summary>
	public struct MonsterInfo2 {
		public Monster monster;
		public string[] monsterInfo;
	}

	/// <summary>
	/// Same pairing for snakes; ContinueGame2 destroys the snake's parent object and reloads it
	/// from snakeInfo.
	/// </summary>
	public struct SnakeInfo {
		public Snake snake;
		public string[] snakeInfo;
	}

	public Actor.ACTOR_DIR	dir;
	public Actor.ACTOR_DIR	up;
	public Transform startPos;

	/// <summary>
	/// Overwritten in Start with GameManager.playerSpeed, then handed to the player, every monster
	/// and every ping-pong monster as they are loaded.
	/// </summary>
	public float	speed;

	/// <summary>
	/// Set by LoadPlayer and replaced on each continue; hidden from the Inspector because it is
	/// only filled at runtime.
	/// </summary>
	[HideInInspector]
	public Player		player;
	public GameObject	menuFrame;
	public GameObject	pauseMenu;
	public GameObject	lifeCountMenu;
	public GameObject	resultMenu;
	public GameObject	menuCloseButton;
	/// <summary>
	/// UpdateLR moves these transforms when the left/right layout is switched; rights pairs with
	/// lefts but moves the opposite way.
	/// </summary>
	public Transform[]	lefts;
	public Transform[]	rights;
	public MonsterInfo[]	monsters;
	/// <summary>
	/// Replaced in Start by GameManager.stageName; LoadStage looks it up under Resources/Stages/.
	/// </summary>
	public string		stageFileName;

	public Transform	wallParent;
	public Transform	playerParent;
	public Transform	monsterParent;
	public Transform	staticCoinParent;
	public Transform	staticTrapParent;
	public Transform	dynamicCoinParent;

	// 프레임 설정
	public Transform	frameParent;
	public Transform	frameParent2;

	// 설정
	public UIButton		pauseButton;
	/// <summary>
	/// Each sprite here needs a UIButton on the same object, since Start fetches one and writes its
	/// colours without a null check.
	/// </summary>
	public UISprite[]	skinSprites;
	public UITexture	pauseBackground;
	public GameObject	homeButton;
	/// <summary>
	/// Every label shows the stored life count; only element 0 also turns red at zero lives, so the
	/// array must not be empty.
	/// </summary>
	public UILabel[]	lifeCount;
	public UIWidget[]	lifeCountColor;

	/// <summary>
	/// Split fields of the last "p" row in the stage file, kept so ContinueGame2 can call
	/// LoadPlayer again with the same position and directions.
	/// </summary>
	string[] playerInfo;

	// 리뷰
	public GameObject	review;
	public UIWidget		reviewBackground;

	// 결과
	public GameObject	resultContinue;
	public GameObject	resultReset;

	/// <summary>
	/// Continues used in this scene: reset to 0 in Start, raised by ContinueGame2, and from 2
	/// upwards OnClickResultMenu hides the continue button.
	/// </summary>
	[HideInInspector]
	public int continueCount;

	/// <summary>
	/// These three defaults only last until Start copies the GameManager values over them.
	/// </summary>
	public float dynamicObjectSpeed = 300f;
	public float snakeSpeed = 300f;
	public float moveSpeed = 300f;

	#region "Temp Objects"
	/// <summary>
	/// Public but hidden from the Inspector; every entry is added by LoadMonster and the list is
	/// rebuilt by ContinueGame2.
	/// </summary>
	[HideInInspector]
	public List<MonsterInfo2> lstMonster = new List<MonsterInfo2>();
	List<SnakeInfo>			lstSnake = new List<SnakeInfo>();
	List<PingpongMonster>	lstPingpongMonster = new List<PingpongMonster>();
	List<CircleObject>		lstCircleObject = new List<CircleObject>();
	List<DynamicObject>		lstDynamicObject = new List<DynamicObject>();
	
	List<RotationObject>	lstRotationObject = new List<RotationObject>();

	List<Emitter>			lstEmitter = new List<Emitter>();
	#endregion

	/// <summary>
	/// Offset added to every stage coordinate after y is shifted down by 720. Example with the
	/// default: stage point (100, 200) becomes (100 − 640, 200 − 720 + 360) = (−540, −160, 0).
	/// </summary>
	[HideInInspector]
	public Vector3 defaultPos = new Vector3(-640f, 360f, 0f);

	public Transform pauseCloseButton;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		continueCount = 0;

		// Registers this instance with the GameManager singleton before anything else reads it.
		ISingleton<GameManager>.Instance.game = this;

		ISingleton<GameManager>.Instance.gameState = GameManager.GameState.PLAY;

		// Must run before LoadStage, because every loader adds defaultPos once and objects already
		// spawned never move when defaultPos changes later.
		UpdateLR ();

		UpdateLifeCount();

		// The speeds are copied before LoadStage since each loader writes them into the objects it
		// creates; swapping the order would leave the Inspector defaults on every spawned object.
		speed = ISingleton<GameManager>.Instance.playerSpeed;
		dynamicObjectSpeed = ISingleton<GameManager>.Instance.dynamicObjectSpeed;
		snakeSpeed = ISingleton<GameManager>.Instance.snakeSpeed;
		moveSpeed = ISingleton<GameManager>.Instance.moveSpeed;

		stageFileName = ISingleton<GameManager>.Instance.stageName;
		LoadStage ();

		// currBackground picks one entry of the skin colour array; the same colour tints sprites,
		// buttons, the review and pause backgrounds, the camera and both top and bottom bars.
		int index = ISingleton<GameManager>.Instance.currBackground;
		foreach (UISprite sprite in skinSprites) {
			sprite.color = ISingleton<GameManager>.Instance.skin [index];
			UIButton button = sprite.gameObject.GetComponent<UIButton> ();
			// Hover and default colours are set to the sprite colour so the button keeps the skin
			// tint instead of its prefab colours.
			button.hover = sprite.color;
			button.defaultColor = sprite.color;
		}
		reviewBackground.color = ISingleton<GameManager>.Instance.skin[index];
		pauseBackground.color = ISingleton<GameManager>.Instance.skin[index];
		// Alpha is set after the colour assignment above, which would otherwise overwrite it with
		// the skin colour's alpha.
		pauseBackground.alpha = 0.5f;

		Color color = ISingleton<GameManager>.Instance.skin [index];
		Camera.main.backgroundColor = color;

		UIWidget widget = ISingleton<GameManager>.Instance.topBackground;
		widget.color = ISingleton<GameManager>.Instance.skin [index];
		ISingleton<GameManager>.Instance.bottomBackground.color = widget.color;

		// With no lives stored, the life-count menu opens at once. This only works after gameState
		// is set to PLAY above and after LoadStage, because OnClickLifeCount stops the player
		// without a null check.
		if (Record.GetLifeCount () == 0) {
			OnClickLifeCount ();
		}

		// The review prompt needs three things: not dismissed yet in this GameManager session, no
		// review recorded, and the current stage equal to 20 or 30.
		if (!ISingleton<GameManager>.Instance.closeReview) {
			if (Record.GetReview () == 0) {
				if (Record.GetCurrentStage () == 20 || Record.GetCurrentStage() == 30) {
					ShowReview ();
				}
			}
		}
	}

	/// <summary>
	/// Picks one of two layouts from Record.GetLR(). A positive value shifts lefts 92 units right
	/// and rights 1188 units left, and moves defaultPos.x from −640 to −548 so stage content
	/// follows the 92-unit shift. Anything else puts both groups back at their local origin.
	/// </summary>
	public void UpdateLR() {
		if (Record.GetLR() > 0) {
			defaultPos = new Vector3(-548f, 360f, 0f);

			foreach (Transform trans in lefts) {
				trans.localPosition = new Vector3 (92, 0f, 0f);
			}
			foreach (Transform trans in rights) {
				trans.localPosition = new Vector3 (-1188f, 0f, 0f);
			}

			pauseCloseButton.localPosition = new Vector3 (-577f, 297f, 0f);
		} else {
			defaultPos = new Vector3(-640f, 360f, 0f);

			foreach (Transform trans in lefts) {
				trans.localPosition = Vector3.zero;
			}
			foreach (Transform trans in rights) {
				trans.localPosition = Vector3.zero;
			}

			pauseCloseButton.localPosition = new Vector3 (488f, 297f, 0f);
		}
	}

	/// <summary>
	/// Text, widget colours and the colour of label 0 all come from the stored life count. At zero
	/// everything turns red; otherwise the widgets take the current skin colour and label 0 is
	/// white.
	/// </summary>
	public void UpdateLifeCount() {
		foreach (UILabel label in lifeCount) {
			label.text = Record.GetLifeCount().ToString();
		}

		int index = ISingleton<GameManager>.Instance.currBackground;
		Color color = ISingleton<GameManager>.Instance.skin [index];
		foreach (UIWidget widget in lifeCountColor) {
			if (Record.GetLifeCount () > 0) {
				widget.color = color;
				// Each widget needs a UIButton on its own object; hover and default colours match
				// so the red or skin tint stays when pointed at.
				UIButton button = widget.gameObject.GetComponent<UIButton> ();
				button.hover = color;
				button.defaultColor = color;
			} else {
				widget.color = Color.red;
				UIButton button = widget.gameObject.GetComponent<UIButton> ();
				button.hover = Color.red;
				button.defaultColor = Color.red;
			}
		}

		if (Record.GetLifeCount() == 0) {
			lifeCount[0].color = Color.red;
		} else {
			lifeCount [0].color = Color.white;
		}

	}

	/// <summary>
	/// Forwards one actor state to every monster, snake and ping-pong monster. The player is not
	/// included, so callers stop it separately.
	/// </summary>
	public void SetState(Actor.ACTOR_STATE _s) {
		for(int i=0; i<lstMonster.Count; i++) {
			Monster mon = lstMonster[i].monster;
			mon.SetState(_s);
		}

		for(int i=0; i<lstSnake.Count; i++) {
			Snake snake = lstSnake[i].snake;
			snake.SetState(_s);
		}

		for(int i=0; i<lstPingpongMonster.Count; i++) {
			PingpongMonster pingpong = lstPingpongMonster[i];
			pingpong.SetState(_s);
		}
	}

	/// <summary>
	/// Covers circle objects, keyframe movers (dynamic coins and traps and Move bars) and rotation
	/// objects. The null checks skip entries whose objects were destroyed, which Unity's overloaded
	/// == reports as null.
	/// </summary>
	public void SetMovableObjectState(MovableObject.STATE _s) {
		for(int i=0; i<lstCircleObject.Count; i++) {
			CircleObject obj = lstCircleObject[i];
			if (obj != null) 
				obj.SetState(_s);
		}

		for(int i=0; i<lstDynamicObject.Count; i++) {
			DynamicObject obj = lstDynamicObject[i];
			if (obj != null) 
				obj.SetState(_s);
		}

		for(int i=0; i<lstRotationObject.Count; i++) {
			RotationObject obj = lstRotationObject[i];
			if (obj != null) 
				obj.SetState(_s);
		}
	}

	/// <summary>
	/// Emitters are only added by LoadShot; destroyed ones are skipped like above.
	/// </summary>
	public void SetEmitterState(Emitter.EMITTER_STATE s) {
		for(int i=0; i<lstEmitter.Count; i++) {
			Emitter obj = lstEmitter[i];
			if (obj != null) 
				obj.SetState(s);
		}
	}

	/// <summary>
	/// Reads the stage text line by line. Double quotes are removed, the line is split on commas,
	/// and field 0 selects the loader, which receives the whole split row. Tags are tested one
	/// after another, not as else-if, and unknown tags are ignored. The first line whose first
	/// field is empty ends loading, so any rows after a blank line are never read.
	/// </summary>
	void LoadStage() {
		string path = "Stages/" + stageFileName;
		TextAsset asset = (TextAsset)Resources.Load (path);
		MemoryStream stream = new MemoryStream(asset.bytes);
		StreamReader stageIn = new StreamReader(stream);

		// Reset here because the coin loaders (sc, dc, ddc, the coin part of rr, and ci with a
		// positive count) each add one per coin they create.
		ISingleton<GameManager>.Instance.coinCount = 0;

		while (!stageIn.EndOfStream) {
			string txt = stageIn.ReadLine ();

			// Quotes are dropped before splitting, so a quoted field cannot protect a comma; it
			// would still split into two fields.
			txt = txt.Replace ("\"", string.Empty);

			string[] splits = txt.Split (',');

			if (splits.Length > 0) {
				if (splits[0] == string.Empty) {
					break;
				}

				if(splits[0] == "w") {
					LoadWall(splits);
				}

				if(splits[0] == "p") {
					playerInfo = splits;
					LoadPlayer(splits);
				}

				if (splits[0] == "m") {
					LoadMonster(splits);
				}

				if (splits [0] == "sc") { // static coin
					LoadStaticCoin (splits);
				}

				if (splits [0] == "st") { // static trap
					LoadStaticTrap (splits);
				}

				if (splits [0] == "dc") { // dynamic coin
					LoadDynamicCoin (splits);
				}

				if (splits [0] == "dt") { // dynamic trap
					LoadDynamicTrap (splits);
				}

				if (splits [0] == "rr") { // rotation route
					LoadRotationRoute (splits);
				}

				// ddc and ddt rows use the same field layout and loaders as dc and dt.
				if (splits [0] == "ddc") { // dynamic coin2
					LoadDynamicCoin (splits);
				}

				if (splits [0] == "ddt") { // dynamic trap2
					LoadDynamicTrap (splits);
				}

				if (splits [0] == "sh") { // shot
					LoadShot (splits);
				}

				if (splits [0] == "sw") { // slow wall
					LoadSlowWall (splits);
				}

				if (splits [0] == "sn") { // snake
					LoadSnake (splits);
				}

				if (splits [0] == "mv") { // move
					LoadMove (splits);
				}

				if (splits [0] == "pp") { // pingpong
					LoadPingpongMonster (splits);
				}

				if (splits [0] == "gl") { // glass
					LoadGlass (splits);
				}

				if (splits [0] == "ci") { // circle
					LoadCircle (splits);
				}

				if (splits [0] == "fr") { // frame
					LoadFrame (splits);
				}

				if (splits [0] == "sf") { // slow frame
					LoadSlowFrame (splits);
				}
			}
		}

		stageIn.Close ();
		stream.Close ();
		// The asset's bytes were already copied into the MemoryStream, so unloading it after
		// reading is enough.
		Resources.UnloadAsset (asset);

		// Movable objects are only started once every row has been loaded, so none of them starts
		// moving before the others exist.
		SetMovableObjectState (MovableObject.STATE.MOVE);
	}

	/// <summary>
	/// Row layout: w, x, y, width, height. Both the root collider and the collider on the Wall
	/// component's object get the same box. Example: width 100, height 20 gives size (100, 20, 5)
	/// and centre (49.5, 10.5, 0). If Wall sits on the root, GetComponentInChildren returns the
	/// root and b2 is b1.
	/// </summary>
	void LoadWall(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		int width = int.Parse(line[3]);
		int height = int.Parse(line[4]);

		GameObject obj = Resources.Load ("Prefabs/Wall") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = wallParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		UITexture[] textures = obj_st.GetComponentsInChildren<UITexture> ();
		foreach (UITexture t in textures) {
			t.width = width;
			t.height = height;
		}

		BoxCollider b1 = obj_st.GetComponent<BoxCollider> ();
		b1.size = new Vector3 (width, height, 5f);
		b1.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);

		Wall w = obj_st.GetComponentInChildren<Wall>();
		BoxCollider b2 = w.gameObject.GetComponent<BoxCollider> ();
		b2.size = new Vector3 (width, height, 5f);
		b2.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);
	}

	/// <summary>
	/// Row layout: p, x, y, dir, up, with directions parsed by GetDirFromString. Calling it again,
	/// as ContinueGame2 does, replaces the player field with the new instance.
	/// </summary>
	void LoadPlayer(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		Actor.ACTOR_DIR dir = GetDirFromString(line [3]);
		Actor.ACTOR_DIR up = GetDirFromString(line [4]);

		GameObject obj = Resources.Load ("Prefabs/Player") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = playerParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		Player p = obj_st.GetComponent<Player> ();
		p.dir = dir;
		p.up = up;
		p.game = this;
		p.speed = speed;

		player = p;
	}

	/// <summary>
	/// Row layout: m, x, y, dir, up. The whole row is stored with the monster so it can be
	/// respawned unchanged.
	/// </summary>
	void LoadMonster(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		Actor.ACTOR_DIR dir = GetDirFromString(line [3]);
		Actor.ACTOR_DIR up = GetDirFromString(line [4]);

		GameObject obj = Resources.Load ("Prefabs/Monster") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = monsterParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		Monster m = obj_st.GetComponent<Monster> ();
		m.dir = dir;
		m.up = up;
		m.game = this;
		m.speed = speed;

		MonsterInfo2 info;
		info = new MonsterInfo2 ();
		info.monster = m;
		info.monsterInfo = line;
		lstMonster.Add (info);
	}

	/// <summary>
	/// Row layout: sc, x, y. Each call adds one to GameManager.coinCount.
	/// </summary>
	void LoadStaticCoin(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);

		GameObject obj = Resources.Load ("Prefabs/Coin") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = staticCoinParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;
		
		ISingleton<GameManager>.Instance.coinCount++;
	}

	/// <summary>
	/// Row layout: st, x, y. Traps are not counted and are not kept in any list.
	/// </summary>
	void LoadStaticTrap(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);

		GameObject obj = Resources.Load ("Prefabs/Trap") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = staticTrapParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;
	}

	/// <summary>
	/// Row layout: dc, x, y, d, currKey, count, then count x,y pairs from field 6. A d of "1" means
	/// Forward and any other value means Reverse. Example: "dc,0,0,1,0,2,10,20,30,40" gives two
	/// keyframes built from (10,20) and (30,40), each mapped like the position. The row needs 6 + 2
	/// × count fields.
	/// </summary>
	void LoadDynamicCoin(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		string d = line [3];
		AnimationOrTween.Direction dir;
		if (d == "1")
			dir = AnimationOrTween.Direction.Forward;
		else
			dir = AnimationOrTween.Direction.Reverse;
		int currKey = int.Parse(line[4]);
		int count = int.Parse(line[5]);

		GameObject obj = (GameObject)Resources.Load ("Prefabs/DynamicCoin");
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = dynamicCoinParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		DynamicCoin coin = obj_st.GetComponent<DynamicCoin>();
		coin.currPos = new Vector3(x, y-720f, 0f) + defaultPos;
		coin.dir = dir;
		coin.speed = dynamicObjectSpeed;
		coin.currKey = currKey;

		// Clear removes any keyframes the prefab instance already holds before the stage's
		// keyframes are added.
		coin.lstKeyFrame.Clear ();
		int index = 6;
		for (int i = 0; i < count; i++) {
			x = float.Parse (line [index++]);
			y = float.Parse (line [index++]);
			coin.lstKeyFrame.Add (new Vector3 (x, y - 720f, 0f) + defaultPos);
		}

		ISingleton<GameManager>.Instance.coinCount++;
		lstDynamicObject.Add (coin);
	}

	/// <summary>
	/// Same row layout as LoadDynamicCoin, but nothing is added to coinCount. The trap is still
	/// parented under dynamicCoinParent.
	/// </summary>
	void LoadDynamicTrap(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		string d = line [3];
		AnimationOrTween.Direction dir;
		if (d == "1")
			dir = AnimationOrTween.Direction.Forward;
		else
			dir = AnimationOrTween.Direction.Reverse;
		int currKey = int.Parse(line[4]);
		int count = int.Parse(line[5]);

		GameObject obj = (GameObject)Resources.Load ("Prefabs/DynamicTrap");
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = dynamicCoinParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		DynamicTrap trap = obj_st.GetComponent<DynamicTrap>();
		trap.currPos = new Vector3(x, y-720f, 0f) + defaultPos;
		trap.dir = dir;
		trap.speed = dynamicObjectSpeed;
		trap.currKey = currKey;

		trap.lstKeyFrame.Clear ();
		int index = 6;
		for (int i = 0; i < count; i++) {
			x = float.Parse (line [index++]);
			y = float.Parse (line [index++]);
			trap.lstKeyFrame.Add (new Vector3 (x, y - 720f, 0f) + defaultPos);
		}

		lstDynamicObject.Add (trap);
	}

	/// <summary>
	/// Row layout: rr, n, then n x,y route pairs, then a coin count with four fields per coin (x,
	/// y, d, currKey), then a trap count with the same four fields per trap. Example: n = 2 puts
	/// the route in fields 2–5, the coin count in field 6 and the first coin in fields 7–10.
	/// </summary>
	void LoadRotationRoute(string[] line) {
		List<Vector3> routes = new List<Vector3> ();

		// 공통 경로 로드
		int index = 2;
		int count = int.Parse (line [1]);
		for (int i = 0; i < count; i++) {
			float x = float.Parse (line [index++]);
			float y = float.Parse (line [index++]);
			routes.Add (new Vector3 (x, y - 720f, 0f) + defaultPos);
		}

		// 코인 로드
		count = int.Parse (line [index++]);
		for (int i = 0; i < count; i++) {
			float x = float.Parse (line [index++]);
			float y = float.Parse (line [index++]);
			string d = line [index++];
			AnimationOrTween.Direction dir;
			if (d == "1")
				dir = AnimationOrTween.Direction.Forward;
			else
				dir = AnimationOrTween.Direction.Reverse;
			int currKey = int.Parse (line [index++]);
			GameObject obj = (GameObject)Resources.Load ("Prefabs/RotationCoin");
			GameObject obj_st = GameObject.Instantiate (obj);
			obj_st.transform.parent = dynamicCoinParent;
			obj_st.transform.localScale = Vector3.one;
			obj_st.transform.localPosition = new Vector3 (x, y - 720f, 0f) + defaultPos;

			RotationCoin coin = obj_st.GetComponent<RotationCoin> ();
			coin.currPos = new Vector3 (x, y - 720f, 0f) + defaultPos;
			coin.dir = dir;
			coin.speed = dynamicObjectSpeed;
			coin.currKey = currKey;
			coin.lstKeyFrame.Clear ();
			// Clear empties the prefab's own list. The assignment then gives this coin the shared
			// routes list itself, so every coin and trap from this row holds the same list object.
			coin.lstKeyFrame = routes;
		
			ISingleton<GameManager>.Instance.coinCount++;
			lstRotationObject.Add (coin);
		}

		// 가시 로드
		count = int.Parse (line [index++]);
		for (int i = 0; i < count; i++) {
			float x = float.Parse (line [index++]);
			float y = float.Parse (line [index++]);
			string d = line [index++];
			AnimationOrTween.Direction dir;
			if (d == "1")
				dir = AnimationOrTween.Direction.Forward;
			else
				dir = AnimationOrTween.Direction.Reverse;
			int currKey = int.Parse (line [index++]);
			GameObject obj = (GameObject)Resources.Load ("Prefabs/RotationTrap");
			GameObject obj_st = GameObject.Instantiate (obj);
			obj_st.transform.parent = dynamicCoinParent;
			obj_st.transform.localScale = Vector3.one;
			obj_st.transform.localPosition = new Vector3 (x, y - 720f, 0f) + defaultPos;

			RotationTrap trap = obj_st.GetComponent<RotationTrap> ();
			trap.currPos = new Vector3 (x, y - 720f, 0f) + defaultPos;
			trap.dir = dir;
			trap.speed = dynamicObjectSpeed;
			trap.currKey = currKey;
			trap.lstKeyFrame.Clear ();
			trap.lstKeyFrame = routes;
			lstRotationObject.Add (trap);
		}
	}

	/// <summary>
	/// Row layout: sh, x, y. The emitter gets this Game instance and is tracked so the pause and
	/// continue handlers can stop it.
	/// </summary>
	void LoadShot(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);

		GameObject obj = Resources.Load ("Prefabs/Emitter") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = staticCoinParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		Emitter em = obj_st.GetComponent<Emitter> ();
		em.game = this;
		lstEmitter.Add (em);
	}

	/// <summary>
	/// Row layout: sw, x, y, width, height. Same sizing as LoadWall, but uses the Slow prefab, is
	/// placed under frameParent and is renamed "SlowWall".
	/// </summary>
	void LoadSlowWall(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		int width = int.Parse(line[3]);
		int height = int.Parse(line[4]);

		GameObject obj = Resources.Load ("Prefabs/Slow") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = frameParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;
		obj_st.name = "SlowWall";

		UITexture[] textures = obj_st.GetComponentsInChildren<UITexture> ();
		foreach (UITexture t in textures) {
			t.width = width;
			t.height = height;
		}

		BoxCollider b1 = obj_st.GetComponent<BoxCollider> ();
		b1.size = new Vector3 (width, height, 5f);
		b1.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);

		Wall w = obj_st.GetComponentInChildren<Wall>();
		BoxCollider b2 = w.gameObject.GetComponent<BoxCollider> ();
		b2.size = new Vector3 (width, height, 5f);
		b2.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);
	}

	/// <summary>
	/// Row layout: sn, x, y, dir, up. The prefab root stays at the origin and only its child
	/// "Snake" is placed. The root, the Snake transform's parent, is what ContinueGame2 destroys.
	/// Snakes move at snakeSpeed instead of the player speed.
	/// </summary>
	void LoadSnake(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		Actor.ACTOR_DIR dir = GetDirFromString(line [3]);
		Actor.ACTOR_DIR up = GetDirFromString(line [4]);

		GameObject obj = Resources.Load ("Prefabs/Snake") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = monsterParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = Vector3.zero;

		Transform tr = obj_st.transform.FindChild ("Snake");
		tr.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;
		Snake snake = tr.gameObject.GetComponent<Snake> ();
		snake.dir = dir;
		snake.up = up;
		snake.game = this;
		snake.speed = snakeSpeed;

		SnakeInfo info;
		info = new SnakeInfo();
		info.snake = snake;
		info.snakeInfo = line;
		lstSnake.Add (info);
	}

	/// <summary>
	/// Row layout: mv, x, y, d, currKey, width, count, then count x,y pairs from field 7. At least
	/// two keyframes are needed, since the orientation check below reads entries 0 and 1.
	/// </summary>
	void LoadMove (string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		string d = line [3];
		AnimationOrTween.Direction dir;
		if (d == "1")
			dir = AnimationOrTween.Direction.Forward;
		else
			dir = AnimationOrTween.Direction.Reverse;
		int currKey = int.Parse(line[4]);
		int width = int.Parse(line[5]);
		int count = int.Parse(line[6]);

		GameObject obj = (GameObject)Resources.Load ("Prefabs/Move");
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = dynamicCoinParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		Move move = obj_st.GetComponent<Move>();
		move.currPos = new Vector3(x, y-720f, 0f) + defaultPos;
		move.dir = dir;
		move.speed = moveSpeed;
		move.currKey = currKey;

		move.lstKeyFrame.Clear ();
		int index = 7;
		for (int i = 0; i < count; i++) {
			x = float.Parse (line [index++]);
			y = float.Parse (line [index++]);
			move.lstKeyFrame.Add (new Vector3 (x, y - 720f, 0f) + defaultPos);
		}

		BoxCollider b1 = obj_st.GetComponent<BoxCollider> ();
		UITexture ut = obj_st.GetComponentInChildren<UITexture> ();
		// Orientation comes from the first two keyframes. Example: (0,0) to (200,0) gives width2
		// 200 > height2 0, so the bar is horizontal, with a collider of width × 10 and a texture
		// of width × 16. Equal spans count as vertical.
		float width2 = Mathf.Abs(move.lstKeyFrame[0].x - move.lstKeyFrame[1].x);
		float height2 = Mathf.Abs(move.lstKeyFrame[0].y - move.lstKeyFrame[1].y);
		if (width2 > height2) {
			b1.size = new Vector3 (width, 10f, 5f);
			ut.width = width;
			ut.height = 16;
		} else {
			b1.size = new Vector3 (10f, width, 5f);
			ut.width = 16;
			ut.height = width;
		}

		lstDynamicObject.Add (move);
	}

	/// <summary>
	/// Row layout: pp, x, y, d, currKey, dir, up, count, then count x,y pairs from field 8. It
	/// moves at the player speed and is stopped and started by SetState, not by
	/// SetMovableObjectState.
	/// </summary>
	void LoadPingpongMonster(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		string d = line [3];
		AnimationOrTween.Direction dir;
		if (d == "1")
			dir = AnimationOrTween.Direction.Forward;
		else
			dir = AnimationOrTween.Direction.Reverse;
		int currKey = int.Parse(line[4]);
		Actor.ACTOR_DIR dir2 = GetDirFromString(line [5]);
		Actor.ACTOR_DIR up = GetDirFromString(line [6]);
		int count = int.Parse(line[7]);

		GameObject obj = (GameObject)Resources.Load ("Prefabs/PingpongMonster");
		GameObject obj_st = GameObject.Instantiate (obj);
		obj_st.transform.parent = dynamicCoinParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		PingpongMonster pingpong = obj_st.GetComponent<PingpongMonster>();
		pingpong.dir = dir2;
		pingpong.up = up;
		pingpong.game = this;
		pingpong.speed = speed;

		lstPingpongMonster.Add (pingpong);

		pingpong.lstKeyFrame.Clear ();
		int index = 8;
		for (int i = 0; i < count; i++) {
			x = float.Parse (line [index++]);
			y = float.Parse (line [index++]);
			pingpong.lstKeyFrame.Add (new Vector3 (x, y - 720f, 0f) + defaultPos);
		}
	}

	/// <summary>
	/// Row layout: gl, x, y, width, height. The glass is horizontal only when width is greater than
	/// height, and it starts with three lives.
	/// </summary>
	void LoadGlass(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		int width = int.Parse(line[3]);
		int height = int.Parse(line[4]);

		GameObject obj = Resources.Load ("Prefabs/Glass") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = wallParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;
		obj_st.name = "Glass";

		// The root's UITexture is handed to the Glass component below; the loop then sizes that
		// texture and any child textures.
		UITexture tex = obj_st.GetComponent<UITexture> ();
		UITexture[] textures = obj_st.GetComponentsInChildren<UITexture> ();
		foreach (UITexture t in textures) {
			t.width = width;
			t.height = height;
		}

		BoxCollider b1 = obj_st.GetComponent<BoxCollider> ();
		b1.size = new Vector3 (width, height, 5f);
		b1.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);

		Glass w = obj_st.GetComponentInChildren<Glass>();

		w.tex = tex;

		if (width > height) {
			w.isHor = true;
		} else {
			w.isHor = false;
		}

		w.lifeCount = 3;
		w.game = this;

		BoxCollider b2 = w.gameObject.GetComponent<BoxCollider> ();
		b2.size = new Vector3 (width, height, 5f);
		b2.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);

		// The Glass object's collider is widened by 100 across the thin side. Example: a 200 × 20
		// horizontal pane gets a b2 of (200, 120, 5). If Glass sits on the root, this widens b1 as
		// well, since both are then the same collider.
		if (w.isHor) {
			b2.size += new Vector3 (0, 100f);
		} else {
			b2.size += new Vector3 (100f, 0);
		}
	}

	/// <summary>
	/// Row layout: ci, pivot x, pivot y, count, then count groups of x, y, num, ccw. Each group
	/// with num &gt; 0 makes num coins spread evenly around the pivot. A group with num ≤ 0 makes
	/// one trap at its given point. ccw is true only for "1".
	/// </summary>
	void LoadCircle(string[] line) {
		float pivot_x = float.Parse(line[1]);
		float pivot_y = float.Parse(line[2]);
		int count = int.Parse(line[3]);

		int index = 4;
		for (int i = 0; i < count; i++) {
			float x = float.Parse (line [index++]);
			float y = float.Parse (line [index++]);
			int num = int.Parse (line [index++]);
			string a = line [index++];
			bool ccw = a == "1";

			if (num > 0) { // 코인
				for (int j = 0; j < num; j++) {
					GameObject obj = (GameObject)Resources.Load ("Prefabs/CircleCoin");
					GameObject obj_st = GameObject.Instantiate (obj);
					obj_st.transform.parent = dynamicCoinParent;
					obj_st.transform.localScale = Vector3.one;
					obj_st.transform.localPosition = new Vector3 (x, y - 720f, 0f) + defaultPos;

					CircleCoin coin = obj_st.GetComponent<CircleCoin> ();
					coin.currPos = obj_st.transform.localPosition;
					coin.pivot = new Vector3 (pivot_x, pivot_y - 720f, 0f) + defaultPos;
					coin.ccw = ccw;
					// Coins are spaced 360/num degrees apart. Example: num 4 gives 0, 90, 180 and
					// 270.
					coin.currAngle = ((360f / num) * j);
					// Circle movers use a tenth of dynamicObjectSpeed, so 300 becomes 30.
					coin.speed = dynamicObjectSpeed / 10;

					// 시작 지점의 각도를 구한다.
					float radius = (coin.currPos - coin.pivot).magnitude;

					// The coin keeps the radius of the given point but is moved to currAngle
					// measured from straight up around the pivot. Euler z = 90 turns up into −x,
					// so the 90° coin sits left of the pivot. currPos still holds the given point,
					// not this new position.
					Vector3 dir = Vector3.up * radius;
					dir = Quaternion.Euler (0, 0, coin.currAngle) * dir;
					dir = dir + coin.pivot;
					obj_st.transform.localPosition = dir;

					ISingleton<GameManager>.Instance.coinCount++;
					lstCircleObject.Add (coin);
				}
			} else { // 가시
				GameObject obj = (GameObject)Resources.Load ("Prefabs/CircleTrap");
				GameObject obj_st = GameObject.Instantiate (obj);
				obj_st.transform.parent = dynamicCoinParent;
				obj_st.transform.localScale = Vector3.one;
				obj_st.transform.localPosition = new Vector3 (x, y - 720f, 0f) + defaultPos;

				CircleTrap trap = obj_st.GetComponent<CircleTrap> ();
				// Unlike the coins, the trap stays at its given point; only its starting angle is
				// worked out from where it sits. Example: a point directly right of the pivot
				// gives −90.
				trap.currPos = obj_st.transform.localPosition;
				trap.pivot = new Vector3 (pivot_x, pivot_y - 720f, 0f) + defaultPos;
				trap.ccw = ccw;
				trap.currAngle = 0;
				trap.speed = dynamicObjectSpeed / 10;

				// 시작 지점의 각도를 구한다.
				Vector2 currPos = new Vector2(trap.currPos.x, trap.currPos.y);
				Vector2 pivot = new Vector2 (trap.pivot.x, trap.pivot.y);
				Vector2 dir = currPos - pivot;
				dir.Normalize ();
				// Vector2.Angle is unsigned (0 to 180); a point right of the pivot takes the negative
				// angle, since positive angles turn from up towards the left.
				trap.currAngle = Vector2.Angle (dir, Vector2.up) * (dir.x > 0 ? -1f : 1f);

				lstCircleObject.Add (trap);
			}
		}
	}

	/// <summary>
	/// Row layout: fr, x, y, width, height. Uses the Wall prefab and the same sizing as LoadWall,
	/// but is parented under frameParent.
	/// </summary>
	void LoadFrame(string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		int width = int.Parse(line[3]);
		int height = int.Parse(line[4]);

		GameObject obj = Resources.Load ("Prefabs/Wall") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = frameParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;

		UITexture[] textures = obj_st.GetComponentsInChildren<UITexture> ();
		foreach (UITexture t in textures) {
			t.width = width;
			t.height = height;
		}

		BoxCollider b1 = obj_st.GetComponent<BoxCollider> ();
		b1.size = new Vector3 (width, height, 5f);
		b1.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);

		Wall w = obj_st.GetComponentInChildren<Wall>();
		BoxCollider b2 = w.gameObject.GetComponent<BoxCollider> ();
		b2.size = new Vector3 (width, height, 5f);
		b2.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);
	}

	/// <summary>
	/// Row layout: sf, x, y, width, height. Uses the Slow prefab like LoadSlowWall, but is placed
	/// under wallParent.
	/// </summary>
	void LoadSlowFrame (string[] line) {
		float x = float.Parse(line[1]);
		float y = float.Parse(line[2]);
		int width = int.Parse(line[3]);
		int height = int.Parse(line[4]);

		GameObject obj = Resources.Load ("Prefabs/Slow") as GameObject;
		GameObject obj_st = GameObject.Instantiate (obj);

		obj_st.transform.parent = wallParent;
		obj_st.transform.localScale = Vector3.one;
		obj_st.transform.localPosition = new Vector3(x, y-720f, 0f) + defaultPos;
		obj_st.name = "SlowWall";

		UITexture[] textures = obj_st.GetComponentsInChildren<UITexture> ();
		foreach (UITexture t in textures) {
			t.width = width;
			t.height = height;
		}

		BoxCollider b1 = obj_st.GetComponent<BoxCollider> ();
		b1.size = new Vector3 (width, height, 5f);
		b1.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);

		Wall w = obj_st.GetComponentInChildren<Wall>();
		BoxCollider b2 = w.gameObject.GetComponent<BoxCollider> ();
		b2.size = new Vector3 (width, height, 5f);
		b2.center = new Vector3 (width * 0.5f - 0.5f, height * 0.5f + 0.5f, 0f);
	}

	/// <summary>
	/// Matching is exact and case-sensitive; any other text, including lowercase names, falls back
	/// to LEFT.
	/// </summary>
	Actor.ACTOR_DIR GetDirFromString(string str) {
		switch (str) {
		case "LEFT":
			return Actor.ACTOR_DIR.LEFT;
		case "RIGHT":
			return Actor.ACTOR_DIR.RIGHT;
		case "TOP":
			return Actor.ACTOR_DIR.TOP;
		case "BOTTOM":
			return Actor.ACTOR_DIR.BOTTOM;
		}
		return Actor.ACTOR_DIR.LEFT;
	}

	/// <summary>
	/// Works as a toggle: a second press while the pause menu is open closes it. It does nothing
	/// outside the PLAY state or while the result or life-count menu is showing. Opening it stops
	/// actors, the player, movable objects and emitters.
	/// </summary>
	public void OnClickPause() {
		if (ISingleton<GameManager>.Instance.gameState != GameManager.GameState.PLAY) {
			return;
		}

		if (resultMenu.activeSelf) {
			return;
		}

		if (lifeCountMenu.activeSelf) {
			return;
		}

		if (pauseMenu.activeSelf) {
			OnClickClose ();
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound("button");

		menuFrame.SetActive(true);
		menuCloseButton.SetActive(true);
		lifeCountMenu.SetActive (false);
		pauseMenu.SetActive (true);

		SetState (Actor.ACTOR_STATE.STOP);
		if (player != null) {
			player.SetState (Actor.ACTOR_STATE.STOP);
		}

		SetMovableObjectState (MovableObject.STATE.STOP);
		SetEmitterState (Emitter.EMITTER_STATE.STOP);

		ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.PAUSE;
	}

	/// <summary>
	/// Toggles the life-count menu like OnClickPause, except that with zero lives a second press
	/// leaves it open. It stops the player without a null check, so a player must already be
	/// loaded, which Start relies on.
	/// </summary>
	public void OnClickLifeCount() {
		if (ISingleton<GameManager>.Instance.gameState != GameManager.GameState.PLAY) {
			return;
		}

		if (resultMenu.activeSelf) {
			return;
		}

		if (pauseMenu.activeSelf) {
			return;
		}

		if (lifeCountMenu.activeSelf) {
			if (Record.GetLifeCount () == 0) {
				return;
			}
			OnClickClose ();
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound("button");

		menuFrame.SetActive(true);
		menuCloseButton.SetActive(true);
		pauseMenu.SetActive (false);
		lifeCountMenu.SetActive (true);

		SetState (Actor.ACTOR_STATE.STOP);
		player.SetState (Actor.ACTOR_STATE.STOP);

		SetMovableObjectState (MovableObject.STATE.STOP);
		SetEmitterState (Emitter.EMITTER_STATE.STOP);

		ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.ADD_LIFE;
	}

	/// <summary>
	/// Opens the result menu over any other menu and hides the close button. Once continueCount
	/// reaches 2, the continue button is hidden and the reset button moves from x 190 to x −46.
	/// </summary>
	public void OnClickResultMenu() {
		if (ISingleton<GameManager>.Instance.gameState != GameManager.GameState.PLAY) {
			return;
		}

		pauseMenu.SetActive(false);
		lifeCountMenu.SetActive(false);
		menuFrame.SetActive(true);
		menuCloseButton.SetActive(false);
		resultMenu.SetActive(true);

		SetState (Actor.ACTOR_STATE.STOP);
		player.SetState (Actor.ACTOR_STATE.STOP);

		SetMovableObjectState (MovableObject.STATE.STOP);
		SetEmitterState (Emitter.EMITTER_STATE.STOP);

		ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.ADD_LIFE;

		if (continueCount >= 2) {
			resultContinue.SetActive (false);
			resultReset.transform.localPosition = new Vector3 (-46f, 0f, 0f);
		} else {
			resultContinue.SetActive (true);
			resultReset.transform.localPosition = new Vector3 (190f, 0f, 0f);
		}
	}

	/// <summary>
	/// With lives left and the player active, it hides every menu and restarts the movable objects,
	/// and player.Touch() is called; actors and emitters are not set back to moving here. With
	/// lives left and the player inactive, it reloads the stage through ResetGame. With no lives,
	/// it returns home.
	/// </summary>
	public void OnClickClose() {

		ISingleton<SoundManager>.Instance.PlaySound("button");

		if (Record.GetLifeCount() > 0) {
			if (player.gameObject.activeSelf) {
				menuFrame.SetActive(false);
				menuCloseButton.SetActive(false);
				pauseMenu.SetActive (false);
				lifeCountMenu.SetActive (false);
				resultMenu.SetActive (false);

				SetMovableObjectState (MovableObject.STATE.MOVE);
				player.Touch ();
			} else {
				menuFrame.SetActive(false);
				menuCloseButton.SetActive(false);
				pauseMenu.SetActive (false);
				lifeCountMenu.SetActive (false);
				resultMenu.SetActive (false);

				ResetGame ();
			}

			ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.PLAY;
		} else {
			OnHome ();
		}
	}

	/// <summary>
	/// Rebuilds the stage by reloading the game scene, so Start and LoadStage run again. Example:
	/// Record stage 4 loads the name formatted from 5 with GlobalDefine.STAGE_FORMAT.
	/// </summary>
	public void ResetGame() {
		ISingleton<SoundManager>.Instance.PlaySound("button");

		int stage = Record.GetCurrentStage () + 1;

		string stageName = string.Format (GlobalDefine.STAGE_FORMAT, stage);
		ISingleton<GameManager>.Instance.stageName = stageName;
		
		ISingleton<GameManager>.Instance.LoadGameScene ();
	}

	public void ContinueGame() {
		// The flag is false here and true in AddLifeCount, telling the ad manager whether this ad
		// is for a continue or for extra lives.
		ISingleton<UnityAdsManager>.Instance.isRewardLifeCount = false;
		ISingleton<UnityAdsManager>.Instance.Show ();
	}

	/// <summary>
	/// Respawns the player, every monster and every snake from their stored rows. Coins, traps,
	/// movers and emitters are left as they are, so collected coins stay collected.
	/// </summary>
	public void ContinueGame2() {
		if (player != null) {
			player.SetState(Actor.ACTOR_STATE.STOP);
			// The dead player is replaced by the one LoadPlayer makes below.
			Destroy (player.gameObject);
		}

		SetMovableObjectState (MovableObject.STATE.STOP);
		SetEmitterState (Emitter.EMITTER_STATE.STOP);

		LoadPlayer (playerInfo);

		// The rows are copied out before lstMonster is cleared because LoadMonster appends to
		// lstMonster; reloading while looping over it would keep growing the list.
		List<string[]> monsterInfos = new List<string[]> ();
		for (int i = 0; i < lstMonster.Count; i++) {
			// Destroy takes effect at the end of the frame, so the old monsters still exist while
			// their replacements are created.
			Destroy (lstMonster[i].monster.gameObject);
			monsterInfos.Add (lstMonster [i].monsterInfo);
		}

		lstMonster.Clear ();

		for (int i = 0; i < monsterInfos.Count; i++) {
			LoadMonster (monsterInfos [i]);
		}

		monsterInfos.Clear ();

		// The same temporary list is reused for snake rows after being cleared above.
		for (int i = 0; i < lstSnake.Count; i++) {
			Destroy (lstSnake[i].snake.transform.parent.gameObject);
			monsterInfos.Add (lstSnake[i].snakeInfo);
		}

		lstSnake.Clear ();

		for (int i = 0; i < monsterInfos.Count; i++) {
			LoadSnake (monsterInfos [i]);
		}

		monsterInfos.Clear ();

		// OnClickClose hides the menus and restarts the movable objects; SetState then stops the
		// fresh monsters and snakes, and the continue is counted.
		OnClickClose ();
		SetState (Actor.ACTOR_STATE.STOP);

		continueCount++;
	}

	/// <summary>
	/// Input is dropped outside the PLAY state and while the review prompt is showing; otherwise it
	/// goes straight to the player.
	/// </summary>
	public void OnTouch() {
		if (ISingleton<GameManager>.Instance.gameState != GameManager.GameState.PLAY) {
			return;
		}

		if (review.activeSelf) {
			return;
		}

		player.Touch ();
	}

	public void OnHome() {
		ISingleton<SoundManager>.Instance.PlaySound("button");

		ISingleton<GameManager>.Instance.LoadMainScene ();
	}

	/// <summary>
	/// Unlike OnHome, this goes to the stage menu of the main scene and plays no button sound.
	/// </summary>
	public void OnHomeStageMenu() {
		ISingleton<GameManager>.Instance.LoadMainSceneStageMenu ();
	}

	public void AddLifeCount() {
		ISingleton<UnityAdsManager>.Instance.isRewardLifeCount = true;
		ISingleton<UnityAdsManager>.Instance.Show ();
	}

	public void ShowReview() {
		review.SetActive(true);
		ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.REVIEW_DIALOG;
	}

	/// <summary>
	/// Setting closeReview stops Start from showing the prompt again while this GameManager keeps
	/// the flag.
	/// </summary>
	public void HideReview() {
		ISingleton<SoundManager>.Instance.PlaySound("button");

		review.SetActive(false);
		ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.PLAY;
		ISingleton<GameManager>.Instance.closeReview = true;
	}

	/// <summary>
	/// Opens the store page, records review = 1 so Start's GetReview() == 0 check fails from then
	/// on, and hides the prompt; the button sound plays here and again in HideReview.
	/// </summary>
	public void OnReview() {
		ISingleton<SoundManager>.Instance.PlaySound("button");

		Application.OpenURL("market://details?id=com.example.catndots");
		Debug.Log ("Review");
		Record.SetReview(1);
		HideReview();
	}
}
