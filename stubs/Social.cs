// Stand-in for the game account service behind the engine's Social API: signs in, keeps the
// reported leaderboard scores in account.txt under Application.persistentDataPath and answers them
// back; the achievements and leaderboard screens are only announced. Answers come on a later frame.
// Started offline (InternetReachabilityVerifier.startOffline), the sign-in fails.
using System;
using System.IO;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		long value { get; }
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class Score : IScore
		{
			public long value { get; set; }
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Engine.answers.Add(() =>
				{
					bool online = !InternetReachabilityVerifier.startOffline;
					Console.WriteLine(online ? "[account] signed in" : "[account] sign-in failed: offline");
					callback(online);
				});
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "account.txt"); } }

		/// <summary>The leaderboard keeps the best score reported.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.answers.Add(() =>
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				if (Best() < score) File.WriteAllText(FilePath, score.ToString());
				Console.WriteLine("[account] " + board + " score " + score + " reported");
				if (callback != null) callback(true);
			});
		}

		/// <summary>Answers the signed-in player's own score, if one was ever reported.</summary>
		public static void LoadScores(string board, Action<IScore[]> callback)
		{
			Engine.answers.Add(() =>
			{
				IScore[] scores = File.Exists(FilePath) ? new IScore[] { new Score { value = Best() } } : new IScore[0];
				Console.WriteLine("[account] " + board + " scores: " + (scores.Length > 0 ? scores[0].value.ToString() : "none"));
				callback(scores);
			});
		}

		static long Best() { return File.Exists(FilePath) ? long.Parse(File.ReadAllText(FilePath)) : 0; }

		public static void ShowAchievementsUI() { Console.WriteLine("[account] achievements screen"); }

		public static void ShowLeaderboardUI() { Console.WriteLine("[account] leaderboard screen"); }
	}
}
