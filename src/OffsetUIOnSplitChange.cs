/*
 * Moves this UI element's anchored position between two preset positions whenever the orientation
 * controller announces a change. It also does this once on enable so the element matches the
 * current state.
 */
using UnityEngine;

public class OffsetUIOnSplitChange : MonoBehaviour {
    public Vector2 SplitAnchorPosition;
    public Vector2 OriginalAnchorPosition;

    // Use this for initialization
    void OnEnable() {
        OrientationController.OnChangeOrientation += OffsetUI;

        OffsetUI(OrientationController.CurrentScreenOrientation);
    }

    void OnDisable() {
        OrientationController.OnChangeOrientation -= OffsetUI;
    }

    void OffsetUI(ScreenOrientation newOrientation) {
        // Only the split aspect decides the position; the orientation passed in is not used.
        if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITTHIN) {
            transform.GetComponent<RectTransform>().anchoredPosition = SplitAnchorPosition;
        } else {
            transform.GetComponent<RectTransform>().anchoredPosition = OriginalAnchorPosition;
        }
    }
}
