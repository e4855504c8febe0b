/*
 * Shows the UI for a state by instantiating the named Resources prefabs under its own transform
 * and removing current elements that the new state does not list. Subclasses choose the
 * state-to-prefab map in LoadUIPrefabData and their startup in Init; the base Init sets the static
 * Instance and shows LOADING. Each ChangeState runs the optional callback and then raises the
 * static OnChangeUIStateEvent, which all managers share.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using CardGameFramework;

public class UIManager : MonoBehaviour {
    public static event Action<UIState> OnChangeUIStateEvent;

    public static UIManager Instance;

    public UIState currentState
    {
        get
        {
            return currentGameState;
        }
    }
    private Transform CanvasRoot;
    private UIState previousState;
    private UIState currentGameState;
    private List<GameObject> currentUIElements;
    protected Dictionary<UIState, List<string>> m_uiPrefabs;
    void Awake()
    {
        Application.targetFrameRate = 60;
        CanvasRoot = transform;

        currentUIElements = new List<GameObject>();
        // The map must be loaded before Init, because Init may call ChangeState, which reads it.
        LoadUIPrefabData();
        Init();
    }
    protected virtual void Init()
    {
        Instance = this;
        ChangeState(UIState.LOADING);
    }
    protected virtual void LoadUIPrefabData()
    {
        m_uiPrefabs = PyramidUIPrefabs.m_uiPrefabs;
    }
    /// <summary>
    /// previousState only records states other than NONE, so after HOME then NONE this returns to
    /// HOME.
    /// </summary>
    public void ChangeToPreviousUIState()
    {
        ChangeState(previousState);
    }
    public void RemoveUIPrefabInUIState(UIState state, string prefabName)
    {
        // Edits the list inside the static map that every manager using it shares, so the change
        // outlasts this instance.
        m_uiPrefabs[state].Remove(prefabName);
    }

    public void ChangeState(UIState newState, Action callback = null)
	{
        // Re-entering the current state does nothing at all, not even the callback or the event.
        if (currentGameState == newState)
        {
            return;
        }

		//remove
		for (int i = currentUIElements.Count - 1; i >= 0; i--) {
			// The loop walks backwards so RemoveAt does not shift elements still to be visited;
			// elements with UIElementBehaviour get Exit() and are dropped from the list, and all
			// others are destroyed.
			bool inNewState = false;

			if (m_uiPrefabs[newState] != null) {
				inNewState = m_uiPrefabs [newState].Contains (currentUIElements [i].name);
			}
            if (!inNewState)
            {
                var script = currentUIElements[i].GetComponent<UIElementBehaviour>();
                if (script != null)
                {
                    script.Exit();
                    currentUIElements.RemoveAt(i);
                }
                else
                {
                    Destroy(currentUIElements[i]);
                    currentUIElements.RemoveAt(i);
                }
            }
		}


        if (currentState != UIState.NONE)
        {
		    previousState = currentState;
        }        
		currentGameState = newState;

		if (newState != UIState.NONE && m_uiPrefabs[currentGameState] != null) 
		{
		    foreach (var elementName in m_uiPrefabs[currentGameState]) {
				

				var isElementExist = currentUIElements.Exists (i => i.name == elementName);
				if (isElementExist) {
					continue;
				}

				//add
				var clone = Instantiate (Resources.Load (elementName, typeof(GameObject))) as GameObject;

				// Renaming the clone to the prefab name lets the name checks in later changes find
				// it.
				clone.name = elementName;
				currentUIElements.Add (clone);

				if (clone.GetComponent<RectTransform> () != null) {
					clone.transform.SetParent (CanvasRoot, false);

				}
                
                var script = clone.GetComponent<UIElementBehaviour>();
                if (script != null)
                {
                    script.Init(this);
                }
                

			}
        }
		// The callback runs after the new elements exist and before the listeners hear of the
		// change.
		if (callback != null)
		{
			callback ();
		}
        if (OnChangeUIStateEvent != null)
        {
            OnChangeUIStateEvent(newState);
        }
	}
}
