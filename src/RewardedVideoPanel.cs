/*
 * Offers a rewarded video when the player presses hint or undo with none left. Each out-of-hint or
 * out-of-undo event records which video OK should play. The panel animates in only when the
 * matching count is zero. OK starts the scale-out and then runs the recorded callback, while
 * cancel and remove-ads only scale out.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoPanel : MonoBehaviour {
	public Animator animator;
	public Button okButton;
	public Button cancelButton;
	public Button removeAdsButton;

	public CanvasGroup blockRaycast;

	System.Action OkButtonCallBack;

	void OnEnable () {
		// The animator starts disabled, so the panel stays idle until the first show enables it.
		animator.enabled = false;
		blockRaycast.blocksRaycasts = false;
		HintController.OnOutOfHintPress += ShowHintPrompt;
		UndoController.OnOutOfUndoPress += ShowUndoPrompt;
		okButton.onClick.AddListener (OnClickOkButton);
		cancelButton.onClick.AddListener (OnClickCancelButton);
		removeAdsButton.onClick.AddListener (OnClickCancelButton);
	}

	void OnDisable () {
		HintController.OnOutOfHintPress -= ShowHintPrompt;
		UndoController.OnOutOfUndoPress -= ShowUndoPrompt;
		okButton.onClick.RemoveListener (OnClickOkButton);
		cancelButton.onClick.RemoveListener (OnClickCancelButton);
		removeAdsButton.onClick.RemoveListener (OnClickCancelButton);
	}

	void OnClickOkButton () {
		blockRaycast.blocksRaycasts = false;
		animator.SetTrigger (AnimationHashID.TriggerScaleOut);
		if (OkButtonCallBack != null)
			OkButtonCallBack ();
	}

	void OnClickCancelButton () {
		blockRaycast.blocksRaycasts = false;
		animator.SetTrigger (AnimationHashID.TriggerScaleOut);
	}

	void ShowHintPrompt () {
		ShowPrompt (CardGameFramework.CardGamelogic.HintCount);
		OkButtonCallBack = ShowHintRewardVideo;
	}

	void ShowUndoPrompt () {
		ShowPrompt (CardGameFramework.CardGamelogic.UndoCount);
		OkButtonCallBack = ShowUndoRewardVideo;
	}

	void ShowPrompt (int count) {
		// Raycast blocking turns on for every show request, even when the count is nonzero and the
		// panel doesn't animate in; any of the three buttons turns it off.
		blockRaycast.blocksRaycasts = true;
		// The first show enables the animator, which then plays from its default state. Once the
		// animator is enabled, later shows fire the scale-in trigger instead.
		if (count == 0) {
			if (!animator.enabled)
				animator.enabled = true;
			else
				animator.SetTrigger (AnimationHashID.TriggerScaleIn);
		}
	}

	void ShowHintRewardVideo () {
		// The flag passed is false for a hint video and true for an undo video.
		AdController.ShowVideoReward (false);
	}

	void ShowUndoRewardVideo () {
		AdController.ShowVideoReward (true);
	}
}
