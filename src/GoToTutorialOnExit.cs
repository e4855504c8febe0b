using UnityEngine;

public class GoToTutorialOnExit : StateMachineBehaviour {
	   // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Leaving this animator state routes to the tutorial prompt until the tutorial is
		// finished, otherwise home.
		if(!CardGameFramework.CardGamelogic.TutorialFinish){
			UIManager.Instance.ChangeState(UIState.TUTORIAL_PROMPT);
		} else {
			UIManager.Instance.ChangeState(UIState.HOME);
		}
	}
}
