/*
 * Checks the rules underneath play and the menus: mover paths on the test_movers and test_dirs
 * stages, per-stage coin counts, the background cycle, back-key handling, the wrap after the last
 * stage, and save defaults. Most tests go through HostRun. The last one calls Record directly
 * after pointing Application.persistentDataPath at a fresh HostRun folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules that play and the menus rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// Unlike PlayTests' Launch, this also types DynamicSpeedInput (300 unless given) and waits
	/// only 0.017 s, so positions are read close to the start.
	/// </summary>
	static string Launch(string stage, string dynamicSpeed = "300")
	{
		return "type StageNameInput " + stage + "; type DynamicSpeedInput " + dynamicSpeed + "; click TestStartButton; wait 0.017; ";
	}

	[Fact]
	public void DynamicObjectCarriesALongStepAcrossKeyframesAndReversesAtBothEnds()
	{
		// At speed 3000 each 0.033 s wait is about 99 units of path, yet the coin moves +40 and
		// then -80. So each step is expected to run past a keyframe or an end and turn back.
		HostRun run = new HostRun().Play(Launch("test_movers", "3000") + "show DynamicCoin(Clone); wait 0.033; show DynamicCoin(Clone); wait 0.033; show DynamicCoin(Clone)");
		Assert.Equal("DynamicCoin(Clone) at (-290.0, 0.0, 0.0)", run.Where("DynamicCoin(Clone)"));
		Assert.Equal("DynamicCoin(Clone) at (-250.0, 0.0, 0.0)", run.Where("DynamicCoin(Clone)", 1));
		Assert.Equal("DynamicCoin(Clone) at (-330.0, 0.0, 0.0)", run.Where("DynamicCoin(Clone)", 2));
	}

	[Fact]
	public void RotationRouteGoesOnPastTheLastKeyToTheFirstAndReverseRunsBackwards()
	{
		HostRun run = new HostRun().Play(Launch("test_movers", "3000") + "wait 0.083; show RotationCoin(Clone); show RotationTrap(Clone)");
		Assert.Equal("RotationCoin(Clone) at (-340.0, 200.0, 0.0)", run.Where("RotationCoin(Clone)"));
		Assert.Equal("RotationTrap(Clone) at (-340.0, 190.0, 0.0)", run.Where("RotationTrap(Clone)"));
	}

	[Fact]
	public void CircleCoinsStartAboveThePivotAndATrapStartsOnItsPointsSideOfThePivot()
	{
		HostRun run = new HostRun().Play(Launch("test_movers") + "show CircleCoin(Clone); show CircleTrap(Clone)");
		Assert.Equal("CircleCoin(Clone) at (158.3, 100.0, 0.0)", run.Where("CircleCoin(Clone)"));
		Assert.Equal("CircleTrap(Clone) at (260.0, 1.7, 0.0)", run.Where("CircleTrap(Clone)"));
	}

	[Fact]
	public void UnknownDirectionNamesFallBackToLeft()
	{
		HostRun run = new HostRun().Play(Launch("test_dirs") + "click TouchArea; wait 1; show");
		Assert.Contains("player=(295,34) MOVE", run.Shows[0]);
	}

	[Fact]
	public void OnlyCoinLinesCountTowardsTheStagesCoins()
	{
		string commands = "";
		foreach (string stage in new string[] { "stg_004", "stg_005", "stg_007", "stg_008", "stg_010" })
			commands += Launch(stage) + "show; click HomeButton; wait 0.1; ";
		HostRun run = new HostRun().Play(commands);
		Assert.Contains("stage=stg_004 saved=0 lives=10 bg=0 coins=3 ", run.Shows[0]);
		Assert.Contains("stage=stg_005 saved=0 lives=10 bg=1 coins=3 ", run.Shows[1]);
		Assert.Contains("stage=stg_007 saved=0 lives=10 bg=2 coins=4 ", run.Shows[2]);
		Assert.Contains("stage=stg_008 saved=0 lives=10 bg=4 coins=4 ", run.Shows[3]);
		Assert.Contains("stage=stg_010 saved=0 lives=10 bg=5 coins=6 ", run.Shows[4]);
	}

	[Fact]
	public void BackgroundsSkipTheFourthAndWrapAfterTheEighth()
	{
		string commands = "wait 0.1; ";
		// Eight Plays from home: bg 3 never appears, and the eighth wraps back to 0.
		for (int i = 0; i < 8; i++)
			commands += "click PlayButton; wait 0.1; show; back; wait 0.1; ";
		HostRun run = new HostRun().Play(commands);
		int[] expected = { 0, 1, 2, 4, 5, 6, 7, 0 };
		for (int i = 0; i < expected.Length; i++)
			Assert.Contains("bg=" + expected[i] + " ", run.Shows[i]);
	}

	[Fact]
	public void BackKeyFollowsThePageInPlay()
	{
		// The 10.1 s wait outlasts the offline delay on back. Back then closes REVIEW_DIALOG, the
		// life menu, the pause menu and the network dialog in turn, and from PLAY it returns home.
		HostRun run = new HostRun("curr_stg=20").Play("wait 10.1; click PlayButton; wait 0.1; back; show; click LifeButton; back; show; "
			+ "click PauseButton; back; show; click LifeButton; click AdLifeButton; back; show; back; show; back; wait 0.1; show", true);
		Assert.Contains("page=PLAY", run.Shows[0]);
		Assert.Contains("page=PLAY", run.Shows[1]);
		Assert.Contains("page=PLAY", run.Shows[2]);
		Assert.Contains("page=ADD_LIFE", run.Shows[3]);
		Assert.Contains("page=PLAY", run.Shows[4]);
		Assert.Contains("scene=Main page=HOME", run.Shows[5]);

		// At zero lives the life menu cannot be closed, so back goes straight home.
		run = new HostRun("lifecount=0").Play("wait 0.1; click PlayButton; wait 0.1; back; wait 0.1; show");
		Assert.Contains("scene=Main page=HOME", run.Shows[0]);
	}

	[Fact]
	public void ClearingTheLastStageWrapsToTheFirstAndGoesHome()
	{
		// stg_150 is the last stage: clearing it marks stg_150 and resets saved to 0 instead of
		// going on.
		HostRun run = new HostRun("curr_stg=149").Play("wait 0.1; click PlayButton; wait 0.1; show; click TouchArea; wait 22; show");
		Assert.Contains("stage=stg_150 saved=149", run.Shows[0]);
		Assert.Contains("scene=Main page=HOME", run.Shows[1]);
		Assert.Contains("saved=0", run.Shows[1]);
		Assert.Contains("stg_150=1", run.Prefs);
	}

	[Fact]
	public void FreshSaveHasDefaultsAndAClearMarkIsKeptUnderTheStageName()
	{
		Application.persistentDataPath = new HostRun().data;
		Assert.Equal(0, Record.GetCurrentStage());
		Assert.Equal(GlobalDefine.DEFAULT_LIFE, Record.GetLifeCount());
		Assert.Equal(0, Record.GetLR());
		Assert.Equal(1, Record.GetBGM());
		Assert.Equal(1, Record.GetSound());
		Assert.Equal(0, Record.GetReview());
		// Index 4 is stored as stg_005, so clear marks use one-based stage names.
		Record.SetClear(4, 1, false);
		Assert.Equal(1, Record.GetClear(4));
		Assert.Contains("stg_005=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.txt")));
	}
}
