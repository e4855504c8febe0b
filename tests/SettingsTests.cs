using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// Job 15: settings; job 16: orientation; job 18: the reminder; job 22: tilt.
/// </summary>
public class SettingsTests
{
	// Seed 3, draw 1: a draw turns up the ten of spades, the ace of diamonds lies face-up on the table.
	static readonly string[] ClassicWithAceHome =
		{ "wait 3", "click Button-Classic", "click Button-Draw1", "wait 4", "tap Deck", "tap Card_Diamond_Ace" };

	/// <summary>The viewport x of the named card (or "##" for the first face-down card at height y).</summary>
	static double X(string[] show, string card, string y = null) =>
		double.Parse(show.First(l => l.StartsWith("card " + card + " ") && (y == null || l.Contains(" " + y))).Split(' ')[2],
			CultureInfo.InvariantCulture);

	/// <summary>The x of every table card: all but the others named and the deck's face-down cards.</summary>
	static IEnumerable<double> TableX(string[] show, double deck, params string[] others) =>
		Cards(show).Where(l => !others.Any(c => l.StartsWith("card " + c + " "))
			&& !l.StartsWith(string.Format(CultureInfo.InvariantCulture, "card ## {0:0.00} ", deck)))
			.Select(l => double.Parse(l.Split(' ')[2], CultureInfo.InvariantCulture));

	static double Tilt(string[] show) =>
		double.Parse(show.Single(l => l.StartsWith("tilt ")).Substring(5), CultureInfo.InvariantCulture);

	[Fact]
	public void RightHandOffMirrorsTheGameSoundOffSilencesAndBothAreKept()
	{
		var p = AtHome(3);
		string output = p.Run(ClassicWithAceHome.Concat(new[] { "show", "click Button-Menu", "click Button-Settings", "show",
			"wait 5", "show", "click Toggle-RightHand", "click Toggle-Sound", "click Button-Close", "click Button-Resume",
			"show", "quit" }).ToArray());
		string[] right = ShowLines(output, 1), left = ShowLines(output, 4);
		Assert.Equal((0.86, 0.17, 0.90), (X(right, "Card_Spade_10"), X(right, "Card_Diamond_Ace"), X(right, "##", "0.87")));
		Assert.Equal((0.21, 0.90, 0.17), (X(left, "Card_Spade_10"), X(left, "Card_Diamond_Ace"), X(left, "##", "0.87")));
		Assert.Equal(Cards(right).Where(l => !l.Contains(" 0.87")), Cards(left).Where(l => !l.Contains(" 0.87")));
		// The game's clock stands still while its menu and settings are open.
		Assert.Equal(ShowLines(output, 2).Single(l => l.StartsWith("text Text-Time")), ShowLines(output, 3).Single(l => l.StartsWith("text Text-Time")));
		string log = p.Log;
		Assert.DoesNotContain("[sound]", log.Substring(log.LastIndexOf("[sound] UISettingTapSound") + 10));

		int seen = p.Log.Length;
		output = p.Run("wait 3", "click Button-Classic", "click Button-Draw1", "wait 4", "tap Deck", "show",
			"click Button-Menu", "click Button-Settings", "show", "quit");
		Assert.Equal(0.17, X(ShowLines(output, 1), "##", "0.87"));
		Assert.Contains("toggle Toggle-RightHand off", ShowLines(output, 2));
		Assert.Contains("toggle Toggle-Sound off", ShowLines(output, 2));
		Assert.DoesNotContain("[sound]", p.Log.Substring(seen));
	}

	[Fact]
	public void RotatingReLaysTableAndPilesForLandscapeAndBack()
	{
		var p = AtHome(3);
		string output = p.Run(ClassicWithAceHome.Concat(new[] { "show", "rotate landscape", "show", "rotate portrait", "show", "quit" }).ToArray());
		string[] landscape = ShowLines(output, 2);
		Assert.Equal(Cards(ShowLines(output, 1)), Cards(ShowLines(output, 3)));
		Assert.NotEqual(Cards(ShowLines(output, 1)), Cards(landscape));
		// Landscape: foundations on the left, the deck and its drawn card on the right, the table between, none on another.
		double foundation = X(landscape, "Card_Diamond_Ace"), drawn = X(landscape, "Card_Spade_10"), deck = X(landscape, "##", "0.89");
		Assert.True(foundation < 0.3 && drawn > 0.5 && deck > drawn, string.Join("\n", landscape));
		Assert.All(TableX(landscape, deck, "Card_Diamond_Ace", "Card_Spade_10"), x => Assert.InRange(x, foundation + 0.04, drawn - 0.04));
		// The game screen's animator took the landscape layout, so the way back to portrait is not refused as "already in".
		Assert.DoesNotContain("already in", p.Log.Substring(p.Log.LastIndexOf("waiting")));

		// A turn while the cards are dealt, Classic to landscape and Strategy to portrait, lays them as a turn after the deal.
		output = p.Run("wait 3", "click Button-Classic", "click Button-Draw1", "rotate landscape", "wait 4", "show",
			"rotate portrait", "rotate landscape", "show", "click Button-Menu", "click Button-Home",
			"click Button-Strategy", "rotate portrait", "wait 4", "show", "rotate landscape", "rotate portrait", "show", "quit");
		Assert.Equal(Cards(ShowLines(output, 2)).Order(), Cards(ShowLines(output, 1)).Order());
		Assert.Equal(Cards(ShowLines(output, 4)).Order(), Cards(ShowLines(output, 3)).Order());
	}

	[Fact]
	public void LeftHandInLandscapeMovesTheDeckLeftAndTheTableOffItsDrawnCards()
	{
		var p = AtHome(3);
		string output = p.Run("wait 3", "click Button-Classic", "click Button-Draw3", "wait 4", "tap Deck", "rotate landscape",
			"click Button-Menu", "click Button-Settings", "click Toggle-RightHand", "click Button-Close", "click Button-Resume", "show", "quit");
		string[] left = ShowLines(output, 1);
		string[] fan = { "Card_Diamond_King", "Card_Spade_9", "Card_Club_7" };
		double deck = X(left, "##", "0.89"), drawn = fan.Max(c => X(left, c));
		Assert.True(deck < 0.3 && fan.All(c => X(left, c) >= deck), string.Join("\n", left));
		Assert.All(TableX(left, deck, fan), x => Assert.InRange(x, drawn + 0.04, 0.6));
	}

	[Fact]
	public void ReminderIsScheduledAfterHomeCancelledWhenOffAndOffIsKept()
	{
		var p = AtHome(3);
		p.Run("wait 6", "click Button-Settings", "click Toggle-Notification", "click Button-Close", "quit");
		string output = p.Run("wait 6", "click Button-Settings", "show", "click Toggle-Notification", "click Button-Close", "quit");
		Assert.Contains("toggle Toggle-Notification off", ShowLines(output, 1));
		var lines = Regex.Matches(p.Log, @"\[notification\] (cancelled all|scheduled .*)").Select(m => m.Groups[1].Value).ToArray();
		// First start: HOME schedules, off cancels; next start: HOME only cancels, on schedules again.
		Assert.Equal("cscccs", string.Concat(lines.Select(l => l[0])));
		Assert.All(lines.Where(l => l.StartsWith("scheduled")), l => Assert.Matches("^scheduled .{10}", l));
	}

	[Fact]
	public void TiltShiftsCardPartsWithinTheirCapsAndTheyEaseBackWhenLevel()
	{
		var p = AtHome(3);
		string output = p.Run("wait 3", "click Button-Classic", "click Button-Draw1", "wait 4", "show",
			"tilt 2", "show", "wait 3", "show", "tilt 0", "wait 4", "show", "quit");
		Assert.Equal(0, Tilt(ShowLines(output, 1)));
		Assert.InRange(Tilt(ShowLines(output, 2)), 0.001, 0.01);
		Assert.Equal(0.01, Tilt(ShowLines(output, 3)));
		Assert.InRange(Tilt(ShowLines(output, 4)), 0, 0.0005);
	}
}
