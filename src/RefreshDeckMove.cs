/*
 * Undoes a deck refresh by lowering the logic's refreshDeck counter, then playing the reverse
 * animation that matches the static CardsPerDraw mode; with no logic it does nothing. It saves as
 * a RefreshDeck move carrying no other data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CardGameFramework;

[System.Serializable]
public class RefreshDeckMove : CardMove
{
    public CardGamelogic gamelogic;

    public RefreshDeckMove(CardGamelogic logic)
    {
        this.gamelogic = logic;
    }

    public override IEnumerator UndoMove()
    {
        if (gamelogic != null)
        {
            gamelogic.refreshDeck--;

            if (CardGamelogic.CardsPerDraw == 1)
            {
                yield return gamelogic.ReverseMoveCardsToDeckAnimation();
            }
            else
            {
                yield return gamelogic.ReverseRefreshDeckWhenDrawMultipleCards();
            }

        }
    }

    #region implemented abstract members of CardMove

    public override CardMoveData ToCardMoveData()
    {

        return new CardMoveData() { MoveType = MoveType.RefreshDeck };
    }

    #endregion


}
