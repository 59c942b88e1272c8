/*
 * Drives the home menu through HostRun. Each test seeds prefs.txt or account.txt, plays a command
 * script in a fresh host process, then checks the printed status lines (Shows, Where) or the raw
 * output. A second Play on the same HostRun restarts the host on the saved files and replaces
 * output, which is how these tests check that settings persist.
 */
using Xunit;

/// <summary>What the home menu does, run through the host as a player would.</summary>
public class MenuTests
{
	[Fact]
	public void PlayStartsTheStageAfterTheSavedOneOnTheNextBackground()
	{
		// curr_stg=4 names the fifth stage, so Play opens stg_005 with saved=4. The second Play
		// after back expects bg to step from 0 to 1.
		HostRun run = new HostRun("curr_stg=4").Play("wait 0.1; click PlayButton; wait 0.1; show; back; wait 0.1; click PlayButton; wait 0.1; show");
		Assert.Contains("scene=stg page=PLAY state=PLAY stage=stg_005 saved=4 lives=10 bg=0 coins=", run.Shows[0]);
		Assert.Contains("player=(100,34) STOP", run.Shows[0]);
		Assert.Contains("stage=stg_005 saved=4 lives=10 bg=1", run.Shows[1]);
	}

	[Fact]
	public void StageListOpensClosesRefusesLockedStagesAndPlaysOpenOnes()
	{
		// Clear marks use one-based names (RuleTests shows SetClear(4) writing stg_005), so
		// stg_001=1 unlocks Stage002 only. Tapping Stage003 leaves the list open, and the stage
		// picked from the list becomes saved=1.
		HostRun run = new HostRun("stg_001=1").Play("wait 0.1; click StageButton; show; click Stage003; wait 0.1; show; click HomeButton; show; "
			+ "click StageButton; click Stage002; wait 0.1; show");
		Assert.Contains("scene=Main page=STAGE_LIST", run.Shows[0]);
		Assert.Contains("scene=Main page=STAGE_LIST", run.Shows[1]);
		Assert.Contains("scene=Main page=HOME", run.Shows[2]);
		Assert.Contains("scene=stg page=PLAY state=PLAY stage=stg_002 saved=1", run.Shows[3]);
	}

	[Fact]
	public void OptionTogglesAreSavedAndTapsWaitForThePanelToSettle()
	{
		// The second OptionButton tap and the first BgmButton tap come before the panel settles,
		// so the BgmButton tap is refused as slid off. The 1.5 s wait then lets the toggles take
		// taps.
		HostRun run = new HostRun().Play("wait 0.1; click OptionButton; click OptionButton; show; click BgmButton; wait 1.5; "
			+ "click BgmButton; click SoundButton; click LRButton; show LeftSide; click CloseOptionButton; show; wait 1.5; click BgmButton");
		Assert.Contains("page=OPTION", run.Shows[0]);
		Assert.Contains("BgmButton is slid off the screen", run.output);
		Assert.Contains("[music] stopped", run.output);
		Assert.Equal("LeftSide at (92.0, 0.0, 0.0)", run.Where("LeftSide"));
		Assert.Contains("page=HOME", run.Shows[1]);
		Assert.EndsWith("BgmButton is slid off the screen", run.output.Trim());

		// Restarted on the same prefs, the music, sound and left-handed settings toggled above
		// must still hold.
		run.Play("wait 0.1; show LeftSide; click PlayButton");
		Assert.DoesNotContain("[music]", run.output);
		Assert.DoesNotContain("[sound]", run.output);
		Assert.Equal("LeftSide at (92.0, 0.0, 0.0)", run.Where("LeftSide"));
	}

	[Fact]
	public void AccountPanelShowsAchievementsAndTheLeaderboard()
	{
		HostRun run = new HostRun().Play("wait 0.1; click GooglePlayButton; show; wait 1.5; click ArchieveButton; click LeaderButton; "
			+ "click CloseGooglePlayButton; show");
		Assert.Contains("page=GOOGLE", run.Shows[0]);
		// The host echoes each command as a "> " line, so this checks that the leaderboard screen
		// answers the very next command.
		Assert.Contains("[account] achievements screen\n> click LeaderButton\n[account] leaderboard screen", run.output);
		Assert.Contains("page=HOME", run.Shows[1]);
	}

	[Fact]
	public void QuitDialogOpensClosesAndQuitEndsTheProgram()
	{
		HostRun run = new HostRun().Play("wait 0.1; back; show; click CancelButton; show; back; click QuitButton; show");
		Assert.Contains("page=QUIT_DIALOG", run.Shows[0]);
		Assert.Contains("page=HOME", run.Shows[1]);
		Assert.Contains("[activity] moveTaskToBack\n[activity] finish", run.output);
		// QuitButton ends the process, so the last show never prints and only two status lines
		// exist.
		Assert.Equal(2, run.Shows.Count);
	}

	[Fact]
	public void InfoOpensTheDeveloperPage()
	{
		HostRun run = new HostRun().Play("wait 0.1; click InfoButton");
		Assert.Contains("[open] https://play.google.com/store/apps/developer?id=", run.output);
	}

	[Fact]
	public void BackLeavesEachMenuPageButNotWhileLoading()
	{
		// The first back comes 0.017 s in, before the menu is ready, and must be ignored. Each
		// later back must close its page, and no QUIT anywhere means no back opened the quit
		// dialog.
		HostRun run = new HostRun().Play("wait 0.017; back; show; wait 0.1; click StageButton; back; show; click OptionButton; wait 1.5; back; "
			+ "show; wait 1.5; click GooglePlayButton; wait 1.5; back; show");
		Assert.Contains("page=HOME", run.Shows[0]);
		Assert.Contains("page=HOME", run.Shows[1]);
		Assert.Contains("page=HOME", run.Shows[2]);
		Assert.Contains("page=HOME", run.Shows[3]);
		Assert.DoesNotContain("QUIT", run.output);
	}

	[Fact]
	public void SignInRestoresClearedStagesFromTheLeaderboardScoreButNotOffline()
	{
		// The score of 30 in account.txt is expected to restore three clears (PlayTests reports 10
		// for one clear). So Stage004 plays with saved=3 while Stage005 stays locked.
		HostRun run = new HostRun(null, "30").Play("wait 0.1; click StageButton; click Stage005; wait 0.1; show; click Stage004; wait 0.1; show");
		Assert.Contains("[account] signed in", run.output);
		Assert.Contains("clear count: 3", run.output);
		Assert.Contains("scene=Main page=STAGE_LIST", run.Shows[0]);
		Assert.Contains("scene=stg page=PLAY state=PLAY stage=stg_004 saved=3", run.Shows[1]);

		// Offline, sign-in fails and no scores load. Back is still ignored at 5 s but opens the
		// quit dialog at 11 s, and with no clears restored Stage004 stays locked.
		HostRun offline = new HostRun(null, "30").Play("wait 5; back; show; wait 6; back; show; back; "
			+ "click StageButton; click Stage004; wait 0.1; show", true);
		Assert.Contains("[account] sign-in failed: offline", offline.output);
		Assert.DoesNotContain("scores:", offline.output);
		Assert.Contains("page=HOME", offline.Shows[0]);
		Assert.Contains("page=QUIT_DIALOG", offline.Shows[1]);
		Assert.Contains("page=STAGE_LIST", offline.Shows[2]);
	}

	[Fact]
	public void TestLauncherStartsTheTypedStageAndLogsABadNumber()
	{
		// The speed "fast" must log a FormatException and leave the menu on HOME. Speed 600 then
		// takes the player from x=100 to 410 within 0.5 s.
		HostRun run = new HostRun().Play("wait 0.1; type PlayerSpeedInput fast; click TestStartButton; wait 0.1; show; "
			+ "type PlayerSpeedInput 600; type StageNameInput stg_003; click TestStartButton; wait 0.1; click TouchArea; wait 0.5; show");
		Assert.Contains("Exception: FormatException", run.output);
		Assert.Contains("scene=Main page=HOME", run.Shows[0]);
		Assert.Contains("stage=stg_003 saved=0 lives=10 bg=0 coins=4 player=(410,34) MOVE", run.Shows[1]);
	}
}
