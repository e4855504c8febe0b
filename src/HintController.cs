using UnityEngine;
using UnityEngine.UI;
using CardGameFramework;
using TMPro;

/// <summary>
/// The hint buttons of the game screen. With hints left a press raises OnHintButtonPress, which the game
/// logic answers with its hint sequence (spending a hint, or with no move left showing outOfMovePanel); with
/// none left it raises OnOutOfHintPress, or without internet shows the game screen prompt.
/// </summary>
public class HintController : MonoBehaviour {

	public static event System.Action OnHintButtonPress;
	public static event System.Action OnOutOfHintPress;

	public static OutOfMovePanelBehaviour outOfMovePanel;

	public Button[] HintButtons;

	public TextMeshProUGUI[] HintCountText;

	public Animator animation;
	public bool unlimitHint = false;

	private CardGamelogic gamelogic;


	void OnEnable()
	{
		for (int i=0; i<HintButtons.Length; i++)
		{
			HintButtons [i].onClick.AddListener (ShowHint);
		}

		// show or hide number of hints based on Ad or NoAd
		if (!AdController.ShowAd)
		{
			IAPController_OnFinishPurchasedRemoveAd ();
		}
		CardGamelogic.UnLimitHint = unlimitHint;

		if (PlayerStateController.HasSavedData)
		{
			CardGamelogic_IncreasementHintCounterEvent (PlayerStateController.m_CardGameData.HintCount);
		}
		else
		{
			CardGamelogic_IncreasementHintCounterEvent (CardGamelogic.HINT_COUNT);
		}

		CardGamelogic.IncreasementHintCounterEvent += CardGamelogic_IncreasementHintCounterEvent;
		IAPController.OnFinishPurchasedRemoveAd += IAPController_OnFinishPurchasedRemoveAd;
	}

	void OnDisable()
	{
		for (int i=0; i<HintButtons.Length; i++)
		{
			HintButtons [i].onClick.RemoveListener (ShowHint);
		}

		CardGamelogic.IncreasementHintCounterEvent -= CardGamelogic_IncreasementHintCounterEvent;
		IAPController.OnFinishPurchasedRemoveAd -= IAPController_OnFinishPurchasedRemoveAd;
	}

	/// <summary>
	/// Hints become unlimited and their count is hidden.
	/// </summary>
	void IAPController_OnFinishPurchasedRemoveAd ()
	{
		unlimitHint = true;
		CardGamelogic.UnLimitHint = unlimitHint;

		for (int i=0; i<HintCountText.Length; i++)
		{
			HintCountText [i].transform.parent.gameObject.SetActive (false);
		}
	}

	void CardGamelogic_IncreasementHintCounterEvent (int count)
	{
		for (int i=0; i<HintCountText.Length; i++)
		{
			HintCountText [i].text = count.ToString ();
		}
	}

	/// <summary>
	/// Ignored until the deal has finished, and while a card move or a deck refresh is running.
	/// </summary>
	public void ShowHint()
	{
		if (gamelogic == null)
		{
			gamelogic = FindObjectOfType<CardGamelogic> ();
		}

		if (gamelogic == null || !gamelogic.isFinishDealCard || gamelogic.isCardMoving || gamelogic.isRefreshingDeck)
			return;

		if (CardGamelogic.HintCount > 0)
		{
			SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound, 0.1f);
			if (OnHintButtonPress != null)
			{
				OnHintButtonPress.Invoke ();
			}
		}
		else
		{
			SoundController.Instance.PlaySound (SoundController.Instance.outOfMoveButtonPressSound, 0.1f);
			if (AdController.hasInternet)
			{
				if (OnOutOfHintPress != null)
				{
					OnOutOfHintPress.Invoke ();
				}
			}
			else
			{
				animation.SetTrigger (AnimationHashID.TriggerGameScreenPrompt);
			}
		}
	}

	public void EnableHintButton()
	{
		for (int i=0; i<HintButtons.Length; i++)
		{
			HintButtons [i].interactable = true;
		}
	}

	public void DisableHintButton()
	{
		for (int i=0; i<HintButtons.Length; i++)
		{
			HintButtons [i].interactable = false;
		}
	}
}
