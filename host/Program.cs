using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host example: plays the engine's part. It registers the prefabs and scenes, loads "Main" and
/// runs frames of 1/60 s, reading one command a line from standard input:
///   click NAME        taps the named object (not a menu button slid off the screen, nor what lies
///                     below an open menu's background)
///   type NAME TEXT    puts text into the named label
///   back              the Android back key
///   wait SECONDS      runs that long
///   show              one status line
///   show NAME         where the named object is (its local position)
/// Options: --data DIR keeps saved progress in DIR (default: save/ beside the program);
/// --offline starts without a network.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) Application.persistentDataPath = args[++i];
			else if (args[i] == "--offline") InternetReachabilityVerifier.startOffline = true;
		}

		Prefabs.Register();
		Scenes.Register();
		SceneManager.LoadScene("Main");
		Engine.Frame();

		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			Run(words);
		}
		return 0;
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "click":
				GameObject target = Find(words);
				if (target == null) return;
				TweenPosition slide = target.GetComponent<TweenPosition>();
				if (slide != null && slide.tweenFactor >= 1f)
				{
					Console.WriteLine(words[1] + " is slid off the screen");
					return;
				}
				Boundary cover = (Boundary)UnityEngine.Object.FindObjectOfType(typeof(Boundary));
				UIWidget widget = target.GetComponent<UIWidget>();
				if (cover != null && widget != null && widget.depth < cover.GetComponent<UIWidget>().depth)
				{
					Console.WriteLine(words[1] + " is under an open menu");
					return;
				}
				Engine.Frame(() => target.SendMessage("OnClick"));
				break;
			case "type":
				GameObject field = Find(words);
				if (field == null) return;
				field.GetComponent<UILabel>().text = words.Length > 2 ? words[2] : "";
				break;
			case "back":
				Input.PressBack();
				Engine.Frame();
				break;
			case "wait":
				float seconds = words.Length > 1 && float.TryParse(words[1], out float s) ? s : 1f;
				for (int i = 0; i < Math.Round(seconds * 60f) && !Engine.quit; i++) Engine.Frame();
				break;
			case "show":
				if (words.Length == 1)
				{
					Console.WriteLine(Status());
					break;
				}
				GameObject shown = Find(words);
				if (shown != null) Console.WriteLine(words[1] + " at " + shown.transform.localPosition);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0] + " (click, type, back, wait, show)");
				break;
		}
	}

	static GameObject Find(string[] words)
	{
		GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
		if (go == null) Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "(none)"));
		return go;
	}

	/// <summary>Scene, page, game state, stage, lives, background, coins left, player position (stage coordinates) and state.</summary>
	static string Status()
	{
		string status = "scene=" + SceneManager.GetActiveScene().name;
		if (!ISingleton<GameManager>.IsCreated()) return status;
		GameManager gm = ISingleton<GameManager>.Instance;
		status += string.Format(" page={0} state={1} stage={2} saved={3} lives={4} bg={5}", gm.currPage, gm.gameState,
			gm.stageName, Record.GetCurrentStage(), Record.GetLifeCount(), gm.currBackground);
		if (gm.game != null && gm.game.player != null)
		{
			Player p = gm.game.player;
			Vector3 pos = p.transform.localPosition - gm.game.defaultPos;
			status += string.Format(" coins={0} player=({1:0},{2:0}) {3}{4}", gm.coinCount, pos.x, pos.y + 720f,
				p.GetState(), p.gameObject.activeSelf ? "" : " gone");
		}
		return status;
	}
}
