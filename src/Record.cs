using UnityEngine;

/// <summary>
/// Saved progress and settings, kept through PlayerPrefs under the keys of GlobalDefine.
/// </summary>
public class Record
{
	/// <summary>
	/// The current stage is 0-based; a fresh save starts at 0.
	/// </summary>
	public static int GetCurrentStage()
	{
		return PlayerPrefs.GetInt(GlobalDefine.CURRENT_STAGE_FORMAT, 0);
	}

	public static void SetCurrentStage(int stage)
	{
		PlayerPrefs.SetInt(GlobalDefine.CURRENT_STAGE_FORMAT, stage);
	}

	public static int GetLifeCount()
	{
		return PlayerPrefs.GetInt(GlobalDefine.LIFE_COUNT, GlobalDefine.DEFAULT_LIFE);
	}

	public static void SetLifeCount(int count)
	{
		PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, count);
	}

	/// <summary>
	/// Above 0 is the left-handed layout.
	/// </summary>
	public static int GetLR()
	{
		return PlayerPrefs.GetInt(GlobalDefine.LR_FORMAT, 0);
	}

	public static void SetLR(int lr)
	{
		PlayerPrefs.SetInt(GlobalDefine.LR_FORMAT, lr);
	}

	public static int GetReview()
	{
		return PlayerPrefs.GetInt(GlobalDefine.REVIEW_CHECK, 0);
	}

	public static void SetReview(int review)
	{
		PlayerPrefs.SetInt(GlobalDefine.REVIEW_CHECK, review);
	}

	/// <summary>
	/// Music and sound are on (1) until turned off (0).
	/// </summary>
	public static int GetBGM()
	{
		return PlayerPrefs.GetInt(GlobalDefine.BGM_FORMAT, 1);
	}

	public static void SetBGM(int on)
	{
		PlayerPrefs.SetInt(GlobalDefine.BGM_FORMAT, on);
	}

	public static int GetSound()
	{
		return PlayerPrefs.GetInt(GlobalDefine.SOUND_FORMAT, 1);
	}

	public static void SetSound(int on)
	{
		PlayerPrefs.SetInt(GlobalDefine.SOUND_FORMAT, on);
	}

	/// <summary>
	/// A stage's clear mark is kept under its stage name, so 0-based stage 0 is "stg_001".
	/// </summary>
	public static int GetClear(int stage)
	{
		return PlayerPrefs.GetInt(string.Format(GlobalDefine.STAGE_FORMAT, stage + 1), 0);
	}

	/// <summary>
	/// With report, the score goes to the leaderboard: 10 for each stage cleared in a row from the
	/// first, which CheckArchievement.LoadAchievement turns back into clear marks.
	/// </summary>
	public static void SetClear(int stage, int value, bool report)
	{
		PlayerPrefs.SetInt(string.Format(GlobalDefine.STAGE_FORMAT, stage + 1), value);

		if (report)
		{
			int cleared = 0;
			while (cleared < GlobalDefine.STAGE_COUNT && GetClear(cleared) > 0)
			{
				cleared++;
			}
			SocialAPI.ReportScore(cleared * 10);
		}
	}
}
