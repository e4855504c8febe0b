/*
 * Switches the game screen's Animator to a layout that matches the screen orientation, once at
 * Start and again whenever OrientationController reports a change. Landscape chooses a tablet,
 * small or regular layout trigger, and portrait uses a single trigger. The tablet landscape and
 * portrait cases return early when layer 0 is already in the matching "On" state.
 */
using UnityEngine;

public class ChangeUIAnimationOnOrientationChange : MonoBehaviour {

	void OnEnable () {
        OrientationController.OnChangeOrientation += ChangeUILayout;
	}

    private void Start()
    {
        ChangeUILayout(OrientationController.CurrentScreenOrientation);
    }

    private void OnDisable()
    {
        OrientationController.OnChangeOrientation -= ChangeUILayout;
    }

    /// <summary>
    /// Using mecanim to transition between states
    /// Triggers were used instean of bool because the UI might change state doring an auto hide timer(check other scripts) keeping the ui hidden in this state.
    /// </summary>
    void ChangeUILayout(ScreenOrientation newOrientation)
    {
        // Orientations other than LandscapeLeft and Portrait fire no trigger.
        if (newOrientation == ScreenOrientation.LandscapeLeft)
        {
            if (CardGameLayout.IsTablet)
            {
                if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameScreen.Tablet.Landscape.On"))
                {
                    Debug.Log("==== already in \"GameScreen.Tablet.Landscape.On\" state. Won't trigger");                
                    return;
                }
                GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerTabletLandscapeLayout);
            }
            else
            {
                // An exact float comparison: only an aspect of exactly 1.5, such as 3:2, selects
                // the small layout, and every other phone aspect uses the regular one.
                if (Camera.main.aspect==1.5f)
                {
                    GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerLandscapeSmallLayout);
                }
                else
                {
                    GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerLandscapeLayout);
                }
            }
        }
        else if (newOrientation == ScreenOrientation.Portrait)
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameScreen-Portrait-On"))
            {
                Debug.Log("==== already in \"GameScreen-Portrait-On\" state. Won't trigger");
                return;
            }                       
            GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerPortraitLayout);
        }

    }
}
