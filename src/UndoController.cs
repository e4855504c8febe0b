/*
 * Keeps the undo history as a list of CardMove objects and undoes the newest one when any undo
 * button is clicked. Undo is refused when no game logic is found, dealing is unfinished, a card is
 * moving or the deck is refreshing. Each undo costs one CardGamelogic.UndoCount; at zero it raises
 * OnOutOfUndoPress when online or triggers a prompt animation offline. It mirrors the count into
 * every label, hides the labels when ads are off, and rebuilds the history from saved
 * CardMoveData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using CardGameFramework;
using TMPro;

public class UndoController : MonoBehaviour {

	/// <summary>
	/// Set on every enable, so the last enabled instance is the one StrategyPyramidLogic loads
	/// saved moves into.
	/// </summary>
	public static UndoController Instance;


	public Button[] UndoButtons;

	public TextMeshProUGUI[] UndoCountText;

	public Animator animation;
	public bool unlimitUndo = false;

	private CardGamelogic gamelogic;


	/// <summary>
	/// Newest move last; StartUndoSequence undoes and removes from the end, and a game restart
	/// clears it.
	/// </summary>
	public List<CardMove> MoveList = new List<CardMove>();


	public static event System.Action<CardMove> OnPressUndoEvent;
	public static event System.Action OnOutOfUndoPress;


	void OnEnable()
	{

		Instance = this;
		MoveList = new List<CardMove> ();


		for (int i=0; i<UndoButtons.Length; i++)
		{
			// Added in OnEnable and removed in OnDisable, so re-enabling does not stack duplicate
			// listeners.
			UndoButtons [i].onClick.AddListener (UndoMove);
		}


		// show or hide number of undo based on Ad or NoAd
		if (!AdController.ShowAd)
		{
			// With ads off, undo becomes unlimited and the parents of the count labels are hidden.
			unlimitUndo = true;

			for (int i=0; i<UndoCountText.Length; i++)
			{
				UndoCountText [i].transform.parent.gameObject.SetActive (false);
			}
		}


		// Copied into CardGamelogic's static flag so the game logic sees the same setting.
		CardGamelogic.UnLimitUndo = unlimitUndo;

		// Labels start from the saved UndoCount when resuming, otherwise from UNDO_COUNT.
		if (PlayerStateController.HasSavedData)
		{
			for (int i=0; i<UndoCountText.Length; i++)
			{
				UndoCountText [i].text = PlayerStateController.m_CardGameData.UndoCount.ToString ();
			}
		}
		else
		{
			for (int i=0; i<UndoCountText.Length; i++)
			{
				UndoCountText [i].text = CardGamelogic.UNDO_COUNT.ToString ();
			}
		}


		CardGamelogic.RestartGameEvent+= CardGamelogic_RestartGameEvent;
		CardGamelogic.IncreasementUndoCounterEvent += CardGamelogic_IncreasementUndoCounterEvent;
		IAPController.OnFinishPurchasedRemoveAd+= IAPController_OnFinishPurchasedRemoveAd;
	}

	void OnDisable()
	{
		for (int i=0; i<UndoButtons.Length; i++)
		{
			UndoButtons [i].onClick.RemoveListener (UndoMove);
		}

		CardGamelogic.RestartGameEvent-= CardGamelogic_RestartGameEvent;
		CardGamelogic.IncreasementUndoCounterEvent -= CardGamelogic_IncreasementUndoCounterEvent;
		IAPController.OnFinishPurchasedRemoveAd-= IAPController_OnFinishPurchasedRemoveAd;
	}

	void IAPController_OnFinishPurchasedRemoveAd ()
	{
		unlimitUndo = true;
		CardGamelogic.UnLimitUndo = unlimitUndo;

		for (int i=0; i<UndoCountText.Length; i++)
		{
			UndoCountText [i].transform.parent.gameObject.SetActive (false);
		}
	}

	void CardGamelogic_IncreasementUndoCounterEvent (int count)
	{


		// A count equal to the full UNDO_COUNT is counted up on the labels; any other count is
		// shown at once.
		if (count == CardGamelogic.UNDO_COUNT)
		{
			StartCoroutine (IncreaseUndoCountAnimation(count));
		}
		else
		{
			for (int i=0; i<UndoCountText.Length; i++)
			{
				UndoCountText [i].text = count.ToString ();
			}
		}
	}


	IEnumerator IncreaseUndoCountAnimation (int count)
	{
		// Shows 1 up to count on every label, waiting 0.1 s after each; a count of 3 shows 1, 2, 3
		// over 0.3 s.
		int currentUndo = 0;

		while (currentUndo < count)
		{
			currentUndo++;

			for (int i=0; i<UndoCountText.Length; i++)
			{
				UndoCountText [i].text = currentUndo.ToString ();
			}

			yield return new WaitForSeconds (0.1f);
		}
	}

	void CardGamelogic_RestartGameEvent (CardGamelogic obj)
	{
		MoveList.Clear ();
		MoveList = new List<CardMove> ();
	}

	public void UndoMove()
	{
		if (gamelogic == null)
		{
			// Looked up on the first press and kept for later presses.
			gamelogic = FindObjectOfType<CardGamelogic> ();
		}

		if (gamelogic == null)
			return;

		if (!gamelogic.isFinishDealCard)
			return;

		if (gamelogic.isCardMoving)
			return;

		if (gamelogic.isRefreshingDeck)
			return;
		
		// The sound depends only on UndoCount, so the out-of-undo sound plays even when the
		// history is empty.
		if (CardGamelogic.UndoCount > 0)
		{
			SoundController.Instance.PlaySound (SoundController.Instance.undoSound, 0.1f);
		}
		else
		{
			SoundController.Instance.PlaySound (SoundController.Instance.outOfMoveButtonPressSound, 0.1f);
		}

		StartCoroutine (StartUndoSequence());

	}


	IEnumerator StartUndoSequence()
	{
		// Buttons stay disabled for the whole sequence so a second press cannot start an
		// overlapping undo; both exit paths turn them back on.
		for (int i=0; i<UndoButtons.Length; i++)
		{
			UndoButtons [i].interactable = false;
		}

		if (MoveList != null && MoveList.Count > 0)
		{

			// out of number. Show ad
			if (CardGamelogic.UndoCount == 0)
			{
				if (AdController.hasInternet)
				{
					Utilities.DebugLog ("has internet");

					if (OnOutOfUndoPress != null)
					{
						OnOutOfUndoPress.Invoke ();
					}

				}
				else // out of number. Don't has internet
				{
					Utilities.DebugLog ("doesn't have internet");
					animation.SetTrigger(AnimationHashID.TriggerGameScreenPrompt);
				}


				for (int i=0; i<UndoButtons.Length; i++)
				{
					UndoButtons [i].interactable = true;
				}
				yield break;
			}


			// The count is charged, and OnPressUndoEvent sees the move, before the move is
			// reversed.
			CardGamelogic.UndoCount--;


			CardMove lastMove = MoveList.Last ();

			if (OnPressUndoEvent != null)
			{
				OnPressUndoEvent.Invoke (lastMove);
			}

			// The move stays in the history until its own undo coroutine has finished, then it is
			// removed.
			yield return StartCoroutine (lastMove.UndoMove ());

			MoveList.Remove (lastMove);
		}

		for (int i=0; i<UndoButtons.Length; i++)
		{
			UndoButtons [i].interactable = true;
		}
	}


	// public methods

	public void LoadMoveData(List<CardMoveData> data, CardGamelogic cardGameLogic)
	{

		// Moves are rebuilt in saved order, so the last saved entry is undone first. Entries of
		// any other move type are ignored.
		foreach (CardMoveData moveData in data)
		{

			if (moveData.MoveType == MoveType.DrawCard)
			{
				// Draw and refresh moves need only the count or nothing, bound to the given logic.
				MoveList.Add (new DrawnCardMove (moveData.numberOfCardsDraw, cardGameLogic));
			}
			else if (moveData.MoveType == MoveType.RefreshDeck)
			{
				MoveList.Add (new RefreshDeckMove (cardGameLogic));
			}
			else if (moveData.MoveType == MoveType.ValidGameMove)
			{

				// Pyramid Mode: ValidPyramidCardMove
				ValidPyramidCardMove pyramidMove = new ValidPyramidCardMove ();

				// Every ValidGameMove is rebuilt as a pyramid move. Each card must be found in a
				// pile list; otherwise it is logged and left out, but the move is still added.
				foreach (PyramidCardMoveData pyramidMoveData in moveData.pyramidValidMove)
				{
					Card card = Card.GetCardFromJSON (pyramidMoveData.card);

					CardBehaviour foundCard;
					List<CardBehaviour> foundTableCardBlocker = new List<CardBehaviour> ();


					if (cardGameLogic.FindCardOnPileList (card, out foundCard))
					{
						// found the card on pile
						foreach (CardData blockedCardData in pyramidMoveData.blockedCards)
						{
							Card blockedCard = Card.GetCardFromJSON (blockedCardData);

							CardBehaviour foundBlockerCard;
							// Each blocked card is searched on the table first, then in the pile
							// lists; one found in neither is skipped without a log.
							if (cardGameLogic.FindCardOnTable (blockedCard, out foundBlockerCard))
							{
								// found the card on table
								foundTableCardBlocker.Add (foundBlockerCard);
								foundCard.BlockedCards.Add (foundBlockerCard);
							}
							else if (cardGameLogic.FindCardOnPileList (blockedCard, out foundBlockerCard))
							{
								// found blocker card on pile, just like BackPile or PileUnselectable
								foundTableCardBlocker.Add (foundBlockerCard);
								foundCard.BlockedCards.Add (foundBlockerCard);
							}
						}

						// AddValidCardHistory uses Dictionary.Add, so the same card appearing
						// twice in one saved move throws.
						pyramidMove.AddValidCardHistory (foundCard, pyramidMoveData.moveInfo, foundTableCardBlocker);

					}
					else
					{
						Utilities.DebugLogError ("Couldn't find card " + card.ToString ());
					}

				}

				MoveList.Add (pyramidMove);
			}
		}
	}


}
