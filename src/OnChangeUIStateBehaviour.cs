using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the listed objects in the states in activeGameState and hides or destroys them in every
/// other state.
/// </summary>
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
            foreach (GameObject gameObject in gameObjects)
            {
                // Entries already destroyed by an earlier state change are skipped.
                if (gameObject == null)
                    continue;

                if (destroyObject)
                {
                    // Destroyed objects are not brought back when an active state returns.
                    Destroy(gameObject);
                }
                else
                {
                    if (!gameObject.activeSelf)
                        continue;

                    gameObject.SetActive(false);
                }
            }
        }
        else
        {
            foreach (GameObject gameObject in gameObjects)
            {
                if (gameObject == null)
                    continue;

                if (gameObject.activeSelf)
                    continue;
     
                gameObject.SetActive(true);
            }
        }
    }
}
