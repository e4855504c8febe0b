// The panels of the tutorials, built in code as the engine would build them from their prefabs: the prompt to play
// it, its game screen and win screen (UIManager), and one panel for each step (TutorialUIManager).
using UnityEngine;
using UnityEngine.UI;
using static UIPrefabs;

public static class TutorialPrefabs {
	/// <summary>
	/// Each step's panel and text; a step that waits for the player to read it has an OK leading to the next state.
	/// </summary>
	static readonly (string name, string text, UIState next)[] Steps = {
		("ClassicTutorial-Start", "Move a card onto one a rank higher of the other colour", UIState.NONE),
		("ClassicTutorial-King", "Only a king can fill an empty column: move it there", UIState.NONE),
		("ClassicTutorial-Jack", "Move the jack onto the queen of the other colour", UIState.NONE),
		("ClassicTutorial-7", "Move the 7 onto the 8 of the other colour", UIState.NONE),
		("ClassicTutorial-Ace", "Move the ace to a foundation", UIState.NONE),
		("ClassicTutorial-2", "Build the foundation up by suit: add the 2", UIState.NONE),
		("ClassicTutorial-Play", "Now play on your own", UIState.TUTORIAL_IDLE),
		("ClassicTutorial-Draw", "Tap the deck to draw a card", UIState.NONE),
		("ClassicTutorial-10", "Move the drawn 10 onto the table", UIState.NONE),
		("ClassicTutorial-End", "Well done! You know how to play", UIState.GAME_WIN_TUTORIAL),
		("Tutorial-Match-2-Cards", "Pick two cards that add up to 13", UIState.NONE),
		("Tutorial-Select-King", "A king is 13 on its own: tap it", UIState.NONE),
		("Tutorial-Draw-Card", "Tap the deck to draw a card", UIState.NONE),
		("Tutorial-Finish-Game", "Now clear the pyramid to win", UIState.END_TUTORIAL),
	};

	public static void Register () {
		Engine.RegisterPrefab ("Panel-Home Screen Tutorial", HomeScreen);
		Engine.RegisterPrefab ("Panel-Game Screen Tutorial", GameScreen);
		Engine.RegisterPrefab ("Panel-Game Win Tutorial", GameWin);
		foreach (var step in Steps)
			Engine.RegisterPrefab (step.name, () => Step (step.name, step.text, step.next));
	}

	static GameObject HomeScreen () {
		GameObject panel = Panel ("Panel-Home Screen Tutorial");
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		Label (panel, "Title", "New to " + Constants.AppTitle + "? Learn how to play");
		Button (panel, "Button-PlayTutorial", "Play tutorial", buttons.OnClickTutorialButton);
		Button (panel, "Button-Skip", "Skip", buttons.OnClickReturnHome);
		Animate (panel, On ("TriggerGameTutorial", Go (UIState.GAME_TUTORIAL)), On ("GameExit", Go (UIState.HOME)));
		return panel;
	}

	/// <summary>
	/// The tutorial's game screen: the hint button, off until the step that lets the player play on their own, and
	/// a skip that leaves for a Classic game.
	/// </summary>
	static GameObject GameScreen () {
		GameObject panel = Panel ("Panel-Game Screen Tutorial");
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		HintController hint = panel.AddComponent<HintController> ();
		Button hintButton = Button (panel, "Button-Hint", "Hint");
		hintButton.interactable = false;
		hint.HintButtons = new[] { hintButton };
		hint.HintCountText = new[] { TextPro (Panel ("Badge", hintButton.gameObject), "HintCount", "") };
		hint.animation = Animate (panel, NoInternet (panel, buttons));
		GoOnClick (panel, "Button-Skip", "Skip tutorial", UIState.GAME);
		return panel;
	}

	static GameObject GameWin () {
		GameObject panel = Panel ("Panel-Game Win Tutorial");
		Label (panel, "Title", "You finished the tutorial!");
		GoOnClick (panel, "Button-Play", "Play Classic", UIState.GAME);
		return panel;
	}

	/// <summary>
	/// A step's panel, which TutorialUIManager removes through UIElementBehaviour. The Classic steps' OK changes
	/// the tutorial state at once, the last one's the main UI's (the panel stays until the tutorial ends); the
	/// pyramid's runs the panel's exit first (OnExitChangeTutorialState).
	/// </summary>
	static GameObject Step (string name, string text, UIState next) {
		bool exitFirst = next == UIState.END_TUTORIAL;
		GameObject panel = exitFirst ? Element (name, On ("TriggerExitSubMenu", new OnExitChangeTutorialState { state = next }))
			: Element (name);
		Label (panel, "Text-Step", text);
		if (exitFirst)
			Button (panel, "Button-OK", "OK", panel.AddComponent<ButtonManager> ().OnClickExitOverlayMenu);
		else if (next == UIState.GAME_WIN_TUTORIAL)
			GoOnClick (panel, "Button-OK", "OK", next);
		else if (next != UIState.NONE)
			Clickable<OnClickChangeTutorialState> (panel, "Button-OK", "OK").newState = next;
		return panel;
	}
}
