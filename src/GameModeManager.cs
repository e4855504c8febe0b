/*
 * Switches which gameplay controller object is active as the UI moves between states, and keeps
 * the mode in a static field. Entering the game activates the controller for the current mode.
 * Going home starts a new game on the active controller and hides it. Entering the tutorial does
 * the same, then swaps in the tutorial controller.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour {
	public enum GameMode {Strategy, Classic, Tutorial, Undo, RANDOM};
	
	public GameObject StrategyGameplayController;
	public GameObject ClassicGameplayController;
	public GameObject TutorialGameplayController;
	
	public static GameMode currentGameMode;
	
	GameObject currentController; 
	
	void Start () {
		// It subscribes in Start and unsubscribes in OnDestroy, so it still reacts while the
		// component is disabled.
		UIManager.OnChangeUIStateEvent += DetermineGameMode;
	}

	void OnDestroy () {
		UIManager.OnChangeUIStateEvent -= DetermineGameMode;
	}
	
	void DetermineGameMode (UIState _state) {
		if (_state == UIState.GAME) {
			// When the tutorial reaches the game state, the tutorial is reset and the mode becomes
			// Classic. A later return to the game then takes the Classic branch. The Undo and
			// RANDOM modes activate nothing here.
			if (currentGameMode == GameMode.Tutorial) {
				currentController.GetComponent <CardGameFramework.CardGamelogic> ().NewGame ();
				currentController.SetActive (false);
				currentGameMode = GameMode.Classic;
				currentController = ClassicGameplayController;
				currentController.SetActive (true);

			} else if (currentGameMode == GameMode.Classic) {
				currentController = ClassicGameplayController;
				currentController.SetActive (true);
			} else if (currentGameMode == GameMode.Strategy) {
				currentController = StrategyGameplayController;
				currentController.SetActive (true);
			} 
		} else if (_state == UIState.HOME) {
			if (currentController != null) {
				currentController.GetComponent <CardGameFramework.CardGamelogic> ().NewGame ();
				currentController.SetActive (false);				
			}
		} else if (_state == UIState.GAME_TUTORIAL) {
			if (currentController != null) {
				currentController.GetComponent <CardGameFramework.CardGamelogic> ().NewGame ();
				currentController.SetActive (false);				
			}
			// The mode is set before the controller is swapped in, so the next GAME state knows to
			// replace the tutorial.
			currentGameMode = GameMode.Tutorial;
			currentController = TutorialGameplayController;
			currentController.SetActive (true);
		}		
	}
	
}
