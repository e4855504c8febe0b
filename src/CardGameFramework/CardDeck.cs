using System.Collections.Generic;
using UnityEngine;

namespace CardGameFramework
{
    /// <summary>
    /// A list of cards. The sorted deck holds the ranks in order, each rank in CardType order
    /// (Club, Diamond, Heart, Spades), so card i*4+s is rank i+1 of suit s. Shuffling uses
    /// UnityEngine.Random, so a seeded game deals the same cards again.
    /// </summary>
    public class CardDeck
    {
        public List<Card> cards = new List<Card>();

        public static CardDeck GenerateRegularCardDeck()
        {
            CardDeck deck = GenerateSortedCardDeck();
            deck.ShuffleDeck();
            return deck;
        }

        public static CardDeck GenerateSortedCardDeck()
        {
            CardDeck deck = new CardDeck();
            for (int value = 1; value <= 13; value++)
            {
                for (int suit = 0; suit < 4; suit++)
                {
                    deck.AddCard(new Card((CardType)suit, value));
                }
            }
            return deck;
        }

        public void ShuffleDeck()
        {
            for (int i = cards.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                Card temp = cards[i];
                cards[i] = cards[j];
                cards[j] = temp;
            }
        }

        public Card GetCard(int index)
        {
            return cards[index];
        }

        /// <summary>
        /// Takes the card of this suit and value out of the deck; null when the deck lacks it.
        /// </summary>
        public Card GetCard(CardType type, int value)
        {
            Card card = cards.Find(c => c.GetCardSuit() == type && c.GetCardIntValue() == value);
            cards.Remove(card);
            return card;
        }

        public void AddCard(Card card)
        {
            cards.Add(card);
        }

        public void RemoveCards(int start, int count)
        {
            cards.RemoveRange(start, count);
        }
    }
}
