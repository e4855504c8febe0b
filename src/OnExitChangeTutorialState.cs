/*
 * On state exit, hands the configured state to the tutorial UI manager.
 */
using UnityEngine;

public class OnExitChangeTutorialState :StateMachineBehaviour {
    private static TutorialUIManager m_tutorialUIManager;
    public UIState state;

    /// <summary>
    /// A registered manager is used directly. Without one, the first exit looks it up in the scene
    /// and keeps it.
    /// </summary>
    public static void RegisterTutorialUIManager(TutorialUIManager m)
    {
        m_tutorialUIManager = m;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_tutorialUIManager == null)
            m_tutorialUIManager = FindObjectOfType < TutorialUIManager>();
        m_tutorialUIManager.ChangeState(state);
    }
}
