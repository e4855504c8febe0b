using UnityEngine;
using CardGameFramework;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Pyramid rules shared by the Strategy game and the pyramid tutorial: slot r*(r+1)/2+i holds the
/// card of row r, position i, and is blocked by slots +r+1 and +r+2 of the row below. A free king
/// leaves for the pile alone, two free cards summing to 13 leave together; the top drawn card counts
/// as free.
/// </summary>
public class PyramidLogic : CardGamelogic
{
    /// <summary>
    /// The saved game, filled by PlayerStateController when the save is a pyramid one.
    /// </summary>
    public static PyramidCardGameData pyramidCardData;

    [HideInInspector]
    public int cardIndex;

    [HideInInspector]
    public Vector3 CardPositionBeforeDeal;

    private CardBehaviour m_selectedCard;

    /// <summary>
    /// Creates the 28 pyramid cards at the deck holder, from the saved table when there is a save,
    /// else from the deck (a new shuffled deck when none is kept). cardIndex counts the cards made.
    /// </summary>
    public void AssignCardsOnTable(float scale, CardDeck deck = null)
    {
        CardPositionBeforeDeal = cardGameLayout.DeckHolder.position;
        cardIndex = 0;

        if (deck == null)
        {
            if (m_carddeck == null)
            {
                m_carddeck = CardDeck.GenerateRegularCardDeck();
            }
            deck = m_carddeck;
        }

        for (int slot = 0; slot < ClassicPyramidLayout.CardSlotsInPyramid; slot++)
        {
            Card card;
            if (PlayerStateController.HasSavedData)
            {
                // Removed cards are not saved, so the table data runs out or skips slots.
                if (cardIndex >= pyramidCardData.cardGameData.CardsOnTable.Count)
                {
                    break;
                }
                CardData data = pyramidCardData.cardGameData.CardsOnTable[cardIndex];
                if (data.CardSlot != slot)
                {
                    continue;
                }
                card = Card.GetCardFromJSON(data);
            }
            else
            {
                card = deck.GetCard(slot);
            }
            cardIndex++;

            GameObject cardObject = CreateCard(card, this, CardsOnTable);
            cardObject.transform.SetParent(cardGameLayout.CardHolder);
            cardObject.transform.localScale *= scale;
            cardObject.transform.position = CardPositionBeforeDeal;

            CardBehaviour cb = cardObject.GetComponent<CardBehaviour>();
            cb.CardSlot = slot;
            CardsOnTable.Add(cb);
        }

        // Each card of the row below blocks the card above it on either side.
        foreach (CardBehaviour cb in CardsOnTable)
        {
            int row = GetRow(cb.CardSlot);
            foreach (CardBehaviour blocker in CardsOnTable.FindAll(c => c.CardSlot == cb.CardSlot + row + 1 || c.CardSlot == cb.CardSlot + row + 2))
            {
                blocker.AddBlockedCard(cb);
            }
        }
    }

    static int GetRow(int slot)
    {
        int row = 0;
        while ((row + 1) * (row + 2) / 2 <= slot)
        {
            row++;
        }
        return row;
    }

    /// <summary>
    /// Turns every table card up and sends it from the deck holder to its slot, in the layout of the
    /// moment it lands; free cards become playable.
    /// </summary>
    public IEnumerator DealCardsToPyramidSequence(float scale, CardDeck deck = null)
    {
        foreach (CardBehaviour card in CardsOnTable)
        {
            StartCoroutine(card.FlipCardCoroutine(GetSlotPosition(card.CardSlot), Quaternion.Euler(0f, 180f, 0f), cardGameLayout.RandomDealingDuration.y, cardGameLayout.CardAnimationCurve,
                () => card.transform.position = GetSlotPosition(card.CardSlot)));
            yield return new WaitForSeconds(cardGameLayout.RandomDealingDelay.x);
        }
        yield return new WaitForSeconds(cardGameLayout.RandomDealingDuration.y);

        foreach (CardBehaviour card in CardsOnTable)
        {
            card.Interactable = card.numberOfBlockerCards == 0;
        }
    }

    /// <summary>
    /// Creates the saved pile's cards at the deck holder.
    /// </summary>
    public void AssignSaveCardsToPile(float scale)
    {
        foreach (CardData data in pyramidCardData.CardsOnPile)
        {
            GameObject cardObject = CreateCardFromSavedData(data, this, CardsOnPile, cardGameLayout.GetTopPileTransform());
            cardObject.transform.localScale *= scale;
            cardObject.transform.position = CardPositionBeforeDeal;
            cardObject.GetComponent<CardBehaviour>().Interactable = false;
        }
    }

    public IEnumerator DealSavedCardsToPile(float scale)
    {
        for (int i = 0; i < CardsOnPile.Count; i++)
        {
            StartCoroutine(CardsOnPile[i].FlipCardCoroutine(GetPilePosition(i), Quaternion.Euler(0f, 180f, 0f), cardGameLayout.RandomDealingDuration.y, cardGameLayout.CardAnimationCurve));
        }
        yield return new WaitForSeconds(cardGameLayout.RandomDealingDuration.y);
    }

    /// <summary>
    /// Puts what is left of the deck face-down on the deck holder, first card to be drawn on top.
    /// </summary>
    public void CreateDeck()
    {
        for (int i = 0; i < m_carddeck.cards.Count; i++)
        {
            GameObject cardObject = CreateCard(m_carddeck.GetCard(i), this, CardsOnDeck);
            cardObject.transform.SetParent(cardGameLayout.DeckHolder);
            cardObject.transform.position = cardGameLayout.DeckHolder.position - new Vector3(0f, 0f, (m_carddeck.cards.Count - i) * CardGameLayout.offsetOnZ);

            CardBehaviour cb = cardObject.GetComponent<CardBehaviour>();
            cb.CardSlot = -1;
            cb.Interactable = false;
            CardsOnDeck.Add(cb);
        }
        UpdateDeckView();
    }

    public void UpdateDeckView()
    {
        UpdateDeckView(CardsOnDeck.Count == 0);
    }

    Vector3 GetPilePosition(int index)
    {
        return cardGameLayout.GetTopPileTransform().position - new Vector3(0f, 0f, (index + 1) * CardGameLayout.offsetOnZ);
    }

    /// <summary>
    /// Only a free table card or the top drawn card can be played.
    /// </summary>
    public override bool IsCardCanMove(CardBehaviour card)
    {
        return card.numberOfBlockerCards == 0 && (card.myCardList == CardsOnTable || (DrawnCards.Count > 0 && card == DrawnCards.Last()));
    }

    public override void OnTapCard(CardBehaviour card)
    {
        if (!isFinishDealCard || isCardMoving)
        {
            return;
        }

        if (m_selectedCard != null && !IsCardCanMove(m_selectedCard))
        {
            m_selectedCard = null;
        }

        if (!card.Interactable || !IsCardCanMove(card))
        {
            OnInvalidMoveEvent(this);
        }
        else if (card.GetCard().GetCardIntValue() == 13)
        {
            m_selectedCard = null;
            StartCoroutine(MoveCardsToPileSequence(card));
        }
        else if (m_selectedCard == null)
        {
            m_selectedCard = card;
        }
        else if (m_selectedCard == card)
        {
            m_selectedCard = null;
        }
        else if (m_selectedCard.GetCard().GetCardIntValue() + card.GetCard().GetCardIntValue() == 13)
        {
            StartCoroutine(MoveCardsToPileSequence(m_selectedCard, card));
            m_selectedCard = null;
        }
        else
        {
            m_selectedCard = null;
            OnInvalidMoveEvent(this);
        }
    }

    public override void OnBeginDragCard(CardBehaviour card)
    {
        m_selectedCard = null;
    }

    /// <summary>
    /// A card dropped onto a free card whose value makes 13 with it leaves with that card; any
    /// other drop goes back.
    /// </summary>
    public override void OnEndDragCard(CardBehaviour card)
    {
        CardBehaviour target = null;
        if (card.Interactable && IsCardCanMove(card))
        {
            float nearest = cardGameLayout.HorizontalSpace * 0.5f;
            foreach (CardBehaviour c in PlayableCards().FindAll(free => free.numberOfBlockerCards == 0))
            {
                Vector2 offset = c.transform.position - card.transform.position;
                if (c != card && offset.magnitude < nearest)
                {
                    nearest = offset.magnitude;
                    target = c;
                }
            }
        }

        if (target != null && !isCardMoving && target.Interactable && card.GetCard().GetCardIntValue() + target.GetCard().GetCardIntValue() == 13)
        {
            StartCoroutine(MoveCardsToPileSequence(card, target));
        }
        else
        {
            OnInvalidMoveEvent(this);
        }
    }

    /// <summary>
    /// Records the move for undo, frees the cards they blocked and sends them to the pile with
    /// their particle; then checks for a win or a lost game.
    /// </summary>
    IEnumerator MoveCardsToPileSequence(params CardBehaviour[] cards)
    {
        isCardMoving = true;
        ValidPyramidCardMove move = new ValidPyramidCardMove();
        foreach (CardBehaviour card in cards)
        {
            int fromSlot = card.myCardList == DrawnCards ? -1 : card.CardSlot;
            move.AddValidCardHistory(card, new List<ValidMoveInfo> { new ValidMoveInfo(fromSlot, Vector3.zero) }, new List<CardBehaviour>(card.BlockedCards));
        }
        if (UndoController.Instance != null)
        {
            UndoController.Instance.MoveList.Add(move);
        }

        OnValidMoveEvent(this, cards[0]);
        CardGameParticles.Instance.ShowCardParticle(cards[0], null, cards.Length);

        foreach (CardBehaviour card in cards)
        {
            card.Interactable = false;
            TransferCardToNewCardList(card, CardsOnPile, cardGameLayout.GetTopPileTransform());
            StartCoroutine(card.MoveCardCoroutine(GetPilePosition(CardsOnPile.Count - 1), cardGameLayout.RandomDealingDuration.y, cardGameLayout.CardAnimationCurve));
            UnblockCards(card);
        }
        yield return new WaitForSeconds(cardGameLayout.RandomDealingDuration.y);
        isCardMoving = false;

        OnCardMoveToPileEvent(this);
        CheckGameOver();
    }

    /// <summary>
    /// Puts a card back from the pile to its slot (or on top of the drawn cards for slot -1) and
    /// blocks again the cards it covered.
    /// </summary>
    public override void UndoValidMove(CardBehaviour card, List<ValidMoveInfo> info)
    {
        m_selectedCard = null;
        int slot = info[0].cardSlot;
        Vector3 position;
        if (slot == -1)
        {
            if (DrawnCards.Count > 0)
            {
                DrawnCards.Last().Interactable = false;
            }
            position = GetSlotPosition(-1);
            TransferCardToNewCardList(card, DrawnCards, cardGameLayout.DrawnCardHolder, false);
        }
        else
        {
            position = GetSlotPosition(slot);
            TransferCardToNewCardList(card, CardsOnTable, cardGameLayout.CardHolder, false);
            // Kept in slot order, as saving and the Strategy deal read the table by slot.
            CardsOnTable.Sort((a, b) => a.CardSlot.CompareTo(b.CardSlot));
        }
        card.SetCardActive(true);

        foreach (CardBehaviour c in card.BlockedCards)
        {
            c.numberOfBlockerCards++;
            c.SetCardInActive();
        }
        StartCoroutine(card.MoveCardCoroutine(position, cardGameLayout.RandomDealingDuration.y, cardGameLayout.CardAnimationCurve));
    }

    public override void RestartGame()
    {
        m_selectedCard = null;
        base.RestartGame();
    }

    protected override void OnDrawCardEvent(CardGamelogic cgl, CardBehaviour cb = null)
    {
        base.OnDrawCardEvent(cgl, cb);
        CheckGameOver();
    }

    protected override void OnFinishDealCardsEvent(CardGamelogic cgl)
    {
        base.OnFinishDealCardsEvent(cgl);
        CheckGameOver();
    }

    void CheckGameOver()
    {
        List<CardBehaviour> hints = new List<CardBehaviour>();
        if (CardsOnTable.Count == 0)
        {
            OnGameWin(this);
        }
        else if (!CheckCardCanMove(PlayableCards(), ref hints) && !CanDrawCard())
        {
            Utilities.DebugLog("No pair or king left");
            UIManager.Instance.ChangeState(UIState.GAME_LOSE);
        }
    }

    /// <summary>
    /// Finds a free king, else two free cards summing to 13.
    /// </summary>
    public override bool CheckCardCanMove(List<CardBehaviour> ListToCheck, ref List<CardBehaviour> hints)
    {
        List<CardBehaviour> freeCards = ListToCheck.FindAll(c => c.numberOfBlockerCards == 0);
        foreach (CardBehaviour card in freeCards)
        {
            if (card.GetCard().GetCardIntValue() == 13)
            {
                hints.Add(card);
                return true;
            }
        }
        for (int i = 0; i < freeCards.Count; i++)
        {
            for (int j = i + 1; j < freeCards.Count; j++)
            {
                if (freeCards[i].GetCard().GetCardIntValue() + freeCards[j].GetCard().GetCardIntValue() == 13)
                {
                    hints.Add(freeCards[i]);
                    hints.Add(freeCards[j]);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A king alone, or a pair.
    /// </summary>
    protected override IEnumerator ShowMoveHint(List<CardBehaviour> hints)
    {
        return hints.Count == 1 ? ShowOneCardHint(hints[0]) : ShowHints(hints[0], hints[1]);
    }

    public override IEnumerator ShowHints(CardBehaviour cardToMove, CardBehaviour matchedCard)
    {
        Utilities.DebugLog("Hint: " + cardToMove.GetCard() + " with " + matchedCard.GetCard());
        EnableHintArrow(new Transform[] { cardToMove.transform, matchedCard.transform });
        yield return null;
    }

    public override IEnumerator ShowOneCardHint(CardBehaviour card)
    {
        Utilities.DebugLog("Hint: " + card.GetCard());
        EnableHintArrow(new Transform[] { card.transform });
        yield return null;
    }
}
