using System.Diagnostics;

/// <summary>
/// Runs the player as a child process with its own data folder and seed, feeds it commands and
/// keeps what it printed, as a person at the terminal would see it.
/// </summary>
public sealed class PlayerRun
{
	/// <summary>
	/// Tests that run the game's code in this process get a fresh data folder of their own and no
	/// remote settings; they share one collection, as the engine's state is static.
	/// </summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void InProcessSettings()
	{
		Environment.SetEnvironmentVariable("SOLITAIRE_DATA", Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("XP_OUT_URL", "http://127.0.0.1:9/none");
	}

	public string DataDir { get; }
	public int Seed { get; }
	public Dictionary<string, string> Env { get; } = new Dictionary<string, string>();

	public PlayerRun(int seed = 1)
	{
		Seed = seed;
		DataDir = Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
	}

	internal static string RepoRoot()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "Solitaire.sln")))
			dir = dir.Parent;
		return dir.FullName;
	}

	static string PlayerDll()
	{
		// tests/bin/<Configuration>/net10.0/ -> player/bin/<Configuration>/net10.0/Player.dll
		var baseDir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
		return Path.Combine(RepoRoot(), "player", "bin", baseDir.Parent.Name, baseDir.Name, "Player.dll");
	}

	/// <summary>Starts the player, sends each command and returns all it printed.</summary>
	public string Run(params string[] commands)
	{
		var psi = new ProcessStartInfo("dotnet", "\"" + PlayerDll() + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = DataDir,
		};
		psi.Environment["SOLITAIRE_DATA"] = DataDir;
		psi.Environment["SOLITAIRE_SEED"] = Seed.ToString();
		psi.Environment["XP_OUT_URL"] = "http://127.0.0.1:9/none";
		foreach (var kv in Env)
			psi.Environment[kv.Key] = kv.Value;
		using var p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		var output = p.StandardOutput.ReadToEndAsync();
		foreach (var c in commands)
			p.StandardInput.WriteLine(c);
		p.StandardInput.Close();
		if (!p.WaitForExit(240000))
		{
			p.Kill(true);
			throw new TimeoutException("player did not finish: " + output.Result);
		}
		Stderr = err.Result;
		return output.Result;
	}

	public string Stderr { get; private set; }

	public string Log => File.Exists(Path.Combine(DataDir, "Player.log")) ? File.ReadAllText(Path.Combine(DataDir, "Player.log")) : "";

	/// <summary>
	/// Marks the tutorial done (and stores the other ints in prefs, e.g. ,"TotalUndo":1), so the game
	/// starts at HOME.
	/// </summary>
	public void FinishTutorial(string prefs = "")
	{
		File.WriteAllText(Path.Combine(DataDir, "PlayerPrefs.json"), "{\"Ints\":{\"TutorialComplete\":1" + prefs + "}}");
	}

	/// <summary>A player that starts at HOME.</summary>
	public static PlayerRun AtHome(int seed = 1, string prefs = "")
	{
		var p = new PlayerRun(seed);
		p.FinishTutorial(prefs);
		return p;
	}

	/// <summary>What the n-th `show` (from 1) in the output printed.</summary>
	public static string ShowText(string output, int n)
	{
		string part = output.Split("> show\n")[n];
		int end = part.IndexOf("\n> ");
		return end < 0 ? part : part.Substring(0, end);
	}

	public static string[] ShowLines(string output, int n) => ShowText(output, n).Split('\n');

	/// <summary>The card lines of a `show`.</summary>
	public static string[] Cards(string[] show) => show.Where(l => l.StartsWith("card ")).ToArray();

	/// <summary>The lines of the last `show` in the output.</summary>
	public static string[] LastShow(string output)
	{
		int at = output.LastIndexOf("> show", StringComparison.Ordinal);
		var lines = output.Substring(at).Split('\n').Skip(1).Select(l => l.TrimEnd('\r'));
		return lines.TakeWhile(l => !l.StartsWith("> ")).ToArray();
	}
}
