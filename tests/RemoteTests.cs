/*
 * Checks remote settings by serving a settings.json over loopback with SettingsServer and pointing
 * the player at it through XP_OUT_URL. Without that variable, the player gets the unreachable
 * default set by PlayerRun. A test may run the player several times in the same data folder,
 * change the served values between runs with Set, or stop the server, to check what the player
 * keeps from one start to the next. Assertions read numbered `show` output and Player.log.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Xunit;
using static PlayerRun;

/// <summary>
/// Job 17: remote settings and the prompts on HOME; job 23: the screen details where their panels place them.
/// </summary>
public class RemoteTests
{
	/// <summary>
	/// Passing null leaves PlayerRun's unreachable default URL, so that run gets no remote settings
	/// at all.
	/// </summary>
	static PlayerRun AtHome(string url = null)
	{
		var p = PlayerRun.AtHome();
		if (url != null)
			p.Env["XP_OUT_URL"] = url;
		return p;
	}

	/// <summary>
	/// These are the prompt lines `show` prints on HOME, with texts taken from the served settings.
	/// </summary>
	const string Motd = "text Message Welcome back! Try today's Strategy deal.";
	const string Suggested = "text Message A new version of Solitaire is out.";

	[Fact]
	public void ServerValuesReplaceDefaultsAndAreKeptForAStartWithoutIt()
	{
		// A refresh limit of 1 for three-card draws: the first refresh reads it (and keeps it), a second is refused.
		var server = new SettingsServer(("GameOverRefresh_3Card", "1"));
		var p = AtHome(server.Url);
		string[] classic = { "click Button-Classic", "click Button-Draw3", "wait 3" };
		string output;
		// The server is disposed after the first run, so the second run starts with nothing
		// listening and has to rely on the values it kept.
		using (server)
			output = p.Run(new[] { "wait 4", "show", "click Button-Close", "key N", "show", "click Button-Close" }
				.Concat(classic).Append("show").Concat(Enumerable.Repeat("tap Deck", 9)).Append("quit").ToArray());
		Assert.Contains(Motd, ShowText(output, 1));
		Assert.Contains("button Button-Image", ShowText(output, 1));
		Assert.Contains("text Message Win 2 classic games today for a reward!", ShowText(output, 2));
		Assert.DoesNotContain(Motd, ShowText(output, 2));
		// Eight undos and seven hints are what the served file supplies for these counters.
		Assert.Contains("button Button-Undo 8", ShowText(output, 3));
		Assert.Contains("button Button-Hint 7", ShowText(output, 3));

		// Only log text added after the first run is searched below.
		int seen = p.Log.Length;
		// The refresh after the ninth draw takes two seconds; a tap during it is ignored.
		string[] drawAll = Enumerable.Repeat("tap Deck", 9).Append("wait 3").Concat(Enumerable.Repeat("tap Deck", 9)).ToArray();
		// Eight draws and a refresh, then eight draws and a refused second refresh, leave every
		// card drawn.
		output = p.Run(new[] { "wait 7" }.Concat(classic).Concat(drawAll).Append("show").Append("quit").ToArray());
		Assert.Contains("button Button-Undo 8", ShowText(output, 1));
		Assert.Contains("button Button-Hint 7", ShowText(output, 1));
		Assert.Contains("deck 0 drawn 24", ShowText(output, 1));
		Assert.Matches(@"\[notification\] scheduled (Your Solitaire deal is waiting|A fresh Pyramid is ready)", p.Log.Substring(seen));
	}

	[Fact]
	public void RequiredUpdateBeatsSuggestedWhichShowsOncePerVersionBeforeTheMessage()
	{
		using var server = new SettingsServer(("clientVersionRequired", "2.0.0"), ("clientVersionSuggested", "1.5.0"));
		var p = AtHome(server.Url);
		// Required version 2.0.0 is above the app's 1.0.0, so the prompt shows without a Close
		// button, and Update opens the store.
		string output = p.Run("wait 4", "show", "click Button-Update", "quit");
		Assert.Contains("text Message Please update Solitaire to keep playing.", ShowText(output, 1));
		Assert.DoesNotContain("button Button-Close", ShowText(output, 1));
		Assert.Contains("[url] market://details?id=solitaire", p.Log);

		// Lowering the requirement to the app's own version lets the suggested-update prompt
		// through.
		server.Set(("clientVersionRequired", "1.0.0"));
		output = p.Run("wait 4", "show", "click Button-Close", "show", "quit");
		Assert.Contains(Suggested, ShowText(output, 1));
		Assert.DoesNotContain("text Message", ShowText(output, 2));

		// A restart with the same suggested version shows nothing, because that version's prompt
		// was already seen.
		output = p.Run("wait 4", "show", "quit");
		Assert.DoesNotContain("text Message", ShowText(output, 1));

		server.Set(("clientVersionSuggested", "1.6.0"));
		output = p.Run("wait 4", "show", "quit");
		Assert.Contains(Suggested, ShowText(output, 1));
	}

	[Fact]
	public void MessageOfTheDayShowsOncePerTimestampAndGoesWhenLeavingHome()
	{
		using var server = new SettingsServer();
		var p = AtHome(server.Url);
		string output = p.Run("wait 4", "show", "click Button-Classic", "show", "quit");
		Assert.Contains(Motd, ShowText(output, 1));
		Assert.Contains("state UIManager DRAW_CARD_OPTIONS", ShowText(output, 2));
		Assert.DoesNotContain("text Message", ShowText(output, 2));

		output = p.Run("wait 4", "show", "quit");
		Assert.DoesNotContain("text Message", ShowText(output, 1));

		// A new timestamp makes the message of the day count as unseen again.
		server.Set(("motdTimestamp", "2026-12-02"));
		output = p.Run("wait 4", "show", "quit");
		Assert.Contains(Motd, ShowText(output, 1));
	}

	[Fact]
	public void ScreenDetailsDoTheirWork()
	{
		var p = AtHome();
		string output = p.Run("wait 4", "click Button-Strategy", "wait 2", "tap WinOnTap", "wait 2", "click Button-Home",
			"click Button-Info", "click Button-Rate", "show", "quit");
		// The win panel's card: its trail starts with a sound, and its landing sounds again.
		string win = p.Log.Substring(p.Log.IndexOf("Tap WinOnTap"));
		// Splitting on the sound's text gives one more piece than there are occurrences after the
		// tap.
		Assert.Equal(2, win.Split("[sound] drawOneCardSound").Length - 1);
		// The info panel hides the home menu, and Rate opens the store.
		Assert.Contains("text Title Solitaire 1.0.0", ShowText(output, 1));
		Assert.DoesNotContain("button Button-Classic", ShowText(output, 1));
		Assert.Contains("[url] market://details?id=solitaire", p.Log);
		Assert.DoesNotContain("[exception]", p.Log);
	}
}

/// <summary>
/// The remote-settings stand-in as README starts it: python3's http.server on a free loopback port, serving its
/// own copy of stubs/server whose settings each test changes.
/// </summary>
sealed class SettingsServer : IDisposable
{
	/// <summary>
	/// Each server gets its own folder, so one test's Set calls never reach another test's file.
	/// </summary>
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "rem-server-" + Guid.NewGuid().ToString("N"));
	readonly string m_Base;
	readonly Process m_Process;

	public string Url => m_Base + "settings.json";

	public SettingsServer(params (string, string)[] changes)
	{
		// Binding to port 0 lets the system choose a free port. The listener is stopped again so
		// python can bind to that same port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		m_Base = "http://127.0.0.1:" + port + "/";

		Directory.CreateDirectory(m_Dir);
		// The files are copied, so Set edits the copy and not the files under the repository's
		// stubs/server folder.
		foreach (string file in Directory.GetFiles(Path.Combine(PlayerRun.RepoRoot(), "stubs", "server")))
			File.Copy(file, Path.Combine(m_Dir, Path.GetFileName(file)));
		Set(changes);
		// This runs after the requested changes, so the image always points at this server's port,
		// which is only known here.
		Set(("motdImage", m_Base + "motd.png"));

		var psi = new ProcessStartInfo("python3", $"-m http.server --bind 127.0.0.1 {port} --directory \"{m_Dir}\"")
			{ RedirectStandardOutput = true, RedirectStandardError = true };
		m_Process = Process.Start(psi);
		// The redirected pipes are read in the background so the server never blocks on a full
		// pipe.
		m_Process.BeginOutputReadLine();
		m_Process.BeginErrorReadLine();
		// Tries to connect every 100 ms. The exception filter swallows failures only for ten
		// seconds, after which the SocketException leaves the constructor.
		for (var clock = Stopwatch.StartNew(); ; Thread.Sleep(100))
		{
			try { using (new TcpClient("127.0.0.1", port)) break; }
			catch (SocketException) when (clock.Elapsed.TotalSeconds < 10) { }
		}
	}

	/// <summary>Changes values of the android settings in the served file.</summary>
	public void Set(params (string, string)[] changes)
	{
		string path = Path.Combine(m_Dir, "settings.json");
		// The file is read fresh on each call, so successive changes add up, and the player picks
		// them up on its next request.
		JsonNode json = JsonNode.Parse(File.ReadAllText(path));
		foreach (var (key, value) in changes)
			json["clientVars"]["clientVariables"]["android"][key] = value;
		File.WriteAllText(path, json.ToJsonString());
	}

	public void Dispose()
	{
		m_Process.Kill();
		// The process is waited for before its folder is deleted.
		m_Process.WaitForExit();
		Directory.Delete(m_Dir, true);
	}
}
