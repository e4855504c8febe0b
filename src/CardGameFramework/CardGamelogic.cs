/*
 * Runs a card game's deck and draw pile on top of four card lists (table, deck, pile, drawn) and
 * keeps static undo, hint and draw-mode settings that every instance shares. A tap on the deck
 * goes through DrawCard to DrawnCardSequence. That sequence either moves one or several cards from
 * the front of CardsOnDeck into DrawnCards with animations, or, once the deck is empty, refreshes
 * by flipping every drawn card back into the deck and drawing again; refreshDeck counts refreshes
 * against RefreshDeckAmount. Subclasses fill in the virtual hooks for dealing, input, move checks,
 * hints and undo loading, and raise the static events through the protected On... methods. Each
 * card's myCardList must name the list that holds it, because TransferCardToNewCardList removes
 * the card from that list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CardGameFramework{
    public class CardGamelogic : MonoBehaviour {
        /// <summary>
        /// Folder prefix that CreateCard joins with each card's asset name, using Path.Combine, to
        /// build the Resources load path.
        /// </summary>
        protected const string subDirectory = "NewCards";
        // The card deck, all cards go here for the start of the game
        public static CardDeck m_carddeck;
        /// <summary>
        /// Set by the refresh and reverse-refresh coroutines while they run. RestartGame clears it
        /// because StopAllCoroutines can end one of them before it resets the flag.
        /// </summary>
        public bool isRefreshingDeck;

        /// <summary>
        /// Set to true only in OnFinishDealCardsEvent and cleared in RestartGame.
        /// </summary>
        public bool isFinishDealCard;

        /// <summary>
        /// Cards laid out in the table slots; PlayableCards and GetDimCards treat these together
        /// with the top drawn card.
        /// </summary>
        public List<CardBehaviour> CardsOnTable = new List<CardBehaviour>();
        /// <summary>
        /// Undrawn cards. First() is always the next card drawn, so MoveCardsToDeckAnimation
        /// reverses the list after a refresh to restore the draw order.
        /// </summary>
        public List<CardBehaviour> CardsOnDeck = new List<CardBehaviour>();
        /// <summary>
        /// Cards already moved to the piles; FindCardOnPileList searches this list and RestartGame
        /// destroys its cards.
        /// </summary>
        public List<CardBehaviour> CardsOnPile = new List<CardBehaviour>();
        /// <summary>
        /// Drawn cards in draw order. Last() is the top card and is normally the only interactable
        /// one; the draw, refresh and transfer code disables and re-enables cards to keep it that
        /// way.
        /// </summary>
        public List<CardBehaviour> DrawnCards = new List<CardBehaviour>();
        /// <summary>
        /// EnableHintArrow uses arrow i for holder or slot i, so this array needs at least as many
        /// entries as the largest hint passes in.
        /// </summary>
        public GameObject[] TutorialArrows;

        //Refresh deck count
        private int m_refreshDeck = 0;

        /// <summary>
        /// Static and only incremented here, in OnGameWin; OnGameWin compares it against
        /// winsToAskRating.
        /// </summary>
        public static int gameWinCount;
        const int winsToAskRating = 3;
        private static int undoCount;
        private static int hintCount;
        /// <summary>
        /// The value -1 means unset; the CardsPerDraw getter replaces it with 1 on first read.
        /// </summary>
        private static int m_cardsPerDraw = -1;
        /// <summary>
        /// The value -1 means not yet read; TutorialFinish loads it from PlayerPrefs on first
        /// access and caches it.
        /// </summary>
        private static int m_tutorialFinish = -1;

        /// <summary>
        /// Supplies the holders, slots, offsets, durations and curve used by every animation below.
        /// </summary>
        public CardGameLayout cardGameLayout;
        /// <summary>
        /// Optional placeholder shown when the deck is empty; ShowEmptyDeck checks it for null.
        /// </summary>
        public GameObject emptyDeck;
        /// <summary>
        /// Required: ShowEmptyDeck hides or shows its MeshRenderer without a null check.
        /// </summary>
        public GameObject cardBack;
        private static bool m_unlimitHint = false;
        private static bool m_unlimitUndo = false;
      
        /// <summary>
        /// Set true around the draw and refresh animations.
        /// </summary>
        public bool isCardMoving; 
        public bool disableCardMotion;
     
        /// <summary>
        /// A plain static delegate field rather than an event, so any code can assign or invoke it
        /// directly.
        /// </summary>
        public static System.Action OnTutorialFinishEvent;

        /// <summary>
        /// Raised by the refreshDeck setter with the new refresh count.
        /// </summary>
        public static System.Action<int> RefreshCardEvent;

        /// <summary>
        /// Raised through OnValidMoveEvent; the card argument defaults to null.
        /// </summary>
        public static event System.Action<CardGamelogic, CardBehaviour> ValidMoveEvent;

        public static event System.Action<CardGamelogic> InValidMoveEvent;

        /// <summary>
        /// Raised after each draw animation finishes, with a null card. A refresh does not raise
        /// it.
        /// </summary>
        public static event System.Action<CardGamelogic, CardBehaviour> DrawCardEvent;

        public static event System.Action<CardGamelogic> CardMovedToPileEvent;

        public static event System.Action<CardGamelogic> RestartGameEvent;

        public static event System.Action<CardGamelogic> FinishDealCardsEvent;

        // The Events
        public static event System.Action<CardGamelogic> OnGameWinEvent;

        /// <summary>
        /// Raised on every UndoCount assignment with the stored value, including the reset in
        /// RestartGame.
        /// </summary>
        public static event System.Action<int> IncreasementUndoCounterEvent;

        public static event System.Action<int> IncreasementHintCounterEvent;

        #region unity function

        /// <summary>
        /// Returns 1 until something assigns a value. Any assigned value is kept as is; assigning
        /// -1 makes the next read fall back to 1. Only the value 1 selects the single-card draw
        /// path; every other value takes the multi-card path.
        /// </summary>
        public static int CardsPerDraw
        {
            get
            {
                if (m_cardsPerDraw == -1)
                {
                    m_cardsPerDraw = 1;
                }
                return m_cardsPerDraw;
            }
            set
            {
                m_cardsPerDraw = value;
            }
        }

        /// <summary>
        /// Caches the PlayerPrefs key "TutorialComplete", which defaults to 0. Setting true writes
        /// 1 to PlayerPrefs. Setting false changes only the cache, so a stored 1 is read again when
        /// the static cache starts at -1.
        /// </summary>
        public static bool TutorialFinish
        {
            get
            {
                if (m_tutorialFinish == -1)
                {
                    m_tutorialFinish = PlayerPrefs.GetInt("TutorialComplete", 0);
                }
                return m_tutorialFinish == 1;
            }
            set
            {
                if (value)
                {
                    m_tutorialFinish = 1;
                    PlayerPrefs.SetInt("TutorialComplete", 1);
                }
                else
                {
                    m_tutorialFinish = 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// Each assignment raises RefreshCardEvent, so both the reset to 0 in RestartGame and each
        /// increment after a refresh notify listeners.
        /// </summary>
        public int refreshDeck
        {
            get
            {
                return m_refreshDeck;
            }
            set
            {
                m_refreshDeck = value;
                if (RefreshCardEvent != null)
                    RefreshCardEvent(m_refreshDeck);
            }
        }

        /// <summary>
        /// Reads ServerDataController.Instance on every access; the value is not cached here.
        /// </summary>
        public static int UNDO_COUNT
        {
            get
            {
                return ServerDataController.Instance.TotalUndo;
            }
        }

        public static int HINT_COUNT
        {
            get
            {
                return ServerDataController.Instance.TotalHints;
            }
        }

        /// <summary>
        /// Picks the refresh limit for the current draw mode: CardsPerDraw of 1 uses
        /// GameOverRefresh_1Card, and any other value uses GameOverRefresh_3Card.
        /// </summary>
        public static int RefreshDeckAmount 
        {
            get
            {
                if (CardsPerDraw == 1)
                {
                    return ServerDataController.Instance.GameOverRefresh_1Card;
                }

                return ServerDataController.Instance.GameOverRefresh_3Card;
            }
        }

        /// <summary>
        /// Enabling refills HintCount to HINT_COUNT through its setter, so the counter event fires.
        /// Disabling leaves the current count as it is.
        /// </summary>
        public static bool UnLimitHint
        {
            set
            {
                m_unlimitHint = value;
                if (m_unlimitHint)
                    HintCount = HINT_COUNT;
            }
            get
            {
                return m_unlimitHint;
            }
        }

        /// <summary>
        /// Same as UnLimitHint, for undo: enabling refills UndoCount to UNDO_COUNT through its
        /// setter.
        /// </summary>
        public static bool UnLimitUndo
        {
            set
            {
                m_unlimitUndo = value;
                if (m_unlimitUndo)
                    UndoCount = UNDO_COUNT;
            }
            get
            {
                return m_unlimitUndo;
            }
        }

        /// <summary>
        /// In unlimited mode any assigned value is replaced by HINT_COUNT, so the HintCount-- in
        /// ShowHintSequence ends up back at the total. Both paths then raise
        /// IncreasementHintCounterEvent with the stored value.
        /// </summary>
        public static int HintCount
        {
            get
            {
                return hintCount;
            }
            set
            {
                if (UnLimitHint)
                    hintCount = HINT_COUNT;
                else
                    hintCount = value;


                if (IncreasementHintCounterEvent != null)
                {
                    IncreasementHintCounterEvent(hintCount);
                }
            }
        }

        /// <summary>
        /// Works like HintCount: unlimited mode pins the value to UNDO_COUNT, and every assignment
        /// raises IncreasementUndoCounterEvent.
        /// </summary>
        public static int UndoCount
        {
            get
            {
                return undoCount;
            }
            set
            {
                if (UnLimitUndo)
                    undoCount = UNDO_COUNT;
                else
                    undoCount = value;

                if (IncreasementUndoCounterEvent != null)
                {
                    IncreasementUndoCounterEvent(undoCount);
                }
            }
        }

        /// <summary>
        /// Spawns all the cards on the table, this is the initial setup for the rigid body version of the game.
        /// </summary>
        public virtual void DealCards()
        {
        }

        /// <summary>
        /// Input hooks for subclasses; the base versions do nothing.
        /// </summary>
        public virtual void OnTapCard(CardBehaviour card)
        {
        }

        public virtual void OnBeginDragCard(CardBehaviour card)
        {
        }

        public virtual void OnEndDragCard(CardBehaviour card)
        {
        }

        /// <summary>
        /// Starts the draw or refresh coroutine and returns at once, without waiting for the
        /// animation.
        /// </summary>
        public virtual void DrawCard()
        {
            StartCoroutine(DrawnCardSequence());
        }

        /// <summary>
        /// Call to show hints for 2 cards
        /// </summary>
        public virtual IEnumerator ShowHints(CardBehaviour cardToMove, CardBehaviour matchedCard)
        {
            yield return null;
        }

        /// <summary>
        /// Call to show hint for drawing cards
        /// </summary>
        public virtual IEnumerator ShowDrawCardHint()
        {
            Utilities.DebugLog("Hint: draw");
            // Drawing and refreshing are both done by tapping the deck, so both hints point one
            // arrow at DeckHolder.
            EnableHintArrow(new Transform[] { cardGameLayout.DeckHolder });
            yield return null;
        }

        /// <summary>
        /// Call to show hint for refreshing the deck of cards.
        /// </summary>
        public virtual IEnumerator ShowRefreshDeckHint()
        {
            Utilities.DebugLog("Hint: refresh");
            EnableHintArrow(new Transform[] { cardGameLayout.DeckHolder });
            yield return null;
        }

        /// <summary>
        /// Call to show hint for an 'Open Card'
        /// </summary>
        public virtual IEnumerator ShowOneCardHint(CardBehaviour card)
        {
            yield return null;
        }

        /// <summary>
        /// Shows a move, else the draw, else the refresh, spending a hint; with none of them, the
        /// out-of-moves panel.
        /// </summary>
        public virtual IEnumerator ShowHintSequence()
        {
            // The checks run in priority order: a move hint, then a draw hint while cards remain
            // in the deck, then a refresh hint. When CanDrawCard is reached the deck is already
            // empty, so it passes only when more than CardsPerDraw cards are drawn and the refresh
            // limit is not reached.
            List<CardBehaviour> hints = new List<CardBehaviour>();
            IEnumerator hint;
            if (CheckCardCanMove(PlayableCards(), ref hints))
            {
                hint = ShowMoveHint(hints);
            }
            else if (CardsOnDeck.Count > 0)
            {
                hint = ShowDrawCardHint();
            }
            else if (CanDrawCard())
            {
                hint = ShowRefreshDeckHint();
            }
            else
            {
                // The out-of-moves panel costs no hint, because this path leaves before the
                // decrement.
                HintController.outOfMovePanel.EnableOutOfMoveUI();
                yield break;
            }
            // A hint is spent before its coroutine runs, and only on the three paths that show a
            // hint.
            HintCount--;
            yield return StartCoroutine(hint);
        }

        /// <summary>
        /// The hint for the moves that CheckCardCanMove found: the first card's.
        /// </summary>
        protected virtual IEnumerator ShowMoveHint(List<CardBehaviour> hints)
        {
            // Expects CheckCardCanMove to have put at least one card into hints whenever it
            // returned true; an empty list makes hints[0] throw.
            return ShowOneCardHint(hints[0]);
        }

        /// <summary>
        /// Call to check card move's validity.
        /// </summary>
        /// <param name="ListToCheck"></param>
        /// <param name="hints"></param>
        /// <returns></returns>
        public virtual bool CheckCardCanMove(List<CardBehaviour> ListToCheck, ref List<CardBehaviour> hints)
        {
            // The base version reports a move for any input and leaves hints empty.
            return true;
        }

        public virtual bool IsCardCanMove(CardBehaviour card)
        {
            return true;
        }

        public virtual void UndoValidMove(CardBehaviour card, List<ValidMoveInfo> info)
        {
        }

        /// <summary>
        /// Restarts the game, destroying all cards and resetting the counters
        /// </summary>
        public virtual void RestartGame()
        {
            // StopAllCoroutines halts any draw, refresh or hint coroutine on this behaviour, so
            // none of them keeps moving cards that are destroyed below. The flags are reset here
            // because stopped coroutines never reach their own resets.
            StopAllCoroutines();
            isFinishDealCard = false;
            isRefreshingDeck = false;
            ShowEmptyDeck(false);

            // Refills both counters to the server totals through their setters, so both counter
            // events fire.
            HintCount = HINT_COUNT;
            UndoCount = UNDO_COUNT;


            // Destroy all the cards in the game.
            foreach (CardBehaviour card in CardsOnDeck)
            {
                // Unity defers Destroy to the end of the frame, so the lists can still be walked
                // here; they are cleared afterwards.
                Destroy(card.gameObject);
            }

            foreach (CardBehaviour card in CardsOnPile)
            {
                Destroy(card.gameObject);
            }

            foreach (CardBehaviour card in CardsOnTable)
            {
                Destroy(card.gameObject);
            }

            foreach (CardBehaviour card in DrawnCards)
            {
                Destroy(card.gameObject);
            }

            CardsOnDeck.Clear();
            CardsOnPile.Clear();
            CardsOnTable.Clear();
            DrawnCards.Clear();
            // Assigned through the property, so RefreshCardEvent fires with 0.
            refreshDeck = 0;

            // Raised last, after all four lists are empty.
            OnRestartGameEvent(this);
        }

        public virtual void NewGame()
        {
            // Just call restart for now
            RestartGame();

            // Cleared after RestartGame returns, so RestartGameEvent listeners still see the
            // previous static deck.
            m_carddeck = null;
        }
      
        protected virtual void OnFinishDealCardsEvent(CardGamelogic cgl)
        {
            // The flag is set before listeners run, so they see dealing as finished.
            isFinishDealCard = true;
            if (FinishDealCardsEvent != null)
                FinishDealCardsEvent(cgl);
        }

        protected virtual void OnRestartGameEvent(CardGamelogic cgl)
        {
            if (RestartGameEvent != null)
                RestartGameEvent(cgl);
        }

        protected virtual void OnCardMoveToPileEvent(CardGamelogic cgl)
        {
            // The landing sound is played before listeners are notified.
            SoundController.Instance.PlaySoundWithDelay(SoundController.Instance.audioSource, SoundController.Instance.landingOnPileSound);
            if (CardMovedToPileEvent != null)
                CardMovedToPileEvent(cgl);
        }

        protected virtual void OnDrawCardEvent(CardGamelogic cgl, CardBehaviour cb = null)
        {
            if (DrawCardEvent != null)
            {
                DrawCardEvent(cgl, cb);
            }
        }

        protected virtual void OnValidMoveEvent(CardGamelogic cgl, CardBehaviour cb = null)
        {
            if (ValidMoveEvent != null)
            {
                ValidMoveEvent(cgl, cb);
            }
        }

        protected virtual void OnInvalidMoveEvent(CardGamelogic cgl)
        {
            SoundController.Instance.PlayInvalidMoveSound();
            if (InValidMoveEvent != null)
                InValidMoveEvent(cgl);
        }

        /// <summary>
        /// Raises OnGameWinEvent first, then counts the win, then picks the UI state. The count is
        /// incremented before the test: with the app not rated and the count starting at 0, the
        /// first and second wins go to GAME_WIN and the third sees 3 &gt;= 3 and goes to
        /// GAME_RATING.
        /// </summary>
        public virtual void OnGameWin(CardGamelogic cgl)
        {
            if (OnGameWinEvent != null)
                OnGameWinEvent(cgl);
            // The app asks for a rating from the third win on, until it is rated.
            gameWinCount++;
            if (!AppRating.IsAppRated && gameWinCount >= winsToAskRating)
                UIManager.Instance.ChangeState(UIState.GAME_RATING);
            else
                UIManager.Instance.ChangeState(UIState.GAME_WIN);
        }

        public virtual CardGameLayout GetGameLayout()
        {
            return cardGameLayout;
        }

        /// <summary>
        /// Move the drawn cards back into the deck.
        /// </summary>
        /// <returns>The move cards to deck animation.</returns>
        public virtual IEnumerator ReverseMoveCardsToDeckAnimation()
        {
            isRefreshingDeck = true;

            if (DrawnCards.Count > 0)
            {
                // The old top card loses interaction before the returned cards cover it.
                DrawnCards.First().Interactable = false;
            }

            int cardCount = CardsOnDeck.Count;
            for (int i = 0; i < cardCount; i++)
            {
                CardBehaviour card = CardsOnDeck[i];
                DrawnCards.Add(card);
                card.myCardList = DrawnCards;
                card.Interactable = false;
                // The depth step uses the count after the Add. For example, a card that becomes
                // the fourth drawn card is offset by 4 * offsetOnZ, so later cards stack in front
                // of earlier ones.
                Vector3 moveToPos = cardGameLayout.DrawnCardHolder.position - new Vector3(0f, 0f, DrawnCards.Count * CardGameLayout.offsetOnZ);
                // The flip midpoint takes x halfway between the deck and the card, keeps the
                // card's y, and shifts z by -0.1.
                Vector3 posWhenCompleteFlip = (cardGameLayout.DeckHolder.position + card.transform.position) * 0.5f;
                posWhenCompleteFlip.y = card.transform.position.y;
                posWhenCompleteFlip.z = card.transform.position.z - 0.1f;
                float angle = GameSettings.RightHandLayout ? -180 : 180;
                // A half turn about the card's own up axis, applied on top of its current
                // rotation; the sign depends on the hand layout.
                Quaternion finalRotation = Quaternion.AngleAxis(angle, card.transform.up) * card.transform.rotation;

                yield return StartCoroutine(card.FlipCardCoroutine(posWhenCompleteFlip, finalRotation, cardGameLayout.RandomDealingDuration.x, cardGameLayout.CardAnimationCurve));

                StartCoroutine(card.MoveCardCoroutine(moveToPos, cardGameLayout.RandomDealingDuration.y, cardGameLayout.CardAnimationCurve, true, null, 0f, 0f, true));
                card.transform.SetParent(cardGameLayout.DrawnCardHolder);
            }
            // Cleared only after the loop, because the loop indexes CardsOnDeck.
            CardsOnDeck.Clear();

            DrawnCards.Last().Interactable = true;
            ShowEmptyDeck(true);
            isRefreshingDeck = false;
        }

        /// <summary>
        /// The multi-card version of the reverse refresh. It first collapses the current fan
        /// (StackDrawnCards with -1 puts every moved card at offset 0), then moves all deck cards
        /// into DrawnCards. The last CardsPerDraw cards get fan offsets 0, 1, 2…, and earlier ones
        /// get offset 0. For example, with 7 deck cards and 3 per draw, indices 4, 5 and 6 take
        /// positions 0, 1 and 2, and indices 0 to 3 stack at 0.
        /// </summary>
        public IEnumerator ReverseRefreshDeckWhenDrawMultipleCards()
        {
            isRefreshingDeck = true;
            if (DrawnCards.Count > 0)
            {
                yield return StartCoroutine(StackDrawnCards(0.1f, false, -1));
                DrawnCards.Last().Interactable = false;
            }


            // The clamp covers decks smaller than one draw, so every card falls in the shown
            // range.
            int indexToStartShow3Cards = CardsOnDeck.Count - CardsPerDraw;
            if (indexToStartShow3Cards < 0)
                indexToStartShow3Cards = 0;

            int indexIn3OpenCards = 0;
            for (int indexInDeck = 0; indexInDeck < CardsOnDeck.Count; indexInDeck++)
            {
                DrawnCards.Add(CardsOnDeck[indexInDeck]);
                CardsOnDeck[indexInDeck].myCardList = DrawnCards;

                if (indexInDeck >= indexToStartShow3Cards)
                {
                    Vector3 offsetPos = cardGameLayout.GetOffsetPositionFor3CardsDraw(indexIn3OpenCards);
                    StartCoroutine(CardsOnDeck[indexInDeck].DrawnCardAnimation(cardGameLayout.DrawnCardHolder, DrawnCards.Count, 0.5f, offsetPos));
                    indexIn3OpenCards++;
                }
                else
                {
                    Vector3 offsetPos = cardGameLayout.GetOffsetPositionFor3CardsDraw(0);
                    StartCoroutine(CardsOnDeck[indexInDeck].DrawnCardAnimation(cardGameLayout.DrawnCardHolder, DrawnCards.Count, 0.5f, offsetPos));
                }
                // Waiting one frame per card staggers the starts; the flag is cleared without
                // waiting for the animations to end.
                yield return null;
            }
            CardsOnDeck.Clear();

            if (DrawnCards.Count > 0)
            {
                DrawnCards.Last().Interactable = true;
            }
            ShowEmptyDeck(true);

            isRefreshingDeck = false;
        }

        public IEnumerator ReverseDrawMultipleCardsAnimation(List<CardBehaviour> cards)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                // Gives card i the z index it would have as one of the last cards.Count entries of
                // CardsOnDeck. For example, with 10 deck cards and 3 returning cards, the indices
                // are 7, 8 and 9. The lists are not changed here.
                int offsetIndexForZaxis = CardsOnDeck.Count - cards.Count + i;
                StartCoroutine(cards[i].ReverseDrawnCardAnimation(cardGameLayout.DeckHolder, offsetIndexForZaxis, 0.7f));
                yield return null;
            }
        }

        public virtual void UpdateDeckView(bool isEmpty)
        {
            ShowEmptyDeck(isEmpty);
        }

        /// <summary>
        /// Linear search that compares each card behaviour's Card with Equals and returns the first
        /// match. On a miss the out value is null and the result is false.
        /// </summary>
        public bool FindCardOnPileList(Card card, out CardBehaviour cardbehaviour)
        {
            foreach (CardBehaviour cg in CardsOnPile)
            {
                if (cg.GetCard().Equals(card))
                {
                    cardbehaviour = cg;
                    return true;
                }
            }
            cardbehaviour = null;
            return false;
        }

        /// <summary>
        /// Same search as FindCardOnPileList, over DrawnCards.
        /// </summary>
        public bool FindCardOnDrawnList(Card card, out CardBehaviour cardbehaviour)
        {
            foreach (CardBehaviour cg in DrawnCards)
            {
                if (cg.GetCard().Equals(card))
                {
                    cardbehaviour = cg;
                    return true;
                }
            }
            cardbehaviour = null;
            return false;
        }

        /// <summary>
        /// Same search as FindCardOnPileList, over CardsOnDeck.
        /// </summary>
        public bool FindCardOnDeck(Card card, out CardBehaviour cardbehaviour)
        {
            foreach (CardBehaviour cg in CardsOnDeck)
            {
                if (cg.GetCard().Equals(card))
                {
                    cardbehaviour = cg;
                    return true;
                }
            }
            cardbehaviour = null;
            return false;
        }

        /// <summary>
        /// Same search as FindCardOnPileList, over CardsOnTable.
        /// </summary>
        public bool FindCardOnTable(Card card, out CardBehaviour cardbehaviour)
        {
            foreach (CardBehaviour cg in CardsOnTable)
            {
                if (cg.GetCard().Equals(card))
                {
                    cardbehaviour = cg;
                    return true;
                }
            }
            cardbehaviour = null;
            return false;
        }

        /// <summary>
        /// Loads the card prefab from Resources on every call, instantiates it and binds the card,
        /// logic and list through AssignCard. The card is not added to cardList here;
        /// CreateCardFromSavedData does that.
        /// </summary>
        public GameObject CreateCard(Card card, CardGamelogic logic, List<CardBehaviour> cardList)
        {
            string assetName = System.IO.Path.Combine(subDirectory, card.GetCardAsset());
            GameObject cardGameObject = Instantiate(Resources.Load(assetName)) as GameObject;
            cardGameObject.GetComponent<CardBehaviour>().AssignCard(card, logic, cardList);
           
            return cardGameObject;
        }

        public GameObject CreateCardFromSavedData(CardData cardData, CardGamelogic gamelogic, List<CardBehaviour> holdList, Transform transformToParent)
        {
            Card card = Card.GetCardFromJSON(cardData);
           
            GameObject cardObj = CreateCard(card, gamelogic, holdList);
            cardObj.transform.SetParent(transformToParent);
            // SetParent keeps the world transform by default, which can leave a local scale other
            // than one; this puts it back to Vector3.one.
            if (cardObj.transform.localScale.x != 1f || cardObj.transform.localScale.y != 1f)
            {
                cardObj.transform.localScale = Vector3.one;
            }

            CardBehaviour c = cardObj.GetComponent<CardBehaviour>();
            c.CardSlot = cardData.CardSlot;
            c.numberOfBlockerCards = cardData.NumberOfBlockerCards;
            // A restored card is interactable only when no blocker cards remain on it.
            c.Interactable = c.numberOfBlockerCards == 0;
            holdList.Add(c);
            return cardObj;
        }

        /// <summary>
        /// The base version applies the refresh limit; a subclass returning false allows unlimited
        /// refreshes.
        /// </summary>
        protected virtual bool LimitRefreshDeck()
        {
            return true;
        }

        /// <summary>
        /// Whether a tap on the deck would draw or refresh, as DrawnCardSequence decides.
        /// </summary>
        protected bool CanDrawCard()
        {
            // && binds tighter than ||, so a non-empty deck always allows a draw. Otherwise a
            // refresh needs more than CardsPerDraw drawn cards and either no limit or refreshDeck
            // below RefreshDeckAmount. For example, an empty deck with 5 drawn, 3 per draw, a
            // refresh count of 2 and a limit of 3 returns true.
            return CardsOnDeck.Count > 0 || DrawnCards.Count > CardsPerDraw && !(LimitRefreshDeck() && refreshDeck >= RefreshDeckAmount);
        }

        /// <summary>
        /// The table cards and the top drawn card.
        /// </summary>
        protected List<CardBehaviour> PlayableCards()
        {
            // Copies the list so that adding the top drawn card leaves CardsOnTable unchanged.
            List<CardBehaviour> cards = new List<CardBehaviour>(CardsOnTable);
            if (DrawnCards.Count > 0)
            {
                cards.Add(DrawnCards.Last());
            }
            return cards;
        }

        protected IEnumerator DrawnCardSequence()
        {
            // With an empty deck and no more than CardsPerDraw drawn cards, a refresh would give
            // nothing new, so the tap does nothing.
            if (CardsOnDeck.Count == 0 && DrawnCards.Count <= CardsPerDraw)
            {
                yield break;
            }
            else if (CardsOnDeck.Count == 0)
            {
                if (LimitRefreshDeck() && refreshDeck >= RefreshDeckAmount)
                {
                    yield break;
                }
                else if (DrawnCards.Count == 0)
                {
                    yield break;
                }
                else
                {
                    if (UndoController.Instance != null)
                    {
                        // The undo entry is recorded before the animation starts.
                        UndoController.Instance.MoveList.Add(new RefreshDeckMove(this));
                    }

                    ShowEmptyDeck(true);
                    isCardMoving = true;
                    isRefreshingDeck = true;
                    yield return StartCoroutine(MoveCardsToDeckAnimation());
                    isRefreshingDeck = false;
                    isCardMoving = false;
                    // Counted only after the refresh animation, including its redraw, completes.
                    // If RestartGame stops the coroutine midway, the count is not raised.
                    refreshDeck++;
                    
                    // A refresh ends here, so OnDrawCardEvent is not raised for it.
                    yield break;
                }
            }

            if (CardsPerDraw == 1)
            {
                yield return StartCoroutine(DrawSingleCardSequence());
            }
            else
            {
                // Draws at most what remains; for example, 2 cards left with 3 per draw takes 2.
                yield return StartCoroutine(DrawMultipleCardsSequence(Mathf.Min(CardsPerDraw, CardsOnDeck.Count)));
            }
            OnDrawCardEvent(this, null);
        }


        /// <summary>
        /// Needs numCardsToDraw of at least 1 and that many cards in the deck, because
        /// DrawnCardsThisTurn.Last() and CardsOnDeck.First() are called. The existing fan is
        /// collapsed before the new cards are added. Each new card is taken from the front of the
        /// deck and placed just in front of DrawnCards' holder side of the deck, then all of them
        /// animate into the fan.
        /// </summary>
        IEnumerator DrawMultipleCardsSequence(int numCardsToDraw, bool addToUndoList = true)
        {
            if (DrawnCards.Count > 0)
            {
                DrawnCards.Last().Interactable = false;
            }

            if (addToUndoList && UndoController.Instance != null)
            {
                // The undo entry records how many cards this draw took, so undo can return the
                // same number.
                UndoController.Instance.MoveList.Add(new DrawnCardMove(numCardsToDraw, this));
            }
            
            yield return StartCoroutine(StackDrawnCards(0.1f, false, numCardsToDraw));
            List<CardBehaviour> DrawnCardsThisTurn = new List<CardBehaviour>();

            for (int i = 0; i < numCardsToDraw; i++)
            {
                CardBehaviour card = CardsOnDeck.First();
                CardsOnDeck.Remove(card);
                DrawnCardsThisTurn.Add(card);
                DrawnCards.Add(card);
                card.myCardList = DrawnCards;
                // Starts the card just in front of the deck, shifted 0.1 sideways; the direction
                // depends on the hand layout.
                card.transform.position = cardGameLayout.DeckHolder.position - cardGameLayout.DeckHolder.forward * 0.1f;

                if (GameSettings.RightHandLayout)
                {
                    card.transform.position -= cardGameLayout.DeckHolder.right * 0.1f;
                }
                else
                {
                    card.transform.position += cardGameLayout.DeckHolder.right * 0.1f;
                }
                card.Interactable = false;
            }

            CardBehaviour lastDrawnCard = DrawnCardsThisTurn.Last();
            if (CardsOnDeck.Count == 0)
            {
                ShowEmptyDeck(true);
            }

            isCardMoving = true;
            yield return StartCoroutine(DrawMultipleCardsAnimation(DrawnCardsThisTurn, numCardsToDraw));
            isCardMoving = false;

            // Enables the card only if it is still the top drawn card. If another draw or an undo
            // changed DrawnCards during the animation, the card stays disabled.
            if (!isCardMoving && DrawnCards.Last() == lastDrawnCard)
            {
                Utilities.DebugLog("enable last card");
                lastDrawnCard.Interactable = true;
            }
        }

        /// <summary>
        /// Slides the top CardsPerDraw - 1 drawn cards to fan positions, keeping their z. With 6
        /// drawn and 3 per draw, the loop visits indices 5 and 4. Without undo the decrement
        /// follows each move, so index 5 gets offset 2 and index 4 gets 1; with undo it comes
        /// first, giving 1 and 0. With three or fewer drawn cards nothing moves.
        /// </summary>
        public IEnumerator SlightDrawnCardsForwardAnimation(float animationSpeed, bool Undo = false)
        {
            if (DrawnCards == null || DrawnCards.Count <= 3)
                yield break;

            int indexIn3CardsDraw = 2;
            int lastIndex = DrawnCards.Count - CardsPerDraw;
            for (int i = DrawnCards.Count - 1; i > lastIndex; i--)
            {
                Vector3 moveToPos;
                if (Undo)
                {
                    indexIn3CardsDraw--;
                    moveToPos = cardGameLayout.DrawnCardHolder.position - cardGameLayout.GetOffsetPositionFor3CardsDraw(indexIn3CardsDraw);
                }
                else
                {
                    moveToPos = cardGameLayout.DrawnCardHolder.position - cardGameLayout.GetOffsetPositionFor3CardsDraw(indexIn3CardsDraw);
                    indexIn3CardsDraw--;
                }
                
                moveToPos.z = DrawnCards[i].transform.position.z;
                StartCoroutine(DrawnCards[i].MoveCardCoroutine(moveToPos, animationSpeed));
            }
        }

        /// <summary>
        /// Move DrawnCards to stack together in one line
        /// </summary>
        /// <param name="animationSpeed"></param>
        /// <param name="Undo"></param>
        /// <param name="numberOfDrawCard"></param>
        /// <returns></returns>
        public IEnumerator StackDrawnCards(float animationSpeed = 0.7f, bool Undo = false, int numberOfDrawCard = -1)
        {
            if (DrawnCards == null)
                yield break;
            else if (DrawnCards.Count == 0)
                yield break;

            // The card at firstIndex stays where it is; only the cards after it are moved.
            int firstIndex = DrawnCards.Count - CardsPerDraw;

            if (firstIndex < 0)
                firstIndex = 0;

            // With 5 drawn and 3 per draw, indices 3 and 4 move. With Undo they go to offsets 1
            // and 2; with numberOfDrawCard 1 they go to 0 and 1; otherwise both collapse onto
            // offset 0.
            int indexIn3CardsDraw = Undo ? 1 : 0;
            int lastIndex = DrawnCards.Count - 1;
            for (int i = firstIndex + 1; i <= lastIndex; i++)
            {
                Vector3 moveToPos;

                if (Undo)
                {
                    moveToPos = cardGameLayout.DrawnCardHolder.position - cardGameLayout.GetOffsetPositionFor3CardsDraw(indexIn3CardsDraw);
                    indexIn3CardsDraw++;
                }
                else if (numberOfDrawCard == 1)
                {
                    moveToPos = cardGameLayout.DrawnCardHolder.position - cardGameLayout.GetOffsetPositionFor3CardsDraw(indexIn3CardsDraw);
                    indexIn3CardsDraw++;
                }
                else
                {
                    moveToPos = cardGameLayout.DrawnCardHolder.position - cardGameLayout.GetOffsetPositionFor3CardsDraw(0);
                }
                // Depth follows list position, (i + 1) * offsetOnZ, so later cards draw in front.
                // The moves are started without waiting for them to finish.
                moveToPos -= new Vector3(0f, 0f, (i + 1) * CardGameLayout.offsetOnZ);
                StartCoroutine(DrawnCards[i].MoveCardCoroutine(moveToPos, animationSpeed));
            }
        }

        /// <summary>
        /// The list must not be empty, because the wait below ends only through the last card's
        /// callback. A full batch fans to positions 0 to count - 1. A short batch is right-aligned:
        /// 2 cards with 3 per draw take positions 1 and 2.
        /// </summary>
        protected IEnumerator DrawMultipleCardsAnimation(List<CardBehaviour> cards, int numberOfCardToDraw, float animationSpeed = 0.7f)
        {
            bool animationFinish = false;
            int count = cards.Count;
            for (int i = 0; i < count; i++)
            {
                yield return null;
                Vector3 offsetPos;
                if (count == CardsPerDraw)
                {
                    offsetPos = cardGameLayout.GetOffsetPositionFor3CardsDraw(i);
                }
                else
                {
                    offsetPos = cardGameLayout.GetOffsetPositionFor3CardsDraw(CardsPerDraw - count + i);
                }

                if (i == count - 1)
                {
                    // The cards are already in DrawnCards, so DrawnCards.Count -
                    // numberOfCardToDraw + i + 1 is each card's 1-based position in that list,
                    // which sets its depth.
                    StartCoroutine(cards[i].DrawnCardAnimation(cardGameLayout.DrawnCardHolder, DrawnCards.Count - numberOfCardToDraw + i + 1, animationSpeed, offsetPos, () =>
                    {
                        animationFinish = true;
                    }));
                }
                else
                {
                    StartCoroutine(cards[i].DrawnCardAnimation(cardGameLayout.DrawnCardHolder, DrawnCards.Count - numberOfCardToDraw + i + 1, animationSpeed, offsetPos));
                }
            }

            while (!animationFinish)
            {
                yield return null;
            }

        }

        /// <summary>
        /// Needs a non-empty deck, because First() is called. When called from the refresh path,
        /// addToUndoList is false, because the RefreshDeckMove entry already covers the redraw.
        /// </summary>
        private IEnumerator DrawSingleCardSequence(bool addToUndoList = true)
        {
            CardBehaviour card = CardsOnDeck.First();
            CardsOnDeck.Remove(card);

            // The empty-deck view is shown as soon as the last card leaves, before its animation
            // runs.
            if (CardsOnDeck.Count == 0)
            {
                ShowEmptyDeck(true);
            }

            if (DrawnCards.Count > 0)
            {
                DrawnCards.Last().Interactable = false;

            }
            DrawnCards.Add(card);
            card.myCardList = DrawnCards;
            card.transform.position = cardGameLayout.DeckHolder.position - cardGameLayout.DeckHolder.forward * 0.1f;
            if (GameSettings.RightHandLayout)
            {
                card.transform.position -= cardGameLayout.DeckHolder.right * 0.1f;
            }
            else
            {
                card.transform.position += cardGameLayout.DeckHolder.right * 0.1f;
            }
            
            if (addToUndoList && UndoController.Instance != null)
            {
                UndoController.Instance.MoveList.Add(new DrawnCardMove(1, this));
            }
            
            card.Interactable = false;
            isCardMoving = true;
            yield return StartCoroutine(card.DrawnCardAnimation(cardGameLayout.DrawnCardHolder, DrawnCards.Count));
            isCardMoving = false;
            // The card is re-enabled only if it is still on top when its animation ends.
            if (!isCardMoving && DrawnCards.Last() == card)
            {
                DrawnCards.Last().Interactable = true;
            }
        }

        /// <summary>
        /// Toggles the empty placeholder and hides the card-back mesh while the deck is empty.
        /// </summary>
        protected void ShowEmptyDeck(bool deckEmpty)
        {
            if (emptyDeck != null)
            {
                emptyDeck.SetActive(deckEmpty);
            }
            cardBack.GetComponent<MeshRenderer>().enabled = !deckEmpty;
        }

        /// <summary>
        /// Walks DrawnCards from the top down, so the deck receives the top card first. For
        /// example, drawn [A, B, C] with C on top gives deck [C, B, A]; the Reverse after the wait
        /// turns it into [A, B, C], so A is drawn first again. Sound clamping covers the redraw at
        /// the end as well.
        /// </summary>
        protected IEnumerator MoveCardsToDeckAnimation()
        {
            SoundController.Instance.ClampSoundToPlay = true;

            int cardCount = DrawnCards.Count;
            bool finishRefresh = false;
            for (int i = cardCount - 1; i >= 0; i--)
            {
                CardBehaviour card = DrawnCards[i];
                card.Interactable = false;
                // false keeps the remaining drawn cards disabled while they are gathered. Removing
                // the last element keeps the lower indices valid for the loop.
                TransferCardToNewCardList(card, CardsOnDeck, null, false);
                card.transform.SetParent(cardGameLayout.DeckHolder);
               
                Vector3 posWhenCompleteFlip = (cardGameLayout.DeckHolder.position + card.transform.position) * 0.5f;
                posWhenCompleteFlip.y = card.transform.position.y;
                posWhenCompleteFlip.z = card.transform.position.z - 0.1f;
                Quaternion finalRotation = GameSettings.RightHandLayout ? Quaternion.identity : Quaternion.Euler(0, -360, 0);

                yield return StartCoroutine(card.FlipCardCoroutine(posWhenCompleteFlip, finalRotation, cardGameLayout.RandomDealingDuration.x, cardGameLayout.CardAnimationCurve, null, true));

                // The first card moved (i = cardCount - 1) gets one depth step, and the last gets
                // cardCount steps.
                Vector3 moveToPos = cardGameLayout.DeckHolder.position - new Vector3(0f, 0f, CardGameLayout.offsetOnZ * (cardCount - i));
                if (i == 0)
                {
                    // The final card, the oldest drawn, shows the deck back again. Its move uses
                    // half the duration, and its callback ends the wait below.
                    ShowEmptyDeck(false);
                    StartCoroutine(card.MoveCardCoroutine(moveToPos, cardGameLayout.RandomDealingDuration.y * 0.5f, cardGameLayout.CardAnimationCurve, true, ()=> { finishRefresh = true; }, 0f, 0f, true));
                }
                else
                {
                    StartCoroutine(card.MoveCardCoroutine(moveToPos, cardGameLayout.RandomDealingDuration.y, cardGameLayout.CardAnimationCurve, true, null, 0f, 0f, true));
                }
            }

            while (!finishRefresh)
            {
                yield return null;
            }
            CardsOnDeck.Reverse();

            if (CardsPerDraw == 1)
            {
                yield return StartCoroutine(DrawSingleCardSequence(false));
            }
            else
            {
                yield return StartCoroutine(DrawMultipleCardsSequence(Mathf.Min(CardsPerDraw, CardsOnDeck.Count), false));
            }
            SoundController.Instance.ClampSoundToPlay = false;
        }

        /// <summary>
        /// After the Remove, myCardList still names the source list, so the check below tests
        /// whether the card came from DrawnCards; if cards remain there, the new top is enabled. A
        /// null newParent leaves the parent unchanged.
        /// </summary>
        public void TransferCardToNewCardList(CardBehaviour card, List<CardBehaviour> newCardList, Transform newParent, bool EnableNextDrawnCard = true)
        {
            card.myCardList.Remove(card);

            //if move from list
            if(EnableNextDrawnCard && card.myCardList == DrawnCards && DrawnCards.Count > 0)
            {
                CardBehaviour lastdrawncard = DrawnCards.Last();
                if(lastdrawncard!= null)
                {
                    lastdrawncard.Interactable = true;
                }
            }

            newCardList.Add(card);
            card.myCardList = newCardList;

            if (newParent != null)
            {
                card.transform.SetParent(newParent);
            }
        }

        /// <summary>
        /// Slot -1 means the next position on the drawn pile, offset by the current drawn count.
        /// Any other value indexes CardSlots and must be in range.
        /// </summary>
        public virtual Vector3 GetSlotPosition(int slot)
        {
            Vector3 slotPos;
            if (slot == -1)
            {
                slotPos = cardGameLayout.DrawnCardHolder.position - new Vector3(0f, 0f, DrawnCards.Count * CardGameLayout.offsetOnZ);
            }
            else
            {
                slotPos = cardGameLayout.CardSlots[slot];
            }
            return slotPos;
        }

        /// <summary>
        /// Lifts the point 0.35 along the card's forward axis. Then, using Camera.main's viewport,
        /// a point with x below 0.1 or above 0.9, or y below 0.3 or above 0.9, is shifted 0.5 along
        /// the card's right or up axis.
        /// </summary>
        protected Vector3 GetMoveUpPosition(Transform cardTransform)
        {
            Vector3 pos = cardTransform.position + cardTransform.forward * 0.35f;

            Vector3 viewport = Camera.main.WorldToViewportPoint(pos);

            if (viewport.x < 0.1f)
            {
                pos -= cardTransform.right * 0.5f;
            }
            else if (viewport.x > 0.9f)
            {
                pos += cardTransform.right * 0.5f;
            }

            if (viewport.y < 0.3f)
            {
                pos += cardTransform.up * 0.5f;
            }
            else if (viewport.y > 0.9f)
            {
                pos -= cardTransform.up * 0.5f;
            }

            return pos;
        }

        /// <summary>
        /// Each card that this card blocks loses one blocker, and Unblock runs when the count
        /// reaches exactly zero. For example, a card under two blockers unblocks when the second
        /// one moves.
        /// </summary>
        protected virtual void UnblockCards(CardBehaviour card)
        {
            foreach (CardBehaviour c in card.BlockedCards)
            {
                c.numberOfBlockerCards--;
                if (c.numberOfBlockerCards == 0)
                {
                    c.Unblock();
                }
            }
        }

        public virtual void BlockCard(CardBehaviour cardToBlock, CardBehaviour blockedCard)
        {
        }

        /// <summary>
        /// Subscribes to the undo, hint and UI events, then seeds the counters from saved game data
        /// or from the server totals. The seeding goes through the setters, so the counter events
        /// fire and the unlimited modes still override.
        /// </summary>
        protected virtual void OnEnable()
        {
            UndoController.OnPressUndoEvent += UndoController_OnPressUndoEvent;
            HintController.OnHintButtonPress += HintController_OnHintButtonPress;
            UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;

            if (PlayerStateController.HasSavedData)
            {
                UndoCount = PlayerStateController.m_CardGameData.UndoCount;
                HintCount = PlayerStateController.m_CardGameData.HintCount;
            }
            else
            {
                UndoCount = UNDO_COUNT;
                HintCount = HINT_COUNT;
            }
        }

        protected virtual void OnDisable()
        {
            // Removes exactly the handlers added in OnEnable; without this, each re-enable would
            // add another subscription and the handlers would run more than once.
            UndoController.OnPressUndoEvent -= UndoController_OnPressUndoEvent;
            HintController.OnHintButtonPress -= HintController_OnHintButtonPress;
            UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
        }

        protected virtual void UndoController_OnPressUndoEvent(CardMove c)
        {
        }

        protected virtual void HintController_OnHintButtonPress()
        {
            // Each press starts a new hint sequence; earlier ones are not stopped here.
            StartCoroutine(ShowHintSequence());
        }

        protected virtual void UIManager_OnChangeUIStateEvent(UIState newstate)
        {
            // Time scale 0 freezes scaled time in these four overlay and settings states; every
            // other state sets it back to 1.
            if(newstate == UIState.HOME_OVERLAY ||
                newstate == UIState.GAME_SETTINGS ||
                newstate == UIState.HOME_SETTINGS ||
                newstate == UIState.SETTINGS)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }

        protected virtual void LoadDrawCardMove(ref List<CardMove> MoveList, CardMoveData move)
        {
            
        }

        protected virtual void LoadRefreshDeckMove(ref List<CardMove> MoveList, CardMoveData move)
        {
            // A refresh entry needs nothing from the saved data except this logic object.
            MoveList.Add(new RefreshDeckMove(this));
        }

        protected virtual void LoadValidGameMove(ref List<CardMove> MoveList, CardMoveData move)
        {
        }

        /// <summary>
        /// Rebuilds undo entries in saved order, appending to MoveList. Any move type other than
        /// DrawCard, RefreshDeck and AutoMoveToFoundation goes to LoadValidGameMove.
        /// </summary>
        protected void LoadUndoData(List<CardMoveData> data, List<CardMove> MoveList)
        {
            foreach (CardMoveData cd in data)
            {
                if (cd.MoveType == MoveType.DrawCard)
                {
                    LoadDrawCardMove(ref MoveList, cd);
                }
                else if (cd.MoveType == MoveType.RefreshDeck)
                {
                    LoadRefreshDeckMove(ref MoveList, cd);
                }
                else if (cd.MoveType == MoveType.AutoMoveToFoundation)
                {
                    LoadAutoMoveToFoundation(ref MoveList, cd);
                }
                else
                {
                    LoadValidGameMove(ref MoveList, cd);
                }
            }
        }

        private void LoadAutoMoveToFoundation(ref List<CardMove> movelist, CardMoveData move)
        {
        }

        /// <summary>
        /// Arrow i follows holders[i], with -2 passed as its slot. Arrows beyond holders.Length
        /// keep their current state. The input watcher is restarted afterwards.
        /// </summary>
        protected void EnableHintArrow(Transform[] holders, Vector3? _extraOffset = null)
        {
            for (int i = 0; i < holders.Length; i++)
            {
                TutorialArrows[i].GetComponent<HintArrowBehaviour>().Init(this, -2, holders[i], _extraOffset);
                TutorialArrows[i].SetActive(true);
            }
            StopCoroutine("CheckInputToDisableHintArrows");
            StartCoroutine(CheckInputToDisableHintArrows());
        }

        /// <summary>
        /// The slot version passes no holder, so each arrow is placed by its slot index.
        /// </summary>
        protected void EnableHintArrow(int[] slot)
        {
            for (int i = 0; i < slot.Length; i++)
            {
                TutorialArrows[i].GetComponent<HintArrowBehaviour>().Init(this, slot[i], null, null);
                TutorialArrows[i].SetActive(true);
            }
            StopCoroutine("CheckInputToDisableHintArrows");
            StartCoroutine(CheckInputToDisableHintArrows());
        }

        /// <summary>
        /// Checks at the end of each frame; the first touch or held left mouse button hides every
        /// arrow and ends the loop.
        /// </summary>
        IEnumerator CheckInputToDisableHintArrows()
        {
            bool checking = true;
            while (checking)
            {
                if (Input.touchCount > 0 || Input.GetMouseButton(0))
                {
                    DisableHintArrow();
                    checking = false;
                }
                yield return new WaitForEndOfFrame();
            }

        }

        void DisableHintArrow()
        {
            for (int i = 0; i < TutorialArrows.Length; i++)
            {
                TutorialArrows[i].SetActive(false);
            }
        }

        /// <summary>
        /// when hint, we need to dim cards which not move-able, this create a common list of card to dim, except the hint card.
        /// </summary>
        /// <param name="cardToMove"></param>
        /// <returns></returns>
        protected List<CardBehaviour> GetDimCards(CardBehaviour[] cardToMove = null)
        {
            List<CardBehaviour> dimlist = new List<CardBehaviour>();
            bool isCardsOnTableIncludedDrawnCards = false;
            if (DrawnCards != null && DrawnCards.Count > 0)
            {
                isCardsOnTableIncludedDrawnCards = true;
                CardsOnTable.Add(DrawnCards.Last());
            }
            int numofcardsontable = CardsOnTable.Count;
            for (int i = 0; i < numofcardsontable; i++)
            {
                if (CardsOnTable[i].numberOfBlockerCards > 0)
                    continue;

                if (cardToMove != null && cardToMove.Contains(CardsOnTable[i]))
                    continue;

                dimlist.Add(CardsOnTable[i]);
            }

            if (isCardsOnTableIncludedDrawnCards)
            {
                CardsOnTable.Remove(CardsOnTable.Last());
            }

            //if has multi cards per draw
            Utilities.DebugLog("Cards per draw: " + CardsPerDraw);
            if (CardsPerDraw > 1)
            {
                if (DrawnCards.Count > 0)
                {
                    if (DrawnCards.Count == 2)
                    {
                        dimlist.Add(DrawnCards.First());
                    }
                    else if (DrawnCards.Count != 1)
                    {
                        int maxdrawablecardindex = (DrawnCards.Count - 2);
                        int i = DrawnCards.Count - CardsPerDraw;
                        for (; i <= maxdrawablecardindex; i++)
                        {
                            Utilities.DebugLog("===add to dim list");
                            dimlist.Add(DrawnCards[i]);
                        }
                    }
                }
            }

            return dimlist;
        }

        /// <summary>
        /// Slot numbers wrap every seven columns; for example, slot 9 gives column 2.
        /// </summary>
        protected int GetColumnFromCardSlot(int cardSlot)
        {
            return (cardSlot % 7);
        }
    }
}
