/*
 * On leaving an animator state, switches the UI to the configured state by one of three routes.
 * With UseNewImplementation, the UIPanel on the same object handles it. Otherwise
 * ChangeSettingUIState selects the settings manager. In all remaining cases UIManager is used, and
 * SHOW_AD_BEFORE_GAME_SCREEN becomes plain GAME when AdController.ShowAd is false.
 */
using UnityEngine;

public class OnExitChangeState : StateMachineBehaviour
{
    public bool ChangeSettingUIState = false;
    public bool UseNewImplementation = false;

    public UIState state;
    private static SettingUIManager m_settingUIManager;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (UseNewImplementation)
        {
            UIPanel _panel = animator.GetComponent<UIPanel>();
            if (_panel != null)
                _panel.ChaneUIState();
            else
                Utilities.DebugLogError("Missing UIPanel script on " + animator.gameObject.name);
        }
        else
        {
            if (!ChangeSettingUIState)
            {
                if(state == UIState.SHOW_AD_BEFORE_GAME_SCREEN) {
                    if (AdController.ShowAd)
                    {
                        UIManager.Instance.ChangeState(UIState.SHOW_AD_BEFORE_GAME_SCREEN);
                    }
                    else {
                        UIManager.Instance.ChangeState(UIState.GAME);
                    }
                }
                else {
                    UIManager.Instance.ChangeState(state);
                }
            }
            else
            {
                // The lookup result is static, so the first SettingUIManager found is shared by
                // every instance of this behaviour and reused on all later exits.
                if (m_settingUIManager == null)
                    m_settingUIManager = FindObjectOfType<SettingUIManager>();
                m_settingUIManager.ChangeState(state);
            }
        }  
    }
}
