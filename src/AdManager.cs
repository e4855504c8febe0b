/*
 * Drives an ad window through the object's Animator. OpenAdWindow sets the bool parameter named
 * after the ad type to true and remembers that name. CloseAdWindow clears that same parameter and
 * forgets the name.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public enum AdType
    {
        Interstitial,
        Video
    }
    private Animator animator;
    private string activeAdWindow;

    // Use this for initialization
    void Start()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        activeAdWindow = null;
    }

    public void OpenAdWindow(AdType _type)
    {
        Utilities.DebugLog(_type.ToString());
        if (_type == AdType.Interstitial)
            activeAdWindow = "Interstitial";
        else
            activeAdWindow = "Video";
        animator.SetBool(activeAdWindow, true);
    }

    public void CloseAdWindow()
    {
        // Clears whichever parameter the last OpenAdWindow stored, so the two calls are meant to
        // be paired.
        animator.SetBool(activeAdWindow, false);
        activeAdWindow = null;
    }
}
