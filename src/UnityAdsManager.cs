using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded ads: a watched ad adds lives or continues the run, as isRewardLifeCount says.
/// </summary>
public class UnityAdsManager : ISingleton<UnityAdsManager>
{
	[HideInInspector]
	public bool isRewardLifeCount;

	public string placementId = "rewardedVideo";

	/// <summary>
	/// Offline, the network dialog opens instead of the ad.
	/// </summary>
	public void Show()
	{
		if (ISingleton<GameManager>.Instance.irv.status != InternetReachabilityVerifier.Status.NetVerified)
		{
			ISingleton<GameManager>.Instance.networkStatus.Show();
			return;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(placementId, options);
	}

	void HandleShowResult(ShowResult result)
	{
		if (result != ShowResult.Finished)
		{
			return;
		}

		Game game = ISingleton<GameManager>.Instance.game;
		if (isRewardLifeCount)
		{
			Record.SetLifeCount(Mathf.Min(Record.GetLifeCount() + GlobalDefine.ADD_LIFE, GlobalDefine.MAX_LIFE));
			game.UpdateLifeCount();
		}
		else
		{
			game.ContinueGame2();
		}
	}
}
