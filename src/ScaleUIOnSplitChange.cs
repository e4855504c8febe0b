/*
 * On enable and on each orientation change, applies a uniform ScaleOnThin while the split aspect
 * is PORTRAITTHIN, and otherwise the scale recorded at enable.
 */
using UnityEngine;

public class ScaleUIOnSplitChange : MonoBehaviour {

	public float ScaleOnThin;
		
	Vector3 ScaleOnOther;

	void OnEnable() {
		OrientationController.OnChangeOrientation += ScaleUI;
		ScaleOnOther = transform.localScale;
		ScaleUI (OrientationController.CurrentScreenOrientation);
	}

	void OnDisable() {
		OrientationController.OnChangeOrientation -= ScaleUI;
	}

	/// <summary>
	/// Only CurrentSplitAspect decides here, whatever orientation is passed.
	/// </summary>
	void ScaleUI( ScreenOrientation newOrientation ) {
		if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITTHIN) {
			transform.localScale = Vector3.one * ScaleOnThin;
		} else {
			transform.localScale = ScaleOnOther;
		}
	}

}
