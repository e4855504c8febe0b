/*
 * A UIManager that reads PyramidTutorialUIPrefabs and, instead of claiming UIManager.Instance,
 * registers itself with the four tutorial classes that drive it.
 */
using UnityEngine;

public class TutorialUIManager : UIManager {
    public UIState PreviousMainUIState;
    protected override void LoadUIPrefabData()
    {
        Utilities.DebugLog("set ui prefab in setting manager");
        m_uiPrefabs = PyramidTutorialUIPrefabs.m_uiPrefabs;
    }

    protected override void Init()
    {
        OnExitChangeTutorialState.RegisterTutorialUIManager(this);
        PyramidTutorialLogic.RegisterTutorialUIManager(this);
        OnClickChangeTutorialState.RegisterTutorialManager(this);
        ClassicTutorialLogic.RegisterTutorialUIManager(this);
    }
}
