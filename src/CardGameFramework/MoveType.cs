namespace CardGameFramework {
	/// <summary>
	/// The kinds of move kept for undo.
	/// </summary>
	public enum MoveType {
		DrawCard,
		RefreshDeck,
		ValidGameMove,
		AutoMoveToFoundation
	}
}
