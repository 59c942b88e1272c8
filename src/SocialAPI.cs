using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The game account, on the "Singleton" object: signs in, restores progress from the leaderboard
/// score and reports new scores.
/// </summary>
public class SocialAPI : MonoBehaviour
{
	public static bool bLogin = false;

	public static string leaderboardID = "stage_clear";

	static SocialAPI kept;

	/// <summary>
	/// The first "Singleton" object is kept across scene loads; the copy that a later visit to the
	/// main scene builds removes itself.
	/// </summary>
	void Start()
	{
		if (kept != null && kept != this)
		{
			Destroy(gameObject);
			return;
		}

		kept = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Init()
	{
		Social.localUser.Authenticate(OnLogin);
	}

	void OnLogin(bool success)
	{
		if (!success)
		{
			return;
		}

		bLogin = true;
		Social.LoadScores(leaderboardID, OnLoadScores);
	}

	void OnLoadScores(IScore[] scores)
	{
		long score = 0;
		if (scores.Length > 0)
		{
			score = scores[0].value;
		}

		CheckArchievement.LoadAchievement((int)score);
	}

	public static void ReportScore(int score)
	{
		if (bLogin)
		{
			Social.ReportScore(score, leaderboardID, null);
		}
	}

	public static void ShowAchievementUI()
	{
		Social.ShowAchievementsUI();
	}

	public static void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}
}
