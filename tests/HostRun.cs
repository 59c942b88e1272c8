using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the host example in its own process on fresh saved progress, frame by frame as the commands
/// say, and gives back what it printed.
/// </summary>
public class HostRun
{
	public readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public string output = "";

	public HostRun(string prefs = null, string account = null)
	{
		Directory.CreateDirectory(data);
		if (prefs != null) File.WriteAllText(Path.Combine(data, "prefs.txt"), prefs.Replace(';', '\n'));
		if (account != null) File.WriteAllText(Path.Combine(data, "account.txt"), account);
	}

	/// <summary>Commands separated by ';'. Starts the program again on the same saved progress.</summary>
	public HostRun Play(string commands, bool offline = false)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(data);
		if (offline) info.ArgumentList.Add("--offline");
		using Process p = Process.Start(info);
		p.StandardInput.Write(string.Join("\n", commands.Split(';').Select(c => c.Trim())) + "\n");
		p.StandardInput.Close();
		output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return this;
	}

	/// <summary>The status lines that `show` printed, in order.</summary>
	public List<string> Shows { get { return Lines.Where(l => l.StartsWith("scene=")).ToList(); } }

	public string[] Lines { get { return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray(); } }

	/// <summary>The n-th line that `show NAME` printed for that name.</summary>
	public string Where(string name, int n = 0)
	{
		return Lines.Where(l => l.StartsWith(name + " at ") || l == "no active object named " + name).ElementAt(n);
	}

	public string Prefs { get { return File.ReadAllText(Path.Combine(data, "prefs.txt")); } }

	public const string Launch = "type StageNameInput {0}; click TestStartButton; wait 0.1; ";
}
