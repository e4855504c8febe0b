/*
 * Hides the out-of-moves panel on enable, wires its OK button to hide it again, and registers
 * itself with HintController. Only in Undo mode does it listen for pile moves and undo presses.
 * After each move it checks the table and then either arms or cancels the delayed
 * EnableOutOfMoveUI call.
 */
using UnityEngine;
using CardGameFramework;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// In Undo mode, shows an out-of-moves notice 4 seconds after a pile move that leaves no legal
/// move, unless undo is pressed or a later pile move leaves one first.
/// </summary>
public class OutOfMovePanelBehaviour : MonoBehaviour
{
    public GameObject OutOfMoveUI;
    public Button OkButton;

    List<CardBehaviour> cardsCanMove;

    void OnEnable()
    {
        OutOfMoveUI.SetActive(false);
        OkButton.onClick.AddListener(DisableOutOfMoveUI);
        if (GameModeManager.currentGameMode == GameModeManager.GameMode.Undo) 
        {
            cardsCanMove = new List<CardBehaviour>();
            UndoController.OnPressUndoEvent += CancelDisplayOutOfMoveUI;
            CardGamelogic.CardMovedToPileEvent += CheckValidMove;
        }
        HintController.outOfMovePanel = this;
    }

    void OnDisable()
    {
        OkButton.onClick.RemoveListener(DisableOutOfMoveUI);
        if (GameModeManager.currentGameMode == GameModeManager.GameMode.Undo)
        {
            CardGamelogic.CardMovedToPileEvent -= CheckValidMove;
            UndoController.OnPressUndoEvent -= CancelDisplayOutOfMoveUI;
        }
        else if (GameModeManager.currentGameMode == GameModeManager.GameMode.Classic)
        {
            // HintController's reference is cleared only in Classic mode; in Undo mode it stays
            // set after disable.
            HintController.outOfMovePanel = null;
        }
    }

    void CancelDisplayOutOfMoveUI(CardMove obj)
    {
        // CancelInvoke without a name drops every pending Invoke on this component, here the
        // scheduled EnableOutOfMoveUI.
        CancelInvoke();
    }

    void CheckValidMove(CardGamelogic gamelogic)
    {
        var isDrawnCardMoved = false;
        if (gamelogic.DrawnCards.Count > 0)
        {
            isDrawnCardMoved = true;
            // The newest drawn card joins the table list only for this check, so it counts as a
            // possible match; the last entry is removed again at the end.
            gamelogic.CardsOnTable.Add(gamelogic.DrawnCards.Last());
        }
        cardsCanMove.Clear();
        var result = gamelogic.CheckCardCanMove(gamelogic.CardsOnTable, ref cardsCanMove);
        if (!result)
        {
            Invoke("EnableOutOfMoveUI", 4);
        }
        else
        {
            CancelInvoke();
        }
        if (isDrawnCardMoved)
        {
            gamelogic.CardsOnTable.Remove(gamelogic.CardsOnTable.Last());
        }

    }

    public void DisableOutOfMoveUI()
    {
        OutOfMoveUI.SetActive(false);
    }

    public void EnableOutOfMoveUI()
    {
        // Clears any other pending call, since several moves in a row with no legal follow-up can
        // each schedule one.
        CancelInvoke();
        OutOfMoveUI.SetActive(true);
    }
}
