/*
 * Plays single stages through HostRun, mostly started from the test launcher, and checks runner
 * states, positions, coin and life counts, sounds and which menu objects are active. Each expected
 * position depends on the wait times between taps, and the regex checks accept either of two
 * neighbouring values. Where lines give printed object positions, which use a different origin
 * from the player=(x,y) status pair.
 */
using Xunit;

/// <summary>What the play scene does, run through the host as a player would.</summary>
public class PlayTests
{
	/// <summary>
	/// Fills the {0} in HostRun.Launch with the stage name, so the stage starts from the test
	/// launcher and the saved stage is left as it was (saved=0 on a fresh save).
	/// </summary>
	static string Launch(string stage) { return string.Format(HostRun.Launch, stage); }

	[Fact]
	public void StageLoadingPlacesEveryPieceAndCountsTheCoins()
	{
		HostRun run = new HostRun().Play(Launch("stg_glass") + "show; show Glass; show GlassPane; show Wall; show Player(Clone)");
		// The status (100,34) and the printed Player(Clone) position (-540,-326) differ by
		// (640,360).
		Assert.Contains("stage=stg_glass saved=0 lives=10 bg=0 coins=5 player=(100,34) STOP", run.Shows[0]);
		Assert.Equal("Glass at (-440.0, -60.0, 0.0)", run.Where("Glass"));
		Assert.Equal("GlassPane at (0.0, 0.0, 0.0)", run.Where("GlassPane"));
		Assert.Equal("Wall at (0.0, 0.0, 0.0)", run.Where("Wall"));
		Assert.Equal("Player(Clone) at (-540.0, -326.0, 0.0)", run.Where("Player(Clone)"));
	}

	[Fact]
	public void FirstTapStartsTheRunnerRoundTheWallsAndATapCrossesToTheFarWall()
	{
		// The runner stays STOP until the first tap, and after 4 s it is up at (1154,194). A tap
		// turns it (TURNNING is the state's own spelling), and 1 s later it is near x=33.
		HostRun run = new HostRun().Play(Launch("stg_001") + "wait 1; show; click TouchArea; wait 4; show; click TouchArea; show; wait 1; show");
		Assert.Contains("player=(100,34) STOP", run.Shows[0]);
		Assert.Contains("player=(1154,194) MOVE", run.Shows[1]);
		Assert.Contains("[sound] jump", run.output);
		Assert.Contains("TURNNING", run.Shows[2]);
		Assert.Matches(@"player=\(3[34],\d+\) MOVE", run.Shows[3]);
	}

	[Fact]
	public void SlowWallHalvesTheSpeedAndATapJumpsForTheHighCoin()
	{
		// stg_002 covers 253 units in its first second, against 310 for stg_001 in the pause test
		// (100 to 410 over 1 s of running). The tap 0.15 s later jumps for the high coin (5 to 4)
		// at y=92, and 0.6 s on the runner is back on the floor.
		HostRun run = new HostRun().Play(Launch("stg_002") + "click TouchArea; wait 1; show; wait 0.15; click TouchArea; show; wait 0.5; show; wait 0.6; show");
		Assert.Contains("coins=5 player=(353,34) MOVE", run.Shows[0]);
		Assert.Contains("[sound] jumpslow", run.output);
		Assert.Contains("JUMPING", run.Shows[1]);
		Assert.Contains("coins=4 player=(453,92) JUMPING", run.Shows[2]);
		Assert.Contains("player=(543,34) MOVE", run.Shows[3]);
	}

	[Fact]
	public void MovingBarCarriesThePlayerUntilATap()
	{
		// The tap at 2.23 s lands the runner on the bar. In MOVEWALL it is carried 150 units left
		// in 0.5 s at y=338, until the next tap drops it to the floor.
		HostRun run = new HostRun().Play(Launch("stg_008") + "click TouchArea; wait 2.23; click TouchArea; wait 0.3; show; wait 0.5; show; click TouchArea; wait 0.5; show");
		Assert.Contains("player=(700,338) MOVEWALL", run.Shows[0]);
		Assert.Contains("player=(550,338) MOVEWALL", run.Shows[1]);
		Assert.Matches(@"player=\(475,3[45]\) MOVE", run.Shows[2]);
	}

	[Fact]
	public void GlassCracksTwiceAndBreaksOnTheThirdCrossing()
	{
		// Split on glass1 minus one counts its occurrences, so glass1 must sound exactly twice
		// before glass2. After that Glass is inactive and the runner turns.
		HostRun run = new HostRun().Play(Launch("stg_009") + "click TouchArea; wait 1; click TouchArea; wait 0.5; show; wait 2; click TouchArea; wait 0.5; "
			+ "click TouchArea; wait 0.5; click TouchArea; wait 0.5; click TouchArea; wait 0.5; show; show Glass");
		Assert.Contains("player=(470,387) MOVE", run.Shows[0]);
		Assert.Contains("[sound] glass1", run.output);
		Assert.Equal(2, run.output.Split("glass1").Length - 1);
		Assert.Contains("[sound] glass2", run.output);
		Assert.Contains("TURNNING", run.Shows[1]);
		Assert.Equal("no active object named Glass", run.Where("Glass"));
	}

	[Fact]
	public void HazardsMoveAndEmittersFireShotsThatBurstOnWalls()
	{
		// Where(name, 1) is the second show of that name, so each pair compares positions before
		// and after 1 s of running. The stg_006 part waits 6.2 s for a shot to reach a wall.
		HostRun run = new HostRun().Play(Launch("stg_007") + "show Monster(Clone); show Snake; click TouchArea; wait 1; show Monster(Clone); show Snake; "
			+ "click HomeButton; wait 0.1; type StageNameInput stg_006; click TestStartButton; wait 0.1; click TouchArea; wait 6.2; show Shot(Clone); show ShotExplosion(Clone)");
		Assert.NotEqual(run.Where("Monster(Clone)"), run.Where("Monster(Clone)", 1));
		Assert.NotEqual(run.Where("Snake"), run.Where("Snake", 1));
		Assert.Contains("[sound] shot", run.output);
		Assert.Equal("Shot(Clone) at (-411.0, 0.0, 0.0)", run.Where("Shot(Clone)"));
		Assert.Contains("ShotExplosion(Clone) at ", run.Where("ShotExplosion(Clone)"));
	}

	[Fact]
	public void CoinsLowerTheCountWithEitherExplosion()
	{
		// stg_001 starts with six coins (see the Reset case below), so coins=5 means one pickup.
		// CoinExplosion2 is the default burst; after CoinExpToggle the same pickup uses
		// CoinExplosion.
		HostRun run = new HostRun().Play(Launch("stg_001") + "click TouchArea; wait 1.2; show; show CoinExplosion2(Clone); show CoinExplosion(Clone); "
			+ "click HomeButton; wait 0.1; click CoinExpToggle; type StageNameInput stg_001; click TestStartButton; wait 0.1; click TouchArea; wait 1.2; show; show CoinExplosion(Clone)");
		Assert.Contains("coins=5", run.Shows[0]);
		Assert.Contains("[sound] coin", run.output);
		Assert.Contains("CoinExplosion2(Clone) at ", run.Where("CoinExplosion2(Clone)"));
		Assert.Equal("no active object named CoinExplosion(Clone)", run.Where("CoinExplosion(Clone)"));
		Assert.Contains("coins=5", run.Shows[1]);
		Assert.Contains("CoinExplosion(Clone) at ", run.Where("CoinExplosion(Clone)", 1));
	}

	[Fact]
	public void ClearingAStageMarksItReportsTheScoreAndLoadsTheNext()
	{
		// Started with PlayButton rather than the launcher, so clearing stg_001 advances saved to
		// 1. The run ends in EFFECT with music at 0.2 and a score of 10 reported, and 6 s later
		// stg_002 plays on the next background.
		HostRun run = new HostRun().Play("wait 0.1; click PlayButton; wait 0.1; click TouchArea; wait 13.5; show; show SubPanel; wait 6; show");
		Assert.Contains("state=EFFECT stage=stg_001 saved=1 lives=10 bg=0 coins=0", run.Shows[0]);
		Assert.Contains("[music] volume 0.2", run.output);
		Assert.Contains("[account] stage_clear score 10 reported", run.output);
		Assert.Equal("SubPanel at (0.0, 0.0, 0.0)", run.Where("SubPanel"));
		Assert.Contains("scene=stg page=PLAY state=PLAY stage=stg_002 saved=1 lives=10 bg=1 coins=5", run.Shows[1]);
		Assert.Contains("stg_001=1", run.Prefs);
		Assert.Contains("[music] volume 1", run.output);
	}

	[Fact]
	public void HazardContactCostsALifeAndOpensTheResultOrLifeMenu()
	{
		// Both menus belong to the ADD_LIFE page. With lives left (10 to 9) ResultMenu shows, but
		// lifecount=1 drops to 0 and LifeMenu shows instead.
		HostRun run = new HostRun().Play(Launch("stg_003") + "click TouchArea; wait 1.5; show; wait 2; show; show ResultMenu; show LifeMenu");
		Assert.Contains("[sound] collide", run.output);
		Assert.Contains("state=PLAYEREFFECT stage=stg_003 saved=0 lives=9", run.Shows[0]);
		Assert.Contains(" gone", run.Shows[0]);
		Assert.Contains("page=ADD_LIFE state=PLAY", run.Shows[1]);
		Assert.Contains("ResultMenu at ", run.Where("ResultMenu"));
		Assert.Equal("no active object named LifeMenu", run.Where("LifeMenu"));

		run = new HostRun("lifecount=1").Play(Launch("stg_003") + "click TouchArea; wait 3.5; show; show ResultMenu; show LifeMenu");
		Assert.Contains("page=ADD_LIFE state=PLAY stage=stg_003 saved=0 lives=0", run.Shows[0]);
		Assert.Equal("no active object named ResultMenu", run.Where("ResultMenu"));
		Assert.Contains("LifeMenu at ", run.Where("LifeMenu"));
	}

	[Fact]
	public void PauseFreezesThePlayAndCloseResumesIt()
	{
		// While paused, the TouchArea tap is refused and the runner holds at 255 for the 1 s.
		// After close it reaches 410 in 0.5 s.
		HostRun run = new HostRun().Play(Launch("stg_001") + "click TouchArea; wait 0.5; click PauseButton; show; click TouchArea; wait 1; show; click PauseCloseButton; wait 0.5; show");
		Assert.Contains("page=PAUSE", run.Shows[0]);
		Assert.Contains("TouchArea is under an open menu", run.output);
		Assert.Contains("player=(255,34) STOP", run.Shows[0]);
		Assert.Contains("player=(255,34) STOP", run.Shows[1]);
		Assert.Contains("page=PLAY", run.Shows[2]);
		Assert.Contains("player=(410,34) MOVE", run.Shows[2]);
	}

	[Fact]
	public void LifeMenuStaysOpenAtZeroLivesAndAnAdAddsLivesUpToTheMost()
	{
		// At zero lives Play opens ADD_LIFE at once and LifeButton cannot close it. One ad gives 0
		// to 15; eight ads, 120 at that rate, must stop at 99.
		HostRun run = new HostRun("lifecount=0").Play("wait 0.1; click PlayButton; wait 0.1; show; click LifeButton; show; click AdLifeButton; wait 0.1; show; "
			+ "click AdLifeButton; wait 0.1; click AdLifeButton; wait 0.1; click AdLifeButton; wait 0.1; click AdLifeButton; wait 0.1; click AdLifeButton; wait 0.1; "
			+ "click AdLifeButton; wait 0.1; click AdLifeButton; wait 0.1; show; click LifeButton; show");
		Assert.Contains("page=ADD_LIFE state=PLAY stage=stg_001 saved=0 lives=0", run.Shows[0]);
		Assert.Contains("page=ADD_LIFE", run.Shows[1]);
		Assert.Contains("[ads] rewardedVideo watched to the end", run.output);
		Assert.Contains("page=ADD_LIFE state=PLAY stage=stg_001 saved=0 lives=15", run.Shows[2]);
		Assert.Contains("lives=99", run.Shows[3]);
		Assert.Contains("page=PLAY", run.Shows[4]);
	}

	[Fact]
	public void OfflineTheAdButtonOpensTheNetworkDialog()
	{
		// Offline, the ad button only logs the network state and opens NETWORK_STATUS, whose close
		// returns to ADD_LIFE.
		HostRun run = new HostRun().Play("wait 0.1; click PlayButton; wait 0.1; click LifeButton; click AdLifeButton; show; click NetworkCloseButton; show", true);
		Assert.Contains("[network] Offline", run.output);
		Assert.DoesNotContain("[ads]", run.output);
		Assert.Contains("page=NETWORK_STATUS", run.Shows[0]);
		Assert.Contains("page=ADD_LIFE", run.Shows[1]);
	}

	[Fact]
	public void ResultMenuContinuesTwiceAfterAnAdThenOnlyResets()
	{
		// stg_003's hazard hits within 4 s of the first tap (3.5 s in the life test), so each die
		// wait ends on the result menu.
		string die = "wait 4; ";
		HostRun run = new HostRun().Play(Launch("stg_003") + "click TouchArea; " + die + "click ContinueButton; wait 0.1; show; " + die
			+ "click ContinueButton; wait 0.1; " + die + "show; show ContinueButton; show ResetButton; click ResetButton; wait 0.1; show; "
			+ "click HomeButton; wait 0.1; " + Launch("stg_003") + "click TouchArea; " + die + "click ResultStageButton; wait 0.1; show; "
			+ "click HomeButton; wait 0.1; " + Launch("stg_003") + "click TouchArea; " + die + "click ResultHomeButton; wait 0.1; show");
		// After a continue the runner resumes at (130,34) with 9 lives. The third hit leaves 7
		// lives and hides ContinueButton.
		Assert.Contains("page=PLAY state=PLAY stage=stg_003 saved=0 lives=9 bg=0 coins=4 player=(130,34) MOVE", run.Shows[0]);
		Assert.Contains("page=ADD_LIFE state=PLAY stage=stg_003 saved=0 lives=7", run.Shows[1]);
		Assert.Equal("no active object named ContinueButton", run.Where("ContinueButton"));
		Assert.Equal("ResetButton at (-46.0, 0.0, 0.0)", run.Where("ResetButton"));
		// Reset starts stg_001, the stage for saved=0, not the launched stg_003, and the 7 lives
		// carry over.
		Assert.Contains("scene=stg page=PLAY state=PLAY stage=stg_001 saved=0 lives=7 bg=0 coins=6 player=(100,34) STOP", run.Shows[2]);
		Assert.Contains("scene=Main page=STAGE_LIST", run.Shows[3]);
		Assert.Contains("scene=Main page=HOME", run.Shows[4]);
	}

	[Fact]
	public void ReviewIsOfferedAtStage21UntilGiven()
	{
		// curr_stg=20 plays stg_021, where REVIEW_DIALOG opens and a tap does not start the
		// runner. After LaterButton, the next Play in the same run goes straight to PLAY.
		HostRun run = new HostRun("curr_stg=20").Play("wait 0.1; click PlayButton; wait 0.1; show; click TouchArea; show; click LaterButton; show; "
			+ "back; wait 0.1; click PlayButton; wait 0.1; show");
		Assert.Contains("page=REVIEW_DIALOG", run.Shows[0]);
		Assert.Contains("player=(100,34) STOP", run.Shows[1]);
		Assert.Contains("page=PLAY", run.Shows[2]);
		Assert.Contains("page=PLAY", run.Shows[3]);

		// At stg_031 the dialog is still offered. ReviewButton opens the store page, and after a
		// restart on the same prefs Play is no longer interrupted.
		run = new HostRun("curr_stg=30").Play("wait 0.1; click PlayButton; wait 0.1; show; click ReviewButton; show");
		Assert.Contains("stage=stg_031", run.Shows[0]);
		Assert.Contains("page=REVIEW_DIALOG", run.Shows[0]);
		Assert.Contains("[open] market://details?id=", run.output);
		Assert.Contains("page=PLAY", run.Shows[1]);
		run.Play("wait 0.1; click PlayButton; wait 0.1; show");
		Assert.Contains("page=PLAY", run.Shows[0]);
	}

	[Fact]
	public void LeftHandedLayoutMovesMenusGameAndClearEffect()
	{
		// lr=1 is the saved left-handed setting. The same offsets (92 for LeftSide and SubPanel,
		// 52 for BgTexture, 46 for Circle) must hold on the menu, in play and in the clear effect.
		HostRun run = new HostRun("lr=1").Play("wait 0.1; show LeftSide; show CloseOptionButton; click PlayButton; wait 0.1; show LeftSide; show BgTexture; "
			+ "click TouchArea; wait 13.5; show SubPanel; show Circle");
		Assert.Equal("LeftSide at (92.0, 0.0, 0.0)", run.Where("LeftSide"));
		Assert.Equal("LeftSide at (92.0, 0.0, 0.0)", run.Where("LeftSide", 1));
		Assert.Equal("BgTexture at (52.0, 0.0, 0.0)", run.Where("BgTexture"));
		Assert.Equal("SubPanel at (92.0, 0.0, 0.0)", run.Where("SubPanel"));
		Assert.Equal("Circle at (46.0, 0.0, 0.0)", run.Where("Circle"));
	}

	[Fact]
	public void SoundsAndMusicFollowTheSettings()
	{
		HostRun run = new HostRun().Play("wait 0.1; click PlayButton");
		Assert.Contains("[music] bgm playing", run.output);
		Assert.Contains("[sound] button", run.output);

		// HostRun turns each ";" in prefs into a newline, so bgm=0 and sound=0 are two separate
		// settings that must silence all [music] and [sound] lines.
		run = new HostRun("bgm=0;sound=0").Play("wait 0.1; click PlayButton; wait 0.1; click TouchArea; wait 1.5");
		Assert.DoesNotContain("[music]", run.output);
		Assert.DoesNotContain("[sound]", run.output);
	}
}
