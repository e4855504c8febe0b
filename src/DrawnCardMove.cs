/*
 * Undoes a draw from the deck. It takes the newest cards off DrawnCards, inserts them at the front
 * of CardsOnDeck, repoints each card's myCardList there and plays the reverse draw animation. The
 * static CardsPerDraw picks the path: with one card per draw only the last drawn card returns,
 * otherwise up to the stored count do. Afterwards the new last drawn card, if there is one, is
 * made interactable again. The stored count is also what ToCardMoveData saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CardGameFramework;

[System.Serializable]
public class DrawnCardMove : CardMove
{

    private int numberOfCardDrawn;
    private CardGamelogic gamelogic;

    public DrawnCardMove(int numberOfCardsToDraw, CardGamelogic logic)
    {
        numberOfCardDrawn = numberOfCardsToDraw;

        gamelogic = logic;
    }

    public override IEnumerator UndoMove()
    {
        if (gamelogic == null)
        {
            Utilities.DebugLogError("couldn't find game logic");
            yield break;
        }

        if (CardGamelogic.CardsPerDraw == 1)
        {
            yield return SingleCardDrawSequence(gamelogic);
        }
        else
        {
            yield return MultipleCardDrawSequence(gamelogic);

        }
    }


    IEnumerator MultipleCardDrawSequence(CardGamelogic gamelogic)
    {

        if (gamelogic.DrawnCards.Count == 0)
        {
            yield break;
        }

        int lastDrawCardIndex = gamelogic.DrawnCards.Count - 1;

        List<CardBehaviour> cardsToReverseAnimation = new List<CardBehaviour>();

        // Walks backwards from the end and stops early when the count is larger than the number of
        // drawn cards. For example, with 5 drawn cards and a count of 3, indices 4, 3 and 2 move,
        // each inserted at index 0, so the deck front ends as 2, 3, 4.
        for (int i = 0; i < numberOfCardDrawn; i++)
        {
            if (lastDrawCardIndex < 0)
            {
                break;
            }

            CardBehaviour card = gamelogic.DrawnCards[lastDrawCardIndex];
            gamelogic.DrawnCards.Remove(card);
            gamelogic.CardsOnDeck.Insert(0, card);
            card.myCardList = gamelogic.CardsOnDeck;


            cardsToReverseAnimation.Add(card);

            lastDrawCardIndex--;
        }

        yield return gamelogic.ReverseDrawMultipleCardsAnimation(cardsToReverseAnimation);

        yield return gamelogic.StackDrawnCards(0.1f, true);

        if (gamelogic.DrawnCards.Count > 0)
        {
            CardBehaviour cb = gamelogic.DrawnCards.Last();

            if (cb != null)
            {
                cb.Interactable = true;
            }
        }
    }


    IEnumerator SingleCardDrawSequence(CardGamelogic gamelogic)
    {
        if (gamelogic.DrawnCards.Count == 0)
        {
            yield break;
        }

        CardBehaviour lastDrawnCard = gamelogic.DrawnCards.Last();
        // Removal and the search for the newly exposed card both use the card's own myCardList,
        // before that list is repointed to the deck.
        lastDrawnCard.myCardList.Remove(lastDrawnCard);

        if (lastDrawnCard.myCardList.Count > 0)
        {
            CardBehaviour cb = lastDrawnCard.myCardList.Last();

            if (cb != null)
            {
                cb.Interactable = true;
            }
        }

        lastDrawnCard.gameLogic.CardsOnDeck.Insert(0, lastDrawnCard);
        lastDrawnCard.myCardList = lastDrawnCard.gameLogic.CardsOnDeck;

        yield return lastDrawnCard.ReverseDrawnCardAnimation(gamelogic.GetGameLayout().DeckHolder, gamelogic.CardsOnDeck.Count);

    }

    #region implemented abstract members of CardMove

    public override CardMoveData ToCardMoveData()
    {
        CardMoveData moveData = new CardMoveData();
        moveData.MoveType = MoveType.DrawCard;
        moveData.numberOfCardsDraw = numberOfCardDrawn;

        return moveData;
    }

    #endregion


}
