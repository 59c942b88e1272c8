using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

/// <summary>
/// The scenes "Main" (home menu, stage list, test launcher) and "stg" (play), as the engine's scene
/// files would hold them. Every button is named; `click NAME` taps it.
/// </summary>
static class Scenes
{
	public static void Register()
	{
		// Each scene is built by its callback when it is loaded.
		SceneManager.Register("Main", BuildMain);
		SceneManager.Register("stg", BuildGame);
	}

	static GameObject UIRoot()
	{
		GameObject root = Obj("UI Root", (Transform)null);
		root.transform.localScale = Vector3.one * UIScale;
		return root;
	}

	static void BuildMain()
	{
		// This object sits on layer 0, not the UI layer. SocialAPI keeps the first one across
		// loads, and the copy built by a later visit removes itself.
		GameObject singleton = Obj("Singleton", (Transform)null, 0);
		singleton.AddComponent<SocialAPI>();
		singleton.AddComponent<InternetReachabilityVerifier>();
		GameObject loading = Obj("LoadingDot", singleton);
		LoadingDot dots = loading.AddComponent<LoadingDot>();
		// The three dots are named Dot1 to Dot3.
		dots.dots = new UISprite[3];
		for (int i = 0; i < dots.dots.Length; i++)
			dots.dots[i] = Obj("Dot" + (i + 1), loading).AddComponent<UISprite>();

		GameObject root = UIRoot();
		Main2 main = Obj("Menu", root).AddComponent<Main2>();
		GameObject left = Obj("LeftSide", root), right = Obj("RightSide", root);
		main.lefts = new Transform[] { left.transform };
		main.rights = new Transform[] { right.transform };

		main.playMenu = Obj("PlayMenu", right);
		// The three buttons are 100 pixels apart, and each hides 400 pixels below its place.
		main.playButton = Slide(Button("PlayButton", main.playMenu, main.StartGame), new Vector3(300f, 100f, 0f));
		main.stageButton = Slide(Button("StageButton", main.playMenu, main.ShowStage), new Vector3(300f, 0f, 0f));
		// Unlike Button, this gets no sprite and no click handler.
		main.vsButton = Slide(Obj("VsButton", main.playMenu).AddComponent<UIButton>(), new Vector3(300f, -100f, 0f));
		main.removeADS = Obj("RemoveAdsButton", right);
		Button("InfoButton", right, main.OnInfo);

		GameObject option = Obj("OptionGroup", left);
		main.optionButton = Button("OptionButton", option, main.ShowOption);
		main.bgmButton = Slide(Button("BgmButton", option, main.OnClickBGM), new Vector3(200f, 100f, 0f));
		main.soundButton = Slide(Button("SoundButton", option, main.OnClickSound), new Vector3(200f, 0f, 0f));
		main.lrButton = Slide(Button("LRButton", option, main.OnClickLR), new Vector3(200f, -100f, 0f));
		// The close button starts inactive.
		main.closeOptionButton = Button("CloseOptionButton", left, main.CloseOption, false).gameObject;
		// This is the transform of the same object as closeOptionButton.
		main.closeButton = main.closeOptionButton.transform;

		GameObject google = Obj("GooglePlayGroup", left);
		main.googlePlayButton = Button("GooglePlayButton", google, main.ShowGooglePlay);
		main.leaderButton = Slide(Button("LeaderButton", google, main.ShowLeaderBoard), new Vector3(200f, 50f, 0f));
		main.archieveButton = Slide(Button("ArchieveButton", google, main.ShowArchievement), new Vector3(200f, -50f, 0f));
		main.closeGooglePlayButton = Button("CloseGooglePlayButton", left, main.CloseGooglePlay, false).gameObject;
		main.closeGoogle = main.closeGooglePlayButton.transform;

		main.homeButton = Button("HomeButton", left, main.ShowHome, false).gameObject;
		// The dialog starts inactive, so its buttons cannot be found until it opens.
		main.quitDialog = Obj("QuitDialog", root, false);
		Button("QuitButton", main.quitDialog, main.OnQuitGame);
		Button("CancelButton", main.quitDialog, main.HideQuit);

		main.stageMenu = Obj("StageMenu", root, false);
		main.stageList = Obj("StageList", root, false);
		main.stageList.AddComponent<StageList>();
		// Elements are named from Stage001 but indexed from 0, so Stage001 has stageIndex 0.
		for (int i = 0; i < GlobalDefine.STAGE_COUNT; i++)
		{
			GameObject element = Obj(string.Format("Stage{0:D3}", i + 1), main.stageList);
			StageListElement sle = element.AddComponent<StageListElement>();
			sle.stageIndex = i;
			// "Lock" is the object that StageList shows while the stage is locked.
			sle.incomplete = Obj("Lock", element);
		}

		GameObject test = Obj("TestLauncher", root);
		Main launcher = test.AddComponent<Main>();
		// The launcher's settings are the labels' text, and the type command edits them.
		launcher.stageName = Label("StageNameInput", test, "stg_glass");
		launcher.playerSpeed = Label("PlayerSpeedInput", test, "300");
		launcher.dynamicObjectSpeed = Label("DynamicSpeedInput", test, "300");
		launcher.snakeSpeed = Label("SnakeSpeedInput", test, "200");
		launcher.moveSpeed = Label("MoveSpeedInput", test, "300");
		launcher.coinExpType = Obj("CoinExpToggle", test).AddComponent<UIToggle>();
		Button("TestStartButton", test, launcher.StartGame);
	}

	static void BuildGame()
	{
		// The MainCamera tag is what Camera.main looks for.
		GameObject camera = Obj("Main Camera", (Transform)null, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject root = UIRoot();
		// The background panel is on layer 8, and its children, the background camera among them,
		// take that layer.
		GameObject backPanel = Obj("BackgroundPanel", root.transform, 8);
		backPanel.AddComponent<UIPanel>();
		backPanel.AddComponent<TweenPanel>();
		Obj("BackgroundCamera", backPanel).AddComponent<Camera>();
		Background background = Obj("Background", backPanel).AddComponent<Background>();
		background.tex = Obj("BgTexture", background.gameObject).AddComponent<UITexture>();
		background.tex2 = Obj("BgTexture2", background.gameObject).AddComponent<UITexture>();

		Game game = Obj("Game", root).AddComponent<Game>();
		// frameParent2 sits under the background panel, not under Game like the other parents.
		game.frameParent2 = Obj("FrameParent2", backPanel).transform;
		game.wallParent = Obj("WallParent", game.gameObject).transform;
		game.frameParent = Obj("FrameParent", game.gameObject).transform;
		game.staticTrapParent = Obj("StaticTrapParent", game.gameObject).transform;
		game.staticCoinParent = Obj("StaticCoinParent", game.gameObject).transform;
		game.dynamicCoinParent = Obj("DynamicCoinParent", game.gameObject).transform;
		game.monsterParent = Obj("MonsterParent", game.gameObject).transform;
		game.playerParent = Obj("PlayerParent", game.gameObject).transform;
		game.startPos = Obj("StartPos", game.gameObject).transform;
		// An empty monster array, not null.
		game.monsters = new Game.MonsterInfo[0];
		// The play area lies below every other widget, the menu frame's background (depth 0) too.
		Button("TouchArea", root, game.OnTouch).GetComponent<UISprite>().depth = -1;

		GameObject left = Obj("LeftSide", root), right = Obj("RightSide", root);
		game.lefts = new Transform[] { left.transform };
		game.rights = new Transform[] { right.transform };
		game.pauseButton = Button("PauseButton", right, game.OnClickPause);
		UIButton lifeButton = Button("LifeButton", right, game.OnClickLifeCount);
		game.homeButton = Button("HomeButton", right, game.OnHome).gameObject;
		game.skinSprites = new UISprite[] { game.pauseButton.GetComponent<UISprite>(), game.homeButton.GetComponent<UISprite>() };
		game.lifeCountColor = new UIWidget[] { lifeButton.GetComponent<UISprite>() };

		// The frame starts inactive, so its Boundary does not block clicks until a menu opens.
		game.menuFrame = Obj("MenuFrame", root, false);
		game.pauseBackground = Obj("PauseBackground", game.menuFrame).AddComponent<UITexture>();
		// The background covers the whole 1280x720 UI area; its Boundary and depth 0 decide what
		// the host's click treats as covered.
		game.pauseBackground.width = 1280;
		game.pauseBackground.height = 720;
		game.pauseBackground.gameObject.AddComponent<Boundary>();
		// The menu close button starts inactive.
		game.menuCloseButton = Button("MenuCloseButton", game.menuFrame, game.OnClickClose, false).gameObject;
		game.pauseMenu = Obj("PauseMenu", game.menuFrame, false);
		game.pauseCloseButton = Button("PauseCloseButton", game.pauseMenu, game.OnClickClose).transform;
		Button("PauseHomeButton", game.pauseMenu, game.OnHome);
		Button("PauseStageButton", game.pauseMenu, game.OnHomeStageMenu);
		game.lifeCountMenu = Obj("LifeMenu", game.menuFrame, false);
		Button("AdLifeButton", game.lifeCountMenu, game.AddLifeCount);
		Button("LifeHomeButton", game.lifeCountMenu, game.OnHome);
		// Two labels show the lives: one on the life button and one in the life menu.
		game.lifeCount = new UILabel[] { Label("LifeLabel", lifeButton.gameObject), Label("LifeMenuLabel", game.lifeCountMenu) };
		game.resultMenu = Obj("ResultMenu", game.menuFrame, false);
		game.resultContinue = Button("ContinueButton", game.resultMenu, game.ContinueGame).gameObject;
		game.resultReset = Button("ResetButton", game.resultMenu, game.ResetGame).gameObject;
		Button("ResultHomeButton", game.resultMenu, game.OnHome);
		Button("ResultStageButton", game.resultMenu, game.OnHomeStageMenu);

		game.review = Obj("Review", root, false);
		game.reviewBackground = Obj("ReviewBackground", game.review).AddComponent<UITexture>();
		Button("LaterButton", game.review, game.HideReview);
		Button("ReviewButton", game.review, game.OnReview);

		NetworkStatus network = Obj("NetworkStatus", root).AddComponent<NetworkStatus>();
		// The dialog starts hidden; Show opens it.
		network.dialog = Obj("NetworkDialog", network.gameObject, false);
		Button("NetworkCloseButton", network.dialog, network.OnClose);
	}
}
