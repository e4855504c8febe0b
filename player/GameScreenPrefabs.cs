// The game screen and the rewarded-video prompts, built in code as the engine would build them from their prefabs.
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class GameScreenPrefabs {
	/// <summary>
	/// Stands in for a panel's clip: entering its state shows or hides the panel's content.
	/// </summary>
	class ShowOnStateEnter : StateMachineBehaviour {
		public GameObject content;
		public bool show;

		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			content.SetActive (show);
		}
	}

	public static void Register () {
		Engine.RegisterPrefab ("Panel-Game Screen", GameScreen);
		Engine.RegisterPrefab ("RewardedVideoPanel", RewardedVideoPanel);
		Engine.RegisterPrefab ("RewardedVideoNotReadyPanel", RewardedVideoNotReadyPanel);
	}

	static GameObject GameScreen () {
		GameObject screen = UIPrefabs.Panel ("Panel-Game Screen", null);
		Animator layout = screen.AddComponent<Animator> ();
		layout.runtimeAnimatorController = new RuntimeAnimatorController ()
			.State ("GameScreen-Portrait-On").State ("GameScreen.Landscape.On")
			.State ("GameScreen.LandscapeSmall.On").State ("GameScreen.Tablet.Landscape.On")
			.Transition ("Any", "GameScreen-Portrait-On", "TriggerPortraitLayout")
			.Transition ("Any", "GameScreen.Landscape.On", "TriggerLandscapeLayout")
			.Transition ("Any", "GameScreen.LandscapeSmall.On", "TriggerLandscapeSmall.On")
			.Transition ("Any", "GameScreen.Tablet.Landscape.On", "TriggerTabletLandscapeLayout");
		screen.AddComponent<ChangeUIAnimationOnOrientationChange> ();

		// The no-internet prompt: TriggerGameScreenPrompt opens it, and its OK button closes it the same way.
		GameObject prompt = UIPrefabs.Panel ("GameScreenPrompt", screen);
		ButtonManager promptButtons = prompt.AddComponent<ButtonManager> ();
		GameObject promptContent = UIPrefabs.Panel ("NoInternetPrompt", prompt);
		UIPrefabs.Label (promptContent, "Text-NoInternet", "Please Enable Internet Connection!");
		UIPrefabs.Button (promptContent, "Button-PromptOK", "OK").onClick.AddListener (promptButtons.TurnOffGameScreenPrompt);
		Animator promptAnimator = ShowHide (prompt, promptContent, false, "TriggerGameScreenPrompt", "TriggerGameScreenPrompt");

		GameObject bar = UIPrefabs.Panel ("Bar", screen);
		ChangePosWhenHandedChanges handed = bar.AddComponent<ChangePosWhenHandedChanges> ();
		handed.RightHandPos = new Vector3 (300f, 0f, 0f);
		handed.LeftHandPos = new Vector3 (-300f, 0f, 0f);
		bar.AddComponent<ScaleUIOnOrientationChange> ().ScaleOnLandScape = 0.8f;
		// The draw-one mark over the drawn pile; a draw-three game hides it.
		UIPrefabs.Label (screen, "Text-DrawOne", "Draw one").gameObject.AddComponent<DisableObjectWhenIn3Cards> ();

		UIPrefabs.GoOnClick (bar, "Button-Menu", "Menu", UIState.HOME_OVERLAY);

		UndoController undo = screen.AddComponent<UndoController> ();
		undo.UndoButtons = new [] { UIPrefabs.Button (bar, "Button-Undo", null) };
		undo.UndoCountText = new [] { Count (undo.UndoButtons [0], "Undo") };
		undo.animation = promptAnimator;

		HintController hint = screen.AddComponent<HintController> ();
		hint.HintButtons = new [] { UIPrefabs.Button (bar, "Button-Hint", null) };
		hint.HintCountText = new [] { Count (hint.HintButtons [0], "Hint") };
		hint.animation = promptAnimator;

		StatTrackingManager stats = screen.AddComponent<StatTrackingManager> ();
		stats.ScoreText = UIPrefabs.TextPro (screen, "Text-Score", "");
		stats.MovesText = UIPrefabs.TextPro (screen, "Text-Moves", "");
		stats.TimerText = UIPrefabs.TextPro (screen, "Text-Time", "");

		// Hidden until the logic calls for it; the button's press is wired by the Classic logic.
		GameObject autoComplete = UIPrefabs.Panel ("AutoComplete", screen);
		AutoCompleteController autoCompleteController = autoComplete.AddComponent<AutoCompleteController> ();
		autoCompleteController.AutoCompleteButton = UIPrefabs.Button (autoComplete, "Button-AutoComplete", "Auto Complete");
		autoCompleteController.animator = ShowHide (autoComplete, autoCompleteController.AutoCompleteButton.gameObject, false,
			"TriggerAutoCompleteOff", "TriggerAutoCompletePortrait", "TriggerAutoCompleteLandscape");
		// A rotation while it shows re-lays it in place.
		autoCompleteController.animator.runtimeAnimatorController
			.Transition ("Shown", "Shown", "TriggerAutoCompletePortrait").Transition ("Shown", "Shown", "TriggerAutoCompleteLandscape");

		GameObject flying = UIPrefabs.Panel ("FlyingScore", screen);
		FlyingScore flyingScore = flying.AddComponent<FlyingScore> ();
		flyingScore.text = UIPrefabs.TextPro (flying, "Text-FlyingScore", "");
		flyingScore.ScorePoint = stats.ScoreText.transform;
		flyingScore.animator = flying.AddComponent<Animator> ();
		flyingScore.animator.runtimeAnimatorController = new RuntimeAnimatorController ()
			.State ("Idle").State ("Fly").Transition ("Any", "Fly", "ScoreTrigger").Transition ("Fly", "Idle");

		GameObject outOfMove = UIPrefabs.Panel ("OutOfMovePanel", screen);
		OutOfMovePanelBehaviour outOfMovePanel = outOfMove.AddComponent<OutOfMovePanelBehaviour> ();
		outOfMovePanel.OutOfMoveUI = UIPrefabs.Panel ("OutOfMoveUI", outOfMove);
		UIPrefabs.Label (outOfMovePanel.OutOfMoveUI, "Text-OutOfMoves", "No more moves!");
		outOfMovePanel.OkButton = UIPrefabs.Button (outOfMovePanel.OutOfMoveUI, "Button-OutOfMovesOK", "OK");

		UIPrefabs.Panel ("WinOnTap", screen).AddComponent<WinOnTap> ().gameObject.AddComponent<BoxCollider> ();
		return screen;
	}

	/// <summary>
	/// The prompt to watch a video for more undos or hints; RewardedVideoPanel wires its buttons.
	/// </summary>
	static GameObject RewardedVideoPanel () {
		GameObject panel = UIPrefabs.Panel ("RewardedVideoPanel", null);
		GameObject content = UIPrefabs.Panel ("RewardedVideoPrompt", panel);
		UIPrefabs.Label (content, "Text-RewardedVideo", "Watch a video to get more?");
		RewardedVideoPanel prompt = panel.AddComponent<RewardedVideoPanel> ();
		prompt.blockRaycast = panel.AddComponent<CanvasGroup> ();
		prompt.okButton = UIPrefabs.Button (content, "Button-OK", "Watch");
		prompt.cancelButton = UIPrefabs.Button (content, "Button-Close", "No Thanks");
		prompt.removeAdsButton = UIPrefabs.Button (content, "Button-RemoveAds", "Remove Ads");
		// The panel keeps its animator off until the first prompt; turned on, it starts by scaling the prompt in.
		prompt.animator = ShowHide (panel, content, true, "TriggerScaleOut", "TriggerScaleIn");
		prompt.removeAdsButton.gameObject.AddComponent<OnClickRemoveAds> ().animator = prompt.animator;
		return panel;
	}

	/// <summary>
	/// Shown by AdController when a rewarded video can't be had.
	/// </summary>
	static GameObject RewardedVideoNotReadyPanel () {
		GameObject panel = UIPrefabs.Panel ("RewardedVideoNotReadyPanel", null);
		GameObject content = UIPrefabs.Panel ("RewardedVideoNotReady", panel);
		UIPrefabs.Label (content, "Text-NotReady", "The video is not ready. Please try again later.");
		Animator animator = ShowHide (panel, content, false, "TriggerScaleOut", "TriggerScaleIn");
		UIPrefabs.Button (content, "Button-NotReadyOK", "OK").onClick.AddListener (() => animator.SetTrigger ("TriggerScaleOut"));
		return panel;
	}

	/// <summary>
	/// An animator on the panel that shows its content on a show trigger and hides it on the hide trigger;
	/// its first state, and so the content at start, is shown or hidden.
	/// </summary>
	static Animator ShowHide (GameObject panel, GameObject content, bool startShown, string hideTrigger, params string[] showTriggers) {
		content.SetActive (false);
		Animator animator = panel.AddComponent<Animator> ();
		RuntimeAnimatorController controller = new RuntimeAnimatorController ();
		foreach (bool show in startShown ? new [] { true, false } : new [] { false, true })
			controller.State (show ? "Shown" : "Hidden", new ShowOnStateEnter { content = content, show = show });
		controller.Transition ("Shown", "Hidden", hideTrigger);
		foreach (string trigger in showTriggers)
			controller.Transition ("Hidden", "Shown", trigger);
		animator.runtimeAnimatorController = controller;
		return animator;
	}

	/// <summary>
	/// The count badge of an undo or hint button (hidden with it when the count is unlimited), then its label.
	/// </summary>
	static TextMeshProUGUI Count (Button button, string label) {
		TextMeshProUGUI count = UIPrefabs.TextPro (UIPrefabs.Panel ("Badge", button.gameObject), "Text-Count", "");
		UIPrefabs.Label (button.gameObject, "Text", label);
		return count;
	}
}
