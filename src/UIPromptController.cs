/*
 * Creates prompts from prefabs loaded from Resources under a fixed folder, parents them under this
 * object, and tracks the newest one. ClosePrompt plays the exit animation and destroys the prompt
 * when the animation finishes. DestroyCurrentPrompt removes it at once. Only one prompt is
 * tracked: showing another replaces the reference but leaves the earlier object in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.IO;
using CardGameFramework;

public class UIPromptController : MonoBehaviour {
	public static UIPromptController Instance;
	const string PROMPT_FOLDER = "PromptPrefabs";

	UIPromptBehaviour currentPrompt;

	void OnEnable () {
		Instance = this;
	}
	
	void Update () {
		// Pressing N shows a one-button prompt whose button opens an external link and then closes
		// the prompt.
		if (Input.GetKeyDown (KeyCode.N))
			ShowPrompt ("OneButtonPrompt", "Win 2 classic games today for a reward!",
			            ClosePrompt, delegate {
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.solitaire&hl=en");
				ClosePrompt ();
				});
	}

	public UIPromptBehaviour ShowPrompt (string prefabName, string message,
	                                     UnityAction closeButtonCallback, params UnityAction[] callbacks) {
		GameObject promptGameObject = CreatePrompt (prefabName);
        currentPrompt = promptGameObject.GetComponent<UIPromptBehaviour>();

		promptGameObject.transform.SetParent (transform, false);

		// By this point the object already exists under this controller. A prefab without the
		// behaviour leaves it in place and returns null.
		if (currentPrompt == null) {
			Utilities.DebugLogError ("There're no UIPromptBehaviour on the prefab: " + prefabName);
			return null;
		}
		
		currentPrompt.Init (message, closeButtonCallback, callbacks);
		
		return currentPrompt;
	}

	public void ClosePrompt () {
		if (currentPrompt == null)
			return;

		// Removing before adding keeps exactly one subscription, so repeated ClosePrompt calls
		// still destroy the prompt once per finished animation.
		currentPrompt.OnFinishedExitAnimationEvent -= DestroyCurrentPrompt;
		currentPrompt.OnFinishedExitAnimationEvent += DestroyCurrentPrompt;
		currentPrompt.PlayExitAnimation ();
	}

	public void DestroyCurrentPrompt () {
		if (currentPrompt == null || currentPrompt.gameObject == null) {
			Utilities.DebugLog ("can't destroy gameobject");
			return;
		}
		Destroy (currentPrompt.gameObject);
		// Clearing the reference makes a second call just log and return.
		currentPrompt = null;
	}

	GameObject CreatePrompt (string prefabName) {
		// For the name OneButtonPrompt the load path is PromptPrefabs followed by OneButtonPrompt,
		// joined with the platform's directory separator.
		string prompt = Path.Combine (PROMPT_FOLDER, prefabName);
		GameObject promptGameObject = Instantiate (Resources.Load (prompt)) as GameObject;
		promptGameObject.transform.SetParent (transform, false);
		return promptGameObject;
	}
}
