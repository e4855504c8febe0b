/*
 * Holds a pending UI state and applies it through UIManager.Instance when ChaneUIState is called;
 * before SetNextUIState, that call does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class UIPanel : MonoBehaviour {
    private UIState nextUIState;
    private bool isSet = false;


    public void SetNextUIState(UIState newState)
    {
        isSet = true;
        nextUIState = newState;
    }

    public void ChaneUIState()
    {
        if (isSet)
        {
            UIManager.Instance.ChangeState(nextUIState);
        }
    }
}
