using UnityEngine;
using System.Collections;
using CardGameFramework;

/// <summary>
/// Shows the interstitial before a game and the rewarded videos that refill undos and hints, opening
/// AdManager's window around each ad. Ads stay on until the remove-ads purchase turns ShowAd off.
/// </summary>
public class AdController : MonoBehaviour {

	public static AdController Instance;

	const string removeAdsKey = "RemoveAds";
	const float adDuration = 1f;

	/// <summary>
	/// -1 marks "not read yet"; 1 means the ads were removed.
	/// </summary>
	static int m_removeAds = -1;

	public static bool ShowAd
	{
		get
		{
			if (m_removeAds == -1)
			{
				m_removeAds = PlayerPrefs.GetInt (removeAdsKey, 0);
			}
			return m_removeAds == 0;
		}
		set
		{
			m_removeAds = value ? 0 : 1;
			PlayerPrefs.SetInt (removeAdsKey, m_removeAds);
			PlayerPrefs.Save ();
		}
	}

	public static bool hasInternet
	{
		get
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}

	/// <summary>
	/// Plays a rewarded video, then adds the server's undos (isUndo) or hints. Without internet no video
	/// can load, and the not-ready panel shows instead.
	/// </summary>
	public static void ShowVideoReward (bool isUndo)
	{
		if (!hasInternet)
		{
			GameObject.Find ("RewardedVideoNotReadyPanel").GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerScaleIn);
			return;
		}

		Instance.StartCoroutine (Instance.PlayAd (AdManager.AdType.Video, isUndo));
	}

	void OnEnable ()
	{
		Instance = this;
		UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
	}

	void OnDisable ()
	{
		UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
	}

	void UIManager_OnChangeUIStateEvent (UIState newState)
	{
		if (newState != UIState.SHOW_AD_BEFORE_GAME_SCREEN)
			return;

		if (hasInternet)
		{
			StartCoroutine (PlayAd (AdManager.AdType.Interstitial, false));
		}
		else
		{
			UIManager.Instance.ChangeState (UIState.GAME);
		}
	}

	/// <summary>
	/// The ad network stands outside the game: here an ad "plays" for adDuration seconds of game time.
	/// </summary>
	IEnumerator PlayAd (AdManager.AdType type, bool isUndo)
	{
		AdManager adManager = FindObjectOfType<AdManager> ();
		adManager.OpenAdWindow (type);
		Utilities.DebugLog (type == AdManager.AdType.Interstitial ? "[ad] interstitial" : "[ad] rewarded video");

		yield return new WaitForSeconds (adDuration);

		adManager.CloseAdWindow ();

		if (type == AdManager.AdType.Interstitial)
		{
			UIManager.Instance.ChangeState (UIState.GAME);
		}
		else if (isUndo)
		{
			CardGamelogic.UndoCount += ServerDataController.Instance.GainUndoPerAd;
		}
		else
		{
			CardGamelogic.HintCount += ServerDataController.Instance.GainHintsPerAd;
		}
	}
}
