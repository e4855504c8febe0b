/*
 * Holds three on/off preferences backed by PlayerPrefs: right-hand layout, sound and
 * notifications. Each is cached in a static int after its first read. The stored int is inverted,
 * with 0 meaning on and 1 meaning off, so a missing key reads as 0 and every setting defaults to
 * on. The Change methods are the entry points that notify listeners; assigning a property directly
 * stores the value without raising any event.
 */
using System;
using UnityEngine;

public class GameSettings : MonoBehaviour {

    //player prefs key name
    private const string rightHandLayoutKey = "RightHandLayout";
    private const string soundSettingKey = "SoundOn";
    private const string notificationOnKey = "NotificationOn";

    /// <summary>
    /// -1 means the value has not yet been read from PlayerPrefs; after that each field holds the
    /// stored 0 or 1.
    /// </summary>
    private static int rightHand = -1;
    private static int soundOn = -1;
    private static int notificationOn = -1;

    public static event Action<bool> OnRightHandSettingChange;
    public static event Action<bool> OnSoundSettingChange;
    public static event Action<bool> OnNotificationSettingChange;

    public static bool RightHandLayout {
        get {
            if (rightHand == -1) {
                rightHand = PlayerPrefs.GetInt(rightHandLayoutKey, 0);
                return rightHand == 0;
            }

            return rightHand == 0;
        }
        set {
            // Example: assigning false stores 1, and the getter then evaluates 1 == 0 and reports
            // false.
            rightHand = value ? 0 : 1;
            PlayerPrefs.SetInt(rightHandLayoutKey, rightHand);
        }
    }

    public static bool SoundOn {
        get {
            if (soundOn == -1) {
                soundOn = PlayerPrefs.GetInt(soundSettingKey, 0);
                return soundOn == 0;
            }

            return soundOn == 0;
        }
        set {
            soundOn = value ? 0 : 1;
            PlayerPrefs.SetInt(soundSettingKey, soundOn);
        }
    }

    public static bool NotificationOn {
        get {
            if (notificationOn == -1) {
                notificationOn = PlayerPrefs.GetInt(notificationOnKey, 0);
                return notificationOn == 0;
            }

            return notificationOn == 0;
        }
        set {
            notificationOn = value ? 0 : 1;
            PlayerPrefs.SetInt(notificationOnKey, notificationOn);
        }
    }

    public static void ChangeRightHandSetting(bool val) {
        // Returns before writing when the value is unchanged, so repeated calls with the same
        // value never raise the event.
        if (RightHandLayout == val)
            return;

        RightHandLayout = val;

        if (OnRightHandSettingChange != null) {
            OnRightHandSettingChange(RightHandLayout);
        }
    }

    public static void ChangeSoundSetting(bool val) {

        if (SoundOn == val)
            return;

        SoundOn = val;

        if (OnSoundSettingChange != null) {
            OnSoundSettingChange(SoundOn);
        }
    }

    public static void ChangeNotificationSetting(bool val) {

        if (NotificationOn == val)
            return;

        NotificationOn = val;

        if (OnNotificationSettingChange != null) {
            OnNotificationSettingChange(NotificationOn);
        }
    }
}
