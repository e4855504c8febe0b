using Xunit;
using static PlayerRun;

/// <summary>
/// Job 12: the Strategy (pyramid) game; the Strategy part of job 11: save on pause, resume on the next start.
/// Seed 3 deals a pyramid whose bottom row is 3♠ 2♦ 9♦ Q♠ 3♦ 10♥ 4♥; the moves below clear it or reach a dead end.
/// </summary>
public class StrategyTests
{
	static readonly string[] Strategy = { "wait 3", "click Button-Strategy", "wait 3" };

	/// <summary>A tap on each card of the moves, given as "Diamond_9 Heart_4,Heart_King,...".</summary>
	static IEnumerable<string> Taps(string moves) =>
		moves.Split(',', ' ').Select(c => "tap Card_" + c);

	[Fact]
	public void DealLaysAPyramidOfTwentyEightOverEightColumnsOfThreeWithOnlyUncoveredCardsPlayable()
	{
		string[] cards = Cards(PlayerRun.LastShow(AtHome(3).Run(Strategy.Append("show").Append("quit").ToArray())));
		Assert.Equal(52, cards.Length);
		Assert.DoesNotContain(cards, l => l.StartsWith("card ##"));
		// Rows by height, top down: the pyramid's 1 to 7, then the columns' three rows of 8.
		var y = cards.Select(l => l.Split(' ')[3]).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 8, 8 }, y.GroupBy(v => v).Select(g => g.Count()));
		Assert.Equal(Enumerable.Repeat(3, 8), cards.Skip(28).GroupBy(l => l.Split(' ')[2]).Select(g => g.Count()));
		Assert.All(cards.Zip(y), c => Assert.Equal(c.Second == "0.53" || c.Second == "0.35", c.First.EndsWith(" *")));
	}

	[Fact]
	public void KingsLeaveAlonePairsOfThirteenLeaveOthersAreRefusedUndoAndHintWorkAndClearingWins()
	{
		var p = AtHome(3);
		string output = p.Run(Strategy.Concat(new[] { "click Button-Hint", "tap Card_Spade_3", "tap Card_Diamond_2",
			"drag Card_Spade_3 Card_Diamond_2", "tap Card_Diamond_9", "tap Card_Heart_4", "drag Card_Spade_Queen Card_Heart_Ace", "show" })
			.Concat(Taps("Diamond_2 Diamond_Jack,Spade_6 Diamond_7,Heart_King")).Concat(new[] { "show", "click Button-Undo", "click Button-Undo", "show" })
			.Concat(Taps("Spade_6 Diamond_7,Heart_King,Diamond_3 Heart_10,Diamond_King,Heart_Jack Spade_2,Heart_5 Spade_8,Heart_8 Spade_5," +
				"Diamond_6 Spade_7,Spade_10 Spade_3,Club_10 Club_3,Club_9 Diamond_4,Heart_2 Club_Jack,Club_King,Heart_Queen Spade_Ace,Spade_4 Spade_9," +
				"Heart_9 Club_4,Spade_King,Diamond_8 Club_5,Diamond_Ace Club_Queen,Diamond_10 Heart_3,Diamond_5 Club_8,Heart_7 Heart_6,Club_6 Club_7," +
				"Club_Ace Diamond_Queen,Spade_Jack Club_2")).Append("show").Append("quit").ToArray());
		// The hint shows a pair and spends one; 3 and 2, tapped or dragged, are refused and 3 goes back to its place.
		Assert.Contains("Hint: [Card]_Spade_3 with [Card]_Heart_10", p.Log);
		Assert.Equal(2, p.Log.Split("[sound] invalidMoveSound").Length - 1);
		string[] paired = ShowLines(output, 1);
		// 9+4 tapped and Q+A dragged leave for the pile, freeing 7♦ above them and J♦ above the ace.
		Assert.All(new[] { "button Button-Hint 4", "card Card_Spade_3 0.15 0.53 *", "deck 0 drawn 0 pile 4 table 48",
			"card Card_Diamond_7 0.44 0.57 *", "card Card_Diamond_Jack 0.10 0.38 *" }, l => Assert.Contains(l, paired));
		Assert.Equal(4, paired.Count(l => l.EndsWith(" 0.17 0.87")));
		// The king, freed by 6+7, leaves alone.
		Assert.Contains("deck 0 drawn 0 pile 9 table 43", ShowLines(output, 2));
		Assert.Contains("card Card_Heart_King 0.17 0.87", ShowLines(output, 2));
		// Two undos bring back the king and the pair 6+7, which covers the king again; two undos are spent.
		string[] undone = ShowLines(output, 3);
		Assert.All(new[] { "deck 0 drawn 0 pile 6 table 46", "button Button-Undo 8", "card Card_Heart_King 0.38 0.60",
			"card Card_Spade_6 0.33 0.57 *", "card Card_Diamond_7 0.44 0.57 *" }, l => Assert.Contains(l, undone));
		Assert.Contains("ui GAME_WIN", output);
		Assert.Contains("deck 0 drawn 0 pile 52 table 0", ShowLines(output, 4));
	}

	[Fact]
	public void PausedGameComesBackAtStartWithTableCountsAndUndoThenADeadEndLosesAndLeavesNoSave()
	{
		var p = AtHome(3);
		string before = p.Run(Strategy.Concat(Taps("Spade_Ace Club_Queen,Spade_8 Club_5,Heart_4 Heart_9,Diamond_8 Diamond_5"))
			.Concat(new[] { "click Button-Hint", "show", "pause", "quit" }).ToArray());
		string output = p.Run(new[] { "wait 6", "show", "click Button-Undo", "show" }.Concat(Taps("Diamond_8 Diamond_5,Spade_7 Heart_6," +
			"Diamond_Queen Diamond_Ace,Heart_10 Heart_3,Spade_Queen Heart_Ace,Diamond_Jack Spade_2,Spade_5 Club_8,Spade_4 Spade_9," +
			"Diamond_9 Diamond_4,Club_Jack Club_2")).Append("quit").ToArray());
		Assert.DoesNotContain("ui HOME", output);
		// The same cards in the same places (the pile's are made after the table's), scores, undos and hints;
		// the hint's arrows are not kept.
		static bool Kept(string l) => !l.StartsWith("text Text-Time") && !l.StartsWith("arrow ");
		Assert.Equal(ShowLines(before, 1).Where(Kept).Order(), ShowLines(output, 1).Where(Kept).Order());
		Assert.Contains("button Button-Hint 4", ShowLines(output, 1));
		// Undo takes back the last move made before the pause: 8♦ and 5♦ cover A♦ and 6♥ again.
		string[] undone = ShowLines(output, 2);
		Assert.All(new[] { "button Button-Undo 9", "deck 0 drawn 0 pile 6 table 46", "card Card_Diamond_Ace 0.56 0.40",
			"card Card_Heart_6 0.67 0.40", "card Card_Diamond_8 0.56 0.38 *", "card Card_Diamond_5 0.67 0.38 *" }, l => Assert.Contains(l, undone));
		Assert.EndsWith("ui GAME_LOSE", output.Substring(0, output.LastIndexOf("> quit")).TrimEnd());
		Assert.Contains("ui HOME", p.Run("wait 6", "quit"));
	}
}
