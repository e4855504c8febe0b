/*
 * In Awake, enables the assigned AudioListener only when the sound setting is on.
 */
using UnityEngine;

public class LoadingSceneBehaviour : MonoBehaviour {
    public AudioListener audioListener;

    void Awake()
    {
        audioListener.enabled = GameSettings.SoundOn;
    }
}
