using UnityEngine;
using System.Collections.Generic;
using CardGameFramework;
using System.Linq;

/// <summary>
/// Builds 52-card decks: indices 0 to 23 are the draw pile and 24 to 51 are the table cards.
/// </summary>
public class ClassicSolitaireDeckCreation {
	CardDeck m_carddeck;
	CardGameLayout cardGameLayout;
	int cardsEachDraw;
	int losingDecks = 0;

    public ClassicSolitaireDeckCreation(CardGameLayout layout, int cardsPerDraw) {
		cardGameLayout = layout;
        cardsEachDraw = cardsPerDraw;
	}

	/// <summary>
	/// Creates a Winnable card deck for multiple game modes
	/// </summary>
	/// <param name="currentGameMode">Game mode to decide what kind of card deck to generate!</param>
	/// <returns>Card Deck to use to create the game board!</returns>
	public CardDeck CreateDeck(GameModeManager.GameMode currentGameMode) {
		if (currentGameMode == GameModeManager.GameMode.RANDOM) {
			m_carddeck = GenerateRandomCardDeck();
		} else {
			// Reset here so the debug count covers only the attempts of this call.
			losingDecks = 0;

			// Regenerates until the simulation accepts a deck; there is no attempt limit, so a
			// simulation that never succeeds loops forever.
			do {
				m_carddeck = GenerateClassicWinningCardDeck();
			} while (!WinnableDeck());
		}

		return m_carddeck;
	}

	/// <summary>
	/// Creates a card deck, at random, that has at least 1 meaningful move
	/// </summary>
	private CardDeck GenerateRandomCardDeck() {
		// Retries shuffles until an opening move exists: an ace anywhere in the draw pile or on a
		// table slot divisible by 8, a draw card that fits on such a card, or two such cards that
		// fit on each other.
		List<int> kingsSlot = new List<int>();
		CardDeck cDeck = CardDeck.GenerateRegularCardDeck();
		// Never reset inside the loop, so once set it ends the loop after that pass.
		bool hasAvailableMove = false;

		do {
			kingsSlot.Clear();
			cDeck.ShuffleDeck();
			List<int> initCardSlots = cardGameLayout.GetInitCardSlots();

			// Goes through once to figure out the hasAvailableMove and also keeping track of the kings on the board
			for (int i = 0; i < 52; i++) {
				if (i < 24) { // Deck of cards
					if (cDeck.cards[i].GetCardIntValue() == 1) {
						hasAvailableMove = true;
					}
				} else {
					// Represents the first card on the finished table, aka the king
					if (initCardSlots[51 - i] % 8 == 0) {
						kingsSlot.Add(i);

						if (cDeck.cards[i].GetCardIntValue() == 1) {
							hasAvailableMove = true;
						}
					}
				}
			}
			
			// If not meaningful move on the board, search the deck one more time to find a card to put onto a king!
			if (!hasAvailableMove) {
				for (int i = 0; i < 24; i++) {
					foreach(int kingIndex in kingsSlot) {
						if (IsValidMove(cDeck.cards[i], cDeck.cards[kingIndex])) {
							hasAvailableMove = true;
						}
					}
				}
				
				// Final check on a winnable deck, for the board to see if there is any matches at all. So if there is one JC, you need to have another card of value 12 and opposite color! (QH/QD)
				if (!hasAvailableMove) {
					foreach (int kingIndex in kingsSlot) {
						foreach (int comparetoIndex in kingsSlot) {
							if (kingIndex != comparetoIndex) {
								if (IsValidMove(cDeck.cards[kingIndex], cDeck.cards[comparetoIndex])) {
									hasAvailableMove = true;
								}

								if (IsValidMove(cDeck.cards[comparetoIndex], cDeck.cards[kingIndex])) {
									hasAvailableMove = true;
								}
							}
						}
					}
				}
			}

		} while (!hasAvailableMove);

		return cDeck;
	}

	/// <summary>
	/// Generates a Deck of Card only to use if Game Mode is Classic.
	/// </summary>
	private CardDeck GenerateClassicWinningCardDeck(){
		// Splits the sorted deck into four piles so each pile alternates colour rank by rank; the
		// code assumes four consecutive cards per rank, indices i*4 to i*4+3, with +0/+3 one
		// colour and +1/+2 the other.
		CardDeck cd = CardDeck.GenerateSortedCardDeck();
		List<Card>[] catArrays = new List<Card>[4];
		catArrays[0] = new List<Card>();
		catArrays[1] = new List<Card>();
		catArrays[2] = new List<Card>();
		catArrays[3] = new List<Card>();

		for (int i = 0; i < 13; i++) {
			if (i % 2 == 0) {
				if (Random.value < 0.5f) {
					catArrays[0].Add(cd.cards[i * 4]);
					catArrays[1].Add(cd.cards[((i * 4) + 3)]);
				} else {
					catArrays[1].Add(cd.cards[i * 4]);
					catArrays[0].Add(cd.cards[((i * 4) + 3)]);
				}

				if (Random.value < .5f) {
					catArrays[2].Add(cd.cards[(i * 4) + 1]);
					catArrays[3].Add(cd.cards[(i * 4) + 2]);
				} else {
					catArrays[3].Add(cd.cards[(i * 4) + 1]);
					catArrays[2].Add(cd.cards[(i * 4) + 2]);
				}
			} else {
				if (Random.value < 0.5f) {
					catArrays[2].Add(cd.cards[i * 4]);
					catArrays[3].Add(cd.cards[((i * 4) + 3)]);
				} else {
					catArrays[3].Add(cd.cards[i * 4]);
					catArrays[2].Add(cd.cards[((i * 4) + 3)]);
				}

				if (Random.value < .5f) {
					catArrays[0].Add(cd.cards[(i * 4) + 1]);
					catArrays[1].Add(cd.cards[(i * 4) + 2]);
				} else {
					catArrays[1].Add(cd.cards[(i * 4) + 1]);
					catArrays[0].Add(cd.cards[(i * 4) + 2]);
				}
			}
		}
		cd.cards.Clear();

		// The 24 draw cards come from random positions in random piles; picking retries until it
		// hits a non-empty pile.
		for (int i = 0; i < 24; ++i) {
			int rand;
			do {
				rand = Random.Range(0, 4);
			} while (catArrays[rand].Count == 0);
			int randIndex = Random.Range(0, catArrays[rand].Count);
			Card card = catArrays[rand][randIndex];

			catArrays[rand].Remove(card);
			cd.cards.Add(card);
		}

		 // The rest go to the table taking each pile's front card, so each pile keeps ascending
		 // rank order within the table section.
		 while(catArrays[0].Count > 0 || catArrays[1].Count > 0 || catArrays[2].Count > 0 || catArrays[3].Count > 0) {
			int rand = 0;
			do {
				rand = Random.Range(0, 4);
			} while (catArrays[rand].Count == 0);
			Card card = catArrays[rand][0];

			catArrays[rand].Remove(card);
			cd.cards.Add(card);
		}

		// Makes sure there is at most 1 ace among the first 7 table cards
		// Grabs the index of where the first segment of 7 cards start
		int[] splitIndices = { 0, 2, 5, 9, 14, 20, 27 };

		// aceColumns holds the indices of columns whose first card is an ace.
		List<int> aceColumns = new List<int>();
		for (int i = 0; i < 7; i++) {
			if(cd.cards[splitIndices[i] + 24].GetCardIntValue() == 1) {
				aceColumns.Add(i);
			}
		}

		// Its ok to have one ace, so every ace after the first one gets swapped out.
		// This is only done if we have more than 1 ace.
		if (aceColumns.Count > 1) {
			for (int i = 1; i < aceColumns.Count; i++) {
				int currentIndex = aceColumns[i];
				int comparingIndex = 1;
				Card replaceCard;

				do {
					// Swaps with the card just before the start of a random column 1 to 6,
					// skipping aces; this retries forever if all six are aces.
					comparingIndex = Random.Range(1, 7);
					replaceCard = cd.cards[splitIndices[comparingIndex] - 1 + 24];
	
				} while (replaceCard.GetCardIntValue() == 1);

				// Swap the index we are currnetly on with a random index
				cd.cards[splitIndices[comparingIndex] - 1 + 24] = cd.cards[splitIndices[currentIndex] + 24];
				cd.cards[splitIndices[currentIndex] + 24] = replaceCard;
			}
		}

		// Shuffles the current front card of each of the first index columns, then shifts offsets
		// back one so the next pass handles the prior card with one column fewer.
		for (int index = 7; index > 1; index--) {
			// Mix up the hand as the pile gets more cards
			for (int mix = 0; mix < (index * 8); mix++) {
				// Random swap partners; the number of swaps grows with index, e.g. 56 swaps when
				// index is 7.
				int randFlipIndex = Random.Range(0, index);
				int randomFlipIndex = Random.Range(0, index);
				Card temp = cd.cards[splitIndices[randomFlipIndex] + 24];

				cd.cards[splitIndices[randomFlipIndex] + 24] = cd.cards[splitIndices[randFlipIndex] + 24];
				cd.cards[splitIndices[randFlipIndex] + 24] = temp;
			}

			// Move up the split indices
			for (int i = 0; i < index - 1; i++) {
				splitIndices[i] = splitIndices[i + 1] - 1;
			}
		}

		return cd;
	}


	/// <summary>
	/// Checks if the game is winnable or not.
	/// </summary>
	/// <returns><c>true</c>, if deck was winnable, <c>false</c> otherwise.</returns>
	bool WinnableDeck(){
		// Greedy simulation: moves aces, kings and fitting cards until no table card is left (win)
		// or no move is found (loss); spent draw cards leave only the table's moves.
		List<WinCard> winDeck = new List<WinCard>();
		List<WinCard> winAvailableCards = new List<WinCard>();
		List<WinCard> winMatchingAvailCards = new List<WinCard>();

		List<WinCard> winCardsOnTable = new List<WinCard>();
		List<WinCard>[] winFoundations = new List<WinCard>[4];
		int[] topFoundationIndex = new int[4];
		int emptyFoundation = 0;

		winFoundations[0] = new List<WinCard>();
		winFoundations[1] = new List<WinCard>();
		winFoundations[2] = new List<WinCard>();
		winFoundations[3] = new List<WinCard>();
		topFoundationIndex[0] = 0;
		topFoundationIndex[1] = 0;
		topFoundationIndex[2] = 0;
		topFoundationIndex[3] = 0;
		emptyFoundation = 0;

		//Create the WinnableCard Deck
		List<int> kingSlots = new List<int>();
		// Reverse order, so winDeck[0] is card 23 and the table list begins with card 51.
		for (int i = 51; i >= 0; --i) {
			Card currentCard = m_carddeck.GetCard(i);

			if (i < 24) {
				winDeck.Add(new WinCard(currentCard, -1));
			} else {
				winCardsOnTable.Add(new WinCard(currentCard, cardGameLayout.GetInitCardSlots()[51-i]));
			}
		}
		foreach (WinCard winCard in winCardsOnTable) {
			// The card at slot minus 7 sits under this one and becomes available once this card
			// moves.
			WinCard blockingCard = winCardsOnTable.Find(card => card.slot == winCard.slot - 7);
			if (blockingCard != null) {
				winCard.blockedCard = blockingCard;
			}
			if (winCard.slot % 8 == 0) {
				winMatchingAvailCards.Add(winCard);
			}
		}

		int winDeckOffset = 0;
		// Starts reachable draw cards from offset 0, which the helper treats as offset 2.
		GetAvailableDeckCardsForWinning(winDeck, winAvailableCards, 0);

		bool winMoveAvailable = false;
		while (winMatchingAvailCards.Count > 0) {
			winMoveAvailable = false;

			// Table cards are tried first; draw cards only when the table has no move.
			winMoveAvailable = FindAvailableMove(winMatchingAvailCards, winMatchingAvailCards, kingSlots, ref emptyFoundation, topFoundationIndex, winFoundations, ref winDeckOffset, 
						winCardsOnTable);

			if (!winMoveAvailable) {
				bool checkedTop = false;
				do {
					winMoveAvailable = FindAvailableMove(winAvailableCards, winMatchingAvailCards, kingSlots, ref emptyFoundation, topFoundationIndex, winFoundations, ref winDeckOffset,
								winCardsOnTable, winDeck, winMatchingAvailCards);					
					if (winMoveAvailable) {
						checkedTop = true;
						GetAvailableDeckCardsForWinning(winDeck, winAvailableCards, winDeckOffset);
						winDeckOffset = 0;
					}
				} while (winMoveAvailable && (winDeck.Count > 0 && winAvailableCards.Count > 0)); 

				// Any draw move in that inner loop counts as progress for the outer loop.
				if (checkedTop) {
					winMoveAvailable = true;
					checkedTop = false;
				}
				winDeckOffset = 0;
				GetAvailableDeckCardsForWinning(winDeck, winAvailableCards, winDeckOffset);
			}

			if (!winMoveAvailable) {
				losingDecks++;
				return false;
			}
		}

		Utilities.DebugLog("Found " + losingDecks + " losing decks before finding a winner!");
		losingDecks = 0;
		return true;
	}

	/// <summary>
	/// Applies the first move found, in order ace, king to a free column, foundation, stack;
	/// returns whether a move was made.
	/// </summary>
	private bool FindAvailableMove(List<WinCard> winAvailableCards, List<WinCard> winMatchingAvailableCards, List<int> kingSlots, ref int emptyFoundation, int[] topFoundationIndex, List<WinCard>[] winFoundations, ref int winDeckOffset, 
				List<WinCard> winCardsOnTable, List<WinCard> winCardsOnDeck = null, List<WinCard> winOtherAvailableCards = null){

		foreach (WinCard availCard in winAvailableCards) {
			// Use an ace if it is in the deck
			if (availCard.card.GetCardIntValue() == 1) {
				MoveWinCardToFoundation(availCard, winAvailableCards, winFoundations[emptyFoundation]);

				// Each ace opens the next foundation, so emptyFoundation counts started
				// foundations and topFoundationIndex[f] holds its top rank.
				topFoundationIndex[emptyFoundation]++;
				emptyFoundation++;
				if (winCardsOnDeck != null) {
					// Stores the index before the removed card so the next draw window resumes
					// there; -1 becomes the default start 2.
					winDeckOffset = winCardsOnDeck.IndexOf(availCard) - 1;
					winCardsOnDeck.Remove(availCard);
				}

				// Emptying slots 0 to 6 frees a column for a king.
				if (availCard.slot > -1 && availCard.slot < 7) {
					kingSlots.Add(availCard.slot);
				}
				return true;
			} else if (availCard.card.GetCardIntValue() == 13 && kingSlots.Count > 0) { // You can always put your king card first as the base card when playing
				if (availCard.slot > 6 || availCard.slot == -1) {
					availCard.slot = kingSlots[0];
					kingSlots.RemoveAt(0);

					if (availCard.blockedCard != null) {
						winAvailableCards.Add(availCard.blockedCard);
						availCard.blockedCard = null;
					}

					// If the card was a child, change the rest of the tree's slot
					WinCard usableCheck = availCard;
					while (usableCheck.usableChild != null) {
						usableCheck.usableChild.slot = usableCheck.slot + 7;

						usableCheck = usableCheck.usableChild;
					}

					if (winCardsOnDeck != null) {
						winDeckOffset = winCardsOnDeck.IndexOf(availCard) - 1;
						winCardsOnDeck.Remove(availCard);
						winCardsOnTable.Add(availCard);
						winOtherAvailableCards.Add(availCard);
					}

					return true;
				}
			}

			if (emptyFoundation > 0) {
				// Normal play to go ahead and play as much as possible if it is the only card to play
				for (int foundationIndex = 0; foundationIndex < emptyFoundation; foundationIndex++) {
					// Only cards without a stacked child may go up, so no chain is split.
					if (availCard.card.GetCardIntValue() == (topFoundationIndex[foundationIndex] + 1) && availCard.card.GetCardSuit() == winFoundations[foundationIndex][0].card.GetCardSuit() && availCard.usableChild == null) { // The card fits on this foundation, so move it there
						MoveWinCardToFoundation(availCard, winAvailableCards, winFoundations[foundationIndex]);

						topFoundationIndex[foundationIndex]++;
						if (winCardsOnDeck != null) {
							winDeckOffset = winCardsOnDeck.IndexOf(availCard) - 1;
							winCardsOnDeck.Remove(availCard);
						}

						if (availCard.slot > -1 && availCard.slot < 7) {
							kingSlots.Add(availCard.slot);
						}
						return true;
					}
				}
			}

			foreach (WinCard card in winMatchingAvailableCards) {
				// A card can be stacked only if it is not already stacked on something and the
				// target has nothing on top of it.
				if (availCard != card && IsValidMove(availCard.card, card.card) && availCard.usableParent == null && card.usableChild == null) {
					if (availCard.blockedCard != null) {
						winAvailableCards.Add(availCard.blockedCard);
						availCard.blockedCard = null;
					}

					if (availCard.slot > -1 && availCard.slot < 7) {
						kingSlots.Add(availCard.slot);
					}

					availCard.slot = card.slot + 7;
					availCard.usableParent = card;
					card.usableChild = availCard;
					if (winCardsOnDeck != null) {
						winDeckOffset = winCardsOnDeck.IndexOf(availCard) - 1;
						winCardsOnDeck.Remove(availCard);
						winCardsOnTable.Add(availCard);
						winOtherAvailableCards.Add(availCard);
					}

					// If the card was a child, change the rest of the tree's slot
					WinCard usableCheck = availCard;
					// Renumbers the stack under the moved card so each child is 7 slots below its
					// parent.
					while (usableCheck.usableChild != null) {
						usableCheck.usableChild.slot = usableCheck.slot + 7;

						usableCheck = usableCheck.usableChild;
					}

					return true;
				}
			}
		}

		return false;
	}

	private void MoveWinCardToFoundation(WinCard card, List<WinCard> availableList, List<WinCard> toList) {
		if (card.blockedCard != null) {
			availableList.Add(card.blockedCard);
			card.blockedCard = null;
		}

		availableList.Remove(card);
		toList.Add(card);
		if (card.usableParent != null) {
			card.usableParent.usableChild = null;
			card.usableParent = null;
		}
	}

	/// <summary>
	/// Rebuilds the reachable draw cards: with one-card draws the whole pile, otherwise every third
	/// card from startOffset plus the last card.
	/// </summary>
	private void GetAvailableDeckCardsForWinning(List<WinCard> winDeck, List<WinCard> winAvailableCards, int startOffset) {
		winAvailableCards.Clear();
		if (winDeck.Count == 0) {
			return;
		} else if (cardsEachDraw == 1) {
			winAvailableCards.AddRange(winDeck);
			return;
		}

		// 0 and -1 both mean the first three-card draw, which exposes index 2.
		if (startOffset == 0 || startOffset == -1) {
			startOffset = 2;
		} 

		if (winDeck.Count > 2) {
			int i = startOffset;
			for ( ; i < winDeck.Count; i += 3) {
				winAvailableCards.Add(winDeck[i]);
			}

			// After the loop i - 3 is the last index read; the pile's last card is added unless it
			// was already read, e.g. Count 7 from offset 2 reads 2 and 5 and then adds 6.
			if ((i-3) != (winDeck.Count - 1)) {
				winAvailableCards.Add(winDeck[winDeck.Count - 1]);
			}
		} else if (winDeck.Count > 1) {
			winAvailableCards.Add(winDeck[1]);
		} else {
			winAvailableCards.Add(winDeck[0]);
		}
	}

	/// <summary>
	/// True when cardToMove is one rank below cardToCheck and of opposite colour; both flags are
	/// true for red on black and false for black on red.
	/// </summary>
	private bool IsValidMove(Card cardToMove, Card cardToCheck){
		bool cardToMoveIsRed = cardToMove.GetCardSuit() == CardType.Diamond || cardToMove.GetCardSuit() == CardType.Heart;
		bool cardToCheckIsBlack = cardToCheck.GetCardSuit() == CardType.Club || cardToCheck.GetCardSuit() == CardType.Spades;
		bool oppositeColors = cardToMoveIsRed == cardToCheckIsBlack;
		
		return oppositeColors && (cardToMove.GetCardIntValue() == (cardToCheck.GetCardIntValue() - 1));
	}

	/// <summary>
	/// Generates the tutorial card deck.
	/// </summary>
	public CardDeck GenerateTutorialCardDeck() {
		CardDeck cd = CardDeck.GenerateSortedCardDeck();
		List<Card>[] catArrays = new List<Card>[4];
		catArrays[0] = new List<Card>();
		catArrays[1] = new List<Card>();
		catArrays[2] = new List<Card>();
		catArrays[3] = new List<Card>();
	
		for (int i = 0; i < 13; i++) {
			if (i % 2 == 0) {
				if (Random.value < 0.5f) {
					catArrays[0].Add(cd.cards[i * 4]);
					catArrays[1].Add(cd.cards[((i * 4) + 3)]);
				} else {
					catArrays[1].Add(cd.cards[i * 4]);
					catArrays[0].Add(cd.cards[((i * 4) + 3)]);
				}

				if (Random.value < .5f) {
					catArrays[2].Add(cd.cards[(i * 4) + 1]);
					catArrays[3].Add(cd.cards[(i * 4) + 2]);
				} else {
					catArrays[3].Add(cd.cards[(i * 4) + 1]);
					catArrays[2].Add(cd.cards[(i * 4) + 2]);
				}
			} else {
				if (Random.value < 0.5f) {
					catArrays[2].Add(cd.cards[i * 4]);
					catArrays[3].Add(cd.cards[((i * 4) + 3)]);
				} else {
					catArrays[3].Add(cd.cards[i * 4]);
					catArrays[2].Add(cd.cards[((i * 4) + 3)]);
				}

				if (Random.value < .5f) {
					catArrays[0].Add(cd.cards[(i * 4) + 1]);
					catArrays[1].Add(cd.cards[(i * 4) + 2]);
				} else {
					catArrays[1].Add(cd.cards[(i * 4) + 1]);
					catArrays[0].Add(cd.cards[(i * 4) + 2]);
				}
			}
		}
		cd.cards.Clear();
		
		for (int i = 0; i < 24; ++i) {
			int rand;
			do {
				rand = Random.Range(0, 4);
			} while (catArrays[rand].Count == 0);
			int randIndex = Random.Range(0, catArrays[rand].Count);
			Card card = catArrays[rand][randIndex];
			
			catArrays[rand].Remove(card);
			cd.AddCard(card);
		}
		
		while(catArrays[0].Count > 0 || catArrays[1].Count > 0 || catArrays[2].Count > 0 || catArrays[3].Count > 0) {
			int rand = 0;
			do {
				rand = Random.Range(0, 4);
			} while (catArrays[rand].Count == 0);
			Card card = catArrays[rand][0];
			
			catArrays[rand].Remove(card);
			cd.cards.Add(card);
		}

		// Generate a temporary solution
		CardDeck tempSolution = new CardDeck();
		tempSolution.AddCard(cd.GetCard(CardType.Club, 13));

		tempSolution.AddCard(cd.GetCard(CardType.Heart, 12));

		tempSolution.AddCard(cd.GetCard(CardType.Club, 5));
		tempSolution.AddCard(cd.GetCard(CardType.Heart, 8));
		tempSolution.AddCard(cd.GetCard(CardType.Spades, 7));

		tempSolution.AddCard(cd.GetCard(CardType.Diamond, 4));
		tempSolution.AddCard(cd.GetCard(CardType.Club, 2));
		tempSolution.AddCard(cd.GetCard(CardType.Diamond, 6));
		tempSolution.AddCard(cd.GetCard(CardType.Club, 1));

		tempSolution.AddCard(cd.GetCard(CardType.Spades, 11));
		tempSolution.AddCard(cd.GetCard(CardType.Heart, 13));
		tempSolution.AddCard(cd.GetCard(CardType.Diamond, 1));

		tempSolution.AddCard(cd.GetCard(CardType.Diamond, 3));
		tempSolution.AddCard(cd.GetCard(CardType.Spades, 10));
		tempSolution.AddCard(cd.GetCard(CardType.Club, 11));

		tempSolution.AddCard(cd.GetCard(CardType.Diamond, 10));

		// Insertions shift later cards, so each index counts the inserts before it; keep this
		// ascending order.
		cd.cards.Insert(23, tempSolution.GetCard(CardType.Diamond, 10));

		cd.cards.Insert(24, tempSolution.GetCard(CardType.Club, 2));

		cd.cards.Insert(25, tempSolution.GetCard(CardType.Diamond, 6));

		cd.cards.Insert(26, tempSolution.GetCard(CardType.Diamond, 4));

		cd.cards.Insert(27, tempSolution.GetCard(CardType.Diamond, 3));
		cd.cards.Insert(28, tempSolution.GetCard(CardType.Spades, 10));
		cd.cards.Insert(29, tempSolution.GetCard(CardType.Spades, 7));

		cd.cards.Insert(32, tempSolution.GetCard(CardType.Club, 1));
		cd.cards.Insert(33, tempSolution.GetCard(CardType.Heart, 8));

		cd.cards.Insert(36, tempSolution.GetCard(CardType.Club, 11));

		cd.cards.Insert(38, tempSolution.GetCard(CardType.Club, 5));

		cd.cards.Insert(43, tempSolution.GetCard(CardType.Heart, 13));
		cd.cards.Insert(44, tempSolution.GetCard(CardType.Club, 13));

		cd.cards.Insert(49, tempSolution.GetCard(CardType.Diamond, 1));
		cd.cards.Insert(50, tempSolution.GetCard(CardType.Spades, 11));
		cd.cards.Insert(51, tempSolution.GetCard(CardType.Heart, 12));
		
		return cd;
	}


	private class WinCard{
		public Card card;
		public int slot;

		public WinCard blockedCard;

		public WinCard usableParent;
		public WinCard usableChild;

		public WinCard(Card newCard, int newSlot){
			card = newCard;
			slot = newSlot;
		}
	}
}
