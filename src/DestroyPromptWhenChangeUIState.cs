/*
 * Destroys the prompt controller's current prompt whenever the UI switches to any state listed in
 * the inspector array; it listens only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class DestroyPromptWhenChangeUIState : MonoBehaviour {
	public UIState[] UIState;

	void OnEnable () {		
		UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
	}

	void OnDisable () {		
		UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
	}

	void UIManager_OnChangeUIStateEvent (UIState newState) {
		if (UIState.Contains (newState))
			UIPromptController.Instance.DestroyCurrentPrompt ();
	}
}
