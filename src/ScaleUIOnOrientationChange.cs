/*
 * On enable and on each orientation change, sets this object to a uniform ScaleOnLandScape in
 * LandscapeLeft and back to its enable-time scale in Portrait; any other orientation keeps the
 * current scale.
 */
using UnityEngine;

public class ScaleUIOnOrientationChange : MonoBehaviour {

	public float ScaleOnLandScape;

	Vector3 ScaleOnPortrait;

	void OnEnable() {
		OrientationController.OnChangeOrientation += ScaleUI;
		ScaleOnPortrait = transform.localScale;
		ScaleUI (OrientationController.CurrentScreenOrientation);
	}

	void OnDisable() {
		OrientationController.OnChangeOrientation -= ScaleUI;
	}

	void ScaleUI( ScreenOrientation newOrientation ) {
		if (newOrientation == ScreenOrientation.LandscapeLeft) {
			transform.localScale = Vector3.one * ScaleOnLandScape;
		} else if (newOrientation == ScreenOrientation.Portrait) {
			transform.localScale = ScaleOnPortrait;
		}
	}

}
