/*
 * Binds three UI toggles to the saved game settings: hand layout, notifications and sound.
 * OnEnable attaches the handlers and then copies the stored values onto the toggles. Each handler
 * plays a tap sound, fires an Animator trigger chosen by the new value, and passes the value to
 * GameSettings. GameSettings stores the value and raises its change event only when it differs.
 * OnDisable removes the same handlers, so enabling the panel again does not stack duplicate
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using CardGameFramework;



namespace CardGameFramework {
    public class GameSettingsPanel : MonoBehaviour
    {

		public Toggle handSettingToggle;
		public Toggle NotificationSettingToggle;
		public Toggle SoundSettingToggle;

		public GameObject RightHandOnUI;
		public GameObject RightHandOffUI;
		public GameObject NotificationOnUI;
		public GameObject NotificationOffUI;
		public GameObject SoundSettingOnUI;
		public GameObject SoundSettingOffUI;
		
        public void OnEnable() {
			handSettingToggle.onValueChanged.AddListener(ToggleHandSetting);
			NotificationSettingToggle.onValueChanged.AddListener(ToggleNotificationSetting);
			SoundSettingToggle.onValueChanged.AddListener(ToggleSoundSetting);
			
			// The listeners are already attached here, so a stored value that differs from the
			// toggle's current state makes Unity's isOn setter fire the handler. The tap sound and
			// animation then play, and GameSettings returns early because the value already
			// matches.
			handSettingToggle.isOn = GameSettings.RightHandLayout;
			NotificationSettingToggle.isOn = GameSettings.NotificationOn;
			SoundSettingToggle.isOn = GameSettings.SoundOn;
		}

		public void OnDisable() {
			handSettingToggle.onValueChanged.RemoveListener(ToggleHandSetting);
			NotificationSettingToggle.onValueChanged.RemoveListener(ToggleNotificationSetting);
			SoundSettingToggle.onValueChanged.RemoveListener(ToggleSoundSetting);
		}
		
		/// <summary>
		/// Shows exactly one of a paired on/off view, since the two objects are always set to
		/// opposite active states.
		/// </summary>
		void SetButtonState(GameObject onUI, GameObject offUI, bool isOn) {
			onUI.SetActive(isOn);
			offUI.SetActive(!isOn);
		}

		void ToggleHandSetting(bool val) {
			SoundController.Instance.PlaySound(SoundController.Instance.UISettingTapSound, 0.1f);
			if (val) {
				GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerRightHandSetting);
			} else {
				GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerLeftHandSetting);
			}

			GameSettings.ChangeRightHandSetting(val);
		}

		void ToggleNotificationSetting(bool val) {
			SoundController.Instance.PlaySound(SoundController.Instance.UISettingTapSound, 0.1f);
			if (val) {
				GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerNotificationOn);
			} else {
				GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerNotificationOff);
			}

			GameSettings.ChangeNotificationSetting(val);
		}

		void ToggleSoundSetting(bool val) {
			SoundController.Instance.PlaySound(SoundController.Instance.UISettingTapSound, 0.1f);
			if(val) {
				GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerSoundOn);
			}else{
				GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerSoundOff);
			}
			GameSettings.ChangeSoundSetting(val);
		}
    }
}
