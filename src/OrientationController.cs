/*
 * Tracks whether the device is held in portrait or landscape and broadcasts changes through
 * OnChangeOrientation and the static CurrentScreenOrientation. Awake reads the Android rotation
 * lock, turns on auto-rotation and sets the starting orientation from the main camera's aspect.
 * Update checks Screen.orientation each frame. When the reading crosses between portrait and
 * landscape, Update starts a coroutine that reports the change after a short delay, replacing any
 * pending one. The rotation lock is read again whenever the app resumes.
 */
using System;
using UnityEngine;
using System.Collections;
using CardGameFramework;

public class OrientationController : MonoBehaviour
{   
    public enum SplitAspect { NONE, WIDE, HALFSCREEN, THIN, PORTRAITWIDE, PORTRAITTHIN }

    private ScreenOrientation currentOrientation;
    private ScreenOrientation previousOrientation;

    Coroutine changeOrientationCoroutine;

    public static ScreenOrientation CurrentScreenOrientation;
    public static SplitAspect CurrentSplitAspect;
    public ScreenOrientation DebugCurrentOrientation;

    public static event Action<ScreenOrientation> OnChangeOrientation;

    bool SplitScreen = false;

    bool allowRotation;

    void Awake() {
        CheckAndroidRotation();

        // Both fields are seeded from the real orientation before AutoRotation is requested, so
        // Update compares later readings against the launch orientation.
        previousOrientation = currentOrientation = Screen.orientation;
        Screen.orientation = ScreenOrientation.AutoRotation;

        var aspect = Camera.main.aspect;

        // A width-to-height ratio above 1 counts as landscape, so a square screen with aspect 1.0
        // counts as portrait.
        if (aspect > 1.0f) { //landscape
            CurrentScreenOrientation = ScreenOrientation.LandscapeLeft;
        } else {
            CurrentScreenOrientation = ScreenOrientation.Portrait;
        }

        CheckForSplitScreen();

        Utilities.DebugLog("Start screen orientation: " + CurrentScreenOrientation);
    }

    void Update() {
        //not allowed rotate portrait or rotation is locked , do nothing
        if (!allowRotation || SplitScreen)
            return;
   
        currentOrientation = Screen.orientation;

        if (previousOrientation == ScreenOrientation.LandscapeRight
            || previousOrientation == ScreenOrientation.LandscapeLeft) {   //landscape mode

            if (currentOrientation == ScreenOrientation.Portrait
                || currentOrientation == ScreenOrientation.PortraitUpsideDown) {
                // Recorded immediately so later frames in the same orientation do not restart the
                // coroutine. Upside-down portrait is reported as Portrait, and either landscape is
                // reported as LandscapeLeft.
                previousOrientation = currentOrientation;

                if (changeOrientationCoroutine != null)
                    StopCoroutine(changeOrientationCoroutine);
                
                changeOrientationCoroutine = StartCoroutine(ChangeOrientation(ScreenOrientation.Portrait));
            }
        
        } else if (previousOrientation == ScreenOrientation.Portrait
            || previousOrientation == ScreenOrientation.PortraitUpsideDown) {

            if (currentOrientation == ScreenOrientation.LandscapeLeft
                || currentOrientation == ScreenOrientation.LandscapeRight) {
                previousOrientation = currentOrientation;

                if (changeOrientationCoroutine != null)
                    StopCoroutine(changeOrientationCoroutine);
                
                changeOrientationCoroutine = StartCoroutine(ChangeOrientation(ScreenOrientation.LandscapeLeft));
            }
        }
    }

    IEnumerator ChangeOrientation(ScreenOrientation newOrientation, bool _splitScreen= false) {
        if (SplitScreen)
            yield break;

        SplitScreen = _splitScreen;

        Utilities.DebugLog("waiting");
        // The 0.2 second delay lets quick back-and-forth turns cancel each other, since Update
        // stops the pending coroutine before starting a new one.
        yield return new WaitForSeconds(0.2f);
        
        CurrentScreenOrientation =  newOrientation;

        if (OnChangeOrientation != null) {
            OnChangeOrientation(newOrientation);
        }

        changeOrientationCoroutine = null;

        if (_splitScreen) {
            SplitScreen = false;
        }
    }

    void OnApplicationPause(bool pauseStat) {
        if (!pauseStat) {
            CheckAndroidRotation();
        }
    }

    void CheckForSplitScreen() {
    }

    void CheckAndroidRotation() {
        allowRotation = AndroidRotationLockUtil.AllowAutorotation();
        // Portrait is always allowed, while the other three orientations follow the Android
        // auto-rotate setting.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = allowRotation;
        Screen.autorotateToLandscapeLeft = allowRotation;
        Screen.autorotateToLandscapeRight = allowRotation;
    }
}
