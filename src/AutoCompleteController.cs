/*
 * Shows and hides an auto-complete button by firing animator triggers, picking a portrait or
 * landscape animation. While enabled, ClassicSolitaireLogic reaches this component through a
 * static reference. TriggerAutoCompleteButtonAnimation turns the button on once. Orientation
 * changes re-pick the layout only while it is on, and a game restart turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct ValidMoveInfo {
	public int cardSlot;
	public Vector3 OffsetFromCardSlot;

	public ValidMoveInfo(int moveToSlot, Vector3 offsetPosition) {
		this.cardSlot = moveToSlot;
		this.OffsetFromCardSlot = offsetPosition;
	}
}

public class AutoCompleteController : MonoBehaviour {
	public Button AutoCompleteButton;
	public Animator animator;

	/// <summary>
	/// Set only by TriggerAutoCompleteButtonAnimation and cleared only by a restart, so the
	/// animation does not fire twice in a row.
	/// </summary>
	private bool isAutoCompleteOn;


	/// <summary>
	/// Registers with the static logic hook and both events on each enable; OnDisable undoes all
	/// three.
	/// </summary>
	private void OnEnable() {
		ClassicSolitaireLogic.autoCompleteController = this;

		CardGameFramework.CardGamelogic.RestartGameEvent += CardGamelogic_RestartGameEvent;
		OrientationController.OnChangeOrientation += ChangeAutoCompleteLayout;
	}

	private void OnDisable() {
		ClassicSolitaireLogic.autoCompleteController = null;

		CardGameFramework.CardGamelogic.RestartGameEvent -= CardGamelogic_RestartGameEvent;
		OrientationController.OnChangeOrientation -= ChangeAutoCompleteLayout;
	}

	private void ChangeAutoCompleteLayout(ScreenOrientation orientation) {
		if (!isAutoCompleteOn) {
			return;
		}

		// Only LandscapeLeft picks landscape here; every other orientation, including
		// LandscapeRight, picks portrait.
		if (orientation == ScreenOrientation.LandscapeLeft) {
			animator.SetTrigger(AnimationHashID.TriggerAutoCompleteLandscape);
		} else {
			animator.SetTrigger(AnimationHashID.TriggerAutoCompletePortrait);
		}
	}

	private void CardGamelogic_RestartGameEvent(CardGameFramework.CardGamelogic obj) {
		if (isAutoCompleteOn) {
			animator.SetTrigger(AnimationHashID.TriggerAutoCompleteOff);
			isAutoCompleteOn = false;
		}
	}

	public void TriggerAutoCompleteButtonAnimation() {
		if (isAutoCompleteOn) {
			return;
		}

		isAutoCompleteOn = true;
		// The test is reversed here: only Portrait picks portrait, so any other orientation gets
		// landscape.
		if (OrientationController.CurrentScreenOrientation == ScreenOrientation.Portrait) {
			animator.SetTrigger(AnimationHashID.TriggerAutoCompletePortrait);
		} else {
			animator.SetTrigger(AnimationHashID.TriggerAutoCompleteLandscape);
		}
	}
}
