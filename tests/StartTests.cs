/*
 * Starts the player twice from a fresh state and reads its output and log. A first run must go
 * from the LOADING screen to the tutorial prompt without an exception, and a run after
 * FinishTutorial must open on HOME and never show the prompt.
 */
using Xunit;

/// <summary>Job 1: the intro ends, scene 1 loads, LOADING passes to the tutorial prompt or HOME.</summary>
public class StartTests
{
	[Fact]
	public void FirstRunPassesFromLoadingToTutorialPrompt()
	{
		var player = new PlayerRun();
		var output = player.Run("show", "wait 4", "show", "quit");
		Assert.Contains("scene 0", output);
		int loading = output.IndexOf("ui LOADING");
		// IndexOf gives -1 when a line is missing, so both checks fail unless "ui LOADING" appears
		// after the output's first character and the prompt appears after it.
		Assert.True(loading > 0 && output.IndexOf("ui TUTORIAL_PROMPT") > loading, output);
		Assert.Contains("state UIManager TUTORIAL_PROMPT", PlayerRun.LastShow(output));
		Assert.DoesNotContain("[exception]", player.Log);
	}

	[Fact]
	public void FinishedTutorialStartsAtHome()
	{
		var player = new PlayerRun();
		player.FinishTutorial();
		var output = player.Run("wait 4", "show", "quit");
		Assert.Contains("state UIManager HOME", PlayerRun.LastShow(output));
		Assert.DoesNotContain("ui TUTORIAL_PROMPT", output);
	}
}
