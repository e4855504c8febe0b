/*
 * Builds PlayerRun command scripts that open the tutorial from the first-run prompt and play fixed
 * step lists. It then reads the show blocks, the trail of UI states and the log. The
 * SOLITAIRE_TUTORIAL variable selects the pyramid tutorial; without it the Classic one runs.
 * NextStart starts the player again to find whether the run left the tutorial recorded as done:
 * HOME if so, the prompt if not. TutorialDeckTests instead builds the Classic tutorial's deck in
 * this process from a seeded random state.
 */
using Xunit;
using static PlayerRun;

/// <summary>
/// Job 13: the Classic tutorial; job 14: the pyramid tutorial (SOLITAIRE_TUTORIAL=pyramid).
/// </summary>
public class TutorialTests
{
	/// <summary>
	/// The order matters: each tap must be a card the current step lets through, or it is refused
	/// and the state trail asserted below no longer matches.
	/// </summary>
	static readonly string[] ClassicSteps = {
		"tap Card_Heart_Queen", "tap Card_Club_King", "tap Card_Spade_Jack", "tap Card_Spade_7", "tap Card_Club_Ace", "tap Card_Club_2",
		"click Button-OK", "tap Card_Diamond_6", "tap Card_Diamond_4", "tap Card_Club_5", "tap Card_Heart_King", "tap Card_Diamond_Ace" };

	/// <summary>
	/// The pairs add up to 13 and the king goes alone: Heart_3 with Club_10 is 3 + 10, Diamond_4
	/// with Diamond_9 is 4 + 9. The Deck tap draws for the draw step, and then Club_Queen with
	/// Spade_Ace is 12 + 1.
	/// </summary>
	static readonly string[] PyramidSteps = {
		"tap Card_Heart_3", "tap Card_Club_10", "tap Card_Diamond_King", "tap Card_Diamond_4", "tap Card_Diamond_9", "tap Deck",
		"tap Card_Club_Queen", "tap Card_Spade_Ace", "click Button-OK" };

	static string[] Play(params string[][] parts)
	{
		// wait 4 lets LOADING pass to the prompt, and wait 3 after the click lets the tutorial
		// deal before the given parts are flattened in order onto the script.
		return new[] { "wait 4", "click Button-PlayTutorial", "wait 3" }.Concat(parts.SelectMany(p => p)).ToArray();
	}

	/// <summary>The cards that can be played (the step's cards), by name.</summary>
	static string Playable(string show)
	{
		// A card that can be played is a show line ending in " *", and its name is the second
		// space-separated field; names join in the order the show lists them.
		return string.Join(" ", show.Split('\n').Where(l => l.StartsWith("card ") && l.EndsWith(" *")).Select(l => l.Split(' ')[1]));
	}

	/// <summary>The UI states in the order they came, NONE left out.</summary>
	static string States(string output)
	{
		// Lines starting with "ui " give the trail of UI states in the order they came; NONE is
		// dropped so the trail holds only real screens.
		return string.Join(" ", output.Split('\n').Where(l => l.StartsWith("ui ") && l != "ui NONE").Select(l => l.Substring(3)));
	}

	static string NextStart(PlayerRun p)
	{
		// A new run of the same player shows the screen the next start opens; First takes the
		// UIManager state line, not the TutorialUIManager one.
		return PlayerRun.LastShow(p.Run("wait 4", "show", "quit")).First(l => l.StartsWith("state UIManager"));
	}

	[Fact]
	public void ClassicTutorialStepsThenWinThenClassicGame()
	{
		var p = new PlayerRun();
		string output = p.Run(Play(new[] { "show" }, ClassicSteps,
			new[] { "show", "drag Card_Diamond_10 Card_Spade_Jack", "tap Card_Diamond_10", "drag Card_Diamond_10 Card_Club_Jack", "show",
				"tap Card_Diamond_10", "click Button-OK", "click Button-Play", "wait 3", "show", "quit" }));
		Assert.Equal("LOADING TUTORIAL_PROMPT GAME_TUTORIAL CLASSIC_TUTORIAL_START CLASSIC_TUTORIAL_KING CLASSIC_TUTORIAL_JACK CLASSIC_TUTORIAL_7 "
			+ "CLASSIC_TUTORIAL_ACE CLASSIC_TUTORIAL_2 CLASSIC_TUTORIAL_PLAY TUTORIAL_IDLE CLASSIC_TUTORIAL_DRAW CLASSIC_TUTORIAL_10 "
			+ "CLASSIC_END_TUTORIAL GAME_WIN_TUTORIAL GAME", States(output));
		Assert.Contains("text Text-Step Move a card onto one a rank higher of the other colour", ShowText(output, 1));
		Assert.Equal("Card_Club_King Card_Heart_Queen", Playable(ShowText(output, 1)));
		// Free play lasts until no move is left: the last one opens the draw step.
		Assert.True(output.IndexOf("ui CLASSIC_TUTORIAL_DRAW") > output.IndexOf("> tap Card_Diamond_Ace"), output);
		// After the Classic steps and free play, three cards are on the piles, so the table holds
		// 28 - 3 = 25 and the deck keeps all 24.
		Assert.Contains("deck 24 drawn 0 pile 3 table 25", ShowText(output, 2));
		// The deck's top card is drawn by a tap, stays in the deck when dragged, and is refused on the dimmed club jack.
		Assert.Contains("state TutorialUIManager CLASSIC_TUTORIAL_10", ShowText(output, 3));
		Assert.Contains("deck 23 drawn 1 pile 3 table 25", ShowText(output, 3));
		// The refusal is logged with the invalid-move sound on the very next log line, tying the
		// sound to this card.
		Assert.Contains("Invalid move: [Card]_Diamond_10\n[log] [sound] invalidMoveSound", p.Log);
		Assert.Contains("state UIManager GAME", ShowText(output, 4));
		// After Button-Play, a fresh Classic deal is back at 24 in the deck and 28 on the table
		// with empty piles.
		Assert.Contains("deck 24 drawn 0 pile 0 table 28", ShowText(output, 4));
		Assert.DoesNotContain("[exception]", p.Log);
		Assert.Equal("state UIManager HOME", NextStart(p));
	}

	[Fact]
	public void ClassicStepRefusesOtherCardsAndTheDeck()
	{
		var p = new PlayerRun();
		string output = p.Run(Play(new[] { "tap Card_Club_King", "tap Card_Club_5", "tap Deck", "show", "quit" }));
		Assert.Contains("Invalid move: [Card]_Club_King", p.Log);
		Assert.Contains("[sound] invalidMoveSound", p.Log);
		// The deck has no collider during this step, so the tap never reaches it, and the counts
		// stay at the deal.
		Assert.Contains("no collider on Deck", output);
		Assert.Contains("state TutorialUIManager CLASSIC_TUTORIAL_START", ShowText(output, 1));
		Assert.Contains("deck 24 drawn 0 pile 0 table 28", ShowText(output, 1));
		Assert.Equal("Card_Club_King Card_Heart_Queen", Playable(ShowText(output, 1)));
	}

	[Fact]
	public void SkippingEitherTutorialEndsItButQuittingDoesNot()
	{
		// The same checks run for both tutorials, each with a first step it lets through before
		// skipping or quitting.
		foreach (var (tutorial, step) in new[] { ("classic", "tap Card_Heart_Queen"), ("pyramid", "tap Card_Heart_3") })
		{
			var skipped = new PlayerRun();
			skipped.Env["SOLITAIRE_TUTORIAL"] = tutorial;
			string output = skipped.Run(Play(new[] { step, "click Button-Skip", "wait 3", "show", "quit" }));
			Assert.Contains("state UIManager GAME", ShowText(output, 1));
			Assert.Contains("state TutorialUIManager NONE", ShowText(output, 1));
			Assert.DoesNotContain("text Text-Step", ShowText(output, 1));
			Assert.Equal("state UIManager HOME", NextStart(skipped));

			var quit = new PlayerRun();
			quit.Env["SOLITAIRE_TUTORIAL"] = tutorial;
			quit.Run(Play(new[] { step, "quit" }));
			// Quitting mid-tutorial doesn't record it as done, so the next start shows the prompt
			// again; a skip is recorded like a finish.
			Assert.Equal("state UIManager TUTORIAL_PROMPT", NextStart(quit));
		}
	}

	[Fact]
	public void PyramidTutorialStepsThenWinThenClassicGame()
	{
		var p = new PlayerRun();
		p.Env["SOLITAIRE_TUTORIAL"] = "pyramid";
		string output = p.Run(Play(new[] { "show" }, PyramidSteps, new[] {
			"tap Card_Heart_8", "tap Card_Club_5", "tap Card_Diamond_10", "tap Card_Spade_3", "tap Card_Diamond_Queen", "tap Card_Diamond_Ace",
			"tap Card_Spade_Queen", "tap Card_Heart_Ace", "tap Deck", "tap Card_Spade_6", "tap Card_Club_7", "tap Card_Spade_5",
			"tap Card_Club_8", "tap Card_Heart_10", "tap Card_Club_3", "tap Card_Spade_King", "tap Card_Diamond_7", "tap Card_Heart_6",
			"tap Card_Heart_King", "tap Card_Spade_9", "tap Card_Spade_4", "tap Card_Diamond_Jack", "tap Card_Club_2", "tap Card_Club_King",
			"show", "click Button-Play", "wait 3", "show", "quit" }));
		Assert.Equal("LOADING TUTORIAL_PROMPT GAME_TUTORIAL TUTORIAL_MATCH_CARDS TUTORIAL_SELECT_KING TUTORIAL_IDLE TUTORIAL_DRAW_CARD "
			+ "TUTORIAL_MATCH_CARDS TUTORIAL_FINISH_GAME END_TUTORIAL GAME_WIN_TUTORIAL GAME", States(output));
		Assert.Contains("text Text-Step Pick two cards that add up to 13", ShowText(output, 1));
		Assert.Equal("Card_Heart_3 Card_Club_10", Playable(ShowText(output, 1)));
		// The pyramid tutorial ends with all 30 cards on the pile and none left on the table.
		Assert.Contains("deck 0 drawn 0 pile 30 table 0", ShowText(output, 2));
		Assert.Contains("deck 24 drawn 0 pile 0 table 28", ShowText(output, 3));
		Assert.DoesNotContain("[exception]", p.Log);
		Assert.Equal("state UIManager HOME", NextStart(p));
	}

	[Fact]
	public void PyramidFreePlayRefusesAWrongPairAndADrawSkipsTheDrawStep()
	{
		var p = new PlayerRun();
		p.Env["SOLITAIRE_TUTORIAL"] = "pyramid";
		// After three steps (3 + 10 and the king), Diamond_Queen with Diamond_10 makes 12 + 10 =
		// 22, not 13, so it is refused. The counts stay at pile 3 and table 28 - 3 = 25.
		string output = p.Run(Play(PyramidSteps.Take(3).ToArray(),
			new[] { "tap Card_Diamond_Queen", "tap Card_Diamond_10", "show", "tap Deck", "show", "quit" }));
		Assert.Contains("[sound] invalidMoveSound", p.Log);
		Assert.Contains("deck 2 drawn 0 pile 3 table 25", ShowText(output, 1));
		Assert.Contains("state TutorialUIManager TUTORIAL_MATCH_CARDS", ShowText(output, 2));
		Assert.Equal("Card_Club_Queen Card_Spade_Ace", Playable(ShowText(output, 2)));
		// A deck tap in free play moves straight to the next match step, so the draw step never
		// appears in the output.
		Assert.DoesNotContain("TUTORIAL_DRAW_CARD", output);
	}
}

/// <summary>The Classic tutorial's deck, made in this process.</summary>
[Collection("In-process engine")]
public class TutorialDeckTests
{
	[Fact]
	public void DeckHoldsEveryCardOnceWhenItsDrawsEmptyAColumn()
	{
		var go = new UnityEngine.GameObject("Tutorial");
		// Inactive, so Unity holds back the component's Awake and OnEnable; the test seeds Random
		// itself and calls GenerateTutorialCardDeck directly.
		go.SetActive(false);
		var logic = go.AddComponent<ClassicTutorialLogic>();
		// Seed 527: the 24 draws into the deck reach one column a fourteenth time.
		UnityEngine.Random.InitState(527);
		var deck = logic.GenerateTutorialCardDeck();
		// Distinct assets counting 52 means no card was placed twice while the deck was built.
		Assert.Equal(52, deck.cards.Select(c => c.GetCardAsset()).Distinct().Count());
	}
}
