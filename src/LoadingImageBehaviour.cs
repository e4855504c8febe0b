/*
 * On start, sets the Animator's HasSaveData to 0 when saved data exists and to 1 otherwise, then
 * removes LoadingImage from the LOADING state's UI prefabs.
 */
using UnityEngine;
using CardGameFramework;

public class LoadingImageBehaviour : MonoBehaviour {

    void Start()
    {
        GetComponent<Animator>().SetInteger(AnimationHashID.HasSaveData, PlayerStateController.HasSavedData ? 0 : 1);
        UIManager.Instance.RemoveUIPrefabInUIState(UIState.LOADING, "LoadingImage");
    }
}
