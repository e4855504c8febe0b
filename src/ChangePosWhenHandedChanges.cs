/*
 * Places this RectTransform at RightHandPos or LeftHandPos to match GameSettings.RightHandLayout.
 * It applies the current value on enable and then follows OnRightHandSettingChange events until
 * disabled, so a change made while disabled is picked up on the next enable.
 */
using UnityEngine;

public class ChangePosWhenHandedChanges : MonoBehaviour {

    public Vector3 RightHandPos;
    public Vector3 LeftHandPos;

    void OnEnable()
    {
        GameSettings.OnRightHandSettingChange += SwapPosition;

        if(GameSettings.RightHandLayout)
        {
            GetComponent<RectTransform>().anchoredPosition = RightHandPos;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = LeftHandPos;
        }
    }

    void OnDisable()
    {
        // Detaching keeps the static event from calling into a disabled or destroyed object.
        GameSettings.OnRightHandSettingChange -= SwapPosition;
    }

    private void SwapPosition(bool rightHandLayout)
    {
        if(rightHandLayout)
        {
            GetComponent<RectTransform>().anchoredPosition = RightHandPos;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = LeftHandPos;
        }
    }
}
