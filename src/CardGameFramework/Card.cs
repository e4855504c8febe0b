/*
 * A playing card with a suit, a value from 1 to 13 and an integer id. Cards built without an id
 * take the next value of a shared static counter. Cards loaded from CardData keep their stored id
 * and raise the counter to at least that id, so ids generated afterwards come after loaded ones.
 * Equality and hashing rest on the id, and GetCardAsset joins the suit and value names into an
 * asset name.
 */
using UnityEngine;
using SimpleJSON;

namespace CardGameFramework {
    public class Card
    {
        /// <summary>
        /// Shared by all cards; holds the highest id generated or loaded so far.
        /// </summary>
        static int globalID = 0;
        const string prefix = "Card";
        CardType type;
        int value;
        int m_id;
		static public Card GetCardFromJSON(CardData cardData)
		{
			return new Card((CardType)cardData.Suit, cardData.Number,cardData.Id);
		}
        public Card(CardType cardType, int cardValue)
        {
            type = cardType;
            value = cardValue;
            // Pre-increment means the first generated card gets id 1, not 0.
            ++globalID;
            m_id = globalID;
        }
        /// <summary>
        /// The id constructor moves globalID up to the loaded id, so later generated ids follow the
        /// loaded ones.
        /// </summary>
        public Card(CardType cardType, int cardValue, int id)
        {
            type = cardType;
            value = cardValue;
            m_id = id;
            // Example: with globalID at 5, loading id 9 raises it to 9, so the next new card gets
            // 10. Loading id 3 leaves it at 5.
            globalID = Mathf.Max(globalID, id);
        }

        /// <summary>
        /// Get the card graphics assets for the prefab
        /// </summary>
        /// <returns>The card asset.</returns>
        public string GetCardAsset()
        {
            string cardValue = GetCardStringValue();
            string cardType = GetCardType();
            if (string.IsNullOrEmpty(cardValue) || string.IsNullOrEmpty(cardType))
                return null;

            // For a Heart with value 12 this yields "Card_Heart_Queen". An unhandled value or suit
            // returns null before formatting.
            return string.Format("{0}_{1}_{2}",prefix,cardType, cardValue);
        }

        public int GetCardID()
        {
            return m_id;
        }

        public CardType GetCardSuit()
        {
            return type;
        }

        public int GetCardSuitIntValue()
        {
            return (int)type;
        }

        public virtual int GetCardIntValue()
        {
            return value;
        }

        public virtual string GetCardStringValue()
        {
            // Values 2 to 10 print as their digits, and 1 and 11 to 13 go to the switch. Any other
            // value, such as 0 or 14, logs an error and returns null.
            if (1 < value && value < 11)
            {
                return value.ToString();
            }
            switch (value)
            {
                case 1:
                    return "Ace";
                case 11:
                    return "Jack";
                case 12:
                    return "Queen";
                case 13:
                    return "King";
            }
            Utilities.DebugLogError("Undefined value");
            return null;
        }

        public virtual string GetCardType()
        {
            switch (type)
            {
                case CardType.Club:
                    return "Club";
                case CardType.Diamond:
                    return "Diamond";
                case CardType.Heart:
                    return "Heart";
                // The Spades suit maps to the singular "Spade", so asset names use "Spade".
                case CardType.Spades:
                    return "Spade";
            }
            Utilities.DebugLogError("Undefined type");
            return null;
        }

        public override string ToString()
        {
            return string.Format("[Card]_{0}_{1}", GetCardType(),GetCardStringValue());
        }

		public override bool Equals(object obj)
		{
			Card other = (Card)obj;
			// Id, suit and value must all match. Two cards with the same suit and value but
			// different ids are not equal.
			if (m_id == other.m_id && 
				GetCardSuit() == other.GetCardSuit() && 
				GetCardIntValue() == other.GetCardIntValue()
			   )
				return true;
			else
				return false;
		}

		/// <summary>
		/// The hash is the id, which Equals compares, so equal cards hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return m_id;
		}

    }
}
