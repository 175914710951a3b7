using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the built host as the player would, with its own new data folder and a command script.</summary>
public class Play
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>A player whose profile is already saved (tutorial done).</summary>
	public static Play Returning(int stars = 0, int selected = 0, int best = 0, params int[] owned)
	{
		Play play = new Play();
		Profile.Write(play.Data, stars, selected: selected, best: best, owned: owned);
		return play;
	}

	public string Run(string script, params string[] options)
	{
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(host);
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(Data);
		foreach (string o in options) info.ArgumentList.Add(o);
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(script.Replace(";", "\n") + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Assert.DoesNotContain("EXCEPTION", output);
			return output;
		}
	}
}
