/*
 * Switches the TutorialUIManager to newState when this object is clicked; if no manager was
 * registered, the first click finds one and caches it for all instances.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CardGameFramework;
using UnityEngine.UI;

public class OnClickChangeTutorialState : MonoBehaviour, IPointerClickHandler
{
	public UIState newState;
	private static TutorialUIManager m_TutorialUIManager;

	public static void RegisterTutorialManager(TutorialUIManager m)
	{
		m_TutorialUIManager = m;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (m_TutorialUIManager == null) {
			m_TutorialUIManager = FindObjectOfType<TutorialUIManager> ();
		}
		m_TutorialUIManager.ChangeState(newState);
	}
}
