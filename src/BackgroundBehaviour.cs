/*
 * Shows the landscape or the portrait background to match the screen orientation. It applies the
 * current orientation on enable, then follows each OnChangeOrientation event until the object is
 * disabled.
 */
using UnityEngine;

public class BackgroundBehaviour : MonoBehaviour {
    public GameObject LandscapeImage;
    public GameObject PortraitImage;
	// Use this for initialization
	void OnEnable () {
        OrientationController.OnChangeOrientation += ChangeBackground;
        ChangeBackground(OrientationController.CurrentScreenOrientation);	
	}

    void OnDisable()
    {
        OrientationController.OnChangeOrientation -= ChangeBackground;
		
    }
    void ChangeBackground(ScreenOrientation newOrientation)
    {
        // Only LandscapeLeft and Portrait switch images; any other orientation leaves both images
        // as they were.
        if (newOrientation == ScreenOrientation.LandscapeLeft)
        {
            PortraitImage.SetActive(false);
            LandscapeImage.SetActive(true);
        }
        else if (newOrientation == ScreenOrientation.Portrait)
        {
            PortraitImage.SetActive(true);
            LandscapeImage.SetActive(false);
        }
    }
}
