/*
 * On a pointer click, moves the UI to newState. By default it goes through UIManager with a
 * back-button sound; when ChangeSettingUI is set, it goes through a SettingUIManager that is found
 * once and cached in a static field shared by all instances.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeGameStateOnClick : MonoBehaviour, IPointerClickHandler {

	public UIState newState;
    public bool ChangeSettingUI;

    private static SettingUIManager m_settingUIManager;

	public void OnPointerClick (PointerEventData eventData)
	{
        if (!ChangeSettingUI)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.buttonBackSound, 0.1f);
            UIManager.Instance.ChangeState(newState);
        }
        else
        {
            if (m_settingUIManager == null)
            {
                m_settingUIManager = FindObjectOfType<SettingUIManager>();
            }
            m_settingUIManager.ChangeState(newState);
        }
	}
}
