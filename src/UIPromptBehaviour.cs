/*
 * Holds one prompt's text and buttons. Init sets the message and wires each callback to the button
 * at the same position, and the close callback to the close button. PlayExitAnimation fires the
 * exit trigger. When that animator state exits, FinishedExitAnimation raises the event its owner
 * uses to destroy the prompt.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPromptBehaviour : MonoBehaviour {
	public Button[] buttons;
	public Button closeButton;
	public TextMeshProUGUI textUI;
	public Animator animator;

	void OnEnable () {			
		// The trigger hash is computed once and shared by all prompts; -1 marks it as not yet
		// computed.
		if (TriggerPromptAnimation == -1)
			TriggerPromptAnimation = Animator.StringToHash ("TriggerPromptAnimation");
	}

	static int TriggerPromptAnimation = -1;
	
	public event System.Action OnFinishedExitAnimationEvent;

	public virtual void Init (string message, UnityAction closeButtonCallback, params UnityAction[] callbacks) {
		if (textUI == null || string.IsNullOrEmpty (message))
			Utilities.DebugLogError ("Text UI is null or message empty");
		else
			textUI.text = message;

		// Callback i goes to button i. Callbacks beyond the end of the button array are logged and
		// skipped.
		for (int i = 0; i < callbacks.Length; i++)
			AssignButtonCallback (i, callbacks [i]);

		// Listeners are added, not replaced, so calling Init twice adds each callback again.
		if (closeButton != null)
			closeButton.onClick.AddListener (closeButtonCallback);
	}

	public void AssignButtonCallback (int buttonIndex, UnityAction callback) {
		if (buttons.Length <= buttonIndex) {
			Utilities.DebugLogError ("index of out range");
			return;
		}

		buttons [buttonIndex].onClick.AddListener (callback);
	}

	public void PlayExitAnimation () {
		if (animator == null)
			return; 
		animator.SetTrigger (TriggerPromptAnimation);
	}

	public void FinishedExitAnimation () {
		if (OnFinishedExitAnimationEvent != null)
			OnFinishedExitAnimationEvent ();
	}
}
