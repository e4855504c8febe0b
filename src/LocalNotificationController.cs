/*
 * Schedules a repeating local notification through the native plugin, with a message picked at
 * random from a server-supplied list. After a startup wait it subscribes to changes in the
 * notification setting and the UI state. The first time HOME is reached, the current setting is
 * applied. Applying it cancels every pending local notification. When notifications are on, it
 * then saves the next fire time to player preferences and schedules a new notification with the
 * server's delay and repeat interval.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;

public class LocalNotificationController : MonoBehaviour {
    private string message;
	
	/// <summary>
	/// Static, so every instance shares it and only the first HOME after launch applies the setting
	/// from the UI path.
	/// </summary>
	static bool firstRun = true;
	
	/// <summary>
	/// Cached backing value for the property; it stays null until the property is first read or
	/// set.
	/// </summary>
	static System.DateTime? m_nextLocalNotifSchedule; 
	public static System.DateTime nextLocalNotifSchedule { 
		get {
            // On the first read the saved text is parsed. When nothing is saved, the default is
            // now plus the server delay, turned into text and parsed back.
            if(m_nextLocalNotifSchedule == null){
			    System.DateTime defaultDate = System.DateTime.Now.AddSeconds(ServerDataController.Instance.SecondsToFireLocalNotification);
			    string dateAsStr = PlayerPrefs.GetString ("NextScheduleNotif", defaultDate.ToString());
			    m_nextLocalNotifSchedule = System.DateTime.Parse(dateAsStr);
            }
            return m_nextLocalNotifSchedule.Value;
		}  
		// Each set writes the value to player preferences as text, so it survives restarts.
		set { 
			m_nextLocalNotifSchedule = value;
			PlayerPrefs.SetString ("NextScheduleNotif", m_nextLocalNotifSchedule.ToString ());
		} 
	} 
	
	/// <summary>
	/// The five-second wait lets the server's texts arrive before the message is picked; a HOME
	/// reached during the wait is taken up once it ends.
	/// </summary>
	IEnumerator Start () { 
		yield return new WaitForSeconds (5f);
		List<string> notifList = ServerDataController.Instance.GetNotifList ();

		// Random.Range with int arguments excludes the upper bound. With 3 messages the index is
		// 0, 1 or 2, so the list must hold at least one message.
		int randomIndex = Random.Range (0, notifList.Count);
		message = notifList [randomIndex];

		GameSettings.OnNotificationSettingChange += GameSettings_OnNotificationSettingChange;

		UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
		UIManager_OnChangeUIStateEvent (UIManager.Instance.currentState);
	}

	void UIManager_OnChangeUIStateEvent (UIState newState) {
		// firstRun is cleared before the setting is applied, so later HOME transitions don't
		// reschedule the notification.
		if (newState == UIState.HOME && firstRun) {
			firstRun = false;
			GameSettings_OnNotificationSettingChange (GameSettings.NotificationOn);
		}
	}	

	/// <summary>
	/// Start subscribes once its wait is over; an enable after that subscribes again.
	/// </summary>
	void OnEnable () {
		// The message stays null until Start's wait ends. An enable before then leaves subscribing
		// to Start, which keeps the handlers from being added twice.
		if (message != null) {
			GameSettings.OnNotificationSettingChange += GameSettings_OnNotificationSettingChange;
			UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
		}
	}

	void OnDisable () {
		GameSettings.OnNotificationSettingChange -= GameSettings_OnNotificationSettingChange;
		UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
	}

	void GameSettings_OnNotificationSettingChange (bool notificationOn) {	
		// Cancelling first means turning notifications off leaves none pending, and turning them
		// on replaces the earlier schedule instead of adding to it.
		NPBinding.NotificationService.CancelAllLocalNotification ();
		
		if (notificationOn)  {
			// The stored time uses the same server delay as the notification's fire date below, so
			// the two agree up to the moment between their two Now reads.
			nextLocalNotifSchedule = System.DateTime.Now.AddSeconds(ServerDataController.Instance.SecondsToFireLocalNotification);

			NPBinding.NotificationService.RegisterNotificationTypes (NotificationType.Sound | NotificationType.Alert | NotificationType.Badge);			
			NPBinding.NotificationService.ScheduleLocalNotification (CreateNotification (ServerDataController.Instance.SecondsToFireLocalNotification,
			                                                        ServerDataController.Instance.LocalNotificationRepeatInterval));

		}
	}
	
	/// <summary>
	/// The chosen message serves as both the iOS alert action and the body. The fire date is now
	/// plus the given seconds; for example, 3600 fires one hour from the call.
	/// </summary>
	private CrossPlatformNotification CreateNotification (long _fireAfterSec, eNotificationRepeatInterval _repeatInterval) {
			// Create user info dictionary
			IDictionary _notificationUserInfoDict      = new Dictionary<string, string>();
			_notificationUserInfoDict["data"]          = "custom data";
			
			// Add iOS specific settings
			CrossPlatformNotification.iOSSpecificProperties _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
			_iOSProperties.HasAction                                       = true;
			_iOSProperties.AlertAction                                     = message;

			// Add Android specific settings
			CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
			_androidProperties.ContentTitle       = Constants.AppTitle;
			_androidProperties.TickerText         = "ticker ticks over here";
			_androidProperties.LargeIcon = "NotifAppIcon.png";

			return new CrossPlatformNotification()
			{
				AlertBody               = message,
				FireDate                = System.DateTime.Now.AddSeconds (_fireAfterSec),
				RepeatInterval          = _repeatInterval,
				SoundName 				= "Notification.mp3",
				UserInfo                = _notificationUserInfoDict,
				iOSProperties           = _iOSProperties,
				AndroidProperties       = _androidProperties
			};
	}
}
