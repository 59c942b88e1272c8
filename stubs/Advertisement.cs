// Stand-in for the rewarded-ads service: an ad shown is watched to the end, answered on a later frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[ads] " + placementId + " shown");
			Engine.answers.Add(() =>
			{
				Console.WriteLine("[ads] " + placementId + " watched to the end");
				options.resultCallback(ShowResult.Finished);
			});
		}
	}
}
