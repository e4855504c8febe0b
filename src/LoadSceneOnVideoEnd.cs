/*
 * Loads the scene with build index sceneIndex as soon as the assigned media player reports that
 * its video has ended.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnVideoEnd : MonoBehaviour {
    public MediaPlayerCtrl mediaControl;
    public int sceneIndex;

    void Start() {

        //subscribe for when movie is finished
        mediaControl.OnEnd += LoadScene;
    }

    void LoadScene() {
        SceneManager.LoadScene(sceneIndex);
    }
}
