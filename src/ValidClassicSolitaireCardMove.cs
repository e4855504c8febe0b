/*
 * Records a classic solitaire card move so it can be reversed: the moved card, its earlier parent
 * card, an optional card to block again and a slot code. UndoMove casts the card's game logic to
 * ClassicSolitaireLogic and picks the reverse move from the slot code. ToCardMoveData saves the
 * same four fields, writing card data only for cards that are present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CardGameFramework;

public class ValidClassicSolitaireCardMove : CardMove
{

	public CardBehaviour movedCard;
	public CardBehaviour previousParentCard;
	public CardBehaviour blockedCard;
	public int previousSlot;


	public ValidClassicSolitaireCardMove()
	{
	}

	public ValidClassicSolitaireCardMove(CardBehaviour cardToMove, CardBehaviour currentParentCard, int currentSlotInLayout, CardBehaviour currentBlockedCard = null)
	{
		movedCard = cardToMove;
		previousParentCard = currentParentCard;
		previousSlot = currentSlotInLayout;
		blockedCard = currentBlockedCard;
	}

	public override IEnumerator UndoMove()
	{
		// The cast throws InvalidCastException if the card's logic is not ClassicSolitaireLogic.
		ClassicSolitaireLogic gameLogic = (ClassicSolitaireLogic)movedCard.gameLogic;

		// Slot codes: -1 means the drawn cards, other negatives mean a foundation, and 0 or more
		// means a layout slot. For example, -12 becomes 12 % 10 = 2, which is Foundations[2].
		if (previousSlot == -1) // move from Draw Cards
		{
			yield return gameLogic.StartCoroutine (gameLogic.MoveToDrawnCards (movedCard));
		}
		else if (previousSlot < 0) // move from foundation
		{
			int foundationSlot = previousSlot * -1 % 10;

			yield return gameLogic.StartCoroutine (gameLogic.MoveToFoundation (movedCard, 
				gameLogic.Foundations[foundationSlot], true));
		}
		else 
		{
			if (blockedCard != null)
			{
				// The block link is restored before the card moves back.
				gameLogic.BlockCard (movedCard, blockedCard);
			}

			if (previousParentCard != null)
			{
				Utilities.DebugLog ("Previously has parent card");
				// A card that sat on another card returns onto that card; otherwise it returns to
				// its numbered slot.
				yield return gameLogic.StartCoroutine (gameLogic.MoveToCard (movedCard, previousParentCard, true));
			}
			else
			{
				Utilities.DebugLog ("Previously doesn't have parent card");
				yield return gameLogic.StartCoroutine (gameLogic.MoveToSlot (movedCard, previousSlot, true));

			}
		}

	}

	#region implemented abstract members of CardMove

	public override CardMoveData ToCardMoveData()
	{

		CardMoveData cardMoveData = new CardMoveData ();

		cardMoveData.MoveType = MoveType.ValidGameMove;

		cardMoveData.classicValidMove = new ClassicSolitaireMoveData ();

		if (movedCard != null)
		{
			cardMoveData.classicValidMove.movedCard = CardJson.ToCardData (movedCard);
		}
		else
		{
			// Without a moved card only an error is logged, and the record is still returned
			// without one.
			Utilities.DebugLogError ("Something wrong. An undo move should have a movedCard");
		}

        if (blockedCard != null)
        {
            cardMoveData.classicValidMove.blockedCard = CardJson.ToCardData(blockedCard);
        }
       

		if (previousParentCard != null)
		{
			cardMoveData.classicValidMove.previousParentCard = CardJson.ToCardData (previousParentCard);
			Utilities.DebugLog ("Previous card: " + cardMoveData.classicValidMove.previousParentCard.Suit);
		}

		cardMoveData.classicValidMove.previousSlot = previousSlot;

		return cardMoveData;
	}

	#endregion
}
