/*
 * Plays the stage-clear sequence and moves on to the next stage. Start records the clear and
 * advances the stored stage, wrapping to 0 after the last one. It then schedules eight staggered
 * coins and a player sprite that rise into the sub panel. After 5.5 s, LoadNextStageLater spawns a
 * ClearEffect2 that survives the scene change, gives it top and bottom bars, and loads either the
 * main scene (on wrap) or the next stage. The player's second move is chained by a tween-finished
 * callback that removes itself.
 */
using UnityEngine;
using System.Collections;

public class ClearEffect : MonoBehaviour
{
	public Texture2D subTex;

	public float scaleTime = 5f;

	public float scaleMax = 1f;

	float currTime = 0f;

	public bool inside = false;

	public Vector3 startPos;

	public UITexture uiTex;

	public AnimationCurve animCurve;

	public PlayerEffect player;

	Vector3 offset;


	public Transform subPanel;

	public Transform clearedParent;

	public UILabel[] lifeCount;

	[HideInInspector]
	public Color backgroundColor;

	/// <summary>
	/// One prefab path per coin, chosen by coin index 0–7 in CreateCoin2, so it needs at least
	/// eight entries.
	/// </summary>
	public string[] clearName = new string[] {
		"Prefabs/ClearEffect/c",
		"Prefabs/ClearEffect/l",
		"Prefabs/ClearEffect/e1",
		"Prefabs/ClearEffect/a",
		"Prefabs/ClearEffect/r",
		"Prefabs/ClearEffect/e2",
		"Prefabs/ClearEffect/d",
		"Prefabs/ClearEffect/ex"
	};

	public GameObject[] stageInfo;

	public Transform background;

	void Start()
	{
		int currStage = Record.GetCurrentStage();
		// Marks the stage just played before the index advances below.
		Record.SetClear(currStage, 1, true);

		currStage++;
		// Past the last stage the index wraps to 0, which LoadNextStageLater and the stageInfo
		// switch treat as the end of the stage run.
		if (currStage >= GlobalDefine.STAGE_COUNT)
		{
			currStage = 0;
		}

		Record.SetCurrentStage(currStage);

		// When GetLR is positive, the sub panel shifts 92 units right and uiTex tweens to x 46;
		// otherwise no shift is applied.
		if (Record.GetLR() > 0)
		{
			offset = new Vector3(92, 0, 0);
			TweenPosition tp = uiTex.GetComponent<TweenPosition>();
			tp.to = new Vector3(46, 0, 0);
		}
		else
		{
			offset = Vector3.zero;
		}

		foreach (UILabel label in lifeCount)
		{
			// The stage was already advanced, so this shows the next stage's 1-based number.
			label.text = (Record.GetCurrentStage() + 1).ToString();
		}

		Shader.SetGlobalTexture("_SubTex", subTex);
		// The sub-texture starts at scale 0 on every shader that reads these globals.
		Shader.SetGlobalFloat("_SubTexScale", 0f);

		// Coins start 0.2 s after the player sprite.
		CreateCoin(scaleTime + 0.2f);

		CreatePlayer(scaleTime);

		subPanel.localPosition += offset;

		// stageInfo[1] shows only when the run wrapped back to stage 0; stageInfo[0] shows
		// otherwise.
		bool b = (Record.GetCurrentStage() == 0);
		stageInfo[0].SetActive(!b);
		stageInfo[1].SetActive(b);

		StartCoroutine(LoadNextStageLater());
	}

	void Update()
	{
	}


	void CreateCoin(float _delayTime)
	{
		for (int i = 0; i < 8; i++)
		{
			// Coins sit in a row at y -400, 66 apart: index 0 at x -277 and index 7 at x 185. Each
			// starts 0.06 s after the previous one.
			Vector3 v = new Vector3(-277 + i * 66, -400, 0f);
			float ct = _delayTime + i * 0.06f;
			StartCoroutine(CreateCoin2(ct, v, i));
		}
	}

	IEnumerator CreateCoin2(float _delayTime, Vector3 pos, int index)
	{
		yield return new WaitForSeconds(_delayTime);

		GameObject goCoinPrefab = Resources.Load<GameObject>("Prefabs/ClearEffect/CoinEffect");
		GameObject goCoin = Instantiate<GameObject>(goCoinPrefab);
		goCoin.transform.parent = subPanel.transform;
		goCoin.transform.localScale = Vector3.one;
		goCoin.transform.localPosition = pos;

		TweenPosition tp = goCoin.GetComponent<TweenPosition>();
		// The tween keeps x and rises from the spawn point to y 0.
		tp.to = tp.from = goCoin.transform.localPosition;
		tp.to.y = 0f;

		CoinEffect ce = goCoin.GetComponent<CoinEffect>();
		// The coin index selects its prefab path, so coin 0 gets clearName[0].
		ce.prefabName = clearName[index];
		ce.clearedParent = clearedParent;
	}

	void CreatePlayer(float _delayTime)
	{
		// Starts left of the coin row, at x -606.
		Vector3 v = new Vector3(-606f, -400f, 0f);
		StartCoroutine(CreatePlayer2(_delayTime, v));
	}

	IEnumerator CreatePlayer2(float _delayTime, Vector3 pos)
	{
		yield return new WaitForSeconds(_delayTime);

		GameObject goPlayerPrefab = Resources.Load<GameObject>("Prefabs/ClearEffect/PlayerEffect");
		GameObject goPlayer = Instantiate<GameObject>(goPlayerPrefab);
		goPlayer.transform.parent = subPanel.transform;
		goPlayer.transform.localScale = Vector3.one;
		goPlayer.transform.localPosition = pos;

		player = goPlayer.GetComponent<PlayerEffect>();

		TweenPosition tp = goPlayer.GetComponent<TweenPosition>();
		tp.to = tp.from = goPlayer.transform.localPosition;
		tp.to.y = 0f;

		// When the rise finishes, ChangePlayerRoute sends the player on to the right.
		EventDelegate.Add(tp.onFinished, ChangePlayerRoute);
	}

	/// <summary>
	/// Reuses the same TweenPosition: it restarts from the end of the rise (y 0) and runs to x 600
	/// over 1.5 s.
	/// </summary>
	void ChangePlayerRoute()
	{
		TweenPosition tp = player.GetComponent<TweenPosition>();
		tp.from = tp.to;
		tp.to = new Vector3(600f, 0f, 0f);
		tp.duration = 1.5f;
		tp.ResetToBeginning();
		tp.PlayForward();

		// Removing the handler stops this second run's finish from restarting the route.
		EventDelegate.Remove(tp.onFinished, ChangePlayerRoute);
	}

	IEnumerator LoadNextStageLater()
	{
		// The delay is measured from Start, not from when the coins or player appear.
		yield return new WaitForSeconds(5.5f);

		{
			GameObject goClearEffectPrefab = Resources.Load<GameObject>("Prefabs/ClearEffect/ClearEffect2");
			GameObject goClearEffect = Instantiate<GameObject>(goClearEffectPrefab);
			ClearEffect2 ce = goClearEffect.GetComponent<ClearEffect2>();
			// The transition copy takes GameManager's clear texture and this effect's background
			// color, the skin color DecCoin assigned.
			ce.backgroundTex = GameManager.Instance.clearEffectTexture;
			ce.uiTex.transform.localPosition = Vector3.zero;
			ce.uiTex.color = backgroundColor;

			// Keeps the transition object alive through the scene load below.
			DontDestroyOnLoad(goClearEffect);

			CreateTopBottomBar(ce);
		}

		// A current stage of 0 here means the index wrapped, so play returns to the main scene.
		if (Record.GetCurrentStage() == 0)
		{
			GameManager.Instance.LoadMainScene();
		} else
		{
			// Stored stage indexes are 0-based, so index 4 is formatted as stage 5.
			int cs = Record.GetCurrentStage() + 1;

			string stageStr = string.Format(GlobalDefine.STAGE_FORMAT, cs);

			GameManager.Instance.stageName = stageStr;

			// The background changes before the scene loads, so the new scene's Background reads
			// the updated index.
			GameManager.Instance.ChangeBackground();
			GameManager.Instance.LoadGameScene();
		}
	}

	/// <summary>
	/// Creates the top and bottom bar prefabs under GameManager's topBackground and
	/// bottomBackground, stores them on ce, and tints both with this effect's uiTex color.
	/// </summary>
	public void CreateTopBottomBar(ClearEffect2 ce)
	{
		GameObject topBarPrefab = Resources.Load<GameObject>("Prefabs/ClearEffect/TopBar");
		GameObject bottomBarPrefab = Resources.Load<GameObject>("Prefabs/ClearEffect/BottomBar");

		ce.topBarInstance = Instantiate<GameObject>(topBarPrefab);
		ce.topBarInstance.transform.parent = GameManager.Instance.topBackground.transform;
		ce.topBarInstance.transform.localScale = Vector3.one;
		ce.topBarInstance.transform.localPosition = Vector3.zero;

		ce.bottomBarInstance = Instantiate<GameObject>(bottomBarPrefab);
		ce.bottomBarInstance.transform.parent = GameManager.Instance.bottomBackground.transform;
		ce.bottomBarInstance.transform.localScale = Vector3.one;
		ce.bottomBarInstance.transform.localPosition = Vector3.zero;

		UITexture topTexture = ce.topBarInstance.GetComponent<UITexture>();
		topTexture.color = this.uiTex.color;
		UITexture bottomTexture = ce.bottomBarInstance.GetComponent<UITexture>();
		bottomTexture.color = this.uiTex.color;
	}
}
