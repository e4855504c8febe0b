// The UI panels that UIManager and SettingUIManager load by name, and the prompts under PromptPrefabs/, built in
// code as the engine would build them from their prefabs: objects, buttons and animators, no art.
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using CardGameFramework;

public static class UIPrefabs {
	public static void Register () {
		Engine.RegisterPrefab ("DarkBackground", DarkBackground);
		Engine.RegisterPrefab ("LoadingImage", LoadingImage);
		Engine.RegisterPrefab ("Panel-Home Screen", HomeScreen);
		Engine.RegisterPrefab ("DrawCardOptions", () => DrawOptions ("DrawCardOptions", UIState.SHOW_AD_BEFORE_GAME_SCREEN, false));
		Engine.RegisterPrefab ("DrawCardOptionsLeaderBoard", () => DrawOptions ("DrawCardOptionsLeaderBoard", UIState.LEADERBOARD, true));
		Engine.RegisterPrefab ("Panel-Game Win", () => WinCard (GameOver ("Panel-Game Win", "You won!")));
		Engine.RegisterPrefab ("Panel-Game Lose", () => GameOver ("Panel-Game Lose", "No more moves"));
		Engine.RegisterPrefab ("Panel-Info", Info);
		Engine.RegisterPrefab ("Panel-Home Menu Overlay", MenuOverlay);
		Engine.RegisterPrefab ("Panel-Achievements", () => Closable ("Panel-Achievements", "Best score"));
		Engine.RegisterPrefab ("Panel-LeaderBoards", () => Closable ("Panel-LeaderBoards", "Leaderboard, draw " + GameServicesManager.DrawCardsOption));
		Engine.RegisterPrefab ("AppRatingPanel", AppRatingPanel);
		Engine.RegisterPrefab ("Panel-Settings", Settings);
		Engine.RegisterPrefab ("RestorePurchaseConfirmationUI", RestoreConfirmation);
		Engine.RegisterPrefab ("PromptPrefabs/OneButtonPrompt", () => Prompt ("OneButtonPrompt", true, false, "OK"));
		Engine.RegisterPrefab ("PromptPrefabs/UpdateNoXPrompt", () => Prompt ("UpdateNoXPrompt", false, false, "Update", "Image", "Store"));
		Engine.RegisterPrefab ("PromptPrefabs/UpdatePrompt", () => Prompt ("UpdatePrompt", true, true, "Update", "Image", "Store"));
		Engine.RegisterPrefab ("PromptPrefabs/MotDPrompt", MotDPrompt);
	}

	// Building blocks, shared with TutorialPrefabs.

	/// <summary>
	/// A UI object (RectTransform) under parent, or a panel root when parent is null.
	/// </summary>
	public static GameObject Panel (string name, GameObject parent = null) {
		GameObject go = new GameObject (name);
		go.AddComponent<RectTransform> ();
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		return go;
	}

	public static Text Label (GameObject parent, string name, string text) {
		Text label = Panel (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	public static TextMeshProUGUI TextPro (GameObject parent, string name, string text) {
		TextMeshProUGUI label = Panel (name, parent).AddComponent<TextMeshProUGUI> ();
		label.text = text;
		return label;
	}

	public static Button Button (GameObject parent, string name, string label, params UnityAction[] onClick) {
		GameObject go = Panel (name, parent);
		if (label != null)
			Label (go, "Text", label);
		Button button = go.AddComponent<Button> ();
		foreach (UnityAction action in onClick)
			button.onClick.AddListener (action);
		return button;
	}

	/// <summary>
	/// A click target whose own IPointerClickHandler (ChangeGameStateOnClick, ...) does the work.
	/// </summary>
	public static T Clickable<T> (GameObject parent, string name, string label) where T : Component {
		GameObject go = Panel (name, parent);
		Label (go, "Text", label);
		return go.AddComponent<T> ();
	}

	public static ChangeGameStateOnClick GoOnClick (GameObject parent, string name, string label, UIState state) {
		ChangeGameStateOnClick click = Clickable<ChangeGameStateOnClick> (parent, name, label);
		click.newState = state;
		return click;
	}

	public static OnExitChangeState Go (UIState state, bool settingUI = false) {
		return new OnExitChangeState { state = state, ChangeSettingUIState = settingUI };
	}

	public static (string, StateMachineBehaviour[]) On (string trigger, params StateMachineBehaviour[] behaviours) {
		return (trigger, behaviours);
	}

	/// <summary>
	/// An Animator whose entry state "Idle" leads each trigger (or "parameter=value" for an int) to a state of that
	/// name holding the behaviours. A trigger's state goes back to Idle on the next frame and an int's state to
	/// "Done", so OnStateExit runs as when the exit clip has played.
	/// </summary>
	public static Animator Animate (GameObject go, params (string, StateMachineBehaviour[])[] exits) {
		RuntimeAnimatorController controller = new RuntimeAnimatorController ().State ("Idle").State ("Done");
		foreach (var (on, behaviours) in exits) {
			controller.State (on, behaviours);
			int eq = on.IndexOf ('=');
			if (eq < 0)
				controller.Transition ("Idle", on, on).Transition (on, "Idle");
			else
				controller.Transition ("Idle", on, on.Substring (0, eq), int.Parse (on.Substring (eq + 1))).Transition (on, "Done");
		}
		Animator animator = go.AddComponent<Animator> ();
		animator.runtimeAnimatorController = controller;
		return animator;
	}

	/// <summary>
	/// A panel that UIManager removes through UIElementBehaviour: GameExit leads to DestroyObjectOnExitAnimation.
	/// </summary>
	public static GameObject Element (string name, params (string, StateMachineBehaviour[])[] exits) {
		GameObject panel = Panel (name);
		Array.Resize (ref exits, exits.Length + 1);
		exits [exits.Length - 1] = On ("GameExit", new DestroyObjectOnExitAnimation ());
		Animate (panel, exits);
		panel.AddComponent<UIElementBehaviour> ();
		return panel;
	}

	/// <summary>
	/// The no-internet notice that TriggerGameScreenPrompt shows and hides; its OK sets the trigger again.
	/// </summary>
	public static (string, StateMachineBehaviour[]) NoInternet (GameObject panel, ButtonManager buttons) {
		GameObject notice = Panel ("NoInternet", panel);
		Label (notice, "Text-NoInternet", "Please enable your internet connection");
		Button (notice, "Button-OK", "OK", buttons.TurnOffGameScreenPrompt);
		notice.SetActive (false);
		return On ("TriggerGameScreenPrompt", new FlipObjectsOnState { objects = new[] { notice } });
	}

	static Sprite Blank () {
		return Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), new Vector2 (0.5f, 0.5f));
	}

	// The panels.

	static GameObject DarkBackground () {
		GameObject panel = Element ("DarkBackground");
		BackgroundBehaviour background = panel.AddComponent<BackgroundBehaviour> ();
		background.PortraitImage = Panel ("Background-Portrait", panel);
		background.LandscapeImage = Panel ("Background-Landscape", panel);
		background.LandscapeImage.SetActive (false);
		return panel;
	}

	/// <summary>
	/// The loading clip plays for two seconds; then HasSaveData 1 (no save) leads to GoToTutorialOnExit and 0 (a
	/// saved game) straight to GAME. The info screen shows over this clip as well.
	/// </summary>
	static GameObject LoadingImage () {
		GameObject panel = Panel ("LoadingImage");
		panel.AddComponent<Image> ();
		TransitionScreenManager transition = panel.AddComponent<TransitionScreenManager> ();
		typeof (TransitionScreenManager).GetField ("spriteImages", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue (transition, new List<Sprite> { Blank (), Blank () });
		panel.AddComponent<LoadingImageBehaviour> ();
		panel.AddComponent<Animator> ().runtimeAnimatorController = new RuntimeAnimatorController ()
			.State ("Loading", new ClipEnd { seconds = 2f }).State ("Loaded").State ("NoSave", new GoToTutorialOnExit ())
			.State ("Saved", Go (UIState.GAME)).State ("Done").Transition ("Loading", "Loaded", "ClipEnd")
			.Transition ("Loaded", "NoSave", "HasSaveData", 1).Transition ("Loaded", "Saved", "HasSaveData", 0)
			.Transition ("NoSave", "Done").Transition ("Saved", "Done");
		return panel;
	}

	static GameObject HomeScreen () {
		GameObject panel = Panel ("Panel-Home Screen");
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		OffsetUIOnSplitChange title = Label (panel, "Title", Constants.AppTitle).gameObject.AddComponent<OffsetUIOnSplitChange> ();
		title.OriginalAnchorPosition = new Vector2 (0f, 600f);
		title.SplitAnchorPosition = new Vector2 (0f, 400f);

		GameObject menu = Panel ("Menu", panel);
		menu.AddComponent<ScaleUIOnOrientationChange> ().ScaleOnLandScape = 0.8f;
		Button classic = Button (menu, "Button-Classic", "Classic", buttons.OnClickClassicMode);
		Panel ("Sheen", classic.gameObject).AddComponent<Image> ().gameObject.AddComponent<ButtonEffects> ();
		Button (menu, "Button-Strategy", "Strategy", buttons.OnClickStrategyMode);
		Button (menu, "Button-BestScore", "Best score", buttons.OnClickBestScore);
		GoOnClick (menu, "Button-Boards", "Leaderboards", UIState.DRAW_CARD_OPTIONS_LEADERBOARD);
		Button (menu, "Button-Settings", "Settings", buttons.OnClickGoToSettings);
		GoOnClick (menu, "Button-Info", "Info", UIState.GAME_INFO);
		OnClickRemoveAds removeAds = Clickable<OnClickRemoveAds> (Panel ("RemoveAds", menu), "Button-RemoveAds", "Remove ads");
		removeAds.animator = Animate (panel,
			On ("TriggerClassicMode", Go (UIState.DRAW_CARD_OPTIONS)),
			On ("TriggerStrategyMode", Go (UIState.SHOW_AD_BEFORE_GAME_SCREEN)),
			On ("TriggerBestScore", Go (UIState.BEST_SCORE)),
			On ("TriggerGameSetting", Go (UIState.SETTINGS, true)),
			NoInternet (panel, buttons));

		// The menu steps aside while the info panel shows over the home screen.
		OnChangeUIStateBehaviour infoHides = panel.AddComponent<OnChangeUIStateBehaviour> ();
		infoHides.gameObjects = new[] { menu };
		infoHides.activeGameState = new List<UIState> { UIState.HOME, UIState.NONE, UIState.SETTINGS };
		return panel;
	}

	/// <summary>
	/// Picking draw 1 or 3 sets DrawnCardSelected, which leads on to the next state.
	/// </summary>
	static GameObject DrawOptions (string name, UIState next, bool leaderBoard) {
		GameObject panel = Panel (name);
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		GameObject box = Panel ("Box", panel);
		box.AddComponent<ScaleUIOnSplitChange> ().ScaleOnThin = 0.8f;
		Label (box, "Title", leaderBoard ? "Leaderboard" : "Classic");
		Button (box, "Button-Draw1", "Draw 1", leaderBoard ? buttons.OnSelect1CardOptionLeaderBoard : (UnityAction)buttons.OnSelect1CardOption);
		Button (box, "Button-Draw3", "Draw 3", leaderBoard ? buttons.OnSelect3CardsOptionLeaderBoard : (UnityAction)buttons.OnSelect3CardsOption);
		Button (box, "Button-Close", "Back", buttons.OnClickExitOverlayMenu);
		Animate (panel, On ("DrawnCardSelected=1", Go (next)), On ("DrawnCardSelected=3", Go (next)),
			On ("TriggerExitSubMenu", Go (UIState.HOME)));
		return panel;
	}

	/// <summary>
	/// Win and lose: restart or a new game go on through the ad before the game screen; home leaves the game.
	/// </summary>
	static GameObject GameOver (string name, string title) {
		GameObject panel = Panel (name);
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		Label (panel, "Title", title);
		Button (panel, "Button-Restart", "Restart", buttons.OnClickRestartGame);
		Button (panel, "Button-NewGame", "New game", buttons.OnClickNewGame);
		Button (panel, "Button-Home", "Home", buttons.OnClickReturnHome);
		Animate (panel, On ("GameRestart", Go (UIState.SHOW_AD_BEFORE_GAME_SCREEN)), On ("GameExit", Go (UIState.HOME)));
		return panel;
	}

	/// <summary>
	/// The win panel's card that flies onto the pile trailing gold particles until it has landed; its clip's event
	/// at landing plays its sound.
	/// </summary>
	static GameObject WinCard (GameObject panel) {
		GameObject card = Panel ("WinCard", panel);
		card.AddComponent<TriggerSoundOnMove> ();
		TriggerParticleOnMove trail = card.AddComponent<TriggerParticleOnMove> ();
		trail.StateName = "Landed";
		trail.animator = card.AddComponent<Animator> ();
		trail.animator.runtimeAnimatorController = new RuntimeAnimatorController ()
			.State ("Fly", new ClipEnd { seconds = 1f, move = new Vector3 (0f, -1000f, 0f), clipEvent = "PlaySound" })
			.State ("Landed").Transition ("Fly", "Landed", "ClipEnd");
		return panel;
	}

	/// <summary>
	/// A panel whose close button runs its exit animation (UIPanel) and then returns home.
	/// </summary>
	static GameObject Closable (string name, string title) {
		GameObject panel = Element (name, On ("TriggerExitAnimation", new OnExitChangeState { UseNewImplementation = true }));
		UIPanel uiPanel = panel.AddComponent<UIPanel> ();
		Label (panel, "Title", title);
		OnClickTriggerExitAnimation close = Clickable<OnClickTriggerExitAnimation> (panel, "Button-Close", "Close");
		close.myPanel = uiPanel;
		close.ChangeToState = UIState.HOME;
		return panel;
	}

	static GameObject Info () {
		GameObject panel = Closable ("Panel-Info", Constants.AppTitle + " " + Constants.CURRENT_VERSION);
		Button rate = Button (panel, "Button-Rate", "Rate us");
		OpenURL url = rate.gameObject.AddComponent<OpenURL> ();
		url.url = Constants.storeURL;
		rate.onClick.AddListener (url.OpenUrl);
		Button (panel, "Button-Terms", "Terms of service", panel.AddComponent<ButtonManager> ().OpenTermServiceLink);
		return panel;
	}

	static GameObject MenuOverlay () {
		GameObject panel = Panel ("Panel-Home Menu Overlay");
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		Button (panel, "Button-Resume", "Resume", buttons.OnClickExitOverlayMenu);
		Button (panel, "Button-Restart", "Restart", buttons.OnClickRestartGame);
		Button (panel, "Button-NewGame", "New game", buttons.OnClickNewGame);
		Button (panel, "Button-Home", "Home", buttons.OnClickReturnHome);
		Button (panel, "Button-Settings", "Settings", buttons.OnClickGoToSettings);
		Animate (panel, On ("TriggerExitSubMenu", Go (UIState.GAME)), On ("GameRestart", Go (UIState.GAME)),
			On ("GameExit", Go (UIState.HOME)),
			On ("TriggerGameSetting", Go (UIState.GAME_SETTINGS), Go (UIState.SETTINGS, true)));

		GameObject ad = Panel ("NativeAd", panel);
		ad.AddComponent<CanvasRenderer> ();
		FBNativeAd nativeAd = ad.AddComponent<FBNativeAd> ();
		nativeAd.title = TextPro (ad, "Title", "");
		nativeAd.socialContext = Label (ad, "SocialContext", "");
		nativeAd.coverImage = Panel ("Cover", ad).AddComponent<Image> ();
		nativeAd.iconImage = Panel ("Icon", ad).AddComponent<Image> ();
		nativeAd.callToActionButton = Button (ad, "Button-AdAction", null);
		nativeAd.callToAction = Label (nativeAd.callToActionButton.gameObject, "Text", "");
		return panel;
	}

	static GameObject AppRatingPanel () {
		GameObject panel = Panel ("AppRatingPanel");
		Label (panel, "Title", "Enjoying " + Constants.AppTitle + "? Rate us!");
		AppRating rating = panel.AddComponent<AppRating> ();
		rating.YesButton = Button (panel, "Button-Yes", "Rate now");
		rating.NoButton = Button (panel, "Button-No", "No, thanks");
		rating.LaterButton = Button (panel, "Button-Later", "Later");
		return panel;
	}

	/// <summary>
	/// GameSettingsPanel's toggles, each with its on and off objects that its triggers swap; close returns both
	/// managers to where they were before the settings.
	/// </summary>
	static GameObject Settings () {
		GameObject panel = Panel ("Panel-Settings");
		ButtonManager buttons = panel.AddComponent<ButtonManager> ();
		GameSettingsPanel settings = panel.AddComponent<GameSettingsPanel> ();
		GameObject box = Panel ("Box", panel);
		box.AddComponent<ScaleUIOnOrientationChange> ().ScaleOnLandScape = 0.8f;
		var hand = Toggle (box, "Toggle-RightHand", "Right hand", "Left hand");
		var notification = Toggle (box, "Toggle-Notification", "Notifications on", "Notifications off");
		var sound = Toggle (box, "Toggle-Sound", "Sound on", "Sound off");
		(settings.handSettingToggle, settings.RightHandOnUI, settings.RightHandOffUI) = hand;
		(settings.NotificationSettingToggle, settings.NotificationOnUI, settings.NotificationOffUI) = notification;
		(settings.SoundSettingToggle, settings.SoundSettingOnUI, settings.SoundSettingOffUI) = sound;
		Button (box, "Button-Restore", "Restore purchases", buttons.OnRestoreIAPButtonPress);
		Button (box, "Button-Close", "Back", buttons.OnClickExitOverlayMenu);
		Animate (panel,
			On ("TriggerRightHandSetting", Flip (hand)), On ("TriggerLeftHandSetting", Flip (hand)),
			On ("TriggerNotificationOn", Flip (notification)), On ("TriggerNotificationOff", Flip (notification)),
			On ("TriggerSoundOn", Flip (sound)), On ("TriggerSoundOff", Flip (sound)),
			On ("TriggerExitSubMenu", Go (UIState.NONE, true), new OnExitChangeToPreviousUIState ()));
		return panel;
	}

	static (Toggle, GameObject, GameObject) Toggle (GameObject parent, string name, string on, string off) {
		GameObject go = Panel (name, parent);
		Toggle toggle = go.AddComponent<Toggle> ();
		toggle.isOn = true;
		GameObject offUI = Label (go, "Off", off).gameObject;
		offUI.SetActive (false);
		return (toggle, Label (go, "On", on).gameObject, offUI);
	}

	static FlipObjectsOnState Flip ((Toggle, GameObject, GameObject) toggle) {
		return new FlipObjectsOnState { objects = new[] { toggle.Item2, toggle.Item3 } };
	}

	static GameObject RestoreConfirmation () {
		GameObject panel = Panel ("RestorePurchaseConfirmationUI");
		RestorePurchaseConfirmationUI restore = panel.AddComponent<RestorePurchaseConfirmationUI> ();
		restore.confirmationUI = Panel ("Confirmation", panel);
		restore.message = TextPro (restore.confirmationUI, "Message", "");
		restore.okButton = Button (restore.confirmationUI, "Button-OK", "OK");
		return panel;
	}

	/// <summary>
	/// A prompt: its message, its buttons (in the order the callers' callbacks go), an optional close button, and
	/// the animator whose TriggerPromptAnimation ends in OnExitPromptAnimation.
	/// </summary>
	static GameObject Prompt (string name, bool close, bool homeOnly, params string[] buttons) {
		GameObject panel = Panel (name);
		UIPromptBehaviour prompt = panel.AddComponent<UIPromptBehaviour> ();
		prompt.textUI = TextPro (panel, "Message", "");
		prompt.buttons = Array.ConvertAll (buttons, label => Button (panel, "Button-" + label, label == "Image" ? null : label));
		if (close)
			prompt.closeButton = Button (panel, "Button-Close", "Close");
		prompt.animator = Animate (panel, On ("TriggerPromptAnimation", new OnExitPromptAnimation ()));
		// A prompt shown on the home screen goes when the player leaves it.
		if (homeOnly)
			panel.AddComponent<DestroyPromptWhenChangeUIState> ().UIState = new[] { UIState.DRAW_CARD_OPTIONS,
				UIState.DRAW_CARD_OPTIONS_LEADERBOARD, UIState.SHOW_AD_BEFORE_GAME_SCREEN, UIState.GAME,
				UIState.BEST_SCORE, UIState.GAME_INFO };
		return panel;
	}

	/// <summary>
	/// The message of the day: its second button shows the day's image (child "Image") once it has loaded.
	/// </summary>
	static GameObject MotDPrompt () {
		GameObject panel = Prompt ("MotDPrompt", true, true, "OK", "Image");
		GameObject image = panel.GetComponent<UIPromptBehaviour> ().buttons [1].gameObject;
		Panel ("Image", image).AddComponent<Image> ();
		image.SetActive (false);
		return panel;
	}
}

/// <summary>
/// Stands for a state's clip: it moves the object by move over its length; once it has played for that long, it
/// sets the trigger ClipEnd, and leaving the state sends the clip's event (a message named clipEvent).
/// </summary>
public class ClipEnd : StateMachineBehaviour {
	public float seconds;
	public Vector3 move;
	public string clipEvent;

	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.transform.position += move * (Time.deltaTime / seconds);
		if (stateInfo.normalizedTime * stateInfo.length >= seconds)
			animator.SetTrigger ("ClipEnd");
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (clipEvent != null)
			animator.SendMessage (clipEvent);
	}
}

/// <summary>
/// Stands for an animation clip: as its state starts it shows the hidden objects and hides the shown ones.
/// </summary>
public class FlipObjectsOnState : StateMachineBehaviour {
	public GameObject[] objects;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		foreach (GameObject go in objects)
			go.SetActive (!go.activeSelf);
	}
}
