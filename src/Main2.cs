/*
 * Drives the home menu. It registers itself with GameManager, mirrors the layout for the saved
 * left/right setting, switches between home and stage list, and moves the option and social button
 * groups with NGUI position tweens. GameManager.enableBack serves as a lock: each panel open or
 * close clears it, starts a coroutine that plays the tweens, and sets it again after about 1.2
 * seconds. Show and Close calls return early while it is cleared.
 */
using UnityEngine;
using System.Collections;

public class Main2 : MonoBehaviour {

	public GameObject playMenu;
	public GameObject stageList;
	public GameObject stageMenu;

	public TweenPosition playButton;
	public TweenPosition stageButton;
	public TweenPosition vsButton;

	public TweenPosition bgmButton;
	public TweenPosition soundButton;
	public TweenPosition lrButton;

	public TweenPosition leaderButton;
	public TweenPosition archieveButton;

	public Transform[] lefts;
	public Transform[] rights;

	public GameObject closeOptionButton;
	public GameObject closeGooglePlayButton;

	public UIButton optionButton;
	public UIButton googlePlayButton;
	public GameObject removeADS;
	public GameObject homeButton;

	public GameObject quitDialog;

	public Transform closeButton;
	public Transform closeGoogle;

	/// <summary>
	/// Static, so it survives scene reloads: the bar is built once per run and kept with
	/// DontDestroyOnLoad, and later Starts only recolour it.
	/// </summary>
	static bool bTopBottomBar = false;

	void Start()
	{
		ISingleton<GameManager>.Instance.main = this;

		// Option and social button tweens start at their end factor; the show coroutines later
		// play them in reverse from there.
		bgmButton.tweenFactor = 1;
		soundButton.tweenFactor = 1;
		lrButton.tweenFactor = 1;
		leaderButton.tweenFactor = 1;
		archieveButton.tweenFactor = 1;
		UpdateLR ();

		if (ISingleton<GameManager>.Instance.startStageMenu) {
			ShowStage();
		}

		ISingleton<GameManager>.Instance.enableBack = true;

		if (!bTopBottomBar) {
			GameObject prefab = (GameObject) Resources.Load("Prefabs/TopBottomBar");
			GameObject bar = Instantiate(prefab);
			DontDestroyOnLoad(bar);
			ISingleton<GameManager>.Instance.topBackground = bar.transform.FindChild("Top").GetComponent<UIWidget>();
			ISingleton<GameManager>.Instance.bottomBackground = bar.transform.FindChild("Bottom").GetComponent<UIWidget>();

			bTopBottomBar = true;
		} else {
			// Reuses the bar widgets cached on the first Start and applies skin[0] to both.
			ISingleton<GameManager>.Instance.topBackground.color = ISingleton<GameManager>.Instance.skin [0];
			ISingleton<GameManager>.Instance.bottomBackground.color = ISingleton<GameManager>.Instance.skin [0];
		}
	}

	public void UpdateLR()
	{
		// With LR on, left-group items move to x=92, right-group items to x=-1188, and both close
		// buttons to x=106. Otherwise all groups return to their origin and the close buttons to
		// x=1040.
		if (Record.GetLR () > 0) {
			foreach (Transform tr in lefts) {
				tr.localPosition = new Vector3(92, 0, 0);		
			}

			foreach (Transform tr in rights) {
				tr.localPosition = new Vector3(-1188, 0, 0);		
			}

			closeButton.localPosition = new Vector3(106,-310,0f);
			closeGoogle.localPosition = new Vector3(106,-310,0f);
		} else {
			foreach (Transform tr in lefts) {
				tr.localPosition = Vector3.zero;		
			}
			
			foreach (Transform tr in rights) {
				tr.localPosition = Vector3.zero;		
			}

			closeButton.localPosition = new Vector3(1040,-310,0f);
			closeGoogle.localPosition = new Vector3(1040,-310,0f);
		}
	}

	/// <summary>
	/// The option panel's toggles flip the saved setting; music and sound follow through SoundManager.
	/// </summary>
	public void OnClickBGM()
	{
		// Any positive stored value becomes 0, and 0 becomes 1.
		Record.SetBGM (Record.GetBGM () > 0 ? 0 : 1);
		ISingleton<SoundManager>.Instance.UpdateBGM ();
		ISingleton<SoundManager>.Instance.PlaySound ("button");
	}

	public void OnClickSound()
	{
		Record.SetSound (Record.GetSound () > 0 ? 0 : 1);
		ISingleton<SoundManager>.Instance.PlaySound ("button");
	}

	public void OnClickLR()
	{
		// The click sound plays before the setting flips, and UpdateLR then moves the layout
		// straight away.
		ISingleton<SoundManager>.Instance.PlaySound ("button");
		Record.SetLR (Record.GetLR () > 0 ? 0 : 1);
		UpdateLR ();
	}

	public void StartGame()
	{
		ISingleton<SoundManager>.Instance.PlaySound ("button");

		// Continues from the saved stage: a current stage of 4 loads stg_005.
		int tempStage = Record.GetCurrentStage ();
		tempStage += 1;

		string resultStageName = string.Format (GlobalDefine.STAGE_FORMAT, tempStage);
		
		ISingleton<GameManager>.Instance.stageName = resultStageName;
		// Fixed speeds, where Main.StartGame parses them from labels.
		ISingleton<GameManager>.Instance.playerSpeed = 300;
		ISingleton<GameManager>.Instance.dynamicObjectSpeed = 300;
		ISingleton<GameManager>.Instance.snakeSpeed = 200;
		ISingleton<GameManager>.Instance.moveSpeed = 300;
        ISingleton<GameManager>.Instance.coinExpType = false;

		ISingleton<GameManager> .Instance.ChangeBackground();

		ISingleton<GameManager> .Instance.LoadGameScene();
	}

	public void ShowStage()
	{
		ISingleton<SoundManager>.Instance.PlaySound ("button");

		playMenu.SetActive (false);
		stageList.SetActive (true);
		stageMenu.SetActive (true);

		homeButton.SetActive(true);
		// The option and social groups stay hidden while the stage list is shown; ShowHome
		// restores them.
		optionButton.transform.parent.gameObject.SetActive (false);
		googlePlayButton.transform.parent.gameObject.SetActive (false);

		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.STAGE_LIST;
	}

	public void ShowHome()
	{
		ISingleton<SoundManager>.Instance.PlaySound ("button");

		homeButton.SetActive (false);
		playMenu.SetActive (true);
		stageList.SetActive (false);
		stageMenu.SetActive (false);

		optionButton.transform.parent.gameObject.SetActive (true);
		googlePlayButton.transform.parent.gameObject.SetActive (true);
		
		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.HOME;
	}

	public void ShowOption()
	{
		// Ignored while a panel animation holds the lock.
		if (!ISingleton<GameManager>.Instance.enableBack) return;

		// A second press while the option panel is open closes it instead.
		if (closeOptionButton.activeSelf) {
			CloseOption ();
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound ("button");

		closeOptionButton.SetActive (true);
		// Opening options deactivates the social panel's close button, so only one panel's close
		// button is active.
		closeGooglePlayButton.SetActive (false);
		
		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.OPTION;

		ISingleton<GameManager> .Instance.enableBack = false;
		StartCoroutine (ShowOption2 ());
	}

	IEnumerator ShowOption2()
	{
		// Only tweens still near their start (factor under 0.1) are played forward; tweens already
		// advanced are left alone.
		if (playButton.tweenFactor < 0.1) {
			playButton.PlayForward();
		}
	
		if (stageButton.tweenFactor < 0.1) {
			stageButton.PlayForward();
		}
		
		if (vsButton.tweenFactor < 0.1) {
			vsButton.PlayForward();
		}
		
		if (leaderButton.tweenFactor < 0.1) {
			leaderButton.PlayForward();
		}
		
		if (archieveButton.tweenFactor < 0.1) {
			archieveButton.PlayForward();
		}

		// The 0.2 s gap lets the main buttons start moving before the option buttons are reset to
		// factor 1 and reversed.
		yield return new WaitForSeconds (0.2f);

		bgmButton.tweenFactor = 1;
		soundButton.tweenFactor = 1;
		lrButton.tweenFactor = 1;

		bgmButton.PlayReverse ();
		soundButton.PlayReverse ();
		lrButton.PlayReverse ();

		// The lock stays on for one more second.
		yield return new WaitForSeconds (1.0f);

		ISingleton<GameManager> .Instance.enableBack = true;
	}

	public void CloseOption()
	{
		if (!ISingleton<GameManager>.Instance.enableBack) return;

		ISingleton<SoundManager>.Instance.PlaySound ("button");
		
		closeOptionButton.SetActive (false);

		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.HOME;

		ISingleton<GameManager> .Instance.enableBack = false;
		StartCoroutine (CloseOption2 ());
	}

	IEnumerator CloseOption2()
	{
		// Closing runs the opposite order: option tweens forward first, then the three main
		// buttons reversed from their end.
		bgmButton.PlayForward ();
		soundButton.PlayForward ();
		lrButton.PlayForward ();

		yield return new WaitForSeconds (0.2f);

		playButton.tweenFactor = 1;
		stageButton.tweenFactor = 1;
		vsButton.tweenFactor = 1;
		
		playButton.PlayReverse();
		stageButton.PlayReverse();
		vsButton.PlayReverse();

		yield return new WaitForSeconds (1.0f);
		
		ISingleton<GameManager> .Instance.enableBack = true;
	}

	public void ShowGooglePlay()
	{
		if (!ISingleton<GameManager>.Instance.enableBack) return;

		// Same toggle behaviour as the option panel.
		if (closeGooglePlayButton.activeSelf) {
			CloseGooglePlay ();
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound ("button");
		
		closeGooglePlayButton.SetActive (true);
		closeOptionButton.SetActive (false);
	
		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.GOOGLE;
		
		ISingleton<GameManager> .Instance.enableBack = false;
		StartCoroutine (ShowGooglePlay2 ());
	}

	IEnumerator ShowGooglePlay2()
	{
		if (playButton.tweenFactor < 0.1) {
			playButton.PlayForward();
		}

		if (stageButton.tweenFactor < 0.1) {
			stageButton.PlayForward();
		}
		
		if (vsButton.tweenFactor < 0.1) {
			vsButton.PlayForward();
		}

		// The social panel also plays the option buttons forward if they are near their start.
		if (bgmButton.tweenFactor < 0.1) {
			bgmButton.PlayForward();
		}
		
		if (soundButton.tweenFactor < 0.1) {
			soundButton.PlayForward();
		}

		if (lrButton.tweenFactor < 0.1) {
			lrButton.PlayForward();
		}
		
		yield return new WaitForSeconds (0.2f);
		
		leaderButton.tweenFactor = 1;
		archieveButton.tweenFactor = 1;

		leaderButton.PlayReverse ();
		archieveButton.PlayReverse ();
		
		yield return new WaitForSeconds (1.0f);
		
		ISingleton<GameManager> .Instance.enableBack = true;
	}

	public void CloseGooglePlay()
	{
		if (!ISingleton<GameManager>.Instance.enableBack) return;

		ISingleton<SoundManager>.Instance.PlaySound ("button");
		
		closeGooglePlayButton.SetActive (false);
		// Re-enables the social button as its panel closes.
		googlePlayButton.isEnabled = true;

		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.HOME;
		
		ISingleton<GameManager> .Instance.enableBack = false;
		StartCoroutine (CloseGooglePlay2 ());
	}

	IEnumerator CloseGooglePlay2()
	{
		leaderButton.PlayForward ();
		archieveButton.PlayForward ();

		yield return new WaitForSeconds (0.2f);

		playButton.tweenFactor = 1;
		stageButton.tweenFactor = 1;
		vsButton.tweenFactor = 1;

		playButton.PlayReverse();
		stageButton.PlayReverse();
		vsButton.PlayReverse();

		yield return new WaitForSeconds (1.0f);
		
		ISingleton<GameManager> .Instance.enableBack = true;
	}

	public void ShowQuit()
	{
		ISingleton<SoundManager>.Instance.PlaySound ("button");
		quitDialog.SetActive (true);
		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.QUIT_DIALOG;
	}

	public void HideQuit()
	{
		ISingleton<SoundManager>.Instance.PlaySound ("button");
		quitDialog.SetActive (false);
		ISingleton<GameManager> .Instance.currPage = GameManager.PAGE_TYPE.HOME;
	}

	public void OnQuitGame()
	{
		Debug.Log ("Quit");

		// Android only: through the Java bridge it fetches the current activity, moves its task to
		// the back, then calls finish on it.
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		jo.Call<bool>("moveTaskToBack", true); jo.Call("finish");
	}

	public void ShowArchievement()
	{
		SocialAPI.ShowAchievementUI ();
	}

	public void ShowLeaderBoard()
	{
		SocialAPI.ShowLeaderBoard ();
	}

	public void OnInfo()
	{
		// Opens an external page through the system handler.
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=evvovik&hl=ko");
	}
}
