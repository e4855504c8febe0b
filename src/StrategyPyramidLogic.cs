/*
 * Deals the strategy pyramid. The pyramid cards are placed through AssignCardsOnTable, then one
 * card goes to each extra slot up to 51, taken from the deck or, when resuming, from the saved
 * table list. Each extra card is scaled, placed at CardPositionBeforeDeal and linked to the card
 * dealt just before it in its column. isCardMoving stays true during the deal animation, which
 * makes UndoController ignore undo presses.
 */
using UnityEngine;
using CardGameFramework;
using System.Collections.Generic;
using System.Collections;

public class StrategyPyramidLogic : PyramidLogic
{

    public float scaleCard = 0.7f;

    public override void DealCards()
    {


        Utilities.DebugLog("deal strategy cards");


        // StartCoroutine runs the deal up to its first yield before returning, so
        // UpdateDeckView(false) runs after the table cards are created.
        StartCoroutine(DealStrategyPyramidCards());


        UpdateDeckView(false);

    }

    IEnumerator DealStrategyPyramidCards()
    {

        if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
        {
            AssignCardsOnTable(cardGameLayout.Landscape_CardScaleMultiply * scaleCard);
        }
        else
        {
            AssignCardsOnTable(scaleCard);
        }


        int startIndex = ClassicPyramidLayout.CardSlotsInPyramid;


        // Card on table
        List<CardBehaviour> bottomCards = new List<CardBehaviour>();

        for (int index = startIndex; index < 52; index++)
        {


            Card card = null;
            if (PlayerStateController.HasSavedData)
            {
                // Saved cards are consumed in list order through cardIndex, so they must follow
                // slot order; a slot without a matching saved card is skipped, and running out of
                // saved cards ends the loop.
                if (cardIndex >= pyramidCardData.cardGameData.CardsOnTable.Count)
                {
                    break;
                }
                CardData data = pyramidCardData.cardGameData.CardsOnTable[cardIndex];

                if (data.CardSlot != index)
                {
                    // A skipped slot still advances startIndex where a dealt card would, so column
                    // boundaries stay aligned across empty slots.
                    if (index % 3 == 0)
                    {
                        startIndex = index;
                    }
                    else if (index - startIndex == 1)
                    {
                        startIndex = index;
                    }
                    continue;
                }
                card = Card.GetCardFromJSON(data);
                cardIndex++;
            }
            else
            {
                card = m_carddeck.GetCard(index);
                cardIndex++;
            }


            GameObject thisCard = CreateCard(card, this, CardsOnTable);

            thisCard.transform.SetParent(cardGameLayout.CardHolder);


            if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
            {
                // The scale multiplies whatever CreateCard set; for example, scaleCard 0.7 with a
                // landscape multiplier of 1.2 gives 0.84 times, and initScale keeps the result.
                thisCard.transform.localScale *= scaleCard * cardGameLayout.Landscape_CardScaleMultiply;
            }
            else
            {
                thisCard.transform.localScale *= scaleCard;
            }


            CardBehaviour cb = thisCard.GetComponent<CardBehaviour>();
            cb.initScale = thisCard.transform.localScale;
            cb.indexOnTableCards = cardIndex - 1;
            cb.CardSlot = index;
            thisCard.transform.position = CardPositionBeforeDeal;

            thisCard.GetComponent<Animator>().enabled = false;
            CardsOnTable.Add(cb);

            // assign blocker cards
            if (startIndex % 3 != 0)
            {
                if (index - startIndex == 1)
                {
                    // col card
                    if (PlayerStateController.HasSavedData)
                    {
                        CardBehaviour foundCard = CardsOnTable.Find(cardWithSlot => cardWithSlot.CardSlot == startIndex);

                        if (foundCard != null)
                        {
                            cb.AddBlockedCard(foundCard);
                        }
                        else
                        {
                            Utilities.DebugLogError("can't find card on table. StartIndex: " + startIndex);
                        }
                    }
                    else
                    {
                        // Without saved data, list position equals slot number because every
                        // earlier slot holds a card, so the card above is indexed directly;
                        // resumed games search by CardSlot instead.
                        cb.AddBlockedCard(CardsOnTable[startIndex]);
                    }
                    startIndex = index;
                }
            }
            else
            {
                startIndex = index;
            }

        }


        // Pile cards are placed before LoadMoveData because rebuilding pyramid moves searches the
        // pile lists and the table for the saved cards.
        if (PlayerStateController.HasSavedData)
        {
            if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
            {
                AssignSaveCardsToPile(scaleCard * cardGameLayout.Landscape_CardScaleMultiply);
            }
            else
            {
                AssignSaveCardsToPile(scaleCard);
            }

            if (UndoController.Instance != null)
            {
                UndoController.Instance.LoadMoveData(pyramidCardData.cardGameData.MoveData, this);
            }
        }

        isCardMoving = true;
        yield return StartCoroutine(DealCardsToPyramidSequence(scaleCard));


        if (PlayerStateController.HasSavedData)
        {

            yield return StartCoroutine(DealSavedCardsToPile(scaleCard));

        }


        UpdateDeckView();


        // Once dealing ends, every table card still counting blockers is made inactive before
        // OnFinishDealCardsEvent fires.
        foreach (CardBehaviour card in CardsOnTable)
        {

            if (card.numberOfBlockerCards > 0)
            {
                card.SetCardInActive();
            }
        }
        isCardMoving = false;

        OnFinishDealCardsEvent(this);
    }


}
