/*
 * Runs the pyramid tutorial on top of PyramidLogic by dealing a fixed deck and then walking a
 * fixed list of steps. Each step sets a TutorialUIManager state, turns the draw trigger on or off
 * and points hint arrows at chosen card slots. Dealing ends by showing the first step after half a
 * second. Each move to a pile shows the next step, each valid move hides the prompt and arrows,
 * and drawing advances from the draw or idle steps. Once TutorialFinish is set, by OnDisable or by
 * the END_TUTORIAL UI state, these handlers stop driving steps.
 */
using UnityEngine;
using UnityEngine.UI;
using CardGameFramework;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a tutorial UI state with the card slots its hint arrows point at; a null slot list shows
/// no arrows.
/// </summary>
public class TutorialData
{
    public UIState tutorialUIState;
    public List<int> cardSlots;
    public TutorialData(UIState state, List<int> slots)
    {
        tutorialUIState = state;
        cardSlots = slots;
    }
}
public class PyramidTutorialLogic : PyramidLogic
{
    public DrawCardTrigger triggerDrawCardScript;
    /// <summary>
    /// Static, and set by TutorialUIManager.Init through RegisterTutorialUIManager; ShowTutorial,
    /// the event handlers and OnDisable all call it, so it must be registered before the tutorial
    /// runs.
    /// </summary>
    private static TutorialUIManager m_tutorialUIManager;
    /// <summary>
    /// Index into TutorialSteps of the step on screen; it is -1 before the first step, because
    /// ShowTutorial increments before reading.
    /// </summary>
    private int currentTutorialStep;
    private bool quittingTheGame = false;

    /// <summary>
    /// Steps run in this order; TutorialArrows needs at least as many entries as the longest slot
    /// list, which is two here.
    /// </summary>
    private List<TutorialData> TutorialSteps = new List<TutorialData>() {
        new TutorialData(UIState.TUTORIAL_MATCH_CARDS, new List<int>() {22,24}),
        new TutorialData(UIState.TUTORIAL_SELECT_KING, new List<int>() {23}),
        new TutorialData(UIState.TUTORIAL_IDLE, null),
        new TutorialData(UIState.TUTORIAL_DRAW_CARD, new List<int>() {-1}),
        new TutorialData(UIState.TUTORIAL_MATCH_CARDS, new List<int>() {25,28}),
        new TutorialData(UIState.TUTORIAL_FINISH_GAME, null),
    };

    public static void RegisterTutorialUIManager(TutorialUIManager m)
    {
        m_tutorialUIManager = m;
    }

    protected override void OnEnable()
    {
        CardGamelogic.TutorialFinish = false;
        currentTutorialStep = -1;
        // The draw trigger stays off until a step that allows drawing, or the end of the tutorial,
        // turns it back on.
        triggerDrawCardScript.GetComponent<Collider>().enabled = false;
        base.OnEnable();
        UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
        foreach (var hint in TutorialArrows)
        {
            hint.SetActive(false);
        }
    }
    /// <summary>
    /// As in ClassicTutorialLogic: leaving the tutorial, unless the app quits, clears its step and marks it done.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
        if (!quittingTheGame)
        {
            m_tutorialUIManager.ChangeState(UIState.NONE, null);
            CardGamelogic.TutorialFinish = true;
        }
    }

    private void OnApplicationQuit()
    {
        // Lets OnDisable skip touching the tutorial UI state and TutorialFinish while the app
        // shuts down.
        quittingTheGame = true;
    }

    void UIManager_OnChangeUIStateEvent(UIState newState)
    {
        // Ending the tutorial hands play back to the player: drawing is enabled and every card
        // with no blockers is made selectable.
        if (newState == UIState.END_TUTORIAL)
        {
            CardGamelogic.TutorialFinish = true;
            triggerDrawCardScript.GetComponent<Collider>().enabled = true;
            for (int i = 0; i < CardsOnTable.Count; i++)
            {
                if (CardsOnTable[i].numberOfBlockerCards == 0)
                {
                    CardsOnTable[i].SetCardActive(true);
                }
            }
        }
        else if (newState == UIState.TUTORIAL_IDLE)
        {
            //fix DrawButton can't be interact, after cilck on some UI panels
            for (int i = 0; i < CardsOnTable.Count; i++)
            {
                if (CardsOnTable[i].numberOfBlockerCards == 0)
                {
                    CardsOnTable[i].SetCardActive(true);
                }
            }
        }
    }

    protected override bool LimitRefreshDeck()
    {
        return false;
    }

    public override void DealCards()
    {
        StartCoroutine(DealTutorialCardsSequence());
    }

    CardDeck GenerateTutorialDeck()
    {
        // Builds a fixed 30-card deck by taking named cards from a regular deck; the trailing
        // comments give each card's position in the new deck.
        var standardCardDeck = CardDeck.GenerateRegularCardDeck();
        var tutorialCardDeck = new CardDeck();
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 13));//0
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 11));//1
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 2));//2
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 9));//3
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Heart, 13));//4
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 4));//5
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 7));//6
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 13));//7
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Heart, 6));//8
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Heart, 10));//9
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 5));//10
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 3));//11
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 8));//12
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 12));//13
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Heart, 1));//14
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 6));//15
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 12));//16
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 10));//17
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 5));//18
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 3));//19
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 1));//20
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 4));//21
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Heart, 3));//22
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 13));//23
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 10));//24
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 12));//25
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Heart, 8));//26
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Diamond, 9));//27
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Spades, 1));//28
        tutorialCardDeck.AddCard(standardCardDeck.GetCard(CardType.Club, 7));//29
        return tutorialCardDeck;
    }

    IEnumerator DealTutorialCardsSequence()
    {
        CardGamelogic.m_carddeck = GenerateTutorialDeck();
        AssignCardsOnTable(1, CardGamelogic.m_carddeck);
        yield return StartCoroutine(DealCardsToPyramidSequence(1,CardGamelogic.m_carddeck));
        // Cards already dealt to the pyramid are removed starting at index 0, using the inherited
        // cardIndex, before CreateDeck runs.
        CardGamelogic.m_carddeck.RemoveCards(0, cardIndex);
        CreateDeck();
        // Every card starts inactive; each step then reactivates only its target cards.
        foreach (var card in CardsOnTable)
        {
            card.SetCardInActive(true);
        }
        OnFinishDealCardsEvent(this);
        StartCoroutine(Start_Match_2_Cards_Tutorial_Sequence());
    }

    IEnumerator Start_Match_2_Cards_Tutorial_Sequence()
    {
        yield return new WaitForSeconds(0.5f);
        ShowTutorial();
    }

    void ShowTutorial()
    {
        // Incrementing first means the call after dealing shows step 0; past the last step it logs
        // an error and leaves the board as it was.
        currentTutorialStep++;
        if (currentTutorialStep >= TutorialSteps.Count)
        {
            Utilities.DebugLogError("Invalid index");
            return;
        }

        foreach (var card in CardsOnTable)
        {
            card.SetCardInActive(true);
        }

        var currentStep = TutorialSteps[currentTutorialStep];

        // Matching, king and finish steps keep drawing off; TUTORIAL_IDLE and TUTORIAL_DRAW_CARD
        // turn the draw trigger on.
        if (currentStep.tutorialUIState == UIState.TUTORIAL_MATCH_CARDS ||
            currentStep.tutorialUIState == UIState.TUTORIAL_SELECT_KING ||
            currentStep.tutorialUIState == UIState.TUTORIAL_FINISH_GAME)
        {
            triggerDrawCardScript.GetComponent<Collider>().enabled = false;
        }
        else
        {
            triggerDrawCardScript.GetComponent<Collider>().enabled = true;
        }
        m_tutorialUIManager.ChangeState(currentStep.tutorialUIState);
        ShowTutorialCards(currentStep.cardSlots);
    }

    void ShowTutorialCards(List<int> cardSlots)
    {
        if (cardSlots == null || cardSlots.Count == 0)
        {
            return;
        }

        int i = 0;
        // i pairs each slot with the arrow at the same position, so slot order decides the arrows:
        // step 4's {25,28} puts arrow 0 on slot 25 and arrow 1 on the drawn-card holder.
        foreach (var slot in cardSlots)
        {
            // Slot 28 aims the arrow at DrawnCardHolder and activates no table card; -1, in the
            // last branch, aims it at DeckHolder instead.
            if (slot == 28)
            {
                TutorialArrows[i].GetComponent<HintArrowBehaviour>().Init(this, -2, cardGameLayout.DrawnCardHolder);
                TutorialArrows[i].SetActive(true);
            }
            else if (slot != -1)
            {
                Utilities.DebugLog("Slot: " + slot + "Current selected tutorial: " + TutorialSteps[currentTutorialStep].tutorialUIState);
                // Assigns the inherited cardIndex field, the same one DealTutorialCardsSequence
                // reads; the slot must match a card still in CardsOnTable, because FindIndex
                // returns -1 otherwise.
                cardIndex = CardsOnTable.FindIndex(card => card.CardSlot == slot);
                CardsOnTable[cardIndex].SetCardActive(true);
                TutorialArrows[i].GetComponent<HintArrowBehaviour>().Init(this, slot);
                TutorialArrows[i].SetActive(true);
            }
            else
            {
                TutorialArrows[i].GetComponent<HintArrowBehaviour>().Init(this, -2, cardGameLayout.DeckHolder);
                TutorialArrows[i].SetActive(true);
            }
            i++;
        }
    }

    protected override void OnCardMoveToPileEvent(CardGamelogic cgl)
    {
        // Base handling runs first; after that, each pile move advances one step until the
        // tutorial is finished.
        base.OnCardMoveToPileEvent(cgl);

        if (CardGamelogic.TutorialFinish)
        {
            return;
        }
        ShowTutorial();
    }

    public override void OnGameWin(CardGamelogic cgl)
    {
        // Does not call the base handler; it switches the main UIManager to the tutorial win
        // screen.
        UIManager.Instance.ChangeState(UIState.GAME_WIN_TUTORIAL);
    }

    protected override void OnValidMoveEvent(CardGamelogic cgl, CardBehaviour cb = null)
    {
        base.OnValidMoveEvent(cgl, cb);
        if (CardGamelogic.TutorialFinish)
        {
            return;
        }
        // A valid move clears the prompt and all arrows; the next prompt comes from the following
        // pile move or draw.
        m_tutorialUIManager.ChangeState(UIState.NONE);
        foreach (var hint in TutorialArrows)
        {
            hint.SetActive(false);
        }
    }

    protected override void OnDrawCardEvent(CardGamelogic cgl, CardBehaviour cb = null)
    {
        base.OnDrawCardEvent(cgl, cb);
        if (CardGamelogic.TutorialFinish)
        {
            return;
        }
        // From TUTORIAL_DRAW_CARD (step 3) a draw shows step 4. From TUTORIAL_IDLE (step 2) the
        // extra increment skips the draw prompt: 2 becomes 3, then ShowTutorial makes it 4, the
        // second match step.
        if (m_tutorialUIManager.currentState == UIState.TUTORIAL_DRAW_CARD)
        {
            ShowTutorial();
        }
        else if (m_tutorialUIManager.currentState == UIState.TUTORIAL_IDLE)
        {
            currentTutorialStep++;
            ShowTutorial();
        }
    }
}
