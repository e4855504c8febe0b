/*
 * Declares a win on the scene's card game logic when this object is tapped.
 */
using UnityEngine;
using CardGameFramework;

public class WinOnTap : MonoBehaviour {	
	void OnMouseUpAsButton () {
        Utilities.DebugLog("Tap " + gameObject.name);
		var cgl = FindObjectOfType<CardGamelogic> ();
		cgl.OnGameWin (cgl);
	}
}
