using CardGameFramework;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>
/// The Classic game: job 2 deal, job 3 draw and refresh, job 4 moves, job 8 auto-complete, job 9 win, loss
/// and rating, job 10 menu overlay, job 11 save and resume; then faults found in the rules they rest on.
/// </summary>
[Collection("In-process engine")]
public class ClassicTests
{
	const string SaveFile = "Classic_Solitaire_Data.json";

	/// <summary>Home, Classic, the draw option ("Draw1"/"Draw3"), then the commands and quit.</summary>
	static string Play(PlayerRun p, string draw, params string[] commands) =>
		p.Run(new[] { "wait 4", "click Button-Classic", "click Button-" + draw, "wait 2" }.Concat(commands).Append("quit").ToArray());

	/// <summary>"x y" of a face-up card, or null when it is not shown face-up.</summary>
	static string At(string[] show, string card) =>
		show.Where(l => l.StartsWith("card Card_" + card + " ")).Select(l => l.Split(' ')[2] + " " + l.Split(' ')[3]).SingleOrDefault();

	static string Counts(string[] show) => show.Single(l => l.StartsWith("deck "));

	/// <summary>A hand-made save: table cards like "H12@10" (heart queen in slot 10), "-" after the slot for
	/// face-down; the drawn pile likewise; foundation f holds suit f (Club, Diamond, Heart, Spades) up to tops[f];
	/// the undo history holds that many refreshes; the deck likewise, its first card drawn next.</summary>
	static void WriteSave(PlayerRun p, string table, string drawn, int[] tops, int refreshes = 0, string deck = "")
	{
		var data = new ClassicSolitaireGameData();
		CardData Parse(string s)
		{
			int suit = "CDHS".IndexOf(s[0]), at = s.IndexOf('@'), value = int.Parse(s.Substring(1, at - 1));
			return new CardData(new Card((CardType)suit, value, suit * 13 + value), int.Parse(s.Substring(at + 1).TrimEnd('-')), s.EndsWith("-") ? 1 : 0);
		}
		data.cardGameData.CardsOnTable.AddRange(table.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Parse));
		data.cardGameData.DrawnCards.AddRange(drawn.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Parse));
		data.cardGameData.CardsOnDeck.AddRange(deck.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Parse));
		for (int f = 0; f < 4; f++)
			data.CardsOnFoundations.Add(new CardFoundationData(Enumerable.Range(1, tops[f]).Select(v => Parse("CDHS"[f] + v.ToString() + "@0")).ToList()));
		data.cardGameData.MoveData.AddRange(Enumerable.Range(0, refreshes).Select(_ => new CardMoveData { MoveType = MoveType.RefreshDeck }));
		File.WriteAllText(Path.Combine(p.DataDir, SaveFile), JsonConvert.SerializeObject(data));
	}

	[Fact]
	public void DealLaysTwentyFourInTheDeckAndSevenColumnsOfOneToSevenWithTheLastUp()
	{
		var p = AtHome(1);
		string output = Play(p, "Draw1", "show", "tap Deck", "show");
		string[] deal = ShowLines(output, 1);
		Assert.Equal("deck 24 drawn 0 pile 0 table 28", Counts(deal));
		var places = Cards(deal).GroupBy(l => l.Split(' ')[2] + " " + l.Split(' ')[3]).ToArray();
		Assert.Single(places, g => g.Count() == 24 && g.All(l => l.StartsWith("card ## ")));
		var columns = places.Where(g => g.Count() == 1).Select(g => g.Single().Split(' ')).GroupBy(l => l[2]).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, columns.Select(c => c.Count()).OrderBy(n => n));
		Assert.All(columns, c => Assert.All(c.OrderBy(l => l[3]).Select((l, row) => l[1] == "##" == (row > 0)), Assert.True));
		Assert.Contains("before finding a winner", p.Log);
		Assert.Equal("deck 23 drawn 1 pile 0 table 28", Counts(ShowLines(output, 2)));
	}

	[Fact]
	public void DealsOfTheWinnableCheckCanBeWon()
	{
		var go = new GameObject("Layout");
		go.SetActive(false);
		var layout = go.AddComponent<ClassicSolitaireLayout>();
		for (int row = 0; row < 7; row++)
			for (int column = row; column < 7; column++)
				layout.InitCardSlot.Add(row * 7 + column);
		for (int seed = 1; seed <= 3; seed++)
		{
			UnityEngine.Random.InitState(seed);
			CardDeck deck = new ClassicSolitaireDeckCreation(layout, 1).CreateDeck(GameModeManager.GameMode.Classic);
			int Code(int i) => (int)deck.GetCard(i).GetCardSuit() * 13 + deck.GetCard(i).GetCardIntValue() - 1;
			var columns = Enumerable.Range(0, 7).Select(_ => new List<int>()).ToArray();
			for (int k = 0; k < 28; k++)
				columns[layout.InitCardSlot[k] % 7].Add(Code(51 - k));
			Assert.True(Solve(columns, Enumerable.Range(0, 7).ToArray(), Enumerable.Range(0, 24).Select(Code).ToList(), new int[4], new HashSet<string>()), "seed " + seed);
		}
	}

	/// <summary>Klondike, draw one with the stock open (any stock card playable), depth-first; a run leaves a
	/// column only to turn up or empty it or to free the card below for a foundation; one empty column is tried.
	/// Cards are suit * 13 + rank - 1; down[c] counts the face-down cards of column c.</summary>
	static bool Solve(List<int>[] columns, int[] down, List<int> stock, int[] found, HashSet<string> seen)
	{
		if (found.Sum() == 52)
			return true;
		string key = string.Join("|", columns.Select((l, c) => down[c] + ":" + string.Join(",", l))) + "/" + string.Join(",", stock.OrderBy(x => x));
		if (seen.Count > 200000 || !seen.Add(key))
			return false;
		bool Fits(int card, int on) => (card / 13 is 1 or 2) != (on / 13 is 1 or 2) && card % 13 + 1 == on % 13;
		var moves = new List<(int rank, int from, int at, int to)>();
		for (int from = -1; from < 7; from++)
			for (int at = from < 0 ? 0 : down[from]; at < (from < 0 ? stock.Count : columns[from].Count); at++)
			{
				int card = from < 0 ? stock[at] : columns[from][at];
				if ((from < 0 || at == columns[from].Count - 1) && card % 13 == found[card / 13])
					moves.Add((0, from, at, -1));
				for (int to = 0; to < 7; to++)
					if (to != from && (from < 0 || at == down[from] || columns[from][at - 1] % 13 == found[columns[from][at - 1] / 13])
						&& (columns[to].Count == 0 ? card % 13 == 12 && (from < 0 || at > 0) && Array.FindIndex(columns, l => l.Count == 0) == to : Fits(card, columns[to].Last())))
						moves.Add((from < 0 ? 2 : at == down[from] && at > 0 ? 1 : 3, from, at, to));
			}
		foreach (var m in moves.OrderBy(m => m.rank))
		{
			var c2 = columns.Select(l => l.ToList()).ToArray();
			var d2 = (int[])down.Clone();
			var s2 = stock.ToList();
			var f2 = (int[])found.Clone();
			var run = m.from < 0 ? new List<int> { s2[m.at] } : c2[m.from].Skip(m.at).ToList();
			if (m.from < 0)
				s2.RemoveAt(m.at);
			else
			{
				c2[m.from].RemoveRange(m.at, run.Count);
				d2[m.from] = Math.Min(d2[m.from], Math.Max(0, c2[m.from].Count - 1));
			}
			if (m.to < 0)
				f2[run[0] / 13]++;
			else
				c2[m.to].AddRange(run);
			if (Solve(c2, d2, s2, f2, seen))
				return true;
		}
		return false;
	}

	[Fact]
	public void DrawsThreeAndRefreshesInOrderUntilTheLimitThenATapOnlySounds()
	{
		var p = AtHome(1, ",\"GameOverRefresh3Card\":1");
		var pass = Enumerable.Repeat("tap Deck", 7);
		// The second tap comes while the refresh still runs.
		string output = Play(p, "Draw3", new[] { "tap Deck", "show" }.Concat(pass).Concat(new[] { "show", "tap Deck", "tap Deck", "wait 3", "show" })
			.Concat(pass).Concat(new[] { "tap Deck", "show" }).ToArray());
		Assert.Equal("deck 21 drawn 3 pile 0 table 28", Counts(ShowLines(output, 1)));
		Assert.Equal("deck 0 drawn 24 pile 0 table 28", Counts(ShowLines(output, 2)));
		Assert.Equal(Cards(ShowLines(output, 1)), Cards(ShowLines(output, 3)));
		Assert.Equal("deck 0 drawn 24 pile 0 table 28", Counts(ShowLines(output, 4)));
		Assert.Single(p.Log.Split('\n'), l => l == "[log] [sound] invalidMoveSound");
	}

	// A fresh deal: the heart ace alone in column 0, spade 4 on the heart 5 beside it, the club king in column 3
	// over the spade ace; the club 8 goes on the diamond 9 and uncovers the spade 6, which takes the heart 5 and 4;
	// the club 5 has nowhere to go.
	[Fact]
	public void TapAndDragLandLegalMovesTurnUpUncoveredCardsAndRefuseIllegalOnes()
	{
		var p = AtHome(1);
		WriteSave(p, "H1@0 C5@1- D13@2- S6@3- S9@4- H13@5- H11@6- S4@8 H3@9- C8@10- D10@11- C9@12- D8@13- H5@16 S1@17- D2@18- S12@19- "
			+ "C11@20- C13@24 H10@25- S5@26- C10@27- D9@32 C3@33- C12@34- C2@40 S13@41- H8@48", "", new int[4], 0,
			"C7@-1 S3@-1 D7@-1 D6@-1 D4@-1 H4@-1 D3@-1 C1@-1 S11@-1 D11@-1 D5@-1 C6@-1 H7@-1 D12@-1 H6@-1 S8@-1 H12@-1 H9@-1 H2@-1 S10@-1 S7@-1 C4@-1 D1@-1 S2@-1");
		string output = p.Run("wait 4", "show", "tap Card_Heart_Ace", "drag Card_Spade_4 Card_Heart_5", "drag Card_Club_King EmptySlot-0",
			"tap Card_Spade_Ace", "tap Card_Club_8", "drag Card_Heart_5 Card_Spade_6", "tap Card_Club_5", "drag Card_Heart_8 Card_Club_King", "show", "quit");
		string[] before = ShowLines(output, 1), after = ShowLines(output, 2);
		Assert.Equal("deck 24 drawn 0 pile 2 table 26", Counts(after));
		Assert.Equal(("0.17 0.87", "0.31 0.87"), (At(after, "Heart_Ace"), At(after, "Spade_Ace")));
		Assert.Equal("0.10 0.74", At(after, "Club_King"));
		Assert.Equal(("0.50 0.71", "0.50 0.68"), (At(after, "Heart_5"), At(after, "Spade_4")));
		Assert.Equal("0.63 0.59", At(after, "Club_8"));
		Assert.Equal(("0.50 0.74", "0.37 0.71"), (At(after, "Spade_6"), At(after, "Heart_3")));
		Assert.Equal(("0.23 0.74", At(before, "Heart_8")), (At(after, "Club_5"), At(after, "Heart_8")));
		Assert.Equal(2, p.Log.Split('\n').Count(l => l.StartsWith("[log] Invalid move: ")));
		Assert.Equal(2, p.Log.Split('\n').Count(l => l == "[log] [sound] invalidMoveSound"));
	}

	[Fact]
	public void LastCardUpWithTheDeckSpentShowsAutoCompleteWhichWins()
	{
		var p = AtHome(1);
		// Left: the clubs' and diamonds' queens on their kings, the heart king, the spade king under the heart queen.
		WriteSave(p, "C13@0 D13@1 H13@2 S13@3- D12@7 C12@8 H12@10", "", new[] { 11, 11, 11, 12 });
		string output = p.Run("wait 4", "show", "tap Card_Heart_Queen", "show", "click Button-AutoComplete", "wait 5", "show", "quit");
		Assert.DoesNotContain("button Button-AutoComplete", ShowLines(output, 1));
		Assert.Contains("button Button-AutoComplete Auto Complete", ShowLines(output, 2));
		Assert.Equal("deck 0 drawn 0 pile 52 table 0", Counts(ShowLines(output, 3)));
		Assert.Contains("ui GAME_WIN", output);
	}

	[Fact]
	public void WinOnTapWinsAndTheThirdWinAsksForARatingUntilAnswered()
	{
		var p = AtHome(1);
		var again = new[] { "click Button-NewGame", "wait 2", "tap WinOnTap" };
		string output = Play(p, "Draw1", new[] { "pause", "tap WinOnTap" }.Concat(again).Concat(again).Append("click Button-No").Concat(again).ToArray());
		var states = output.Split('\n').Where(l => l.StartsWith("ui GAME")).ToArray();
		Assert.Equal(new[] { "ui GAME", "ui GAME_WIN", "ui GAME", "ui GAME_WIN", "ui GAME", "ui GAME_RATING", "ui GAME_WIN", "ui GAME", "ui GAME_WIN" }, states);
		// A finished game leaves no save.
		Assert.Contains("[log] Save card", p.Log);
		Assert.False(File.Exists(Path.Combine(p.DataDir, SaveFile)));
	}

	[Fact]
	public void StuckGameIsLostButNotWhileAMoveUncoversACardForAFoundation()
	{
		var p = AtHome(1);
		// The queens are up over the kings and jacks; the spade ten is the last card that can go.
		WriteSave(p, "H13@0- D13@1- C13@2- S13@3- C11@7- S11@8- H11@9- D11@10- S12@14 C12@15 D12@16 H12@17", "S10@-1", new[] { 10, 10, 10, 9 });
		string output = p.Run("wait 4", "tap Card_Spade_10", "quit");
		Assert.EndsWith("ui GAME\n> tap Card_Spade_10\nui GAME_LOSE", output.Substring(0, output.IndexOf("\n> quit")));

		// Once the diamond 6 is home, the heart 7 can leave the spade 8 for the club 8, and the spade 8 go home.
		p = AtHome(1);
		string[] down = "C6 C7 C9 C10 C11 C12 C13 D7 D8 D9 D10 D11 D12 D13 H8 H9 H10 H11 H12 H13 S9 S10 S11 S12 H6 S13".Split(' ');
		WriteSave(p, string.Join(" ", down.Select((c, i) => c + "@" + (i % 2 + i / 2 * 7) + "-")) + " S8@91 C8@92 H7@98", "D6@-1", new[] { 5, 5, 5, 7 });
		output = p.Run("wait 4", "tap Card_Diamond_6", "tap Card_Heart_7", "tap Card_Spade_8", "show", "quit");
		Assert.DoesNotContain("GAME_LOSE", output);
		Assert.Contains("deck 0 drawn 0 pile 24 table 28", ShowText(output, 1));
		Assert.NotNull(At(ShowLines(output, 1), "Heart_6"));
	}

	[Fact]
	public void MenuResumesRestartsTheSameDealDealsANewOneAndGoesHome()
	{
		var p = AtHome(1);
		string output = Play(p, "Draw1", "tap Deck", "tap Card_Spade_Ace", "show", "click Button-Menu", "click Button-Restart", "wait 2",
			"tap Deck", "tap Card_Spade_Ace", "show", "click Button-Menu", "click Button-NewGame", "wait 2", "tap Deck", "show",
			"click Button-Menu", "click Button-Resume", "show", "click Button-Menu", "click Button-Home", "show");
		Assert.Equal(Cards(ShowLines(output, 1)), Cards(ShowLines(output, 2)));
		Assert.NotEqual(Cards(ShowLines(output, 1)).Where(l => !l.StartsWith("card ##")), Cards(ShowLines(output, 3)).Where(l => !l.StartsWith("card ##")));
		Assert.Equal("deck 23 drawn 1 pile 0 table 28", Counts(ShowLines(output, 3)));
		Assert.Contains("state UIManager GAME", ShowLines(output, 4));
		Assert.Contains("state UIManager HOME", ShowLines(output, 5));
		Assert.Empty(Cards(ShowLines(output, 5)));
	}

	[Fact]
	public void PausedGameComesBackWithItsCardsCountersAndUndoAndHomeLeavesNoSave()
	{
		// Seed 50, draw 3: the heart ace comes up in the first draw, the club ace covers the diamond queen, which
		// can go on the spade king.
		var p = AtHome(50);
		string output = Play(p, "Draw3", "tap Deck", "tap Card_Heart_Ace", "tap Card_Club_Ace", "drag Card_Diamond_Queen Card_Spade_King", "click Button-Hint", "show", "pause");
		string[] paused = ShowLines(output, 1);
		Assert.True(File.Exists(Path.Combine(p.DataDir, SaveFile)));
		output = p.Run("wait 4", "show", "click Button-Undo", "show", "pause", "click Button-Menu", "click Button-Home", "quit");
		string[] resumed = ShowLines(output, 1), undone = ShowLines(output, 2);
		Assert.DoesNotContain("ui HOME", output.Substring(0, output.IndexOf("> show")));
		Assert.Equal(Cards(paused).OrderBy(l => l), Cards(resumed).OrderBy(l => l));
		Assert.Equal(paused.Where(l => l.StartsWith("button Button-")), resumed.Where(l => l.StartsWith("button Button-")));
		Assert.Contains("button Button-Hint 4", resumed);
		Assert.Equal("0.77 0.62", At(undone, "Diamond_Queen"));
		Assert.Equal(Cards(resumed).Count(l => l.StartsWith("card Card_")) - 1, Cards(undone).Count(l => l.StartsWith("card Card_")));
		Assert.Contains("button Button-Undo 9", undone);
		Assert.Contains("> click Button-Home\nui HOME", output);
		Assert.False(File.Exists(Path.Combine(p.DataDir, SaveFile)));

		// An empty save counts as none: the game starts at HOME, and the file is gone.
		File.WriteAllText(Path.Combine(p.DataDir, SaveFile), "");
		output = p.Run("wait 4", "quit");
		Assert.Contains("ui HOME", output);
		Assert.DoesNotContain("[exception]", p.Log);
		Assert.False(File.Exists(Path.Combine(p.DataDir, SaveFile)));
	}

	// Faults found in the rules the jobs rest on.

	[Fact]
	public void ASecondShakeWithinTheFirstLeavesTheCameraWhereItStood()
	{
		var camera = new GameObject("Shaken Camera").AddComponent<CameraBehaviour>();
		camera.shakeDuration = 0.3f;
		camera.ShakeRange = new Vector2(-1f, 1f);
		Vector3 start = camera.transform.position;
		camera.ShakeEffect();
		Engine.Run(0.1f);
		camera.ShakeEffect();
		Engine.Run(1f);
		Assert.True(camera.transform.position == start, camera.transform.position.ToString());
	}

	[Fact]
	public void ResumedGameReadyToFinishShowsAutoCompleteAndItsSpentRefreshesOnlySound()
	{
		var p = AtHome(1);
		WriteSave(p, "C13@0 D13@1 H13@2 S13@3 D12@7 C12@8", "", new[] { 11, 11, 12, 12 }, 3);
		string output = p.Run("wait 4", "show", "tap Deck", "quit");
		Assert.Contains("button Button-AutoComplete Auto Complete", ShowLines(output, 1));
		Assert.Contains("[sound] invalidMoveSound", p.Log);
	}
}
