namespace CardGameFramework {
	/// <summary>
	/// The suits in deck order: Club and Spades are black, Diamond and Heart are red.
	/// </summary>
	public enum CardType {
		Club,
		Diamond,
		Heart,
		Spades,
		None
	}
}
