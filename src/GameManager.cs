/*
 * Persistent game controller reached through ISingleton. It routes the Escape key to the current
 * page, spawns coin, shot and player explosion effects, tracks remaining coins and lives, and
 * switches scenes. When coinCount falls to zero, DecCoin freezes play, clones the stage frame into
 * frameParent2 and spawns the ClearEffect prefab, which later loads the next scene through
 * LoadGameScene or LoadMainScene. PlayerExplosion takes a life and, two seconds later, opens
 * either the result menu or the life dialog. currBackground, set by ChangeBackground, indexes skin
 * and names the background textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

public class GameManager : ISingleton<GameManager>
{
	public enum GameState
	{
		PLAY,
		EFFECT,
		PLAYEREFFECT
	}

	public enum PAGE_TYPE
	{
		// Main
		HOME,
		PLAY,
		PAUSE,
		STAGE_LIST,
		OPTION,
		GOOGLE,
		ADD_LIFE,
		QUIT_DIALOG,
		REVIEW_DIALOG,
		NETWORK_STATUS
	}

	/// <summary>
	/// Set by the scene loaders here and read by Update to choose what Escape does.
	/// </summary>
	public PAGE_TYPE currPage;

	public NetworkStatus networkStatus;

	private SocialAPI socialAPI;

	public GameObject loading;

	public InternetReachabilityVerifier irv;

	[HideInInspector]
	public bool closeReview = false;

	public UIWidget topBackground;

	public UIWidget bottomBackground;

	public Texture2D clearEffectTexture;

	public bool enableBack = true;

	public string stageName = "stg_glass";

	public float playerSpeed = 300f;

	public float dynamicObjectSpeed = 300f;

	public float snakeSpeed = 300f;

	public float moveSpeed = 300f;

	/// <summary>
	/// -1 means none chosen yet; the first ChangeBackground turns it into 0.
	/// </summary>
	public int currBackground = -1;

	/// <summary>
	/// Indexed by currBackground in DecCoin; ChangeBackground keeps that index in 0–7, matching
	/// these eight entries.
	/// </summary>
	public Color[] skin = new Color[]
	{
		new Color(0 / 255f, 169 / 255f, 233 / 255f),	//blue
		new Color(255 / 255f, 180 / 255f, 0 / 255f),	//orange
		new Color(121 / 255f, 171 / 255f, 0 / 255f),	//green

		new Color(133 / 255f, 82 / 255f, 43 / 255f),	//brown
		new Color(144 / 255f, 91 / 255f, 217 / 255f),	//violet
		new Color(80 / 255f, 122 / 255f, 246 / 255f),	//navy

		new Color(233 / 255f, 129 / 255f, 164 / 255f),	//pink
		new Color(151 / 255f, 122 / 255f, 71 / 255f),	//yellow green
	};

	public float bgmMinVolumeWhenEndGame = 0.2f;
	public float bgmResumeTime = 0.5f;
	public int coinCount = 0;

    public bool startStageMenu = false;

	[HideInInspector]
	public Game game;

	[HideInInspector]
	public Main2 main;

	public GameState gameState;

	void Update()
	{
		// While the loading indicator is visible, Escape input is ignored entirely.
		if (loading != null && loading.activeSelf == true)
		{
			return;
		}

        // enableBack is cleared by DecCoin once the last coin is taken, so Escape does nothing
        // during the clear sequence.
        if (Input.GetKeyUp(KeyCode.Escape) && enableBack == true)
		{
			switch (currPage)
			{
				case PAGE_TYPE.HOME:
					main.ShowQuit();
					break;

				case PAGE_TYPE.PLAY:
					game.OnHome();
					break;

				case PAGE_TYPE.PAUSE:
					game.OnClickClose();
					break;

				case PAGE_TYPE.STAGE_LIST:
					main.ShowHome();
					break;

				case PAGE_TYPE.OPTION:
					main.CloseOption();
					break;

				case PAGE_TYPE.GOOGLE:
					main.CloseGooglePlay();
					break;

				case PAGE_TYPE.ADD_LIFE:
					// With no lives left there is nothing to resume, so Escape leaves for home
					// instead of closing the dialog.
					if (Record.GetLifeCount() == 0)
					{
						game.OnHome();
					}
					else
					{
						game.OnClickClose();
					}
					break;

				case PAGE_TYPE.QUIT_DIALOG:
					main.HideQuit();
					break;

				case PAGE_TYPE.REVIEW_DIALOG:
					game.HideReview();
					break;

				case PAGE_TYPE.NETWORK_STATUS:
					networkStatus.OnClose();
					break;
			}
		}
	}

	void Start()
	{
		// Reset so the first ChangeBackground call yields background 0.
		currBackground = -1;
		ISingleton<SoundManager>.Instance.Init();

		// Expects a scene object named Singleton that carries SocialAPI and
		// InternetReachabilityVerifier, with a LoadingDot in SocialAPI's children.
		GameObject singleton = GameObject.Find("Singleton");
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		socialAPI = singleton.GetComponent<SocialAPI>();
		socialAPI.Init();

		// The loading object is the one Update and CheckArchievement check before acting.
		loading = socialAPI.GetComponentInChildren<LoadingDot>().gameObject;

		irv = singleton.GetComponent<InternetReachabilityVerifier>();
	}

	public void CoinExplosion(Vector3 _pos, Transform _p)
	{
		// CircleCoin calls DecCoin first, so the last coin arrives here with coinCount 0 and gets
		// no sound or explosion.
		if (coinCount <= 0)
		{
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound("coin");
		// coinExpType picks the physics burst (true) or the four-frame sprite sequence (false);
		// StartGame resets it to false.
		if (coinExpType == true)
		{
			CoinExplosion1(_pos, _p);
		}
		else
		{
			CoinExplosion2(_pos, _p);
		}
	}
	public void CoinEffectExplosion(Vector3 _pos, Transform _p)
	{
		CoinEffectExplosion2(_pos, _p);
	}
	public bool coinExpType = false;

	/// <summary>
	/// Spawns a 6 × 4 grid of pieces spaced 4 units apart, from 14 units left of and below _pos to
	/// 6 units right and 2 units below. Each piece is pushed with force 30 in a random direction in
	/// the XY plane.
	/// </summary>
	public void CoinExplosion1(Vector3 _pos, Transform _p)
	{
		float power = 30f;

		Vector3 pos = _pos;
		pos.x -= 14f;
		pos.y -= 14f;
		for (int y = 0; y < 4; y++)
		{
			for (int x = 0; x < 6; x++)
			{
				Vector3 _v = pos;
				_v.x += x * 4f;
				_v.y += y * 4f;

				GameObject prefab = Resources.Load<GameObject>("Prefabs/CoinExplosion");

				GameObject go = Instantiate<GameObject>(prefab);
				go.transform.parent = _p;
				go.transform.localScale = Vector3.one;

				go.transform.localPosition = _v;

				Rigidbody rb = go.GetComponent<Rigidbody>();
				Vector3 v = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
				v.Normalize();
				rb.AddForce(v * power);

				UITexture tt = go.GetComponent<UITexture>();
				tt.color = Color.white;
			}
		}
	}

	public void CoinExplosion2(Vector3 _pos, Transform _p)
	{
		StartCoroutine(CoinExp(_pos, _p));
	}
	/// <summary>
	/// Spawns four copies 0.2 s apart at the same spot, with depths 1 to 4 so each newer one draws
	/// on top.
	/// </summary>
	IEnumerator CoinExp(Vector3 _pos, Transform _p)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject goCoinExpPrefab = Resources.Load<GameObject>("Prefabs/CoinExplosion2");
			GameObject goCoinExp = Instantiate<GameObject>(goCoinExpPrefab);
			goCoinExp.transform.parent = _p;
			goCoinExp.transform.localScale = Vector3.one;
			goCoinExp.transform.localPosition = _pos;
			UITexture expTex = goCoinExp.GetComponent<UITexture>();
			expTex.depth = i + 1;
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Same sequence as CoinExp, using the clear-effect explosion prefab.
	/// </summary>
	public void CoinEffectExplosion2(Vector3 _pos, Transform _p)
	{
		StartCoroutine(CoinEffectExp(_pos, _p));
	}
	IEnumerator CoinEffectExp(Vector3 _pos, Transform _p)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject goCoinExpPrefab = Resources.Load<GameObject>("Prefabs/ClearEffect/CoinExplosion3");
			GameObject goCoinExp = Instantiate<GameObject>(goCoinExpPrefab);
			goCoinExp.transform.parent = _p;
			goCoinExp.transform.localScale = Vector3.one;
			goCoinExp.transform.localPosition = _pos;
			UITexture expTex = goCoinExp.GetComponent<UITexture>();
			expTex.depth = i + 1;
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void PlayerExplosion(GameObject player)
	{
		ISingleton<SoundManager>.Instance.PlaySound("collide");

		// PLAYEREFFECT lasts until ShowResultLater sets PLAY again two seconds later.
		gameState = GameState.PLAYEREFFECT;
		float power = 30f;

		Vector3 pos = player.transform.localPosition;
		pos.x -= 14f;
		pos.y -= 14f;
		// 6 × 6 = 36 pieces spaced 4 units apart, starting 14 units left of and below the player.
		for (int y = 0; y < 6; y++)
		{
			for (int x = 0; x < 6; x++)
			{
				Vector3 _v = pos;
				_v.x += x * 4f;
				_v.y += y * 4f;

				GameObject prefab = Resources.Load<GameObject>("Prefabs/PlayerExplosion");

				GameObject go = Instantiate<GameObject>(prefab);
				// Pieces go under the player's grandparent, so they stay visible after the player
				// is deactivated below.
				go.transform.parent = player.transform.parent.parent;
				go.transform.localScale = Vector3.one;

				go.transform.localPosition = _v;

				Rigidbody rb = go.GetComponent<Rigidbody>();
				Vector3 v = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
				v.Normalize();

				UITexture tt = go.GetComponent<UITexture>();
				tt.color = Color.red;
				// About 30% of pieces are pure red, 30% light red and 40% lighter still.
				float ran = Random.Range(0f, 1f);
				if (ran > 0.7f)
				{
					tt.color = Color.red;
				}
				else if (ran > 0.4f)
				{
					tt.color = new Color(1f, 0.5f, 0.5f);
				}
				else
				{
					tt.color = new Color(1f, 0.7f, 0.7f);
				}

				// The int overload excludes 16, so sizes run 8 to 15.
				int wh = Random.Range(8, 16);
				tt.width = wh;
				tt.height = wh;

				// Smaller pieces fly harder: size 8 gets force 48.6 and size 15 gets 6.6.
				rb.AddForce(v * ((16 - wh + 0.1f) * 6));
			}
		}

		player.SetActive(false);
		// A life is taken on every explosion, with no lower bound applied here.
		int count = Record.GetLifeCount();
		count--;

		Record.SetLifeCount(count);
		game.UpdateLifeCount();

		StartCoroutine(ShowResultLater(2f));
	}

	IEnumerator LoadSceneLater(float time)
	{
		yield return new WaitForSeconds(time);

		Scene s = SceneManager.GetActiveScene();
		SceneManager.LoadScene(s.name);
	}

	IEnumerator ShowResultLater(float time)
	{
		yield return new WaitForSeconds(time);

		gameState = GameState.PLAY;

		// With lives left the result menu opens; at zero the life-count dialog opens instead.
		if (Record.GetLifeCount() > 0)
		{
			game.OnClickResultMenu();
		} else
		{
			game.OnClickLifeCount();
		}
	}

	public void ChangeBackground()
	{
		// Steps through 0–7 and skips 3: from 2 it goes to 4, and from 7 it wraps to 0. Starting
		// at -1 it goes to 0.
		int next = currBackground;
		do
		{
			next = (next + 1) % 8;
		} while (next == 3);

		currBackground = next;
	}

	public void ShotExplosion2(Vector3 _pos, Transform _p)
	{
		StartCoroutine(ShotExp(_pos, _p));
	}
	IEnumerator ShotExp(Vector3 _pos, Transform _p)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject goShotExpPrefab = Resources.Load<GameObject>("Prefabs/ShotExplosion");
			GameObject goShotExp = Instantiate<GameObject>(goShotExpPrefab);
			goShotExp.transform.parent = _p;
			goShotExp.transform.localScale = Vector3.one;
			goShotExp.transform.localPosition = _pos;
			UITexture expTex = goShotExp.GetComponent<UITexture>();
			expTex.depth = i + 1;
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Sets the layer on the whole subtree, leaving objects that have a Camera on their own layer;
	/// their children are still visited.
	/// </summary>
	public static void SetLayerRecursive(Transform t, int layer)
	{
		GameObject go = t.gameObject;

		Camera camera = go.GetComponent<Camera>();
		if (camera == null)
		{
			go.layer = layer;
		}

		foreach (Transform child in t)
		{
			SetLayerRecursive(child, layer);
		}
	}

	public void DecCoin()
	{
		// The clear sequence runs only when the count lands exactly on 0; any later decrement goes
		// negative and triggers nothing.
		coinCount--;

		if (coinCount == 0)
		{
			ISingleton<GameManager>.Instance.enableBack = false;

			// Freezes the player, the game, moving objects and emitters before the frame copy is
			// made.
			game.player.SetState(Actor.ACTOR_STATE.STOP);

			game.SetState(Actor.ACTOR_STATE.STOP);
			game.SetMovableObjectState(MovableObject.STATE.STOP);
			game.SetEmitterState(Emitter.EMITTER_STATE.STOP);

			gameState = GameState.EFFECT;

			// The clone takes frameParent2's layer, so it renders wherever that parent's layer is
			// shown.
			int layer = game.frameParent2.gameObject.layer;

			GameObject go = Instantiate<GameObject>(game.frameParent.gameObject);
			go.transform.parent = game.frameParent2;
			go.transform.localScale = Vector3.one;

			SetLayerRecursive(go.transform, layer);

			Texture t = null;
			// Finds the first child whose texture is named "wall"; the search reads a UITexture
			// from every child it reaches.
			for (int i = 0; i < go.transform.childCount; i++)
			{
				Transform child = go.transform.GetChild(i);

				UITexture ui = child.gameObject.GetComponent<UITexture>();
				if (ui.mainTexture.name == "wall")
				{
					t = ui.mainTexture;
					break;
				}
			}

			if (t != null)
			{
				// Every child named SlowWall in the clone is redrawn with the wall texture.
				for (int i = 0; i < go.transform.childCount; i++)
				{
					Transform child = go.transform.GetChild(i);
					if (child.name == "SlowWall")
					{
						UITexture ui = child.gameObject.GetComponent<UITexture>();
						ui.mainTexture = t;

					}
				}
			}

			for (int i = 0; i < go.transform.childCount; i++)
			{
				Transform child = go.transform.GetChild(i);

				for (int j = 0; j < child.childCount; j++)
				{
					Transform child2 = child.GetChild(j);
					if (child2.name.Equals("Shadow"))
					{
						// Shadow objects under children placed beyond x 527 are removed from the
						// clone.
						if (child.localPosition.x > 527f)
						{
							Destroy(child2.gameObject);
						}
					}
				}
			}

			// Deactivating and reactivating the clone runs its OnDisable and OnEnable handlers
			// after the edits above.
			go.SetActive(false);
			go.SetActive(true);

			GameObject backGroundParent = game.frameParent2.parent.gameObject;
			TweenPanel tween = backGroundParent.GetComponent<TweenPanel>();
			// Starts the TweenPanel on frameParent2's parent.
			tween.startTween = true;

			ISingleton<SoundManager>.Instance.PauseBGMandPlayBGM(5f);
			ISingleton<SoundManager>.Instance.PlaySound("result");

			GameObject prefab2 = Resources.Load<GameObject>("Prefabs/ClearEffect/ClearEffect");

			GameObject go2 = Instantiate<GameObject>(prefab2);

			ClearEffect ce = go2.GetComponent<ClearEffect>();
			// The clear effect starts where the player stood when the last coin was taken.
			ce.uiTex.transform.localPosition = game.player.transform.localPosition;

			// Assumes ChangeBackground has already run, since -1 is not a valid skin index.
			int index = currBackground;
			ce.uiTex.color = skin[index];

			ce.backgroundColor = skin[index];
		}
	}

	public void LoadGameScene()
	{
		// Trigger colliders ignore physics queries in the game scene; the main-scene loaders turn
		// this back on.
		Physics.queriesHitTriggers = false;
		SceneManager.LoadScene("stg");
		// currPage is set right after LoadScene, which switches scenes on a later frame, so Escape
		// handling already uses the new page.
		currPage = PAGE_TYPE.PLAY;
	}

	public void LoadMainScene()
	{
        startStageMenu = false;
        Physics.queriesHitTriggers = true;
		SceneManager.LoadScene("Main");
		currPage = PAGE_TYPE.HOME;
	}

    public void LoadMainSceneStageMenu()
    {
        // startStageMenu flags that Main should open on the stage menu; LoadMainScene clears it.
        startStageMenu = true;
        Physics.queriesHitTriggers = true;
        SceneManager.LoadScene("Main");
    }

	public void StartGame(StageListElement sle)
	{
		// Stages whose incomplete marker is showing cannot be started.
		if (sle.incomplete.activeSelf == true)
		{
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound("button");

		// stageIndex is 0-based, so index 0 is formatted as stage 1; the 0-based index is what
		// Record stores.
		string stageStr = string.Format(GlobalDefine.STAGE_FORMAT, sle.stageIndex + 1);

		Record.SetCurrentStage(sle.stageIndex);

		ISingleton<GameManager>.Instance.stageName = stageStr;
		ISingleton<GameManager>.Instance.playerSpeed = 300f;
		ISingleton<GameManager>.Instance.dynamicObjectSpeed = 300f;
		// Snake speed resets to 200 while the other speeds reset to 300.
		ISingleton<GameManager>.Instance.snakeSpeed = 200f;
		ISingleton<GameManager>.Instance.moveSpeed = 300f;

		ISingleton<GameManager>.Instance.coinExpType = false;

		GameManager.Instance.ChangeBackground();
		GameManager.Instance.LoadGameScene();
	}

	public static string pathForDocumentsFile(string filename)
	{
		// On iOS it drops the last five characters of dataPath, then its final path segment, and
		// appends Documents and the file name.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(path, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			// On Android the file goes in the parent folder of persistentDataPath.
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
		else
		{
			// Elsewhere the file is placed directly inside persistentDataPath with a forward
			// slash.
			return string.Format("{0}/{1}", Application.persistentDataPath, filename);
		}
	}


}
