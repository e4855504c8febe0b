using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CardGameFramework;

namespace SolitaireFramework {
	/// <summary>
	/// A foundation pile: built by suit upward from the ace. A foundation of CardType.None takes
	/// the suit of the ace that starts it.
	/// </summary>
	public class CardFoundation {
		public Transform FoundationTransform;
		public List<CardBehaviour> CardsOnFoundation = new List<CardBehaviour>();
		CardType m_type;

		public CardFoundation(CardType type, Transform foundationTransform) {
			m_type = type;
			FoundationTransform = foundationTransform;
		}

		public bool CanAddCard(Card card) {
			if (CardsOnFoundation.Count == 0) {
				return card.GetCardIntValue() == 1 && (m_type == CardType.None || m_type == card.GetCardSuit());
			}
			Card top = CardsOnFoundation.Last().GetCard();
			return top.GetCardSuit() == card.GetCardSuit() && top.GetCardIntValue() + 1 == card.GetCardIntValue();
		}
	}
}
