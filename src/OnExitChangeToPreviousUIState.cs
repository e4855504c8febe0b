/*
 * On state exit, returns the UI to the state the settings manager recorded before settings opened.
 * The manager is found once and cached statically.
 */
using UnityEngine;

public class OnExitChangeToPreviousUIState : StateMachineBehaviour
{
    private static SettingUIManager m_settingUIManager;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_settingUIManager == null)
            m_settingUIManager = FindObjectOfType<SettingUIManager>();
        UIManager.Instance.ChangeState(m_settingUIManager.UIStateBeforeSetting);
    }
}
