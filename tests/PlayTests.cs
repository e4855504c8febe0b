/*
 * Plays seeded three-card Classic deals in a child player process and checks what its `show`
 * commands print and what it writes to Player.log. Every test seeds prefs through FinishTutorial,
 * so the game starts at HOME, then runs the shared Deal opening, its own commands and a closing
 * quit. The n-th show is read back with ShowText. Tests that run the player twice reuse one
 * PlayerRun, so the second run finds the save and prefs the first one left in the same data
 * folder.
 */
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// Job 5: undo; job 6: hints; job 7: rewarded videos; job 9: score, moves and time. Each plays a seeded
/// three-card Classic deal (seed 1: Diamond ace and Club 2 onto Heart 3 playable; seed 2: Spade ace, Spade 2
/// and Heart 6 onto Club 7; seed 83: no move until the deck is spent and refreshed).
/// </summary>
public class PlayTests
{
	/// <summary>
	/// Waits for HOME, picks Classic and three-card draw, then waits for the deal to settle; every
	/// test's commands run after this.
	/// </summary>
	static readonly string[] Deal = { "wait 4", "click Button-Classic", "click Button-Draw3", "wait 2" };

	/// <summary>Plays the seed's deal with the given saved settings (e.g. "TotalUndo":1), then the commands.</summary>
	static string Play(PlayerRun p, string prefs, params string[] commands)
	{
		// The prefs text is pasted straight after TutorialComplete inside the JSON object, so a
		// non-empty value must begin with a comma, as in ",\"TotalUndo\":1"; "" keeps the game's
		// defaults.
		p.FinishTutorial(prefs);
		// The trailing quit lets the process end by itself instead of running into Run's timeout.
		return p.Run(Deal.Concat(commands).Append("quit").ToArray());
	}

	/// <summary>
	/// First throws when no line starts with the prefix, so a missing line fails the test as an
	/// exception.
	/// </summary>
	static string Line(string show, string start) => show.Split('\n').First(l => l.StartsWith(start));

	static int Seconds(string show)
	{
		// "text Text-Time " is 15 characters, so "text Text-Time 1:05" leaves "1:05", which gives
		// 1 * 60 + 5 = 65 seconds.
		string[] time = Line(show, "text Text-Time ").Substring(15).Split(':');
		return int.Parse(time[0]) * 60 + int.Parse(time[1]);
	}

	[Fact]
	public void UndoReversesDragTapRefreshAndDrawInTurnEachSpendingOne()
	{
		var p = new PlayerRun(1);
		// Eight taps empty the 24-card deck three at a time, and the ninth refreshes it, which
		// draws three again. Each later Undo then peels off one step: drag, tap, refresh, draw.
		string output = Play(p, "", new[] { "click Button-Undo", "show" }
			.Concat(Enumerable.Repeat("tap Deck", 9)).Concat(new[] { "wait 2", "tap Card_Diamond_Ace", "drag Card_Club_2 Card_Heart_3", "show",
			"click Button-Undo", "show", "click Button-Undo", "show", "click Button-Undo", "show", "click Button-Undo", "show" }).ToArray());
		string dealt = ShowText(output, 1);
		Assert.Contains("button Button-Undo 10", dealt); // nothing to undo: nothing spent, nothing moved
		Assert.Contains("deck 24 drawn 0 pile 0 table 28", dealt);
		Assert.Contains("deck 21 drawn 3 pile 1 table 27", ShowText(output, 2));
		// These two cards are face-up only because the drag and the tap uncovered them; the undo
		// shows below find each one hidden again.
		Assert.Contains("card Card_Spade_Jack ", ShowText(output, 2));
		Assert.Contains("card Card_Club_3 ", ShowText(output, 2));

		string drag = ShowText(output, 3);
		Assert.Contains(Line(dealt, "card Card_Club_2 "), drag);
		Assert.DoesNotContain("card Card_Spade_Jack ", drag);
		Assert.Contains("button Button-Undo 9", drag);
		string tap = ShowText(output, 4);
		Assert.Contains(Line(dealt, "card Card_Diamond_Ace "), tap);
		Assert.DoesNotContain("card Card_Club_3 ", tap);
		Assert.Contains("deck 21 drawn 3 pile 0 table 28", tap);
		Assert.Contains("button Button-Undo 8", tap);
		Assert.Contains("deck 0 drawn 24 pile 0 table 28", ShowText(output, 5));
		Assert.Contains("button Button-Undo 7", ShowText(output, 5));
		Assert.Contains("deck 3 drawn 21 pile 0 table 28", ShowText(output, 6));
		Assert.Contains("button Button-Undo 6", ShowText(output, 6));
		Assert.DoesNotContain("[exception]", p.Log);
	}

	[Fact]
	public void HintShowsTheDrawElseTheRefreshThenAMoveEachSpendingOne()
	{
		var p = new PlayerRun(83);
		string output = Play(p, "", new[] { "click Button-Hint" }.Concat(Enumerable.Repeat("tap Deck", 8))
			.Concat(new[] { "click Button-Hint", "tap Deck", "wait 2", "click Button-Hint", "show" }).ToArray());
		// IndexOf gives -1 for a missing entry, so the chained comparisons check that all three
		// hints were logged and that they came in this order.
		int draw = p.Log.IndexOf("Hint: draw"), refresh = p.Log.IndexOf("Hint: refresh"), move = p.Log.IndexOf("Club_Ace to Foundation");
		Assert.True(draw >= 0 && refresh > draw && move > refresh, p.Log);
		Assert.Contains("button Button-Hint 2", ShowText(output, 1));
		// Splitting on "\narrow " gives one more piece than there are arrow lines.
		Assert.Equal(2, ShowText(output, 1).Split("\narrow ").Length - 1); // at the ace and at its foundation
	}

	[Fact]
	public void OutOfUndosOrHintsTheVideoGrantsTheSettingsAmountAndNoUndoIsMadeBeforeIt()
	{
		var p = new PlayerRun(1);
		// A single undo and a single hint allowed: the first Undo takes back the draw, and the
		// second finds none left, which opens the video prompt.
		string output = Play(p, ",\"TotalUndo\":1,\"TotalHints\":1,\"GainUndo\":3,\"GainHints\":2",
			"tap Card_Diamond_Ace", "tap Deck", "click Button-Undo", "click Button-Undo", "show", "click Button-OK", "wait 1",
			"click Button-Undo", "click Button-Hint", "click Button-Hint", "show", "click Button-OK", "wait 1", "show");
		string prompt = ShowText(output, 1);
		Assert.Contains("text Text-RewardedVideo", prompt);
		Assert.Contains("button Button-Undo 0", prompt);
		Assert.Contains("deck 24 drawn 0 pile 1 table 27", prompt); // the ace stays home until a video is watched
		string hintPrompt = ShowText(output, 2);
		Assert.Contains("button Button-Undo 2", hintPrompt); // 3 granted, one spent on the ace
		Assert.Contains("deck 24 drawn 0 pile 0 table 28", hintPrompt);
		Assert.Contains("button Button-Hint 0", hintPrompt);
		Assert.Contains("text Text-RewardedVideo", hintPrompt);
		Assert.Contains("button Button-Hint 2", ShowText(output, 3));
		Assert.DoesNotContain("text Text-RewardedVideo", ShowText(output, 3));
		Assert.Equal(2, Regex.Matches(p.Log, @"\[ad\] rewarded video").Count);
	}

	[Fact]
	public void OfflineOutOfUndosOrHintsShowsTheNoInternetPrompt()
	{
		var p = new PlayerRun(1);
		// With this variable set, an empty undo or hint counter opens the no-internet prompt
		// instead of a video.
		p.Env["SOLITAIRE_OFFLINE"] = "1";
		string output = Play(p, ",\"TotalUndo\":0,\"TotalHints\":0",
			"tap Card_Diamond_Ace", "click Button-Undo", "show", "click Button-PromptOK", "show", "click Button-Hint", "show");
		Assert.Contains("text Text-NoInternet", ShowText(output, 1));
		Assert.Contains("pile 1 table 27", ShowText(output, 1));
		Assert.DoesNotContain("text Text-NoInternet", ShowText(output, 2));
		Assert.Contains("text Text-NoInternet", ShowText(output, 3));
		Assert.DoesNotContain("text Text-RewardedVideo", output);
		Assert.DoesNotContain("[ad]", p.Log);
	}

	[Fact]
	public void ScoreCombosMovesAndTimeRiseUndoTakesPointsBackAndTheWinReportsThem()
	{
		var p = new PlayerRun(2);
		string output = Play(p, "", "drag Card_Heart_6 Card_Club_7", "tap Card_Spade_Ace", "tap Card_Spade_2", "show",
			"click Button-Undo", "show", "tap WinOnTap");
		string played = ShowText(output, 1), undone = ShowText(output, 2);
		Assert.Contains("text Text-Score 30", played); // 10, then 20 for the second foundation move in a row
		Assert.Contains("text Text-Moves 3", played);
		// The game clock keeps running across the undo; the undo does not take time back.
		Assert.True(Seconds(played) > 0 && Seconds(undone) > Seconds(played), played + undone);
		Assert.Contains("text Text-Score 10", undone);
		Assert.Contains("ui GAME_WIN", output);
		// Moves stays at 3 after the undo, and GameTimer must start with a non-zero digit.
		Assert.Matches(@"\[analytics\] GameFinish gameFinish=True, Score=10, Moves=3, GameTimer=[1-9]", p.Log);
	}

	[Fact]
	public void StatsComeBackWithASavedGameStopOutsideGameAndResetOnRestart()
	{
		var p = new PlayerRun(2);
		// The pause leaves a save in the data folder, and the next Run resumes from it.
		Play(p, "", "tap Card_Spade_Ace", "tap Card_Spade_2", "pause");
		string output = p.Run("wait 4", "show", "click Button-Undo", "click Button-Menu", "wait 5", "show", "click Button-Restart", "show", "quit");
		string resumed = ShowText(output, 1), menu = ShowText(output, 2);
		Assert.Contains("text Text-Score 30", resumed);
		Assert.Contains("text Text-Score 10", menu); // the saved combo's 20 points taken back
		// Five seconds pass with the menu open, but the clock gains at most three, so it stops
		// while the menu is shown.
		Assert.True(Seconds(menu) - Seconds(resumed) <= 3, resumed + menu);
		Assert.Contains("text Text-Score 0", ShowText(output, 3));
		Assert.Contains("text Text-Moves 0", ShowText(output, 3));
	}
}
