/*
 * Runs a guided version of classic solitaire: it builds a deck with sixteen chosen cards at fixed
 * positions, deals it, and then walks through TutorialSteps one entry at a time. Each step sets a
 * state on the registered TutorialUIManager and points the first tutorial arrow at card slots or
 * holders, activating only the cards the player is meant to touch. ShowTutorial advances the
 * shared currentTutorialStep counter. It runs once after dealing and again from the move, pile and
 * draw event overrides, while TUTORIAL_IDLE hands play back to every unblocked card.
 * RegisterTutorialUIManager must be called before the deal, since the manager is used without a
 * null check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using CardGameFramework;
using SolitaireFramework;

public class ClassicTutorialLogic : ClassicSolitaireLogic {
	const string tutorialCompleteKey = "TutorialComplete";
	/// <summary>
	/// Shared by every instance through the static field and set only by RegisterTutorialUIManager.
	/// </summary>
	private static TutorialUIManager m_tutorialUIManager;
	public DrawCardTrigger triggerDrawCardScript;
	/// <summary>
	/// GetArrowPosition always negates these offsets, so each moves the arrow down on y: 0.15 for
	/// foundation and slot-0 targets, 0.3 for the king step and 0.05 onto the deck.
	/// </summary>
	private Vector3 SLOT_EMBED_OFFSET = new Vector3(0f, 0.15f, 0f);
	private Vector3 KING_OFFSET = new Vector3(0f, 0.3f, 0f);
	private Vector3 DRAW_OFFSET = new Vector3(0, 0.05f, 0f);
	/// <summary>
	/// Holds the last FindIndex result from GetArrowPosition, which is -1 when no card sits in the
	/// requested slot.
	/// </summary>
	private int cardIndex;
	/// <summary>
	/// One entry per step, used in order. In each slot list the first value goes to the arrow's
	/// Init and a second value, if present, goes to BeginHintMotion. A -1 means a holder chosen by
	/// the step's state in GetArrowPosition, and null hides every arrow.
	/// </summary>
	private List<TutorialData> TutorialSteps = new List<TutorialData>{
		// CLASSIC_TUTORIAL_START
		new TutorialData(UIState.CLASSIC_TUTORIAL_START, new List<int>{0, 8} ),
		// CLASSIC_TUTORIAL_KING
		new TutorialData(UIState.CLASSIC_TUTORIAL_KING, new List<int>{8, -1} ),
		// CLASSIC_TUTORIAL_JACK
		new TutorialData(UIState.CLASSIC_TUTORIAL_JACK, new List<int>{1, 7} ),
		// CLASSIC_TUTORIAL_7
		new TutorialData(UIState.CLASSIC_TUTORIAL_7, new List<int>{32, 24} ),
		// CLASSIC_TUTORIAL_ACE
		new TutorialData(UIState.CLASSIC_TUTORIAL_ACE, new List<int>{25, -1} ),
		// CLASSIC_TUTORIAL_2
		new TutorialData(UIState.CLASSIC_TUTORIAL_2, new List<int>{48, -1} ),
		// CLASSIC_TUTORIAL_PLAY
		new TutorialData(UIState.CLASSIC_TUTORIAL_PLAY, null ),
		// CLASSIC_TUTORIAL_DRAW
		new TutorialData(UIState.CLASSIC_TUTORIAL_DRAW, new List<int>{-1} ),
		// CLASSIC_TUTORIAL_10
		new TutorialData(UIState.CLASSIC_TUTORIAL_10, new List<int>{-1, 14} ),
		// CLASSIC_TUTORIAL_END
		new TutorialData(UIState.CLASSIC_END_TUTORIAL, null )
	};
	/// <summary>
	/// Starts at -1 because ShowTutorial increments before reading, so its first call lands on step
	/// 0.
	/// </summary>
	private int currentTutorialStep = -1;
	/// <summary>
	/// Set by OnApplicationQuit so that OnDisable skips its teardown while the application shuts
	/// down.
	/// </summary>
	private bool quittingTheGame = false;

	public static void RegisterTutorialUIManager(TutorialUIManager m)
	{
		m_tutorialUIManager = m;
	}

	/// <summary>
	/// State is reset before base.OnEnable so that a re-enabled tutorial starts again from step 0
	/// with one card per draw.
	/// </summary>
	protected override void OnEnable()
	{
		CardGamelogic.CardsPerDraw = 1;
		CardGamelogic.TutorialFinish = false;
		currentTutorialStep = -1;
		base.OnEnable();
		UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
		
		foreach(GameObject arrow in TutorialArrows)
			arrow.SetActive(false);
	}

	protected override void OnDisable()
	{
		// Setting TutorialFinish here makes GoToTutorialOnExit send the player to HOME rather than
		// to TUTORIAL_PROMPT.
		if (!quittingTheGame) {
			base.OnDisable ();
			UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
			m_tutorialUIManager.ChangeState (UIState.NONE, null);
			Destroy (GameObject.Find ("ClassicTutorial-End"));
			CardGamelogic.TutorialFinish = true;
		}
	}

	private void OnApplicationQuit()
	{
		quittingTheGame = true;
	}
	
	protected override void UIManager_OnChangeUIStateEvent(UIState newState)
	{
		if(newState == UIState.CLASSIC_END_TUTORIAL){
			CardGamelogic.TutorialFinish = true;
			return;
		}
		// TUTORIAL_IDLE hands control back to the player: every card with no blockers becomes
		// active.
		if(newState == UIState.TUTORIAL_IDLE){
			foreach(CardBehaviour card in CardsOnTable){
				if(card.numberOfBlockerCards == 0)
					card.SetCardActive(true);
			}
		}
	}
	
	protected override bool LimitRefreshDeck()
	{
		return false;
	}

	public override void DealCards()
	{
		// The four foundations start with CardType.None and sit at the layout's top piles 0 to 3.
		for(int i=0;i<4;i++)
		{
			CardFoundation newFoundation = new CardFoundation(CardType.None, cardGameLayout.GetTopPileTransform(i));
			Foundations.Add(newFoundation);
		}

		StartCoroutine(DealTutorialCardsSequence());
	}

	/// <summary>
	/// Builds the scripted deck. The sorted cards are read in groups of four at i*4 to i*4+3 for i
	/// from 0 to 12 and spread over four temporary columns. The columns are then drained back into
	/// the deck, and finally sixteen named cards are put at fixed indices.
	/// </summary>
	public CardDeck GenerateTutorialCardDeck()
	{
		CardDeck newDeck = CardDeck.GenerateSortedCardDeck();

		List<Card>[] Table = new List<Card>[4];
		for(int i=0;i<4;i++)
			Table[i] = new List<Card>();

		//populate the table
		for(int i=0;i<13;i++)
		{
			// Even groups send their first and last cards to columns 0 and 1 and their middle two
			// to columns 2 and 3, and odd groups do the reverse, each pair in random order. For
			// example, for i = 1, cards 4 and 7 go to columns 2 and 3. Every column ends with 13
			// cards.
			if(i % 2 == 0)
			{
				if(Random.value < 0.5f)
				{
					Table[0].Add (newDeck.cards[i*4]);
					Table[1].Add (newDeck.cards[i*4+3]);
				}
				else
				{
					Table[1].Add (newDeck.cards[i*4]);
					Table[0].Add (newDeck.cards[i*4+3]);
				}

				if(Random.value < 0.5f)
				{
					Table[2].Add (newDeck.cards[i*4+1]);
					Table[3].Add (newDeck.cards[i*4+2]);
				}
				else
				{
					Table[3].Add (newDeck.cards[i*4+1]);
					Table[2].Add (newDeck.cards[i*4+2]);
				}
			}
			else
			{
				if(Random.value < 0.5f)
				{
					Table[2].Add (newDeck.cards[i*4]);
					Table[3].Add (newDeck.cards[i*4+3]);
				}
				else
				{
					Table[3].Add (newDeck.cards[i*4]);
					Table[2].Add (newDeck.cards[i*4+3]);
				}

				if(Random.value < 0.5f)
				{
					Table[0].Add (newDeck.cards[i*4+1]);
					Table[1].Add (newDeck.cards[i*4+2]);
				}
				else
				{
					Table[1].Add (newDeck.cards[i*4+1]);
					Table[0].Add (newDeck.cards[i*4+2]);
				}
			}
		}

		//clear the card deck
		newDeck.cards.Clear();

		// The first 24 cards come from a random position in a random column and go through
		// AddCard.
		for(int i=0; i<24; i++)
		{
			// An emptied column is passed over, as in the loop below.
			int randomColumn = 0;
			do{
				randomColumn = Random.Range(0, 4);
			}
			while (Table[randomColumn].Count == 0);
			int randomIndex = Random.Range(0, Table[randomColumn].Count);			
			
			Card newCard = Table[randomColumn][randomIndex];
			Table[randomColumn].Remove(newCard);	
			newDeck.AddCard(newCard);
		}
		
		// The remaining cards leave each column from index 0, so each column keeps its order, and
		// are appended straight to the cards list.
		while(Table[0].Count > 0 || Table[1].Count > 0 || Table[2].Count > 0 || Table[3].Count > 0)
		{
			int randomColumn = 0;
			do{
				randomColumn = Random.Range(0, 4);
			}
			while (Table[randomColumn].Count == 0);
			
			Card newCard = Table[randomColumn][0];
			Table[randomColumn].Remove(newCard);	
			newDeck.cards.Add(newCard);
		}
		
		// Sixteen specific cards are fetched with GetCard and held in secretDeck until they are
		// inserted below.
		CardDeck secretDeck = new CardDeck();
		secretDeck.AddCard(newDeck.GetCard(CardType.Club,13));
		secretDeck.AddCard(newDeck.GetCard(CardType.Heart,12));
		secretDeck.AddCard(newDeck.GetCard(CardType.Club,5));
		secretDeck.AddCard(newDeck.GetCard(CardType.Heart,8));
		secretDeck.AddCard(newDeck.GetCard(CardType.Spades,7));
		secretDeck.AddCard(newDeck.GetCard(CardType.Diamond,4));
		secretDeck.AddCard(newDeck.GetCard(CardType.Club,2));
		secretDeck.AddCard(newDeck.GetCard(CardType.Diamond,6));
		secretDeck.AddCard(newDeck.GetCard(CardType.Club,1));
		secretDeck.AddCard(newDeck.GetCard(CardType.Spades,11));
		secretDeck.AddCard(newDeck.GetCard(CardType.Heart,13));
		secretDeck.AddCard(newDeck.GetCard(CardType.Diamond,1));
		secretDeck.AddCard(newDeck.GetCard(CardType.Diamond,3));
		secretDeck.AddCard(newDeck.GetCard(CardType.Spades,10));
		secretDeck.AddCard(newDeck.GetCard(CardType.Club,11));
		secretDeck.AddCard(newDeck.GetCard(CardType.Diamond,10));

		// Inserts run in ascending index order, so a later insert never shifts an earlier one and
		// each card ends at exactly the index given. For example, Diamond 10 stays at 23 once Club
		// 2 goes in at 24.
		newDeck.cards.Insert(23, secretDeck.GetCard(CardType.Diamond,10));
		newDeck.cards.Insert(24, secretDeck.GetCard(CardType.Club,2));
		newDeck.cards.Insert(25, secretDeck.GetCard(CardType.Diamond,6));
		newDeck.cards.Insert(26, secretDeck.GetCard(CardType.Diamond,4));
		newDeck.cards.Insert(27, secretDeck.GetCard(CardType.Diamond,3));
		newDeck.cards.Insert(28, secretDeck.GetCard(CardType.Spades,10));
		newDeck.cards.Insert(29, secretDeck.GetCard(CardType.Spades,7));
		newDeck.cards.Insert(32, secretDeck.GetCard(CardType.Club,1));
		newDeck.cards.Insert(33, secretDeck.GetCard(CardType.Heart,8));
		newDeck.cards.Insert(36, secretDeck.GetCard(CardType.Club,11));
		newDeck.cards.Insert(38, secretDeck.GetCard(CardType.Club,5));
		newDeck.cards.Insert(43, secretDeck.GetCard(CardType.Heart,13));
		newDeck.cards.Insert(44, secretDeck.GetCard(CardType.Club,13));
		newDeck.cards.Insert(49, secretDeck.GetCard(CardType.Diamond,1));
		newDeck.cards.Insert(50, secretDeck.GetCard(CardType.Spades,11));
		newDeck.cards.Insert(51, secretDeck.GetCard(CardType.Heart,12));

		return newDeck;
	}

	IEnumerator DealTutorialCardsSequence()
	{
		CardPositionBeforeDeal = cardGameLayout.DeckHolder.transform.position;
		CardGamelogic.m_carddeck = GenerateTutorialCardDeck();
		
		CreateCards(cardGameLayout.Portrait_CardScaleMultiply, CardGamelogic.m_carddeck);
		
		// Each card is linked through AddBlockedCard to the card seven slots lower, for example
		// slot 8 to slot 1. Slots that are multiples of 8 (0, 8, 16, and so on) start interactable
		// and in AvailableCards.
		foreach(CardBehaviour card in CardsOnTable)
		{
			CardBehaviour lastCard = CardsOnTable.Find(delegate (CardBehaviour card2) {
				return (card2.CardSlot == card.CardSlot - 7);
			});
			
			if(lastCard != null)
				card.AddBlockedCard(lastCard);
			
			if(card.CardSlot % 8 == 0)
			{
				card.Interactable = true;
				AvailableCards.Add(card);
			}
		}
		
		// Empty slots for kings are assigned only after dealing completes; then the finish event
		// fires and the first step is shown.
		yield return StartCoroutine(DealCardsToTable());
		AssignEmptySlotForKings();
		
		OnFinishDealCardsEvent(this);
		ShowTutorial();
	}

	/// <summary>
	/// Advances one step after a half-second pause.
	/// </summary>
	IEnumerator Start_Match_2_Cards_Tutorial_Sequence()
	{
		yield return new WaitForSeconds(0.5f);
		ShowTutorial();
	}

	void ShowTutorial()
	{
		// Past the last entry the counter is still incremented, but nothing else changes.
		currentTutorialStep++;
		if(currentTutorialStep >= TutorialSteps.Count){
			Utilities.DebugLogError("Invalid index");
			return;
		}

		// All table cards are deactivated first, and ShowTutorialCards then reactivates only the
		// slots this step names.
		foreach(CardBehaviour card in CardsOnTable)
			card.SetCardInActive(true);

		TutorialData data = TutorialSteps[currentTutorialStep];

		// disable collider on DrawCardTrigger object
		triggerDrawCardScript.GetComponent<Collider>().enabled = false;

		CardsOnDeck[0].SetCardInActive(false);
		
		// The state change comes before ShowTutorialCards because both it and GetArrowPosition
		// branch on currentState.
		m_tutorialUIManager.ChangeState(data.tutorialUIState);
		ShowTutorialCards(data.cardSlots);

		// The free-play step turns the hint button on and stills the arrow, while the draw step
		// turns the button off.
		if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_PLAY){
			FindObjectOfType<HintController>().EnableHintButton();
			TutorialArrows[0].GetComponent<HintArrowBehaviour>().StopHintMotion();
		}else if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_DRAW){
			FindObjectOfType<HintController>().DisableHintButton();
		}

	}

	void ShowTutorialCards(List<int> cardSlots)
	{
		if(cardSlots == null || cardSlots.Count == 0)
		{
			foreach(GameObject arrow in TutorialArrows)
				arrow.SetActive(false);
			return;
		}
		
		TutorialArrows[0].SetActive(true);
		HintArrowBehaviour firstArrow = TutorialArrows[0].GetComponent<HintArrowBehaviour>();
		// The arrow's motion is stopped on every step except START, 10 and DRAW.
		if(m_tutorialUIManager.currentState != UIState.CLASSIC_TUTORIAL_START &&
		   m_tutorialUIManager.currentState != UIState.CLASSIC_TUTORIAL_10 &&
		   m_tutorialUIManager.currentState != UIState.CLASSIC_TUTORIAL_DRAW){
			firstArrow.StopHintMotion();
		}
		var destInfo = GetArrowPosition(cardSlots[0]);
		firstArrow.Init(this, destInfo.slot, destInfo.holderTransform, destInfo.extraOffset);

		// A single entry, as in the DRAW step, gets only Init and no BeginHintMotion.
		if(cardSlots.Count == 2)
		{
			var startInfo = GetArrowPosition(cardSlots[1]);
			StartCoroutine(firstArrow.BeginHintMotion(startInfo.slot, startInfo.holderTransform, startInfo.extraOffset));
		}
		// Only the draw step re-enables the deck card and the DrawCardTrigger collider that
		// ShowTutorial turned off, so tapping the deck works only at that point.
		if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_DRAW){
			CardsOnDeck[0].SetCardActive(false);
			triggerDrawCardScript.GetComponent<Collider>().enabled = true;
		}

	}

	/// <summary>
	/// Arrow target: either a table slot with a null holder, or a holder transform when slot is -2,
	/// plus an offset.
	/// </summary>
	private class HintInfo
	{
		public int slot;
		public Transform holderTransform;
		public Vector3 extraOffset;

		public HintInfo(int newSlot, Transform newTransform, Vector3 newOffset)
		{
			slot = newSlot;
			holderTransform = newTransform;
			extraOffset = newOffset;
		}
	}

	/// <summary>
	/// Resolves a TutorialSteps value to an arrow target. A real slot also activates the card in
	/// it, and -1 picks a holder by the current state. Any other state returns null for -1, so
	/// every -1 in TutorialSteps must fall on the ACE, KING, DRAW, 10 or 2 step.
	/// </summary>
	HintInfo GetArrowPosition(int slot)
	{
		if(slot != -1)
		{
			cardIndex = CardsOnTable.FindIndex(delegate(CardBehaviour card) {				
				return (card.CardSlot == slot);				
			});
			if(cardIndex > -1)
				CardsOnTable[cardIndex].SetCardActive(true);
			// Take the KING step {8, -1} as an example: slot 8 gets offset (0, -0.3, 0), and the
			// -1 becomes slot 0 with offset (0, -0.15, 0).
			if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_KING){
				return new HintInfo(slot, null, -1.0f*KING_OFFSET);
			}
			return new HintInfo(slot, null, Vector3.zero);
		}
		else
		{
			if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_ACE){
				return new HintInfo(-2, Foundations[0].FoundationTransform, -1.0f*SLOT_EMBED_OFFSET);
			}
			if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_KING){
				return new HintInfo(0, null, -1.0f*SLOT_EMBED_OFFSET);
			}
			if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_DRAW){
				return new HintInfo(-2, cardGameLayout.DeckHolder, -1.0f*DRAW_OFFSET);
			}
			if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_10){
				return new HintInfo(-2, cardGameLayout.DrawnCardHolder, Vector3.zero);
			}
			if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_2){
				return new HintInfo(-2, Foundations[0].FoundationTransform, -1.0f*SLOT_EMBED_OFFSET);
			}
		}
		Utilities.DebugLogError("Something wrong with the tutorial hint-arrows...");
		return null;
	}
	
	protected override void OnCardMoveToPileEvent(CardGamelogic cgl)
	{
		base.OnCardMoveToPileEvent(cgl);
		// Once the tutorial is finished, only the base handling runs.
		if(CardGamelogic.TutorialFinish)
		{
			return;
		}

		// In TUTORIAL_IDLE every unblocked card is freed; in any other state, moving a card to a
		// pile advances the tutorial.
		if(m_tutorialUIManager.currentState == UIState.TUTORIAL_IDLE)
		{
			foreach(CardBehaviour card in CardsOnTable){
				if(card.numberOfBlockerCards == 0)
					card.SetCardActive(true);
			}
		}
		else
			ShowTutorial();
	}

	public override void OnGameWin (CardGamelogic cgl)
	{
		UIManager.Instance.ChangeState(UIState.GAME_WIN_TUTORIAL);
	}
	
	/// <summary>
	/// In TUTORIAL_IDLE this frees unblocked cards and stops there while AnyValidMovesLeft finds a
	/// move; with none left, it falls through to the base handling. Moves during the 2 and PLAY
	/// steps skip the base handling and do not advance the tutorial.
	/// </summary>
	protected override void OnValidMoveEvent(CardGamelogic cgl, CardBehaviour cb = null)
	{
		if(m_tutorialUIManager.currentState == UIState.TUTORIAL_IDLE)
		{
			foreach(CardBehaviour card in CardsOnTable){
				if(card.numberOfBlockerCards == 0)
					card.SetCardActive(true);
			}
			if(AnyValidMovesLeft())
				return;
		}
		if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_2)
			return;
		if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_PLAY)
			return;
		base.OnValidMoveEvent(cgl, cb);
		if(CardGamelogic.TutorialFinish)
		{
			return;
		}
		
		// Clears the UI state and hides the arrows before the next step is drawn.
		m_tutorialUIManager.ChangeState(UIState.NONE);		
		foreach(GameObject arrow in TutorialArrows)
			arrow.SetActive(false);

		ShowTutorial();
	}

	protected override void OnDrawCardEvent (CardGamelogic cgl, CardBehaviour cb = null)
	{
		base.OnDrawCardEvent(cgl, cb);
		// Only the DRAW step advances the tutorial on a draw.
		if(m_tutorialUIManager.currentState == UIState.CLASSIC_TUTORIAL_DRAW)
			ShowTutorial();
	}

	/// <summary>
	/// Returns true if any of three checks finds a move, and keeps scanning after the first hit.
	/// </summary>
	bool AnyValidMovesLeft()
	{
		bool ret = false;

		foreach(CardBehaviour card in CardsOnTable)
		{
			CardFoundation f = null;
			// Any interactable card that CanGoToFoundation accepts counts as a move.
			if(card.Interactable && CanGoToFoundation(card, ref f))
				ret = true;
		}
		
		foreach(CardBehaviour cardKing in CardsOnTable)
		{
			// Kings who are on the second row or lower
			if(cardKing.GetCard().GetCardIntValue() != 13)
				continue;
			// A king qualifies if it is interactable in a slot above 7, or if it is the last drawn
			// card while more than one card has been drawn. Even then it counts only when an empty
			// king slot exists.
			if((cardKing.Interactable && cardKing.CardSlot > 7) || (DrawnCards.Count > 1 && cardKing == DrawnCards[DrawnCards.Count - 1])){
				// one available slot for king
				if(EmptySlotForKing.Count > 0)
					ret = true;
			}
		}
		
		foreach(CardBehaviour cardSrc in CardsOnTable)
		{		
			if(!cardSrc.Interactable)
				continue;
			// The source must have no parent or a non-interactable one. The destination must be
			// another interactable available card that IsValidMove accepts and that has no
			// interactable child.
			if(cardSrc.parentCard == null || !cardSrc.parentCard.Interactable)
			{
				foreach(CardBehaviour cardDest in AvailableCards)
				{	
					if(cardDest.GetCard().Equals(cardSrc.GetCard()))
						continue;
					
					if(!cardDest.Interactable)
						continue;

					if(IsValidMove(cardSrc.GetCard(), cardDest.GetCard())) 
					{
						// Destination card should not have a child
						if(cardDest.childCard != null && cardDest.childCard.Interactable)
							continue;
						ret = true;
					}
				}
			}
		}
		return ret;
	}

}
