/*
 * A UIManager for the settings panels: it reads PyramidSettingUIPrefabs, and its empty Init
 * neither claims UIManager.Instance nor enters LOADING.
 */
using UnityEngine;

public class SettingUIManager : UIManager {
    public UIState UIStateBeforeSetting;
	protected override void LoadUIPrefabData(){
        Utilities.DebugLog("set ui prefab in setting manager");
        m_uiPrefabs = PyramidSettingUIPrefabs.m_uiPrefabs;
    }
        
    protected override void Init(){
    }
}
