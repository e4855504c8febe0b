using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CardGameFramework;

[System.Serializable]
public class ValidPyramidCardMove : CardMove {

    private Dictionary<CardBehaviour, List<ValidMoveInfo>> validMove;

    private Dictionary<CardBehaviour, List<CardBehaviour>> blockedCardInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="ValidPyramidCardMove"/> class.
    /// </summary>
    public ValidPyramidCardMove()
    {
        validMove = new Dictionary<CardBehaviour, List<ValidMoveInfo>>();
        blockedCardInfo = new Dictionary<CardBehaviour, List<CardBehaviour>>();
    }

    /// <summary>
    /// Add the cards that was involved in a valid move, along with the valid move information the card that was interacted on
    /// </summary>
    /// <param name="card">Card.</param>
    /// <param name="moveInfo">Move info.</param>
    /// <param name="blockedInfo">Blocked info.</param>
    public void AddValidCardHistory(CardBehaviour card, List<ValidMoveInfo> moveInfo, List<CardBehaviour> blockedInfo = null)
    {
        // Dictionary.Add throws if the same card is added twice to one move.
        validMove.Add(card, moveInfo);
        if (blockedInfo != null)
        {
            blockedCardInfo.Add(card, blockedInfo);
        }
    }

    public override IEnumerator UndoMove()
    {
        foreach (KeyValuePair<CardBehaviour, List<ValidMoveInfo>> cardAndMoveInfo in validMove)
        {
    		cardAndMoveInfo.Key.Undo(cardAndMoveInfo.Value);
        }
        yield return null;
    }

	#region implemented abstract members of CardMove

	public override CardMoveData ToCardMoveData ()
	{

		CardMoveData cardMoveData = new CardMoveData ();
		cardMoveData.MoveType = MoveType.ValidGameMove;

		cardMoveData.pyramidValidMove = new List<PyramidCardMoveData> ();

		foreach (KeyValuePair<CardBehaviour, List<ValidMoveInfo>> item in validMove)
		{
			PyramidCardMoveData pyramidMove = new PyramidCardMoveData ();
			pyramidMove.card = new CardData (item.Key.GetCard (), item.Key.CardSlot, 0);
			pyramidMove.moveInfo = item.Value;

			// A card added without a blocked list has no blocked cards to save.
			foreach (CardBehaviour bc in blockedCardInfo.ContainsKey (item.Key) ? blockedCardInfo [item.Key] : new List<CardBehaviour> ())
			{
				pyramidMove.blockedCards.Add (new CardData (bc.GetCard (), bc.CardSlot, 0));
			}

			cardMoveData.pyramidValidMove.Add (pyramidMove);
		}


		return cardMoveData;
	}

	#endregion
}
