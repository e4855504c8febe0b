using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CardGameFramework;
using SolitaireFramework;

/// <summary>
/// Klondike. Table slot n lies in row n / 7 and column n % 7 of the layout's grid; a card of a run
/// sits seven slots below its parent card. A card blocks (covers) the face-down card seven slots
/// above it. Foundation cards are in CardsOnPile as well as in their CardFoundation.
/// </summary>
public class ClassicSolitaireLogic : CardGamelogic {
	const float moveDuration = 0.3f;
	static readonly Quaternion faceUp = Quaternion.Euler(0f, 180f, 0f);

	/// <summary>
	/// The saved game, filled by PlayerStateController when the save is a Classic one.
	/// </summary>
	public static ClassicSolitaireGameData savedData;
	public static AutoCompleteController autoCompleteController;

	public List<CardFoundation> Foundations = new List<CardFoundation>();
	/// <summary>
	/// The face-up cards on the table.
	/// </summary>
	public List<CardBehaviour> AvailableCards = new List<CardBehaviour>();
	/// <summary>
	/// The top slots of the empty columns.
	/// </summary>
	public List<int> EmptySlotForKing = new List<int>();
	[HideInInspector]
	public Vector3 CardPositionBeforeDeal;

	Button m_autoCompleteButton;

	#region deal

	public override void DealCards() {
		for (int i = 0; i < 4; i++) {
			Foundations.Add(new CardFoundation(CardType.None, cardGameLayout.GetTopPileTransform(i)));
		}
		StartCoroutine(DealClassicCardsSequence());
	}

	IEnumerator DealClassicCardsSequence() {
		CardPositionBeforeDeal = cardGameLayout.DeckHolder.position;
		if (PlayerStateController.HasSavedData) {
			// A frame first, so the deck trigger and the new game screen's auto-complete button listen.
			yield return null;
			DealSavedCards();
		} else {
			// A restart keeps the deal; a new game has cleared the deck.
			if (m_carddeck == null) {
				m_carddeck = new ClassicSolitaireDeckCreation(cardGameLayout, CardsPerDraw).CreateDeck(GameModeManager.currentGameMode);
			}
			CreateCards(cardGameLayout.CardScaleMultiply, m_carddeck);

			foreach (CardBehaviour card in CardsOnTable) {
				CardBehaviour lastCard = CardsOnTable.Find(card2 => card2.CardSlot == card.CardSlot - 7);
				if (lastCard != null) {
					card.AddBlockedCard(lastCard);
				}
				if (card.CardSlot % 8 == 0) {
					card.Interactable = true;
					AvailableCards.Add(card);
				}
			}
			yield return StartCoroutine(DealCardsToTable());
		}
		AssignEmptySlotForKings();
		OnFinishDealCardsEvent(this);
		CheckGameState();
	}

	/// <summary>
	/// Cards 0 to 23 of the deck make the draw pile (card 23 on top), cards 24 to 51 wait at the deck
	/// for the table slots GetInitCardSlots()[51 - i]. scale is the cards' size in the world.
	/// </summary>
	public void CreateCards(float scale, CardDeck deck) {
		for (int i = 23; i >= 0; i--) {
			AddNewCard(deck.GetCard(i), CardsOnDeck, cardGameLayout.DeckHolder, scale);
		}
		List<int> slots = cardGameLayout.GetInitCardSlots();
		for (int i = 24; i < 52; i++) {
			AddNewCard(deck.GetCard(i), CardsOnTable, cardGameLayout.CardHolder, scale).CardSlot = slots[51 - i];
		}
		StackDeck();
		for (int i = 0; i < CardsOnTable.Count; i++) {
			CardsOnTable[i].transform.position = CardPositionBeforeDeal - new Vector3(0f, 0f, CardGameLayout.offsetOnZ * (i + 24));
		}
	}

	CardBehaviour AddNewCard(Card card, List<CardBehaviour> list, Transform holder, float scale) {
		GameObject cardObject = CreateCard(card, this, list);
		cardObject.transform.localScale = Vector3.one * scale;
		cardObject.transform.SetParent(holder);
		CardBehaviour cb = cardObject.GetComponent<CardBehaviour>();
		list.Add(cb);
		return cb;
	}

	/// <summary>
	/// Lays the deck at its holder, the first card (drawn next) nearest the camera.
	/// </summary>
	void StackDeck() {
		for (int i = 0; i < CardsOnDeck.Count; i++) {
			CardsOnDeck[i].transform.position = cardGameLayout.DeckHolder.position - new Vector3(0f, 0f, CardGameLayout.offsetOnZ * (CardsOnDeck.Count - i));
		}
	}

	/// <summary>
	/// Deals the table cards row by row to their slots; slots divisible by 8 turn face-up. A card
	/// lands on its slot in the layout of the moment, which a turn of the screen may have changed.
	/// </summary>
	protected IEnumerator DealCardsToTable() {
		isCardMoving = true;
		foreach (CardBehaviour card in CardsOnTable.OrderBy(c => c.CardSlot).ToList()) {
			card.isDealt = true;
			Vector3 slotPosition = GetSlotPosition(card.CardSlot);
			System.Action land = () => card.transform.position = GetSlotPosition(card.CardSlot);
			if (card.CardSlot % 8 == 0) {
				StartCoroutine(card.FlipCardCoroutine(slotPosition, faceUp, moveDuration, cardGameLayout.CardAnimationCurve, land));
			} else {
				StartCoroutine(card.MoveCardCoroutine(slotPosition, moveDuration, cardGameLayout.CardAnimationCurve, onFinish: land));
			}
			yield return new WaitForSeconds(Random.Range(cardGameLayout.RandomDealingDelay.x, cardGameLayout.RandomDealingDelay.y));
		}
		yield return new WaitForSeconds(moveDuration);
		isCardMoving = false;
	}

	public void AssignEmptySlotForKings() {
		EmptySlotForKing = Enumerable.Range(0, 7).Where(slot => !CardsOnTable.Exists(c => c.CardSlot == slot)).ToList();
	}

	/// <summary>
	/// Rebuilds the saved game: deck, drawn pile, table with its face-down cards and runs,
	/// foundations in order, the refresh count and the undo history.
	/// </summary>
	void DealSavedCards() {
		CardGameData data = savedData.cardGameData;
		m_carddeck = new CardDeck();
		foreach (CardData cardData in data.deck) {
			m_carddeck.AddCard(Card.GetCardFromJSON(cardData));
		}

		foreach (CardData cardData in data.CardsOnDeck) {
			CreateCardFromSavedData(cardData, this, CardsOnDeck, cardGameLayout.DeckHolder);
			CardsOnDeck.Last().Interactable = false;
		}
		StackDeck();

		foreach (CardData cardData in data.DrawnCards) {
			CreateCardFromSavedData(cardData, this, DrawnCards, cardGameLayout.DrawnCardHolder).transform.rotation = faceUp;
			DrawnCards.Last().Interactable = false;
		}
		if (DrawnCards.Count > 0) {
			DrawnCards.Last().Interactable = true;
		}
		LayDrawnCards(0f);

		// Saved in slot order, so the card above (slot - 7) is made first: face-down, this card
		// blocks it; face-up, it is this card's parent.
		foreach (CardData cardData in data.CardsOnTable) {
			CardBehaviour above = CardsOnTable.Find(c => c.CardSlot == cardData.CardSlot - 7);
			CardBehaviour card = CreateCardFromSavedData(cardData, this, CardsOnTable, cardGameLayout.CardHolder).GetComponent<CardBehaviour>();
			card.isDealt = true;
			card.transform.position = GetSlotPosition(card.CardSlot);
			if (card.numberOfBlockerCards == 0) {
				card.transform.rotation = faceUp;
			}
			if (above != null && above.numberOfBlockerCards > 0) {
				card.BlockedCards.Add(above);
			} else if (above != null) {
				card.parentCard = above;
				above.childCard = card;
				card.transform.SetParent(above.transform);
			}
		}

		for (int i = 0; i < Foundations.Count; i++) {
			foreach (CardData cardData in savedData.CardsOnFoundations[i].cardsOnFoundation) {
				CardBehaviour card = CreateCardFromSavedData(cardData, this, CardsOnPile, Foundations[i].FoundationTransform).GetComponent<CardBehaviour>();
				Foundations[i].CardsOnFoundation.Add(card);
				card.transform.position = FoundationPosition(Foundations[i]);
				card.transform.rotation = faceUp;
				card.Interactable = false;
			}
			if (Foundations[i].CardsOnFoundation.Count > 0) {
				Foundations[i].CardsOnFoundation.Last().Interactable = true;
			}
		}

		AvailableCards = CardsOnTable.FindAll(c => c.numberOfBlockerCards == 0);
		refreshDeck = data.MoveData.Count(move => move.MoveType == MoveType.RefreshDeck);
		ShowEmptyDeck(CardsOnDeck.Count == 0);
		if (UndoController.Instance != null) {
			LoadUndoData(data.MoveData, UndoController.Instance.MoveList);
		}
	}

	protected override void LoadDrawCardMove(ref List<CardMove> MoveList, CardMoveData move) {
		MoveList.Add(new DrawnCardMove(move.numberOfCardsDraw, this));
	}

	protected override void LoadValidGameMove(ref List<CardMove> MoveList, CardMoveData move) {
		ClassicSolitaireMoveData data = move.classicValidMove;
		MoveList.Add(new ValidClassicSolitaireCardMove(FindSavedCard(data.movedCard), FindSavedCard(data.previousParentCard), data.previousSlot, FindSavedCard(data.blockedCard)));
	}

	/// <summary>
	/// Null for unset card data (id 0 matches no card).
	/// </summary>
	CardBehaviour FindSavedCard(CardData cardData) {
		Card card = Card.GetCardFromJSON(cardData);
		CardBehaviour found;
		if (FindCardOnTable(card, out found) || FindCardOnPileList(card, out found) || FindCardOnDrawnList(card, out found)) {
			return found;
		}
		return null;
	}

	public override void RestartGame() {
		base.RestartGame();
		isCardMoving = false;
		disableCardMotion = false;
		Foundations.Clear();
		AvailableCards.Clear();
		EmptySlotForKing.Clear();
	}

	#endregion

	#region rules

	protected bool IsValidMove(Card cardToMove, Card cardToCheck) {
		return IsRed(cardToMove) != IsRed(cardToCheck) && cardToMove.GetCardIntValue() == cardToCheck.GetCardIntValue() - 1;
	}

	static bool IsRed(Card card) {
		return card.GetCardSuit() == CardType.Diamond || card.GetCardSuit() == CardType.Heart;
	}

	/// <summary>
	/// A single card, not already on a foundation, that a foundation takes (the first empty one for
	/// an ace).
	/// </summary>
	protected bool CanGoToFoundation(CardBehaviour card, ref CardFoundation foundation) {
		if (card.childCard != null || card.myCardList == CardsOnPile) {
			return false;
		}
		foundation = Foundations.Find(f => f.CanAddCard(card.GetCard()));
		return foundation != null;
	}

	CardBehaviour FindTableTarget(CardBehaviour card) {
		return AvailableCards.Find(c => c.childCard == null && c.Interactable && IsValidMove(card.GetCard(), c.GetCard()));
	}

	/// <summary>
	/// A king goes to an empty column, unless it already heads a column.
	/// </summary>
	bool CanGoToEmptySlot(CardBehaviour card) {
		return card.GetCard().GetCardIntValue() == 13 && EmptySlotForKing.Count > 0
			&& !(card.myCardList == CardsOnTable && card.parentCard == null && card.CardSlot < 7);
	}

	/// <summary>
	/// A move worth making: to a foundation, or of a run onto a card or into an empty column, when
	/// the run lies on no other card or the card it uncovers can then go to a foundation (else it
	/// would only move sideways). Foundation cards do not count.
	/// </summary>
	public override bool IsCardCanMove(CardBehaviour card) {
		CardFoundation foundation = null;
		if (!card.Interactable || card.myCardList == CardsOnPile) {
			return false;
		}
		return CanGoToFoundation(card, ref foundation) || (card.parentCard == null || Foundations.Exists(f => f.CanAddCard(card.parentCard.GetCard())))
			&& (FindTableTarget(card) != null || CanGoToEmptySlot(card));
	}

	public override bool CheckCardCanMove(List<CardBehaviour> ListToCheck, ref List<CardBehaviour> hints) {
		foreach (CardBehaviour card in ListToCheck) {
			if (IsCardCanMove(card)) {
				hints.Add(card);
			}
		}
		return hints.Count > 0;
	}

	#endregion

	#region moves

	/// <summary>
	/// Plays the card to its best target: a foundation, a card on the table, an empty column. A card
	/// still in the deck is drawn.
	/// </summary>
	public override void OnTapCard(CardBehaviour card) {
		if (isCardMoving) {
			return;
		}
		if (card.myCardList == CardsOnDeck) {
			DrawCard();
			return;
		}
		CardFoundation foundation = null;
		CardBehaviour target = FindTableTarget(card);
		if (CanGoToFoundation(card, ref foundation)) {
			StartCoroutine(MoveToFoundation(card, foundation));
		} else if (target != null) {
			StartCoroutine(MoveToCard(card, target));
		} else if (CanGoToEmptySlot(card)) {
			StartCoroutine(MoveToSlot(card, EmptySlotForKing[0]));
		} else {
			InvalidMove(card);
		}
	}

	/// <summary>
	/// Plays the card to the foundation or column nearest to where it was dropped, onto a playable
	/// card; dropped back on its own place, or dragged from the deck, it returns there.
	/// </summary>
	public override void OnEndDragCard(CardBehaviour card) {
		Vector3 drop = card.transform.position;
		CardFoundation foundation = Foundations.OrderBy(f => Vector2.Distance(f.FoundationTransform.position, drop)).First();
		int ownColumn = card.myCardList == CardsOnTable ? GetColumnFromCardSlot(card.CardSlot) : -1;
		int column = Enumerable.Range(0, 7).OrderBy(c => Vector2.Distance(ColumnEnd(c, card).position, drop)).First();
		var columnEnd = ColumnEnd(column, card);
		CardBehaviour target = columnEnd.card;

		if (Vector2.Distance(foundation.FoundationTransform.position, drop) < Vector2.Distance(columnEnd.position, drop)) {
			if (foundation.CardsOnFoundation.Contains(card)) {
				StartCoroutine(card.MoveBackToOriginalPosition());
			} else if (card.childCard == null && card.myCardList != CardsOnPile && foundation.CanAddCard(card.GetCard())) {
				StartCoroutine(MoveToFoundation(card, foundation));
			} else {
				InvalidMove(card);
			}
		} else if (column == ownColumn || card.myCardList == CardsOnDeck) {
			StartCoroutine(card.MoveBackToOriginalPosition());
		} else if (target != null && target.Interactable && target.numberOfBlockerCards == 0 && IsValidMove(card.GetCard(), target.GetCard())) {
			StartCoroutine(MoveToCard(card, target));
		} else if (target == null && card.GetCard().GetCardIntValue() == 13) {
			StartCoroutine(MoveToSlot(card, column));
		} else {
			InvalidMove(card);
		}
	}

	void InvalidMove(CardBehaviour card) {
		Utilities.DebugLog("Invalid move: " + card.GetCard());
		OnInvalidMoveEvent(this);
	}

	/// <summary>
	/// The last card of a column, leaving out the dragged card's run, or its empty top slot.
	/// </summary>
	(CardBehaviour card, Vector3 position) ColumnEnd(int column, CardBehaviour dragged) {
		CardBehaviour last = CardsOnTable.Where(c => GetColumnFromCardSlot(c.CardSlot) == column
			&& !(dragged.myCardList == CardsOnTable && GetColumnFromCardSlot(dragged.CardSlot) == column && c.CardSlot >= dragged.CardSlot))
			.OrderBy(c => c.CardSlot).LastOrDefault();
		return (last, last != null ? last.transform.position : GetSlotPosition(column));
	}

	public IEnumerator MoveToFoundation(CardBehaviour card, CardFoundation foundation, bool isUndo = false) {
		return MoveCard(card, null, 0, foundation, isUndo);
	}

	public IEnumerator MoveToCard(CardBehaviour card, CardBehaviour parentCard, bool isUndo = false) {
		return MoveCard(card, parentCard, parentCard.CardSlot + 7, null, isUndo);
	}

	public IEnumerator MoveToSlot(CardBehaviour card, int slot, bool isUndo = false) {
		return MoveCard(card, null, slot, null, isUndo);
	}

	/// <summary>
	/// Moves the card (with its run) onto parentCard, to the table slot, or onto the foundation.
	/// A move that is not an undo is recorded for undo, turns up the card it uncovers, and raises
	/// the move events once the card lands.
	/// </summary>
	IEnumerator MoveCard(CardBehaviour card, CardBehaviour parentCard, int slot, CardFoundation foundation, bool isUndo) {
		isCardMoving = true;
		CardFoundation fromFoundation = Foundations.Find(f => f.CardsOnFoundation.Contains(card));
		bool fromDrawnCards = card.myCardList == DrawnCards;
		if (!isUndo && UndoController.Instance != null) {
			int previousSlot = fromDrawnCards ? -1 : fromFoundation != null ? -(10 + Foundations.IndexOf(fromFoundation)) : card.CardSlot;
			UndoController.Instance.MoveList.Add(new ValidClassicSolitaireCardMove(card, card.parentCard, previousSlot, card.BlockedCards.FirstOrDefault()));
		}

		DetachCard(card);
		card.parentCard = parentCard;

		Vector3 position;
		if (foundation != null) {
			if (foundation.CardsOnFoundation.Count > 0) {
				foundation.CardsOnFoundation.Last().Interactable = false;
			}
			foundation.CardsOnFoundation.Add(card);
			TransferCardToNewCardList(card, CardsOnPile, foundation.FoundationTransform);
			position = FoundationPosition(foundation);
		} else {
			TransferCardToNewCardList(card, CardsOnTable, parentCard != null ? parentCard.transform : cardGameLayout.CardHolder);
			if (parentCard != null) {
				parentCard.childCard = card;
			}
			for (CardBehaviour c = card; c != null; c = c.childCard, slot += 7) {
				c.CardSlot = slot;
			}
			position = GetSlotPosition(card.CardSlot);
		}

		if (!isUndo) {
			UnblockCards(card);
			card.BlockedCards.Clear();
		}
		if (fromDrawnCards) {
			LayDrawnCards(moveDuration);
		}
		AvailableCards = CardsOnTable.FindAll(c => c.numberOfBlockerCards == 0);
		AssignEmptySlotForKings();

		yield return StartCoroutine(card.MoveCardCoroutine(position, moveDuration, cardGameLayout.CardAnimationCurve));
		isCardMoving = false;
		if (isUndo) {
			yield break;
		}

		if (foundation != null) {
			CardGameParticles.Instance.ShowOnPileParticle(position);
			OnCardMoveToPileEvent(this);
		}
		OnValidMoveEvent(this, card);
		CheckGameState();
	}

	/// <summary>
	/// Undo of a move from the drawn pile: the card goes back on top of it.
	/// </summary>
	public IEnumerator MoveToDrawnCards(CardBehaviour card) {
		isCardMoving = true;
		DetachCard(card);
		if (DrawnCards.Count > 0) {
			DrawnCards.Last().Interactable = false;
		}
		TransferCardToNewCardList(card, DrawnCards, cardGameLayout.DrawnCardHolder);
		LayDrawnCards(moveDuration);
		AvailableCards = CardsOnTable.FindAll(c => c.numberOfBlockerCards == 0);
		AssignEmptySlotForKings();
		yield return new WaitForSeconds(moveDuration);
		card.Interactable = true;
		isCardMoving = false;
	}

	/// <summary>
	/// Takes the card off its parent card or its foundation.
	/// </summary>
	void DetachCard(CardBehaviour card) {
		CardFoundation foundation = Foundations.Find(f => f.CardsOnFoundation.Contains(card));
		if (card.parentCard != null) {
			card.parentCard.childCard = null;
			card.parentCard = null;
		}
		if (foundation != null) {
			foundation.CardsOnFoundation.Remove(card);
			if (foundation.CardsOnFoundation.Count > 0) {
				foundation.CardsOnFoundation.Last().Interactable = true;
			}
		}
	}

	/// <summary>
	/// Undo of a move that turned blockedCard up: cardToBlock covers it again, face-down.
	/// </summary>
	public override void BlockCard(CardBehaviour cardToBlock, CardBehaviour blockedCard) {
		cardToBlock.AddBlockedCard(blockedCard);
		blockedCard.SetCardInActive(false);
		StartCoroutine(blockedCard.FlipCardCoroutine(blockedCard.transform.position, Quaternion.identity, moveDuration));
		AvailableCards.Remove(blockedCard);
	}

	/// <summary>
	/// Lays the drawn pile at its holder; with more than one card per draw the last CardsPerDraw
	/// cards fan out, the top card rightmost.
	/// </summary>
	void LayDrawnCards(float duration) {
		int firstFanned = DrawnCards.Count - CardsPerDraw;
		for (int i = 0; i < DrawnCards.Count; i++) {
			Vector3 position = cardGameLayout.DrawnCardHolder.position - new Vector3(0f, 0f, (i + 1) * CardGameLayout.offsetOnZ);
			if (CardsPerDraw > 1) {
				position -= cardGameLayout.GetOffsetPositionFor3CardsDraw(Mathf.Max(0, i - firstFanned));
			}
			StartCoroutine(DrawnCards[i].MoveCardCoroutine(position, duration));
		}
	}

	Vector3 FoundationPosition(CardFoundation foundation) {
		return foundation.FoundationTransform.position - new Vector3(0f, 0f, CardGameLayout.offsetOnZ * foundation.CardsOnFoundation.Count);
	}

	public override void DrawCard() {
		if (!isCardMoving) {
			StartCoroutine(DrawCardSequence());
		}
	}

	IEnumerator DrawCardSequence() {
		yield return StartCoroutine(DrawnCardSequence());
		CheckGameState();
	}

	/// <summary>
	/// Win with all cards on the foundations; else the auto-complete button once the deck is spent
	/// and every table card is up; else a loss when no move, draw or refresh is left.
	/// </summary>
	void CheckGameState() {
		if (CardsOnPile.Count == 52) {
			OnGameWin(this);
		} else if (CardsOnDeck.Count == 0 && DrawnCards.Count == 0 && CardsOnTable.TrueForAll(c => c.numberOfBlockerCards == 0)) {
			if (autoCompleteController != null) {
				// Each game screen brings its own button.
				if (m_autoCompleteButton != autoCompleteController.AutoCompleteButton) {
					m_autoCompleteButton = autoCompleteController.AutoCompleteButton;
					m_autoCompleteButton.onClick.AddListener(AutoComplete);
				}
				autoCompleteController.TriggerAutoCompleteButtonAnimation();
			}
		} else {
			List<CardBehaviour> hints = new List<CardBehaviour>();
			if (!CheckCardCanMove(PlayableCards(), ref hints) && !CanDrawCard()) {
				UIManager.Instance.ChangeState(UIState.GAME_LOSE);
			}
		}
	}

	/// <summary>
	/// The auto-complete button: every card goes to the foundations, the lowest first.
	/// </summary>
	public void AutoComplete() {
		if (!isCardMoving) {
			StartCoroutine(AutoCompleteSequence());
		}
	}

	IEnumerator AutoCompleteSequence() {
		CardFoundation foundation = null;
		CardBehaviour card;
		while ((card = PlayableCards().OrderBy(c => c.GetCard().GetCardIntValue()).FirstOrDefault(c => CanGoToFoundation(c, ref foundation))) != null) {
			yield return StartCoroutine(MoveToFoundation(card, foundation));
		}
	}

	#endregion

	#region hints

	/// <summary>
	/// Arrows at the card and at where it goes.
	/// </summary>
	public override IEnumerator ShowOneCardHint(CardBehaviour card) {
		CardFoundation foundation = null;
		CardBehaviour target = FindTableTarget(card);
		Transform targetTransform;
		if (CanGoToFoundation(card, ref foundation)) {
			targetTransform = foundation.FoundationTransform;
		} else if (target != null) {
			targetTransform = target.transform;
		} else {
			targetTransform = ((ClassicSolitaireLayout)cardGameLayout).EmptySlotsUI[EmptySlotForKing[0]];
		}
		Utilities.DebugLog("Hint: " + card.GetCard() + " to " + targetTransform.name);
		EnableHintArrow(new Transform[] { card.transform, targetTransform });
		yield return null;
	}

	#endregion
}
