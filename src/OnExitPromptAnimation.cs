/*
 * When its animator state exits, it tells the prompt on the same object that the exit animation
 * has finished.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OnExitPromptAnimation : StateMachineBehaviour {
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		UIPromptBehaviour prompt = animator.GetComponent <UIPromptBehaviour> ();		
		prompt.FinishedExitAnimation ();
	}
}
