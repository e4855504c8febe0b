/*
 * While enabled, reacts to each UI state change. If the new state is in activeGameState, it shows
 * the listed GameObjects; otherwise it hides them, or destroys them when destroyObject is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnChangeUIStateBehaviour : MonoBehaviour {
    public GameObject[] gameObjects;
    public List<UIState> activeGameState;
    public bool destroyObject;

    public void OnEnable()
    {
        UIManager.OnChangeUIStateEvent += OnChangeState;
    }

    public void OnDisable()
    {
        UIManager.OnChangeUIStateEvent -= OnChangeState;
    }

    void OnChangeState(UIState newState)
    {
        if (!activeGameState.Contains(newState))
        {
            foreach (GameObject target in gameObjects)
            {
                // Entries destroyed on an earlier change compare equal to null under Unity's
                // object check, so they are skipped. For example, with destroyObject set and
                // activeGameState holding only GAME, a change to HOME destroys every object, and a
                // later change to GAME has nothing left to show.
                if (target == null)
                    continue;

                if (destroyObject)
                {
                    Destroy(target);
                }
                else
                {
                    // SetActive is called only when the active state would actually change.
                    if (!target.activeSelf)
                        continue;

                    target.SetActive(false);
                }
            }
        }
        else
        {
            foreach (GameObject target in gameObjects)
            {
                if (target == null)
                    continue;

                if (target.activeSelf)
                    continue;
     
                target.SetActive(true);
            }
        }
    }
}
