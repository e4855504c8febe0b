/*
 * On click, queues ChangeToState on the panel and fires the panel's exit animation trigger. The
 * state switch itself waits until UIPanel.ChaneUIState is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class OnClickTriggerExitAnimation : MonoBehaviour, IPointerClickHandler
{
    public UIPanel myPanel;
    public UIState ChangeToState;

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        if (myPanel == null)
        {
            Utilities.DebugLogError("Missing UIPanel on " + this.name);
            return;
        }
        // The state is stored even without an Animator, so a later ChaneUIState call still applies
        // it.
        myPanel.SetNextUIState(ChangeToState);
        Animator UIPanelAnimator = myPanel.GetComponent<Animator>();
        if (UIPanelAnimator != null)
        {
            UIPanelAnimator.SetTrigger(AnimationHashID.TriggerExitAnimation);
        }
    }

    #endregion
}
