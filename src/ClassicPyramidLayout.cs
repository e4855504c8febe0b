/*
 * Lays out pyramid solitaire by computing the 28 slot positions of a seven-row pyramid for the
 * current orientation, then placing the deck holder and top pile on the sides chosen by the
 * right-hand setting, scaling the holders and starting the deal. OnEnable does the first layout
 * and subscribes to setting, orientation and deal-finished events. A right-hand change swaps the
 * two holders in place. An orientation change recomputes the slots and moves the table cards to
 * their new spots. Both slot calculations fill the inherited CardSlots list row by row, so index k
 * is the k-th card counting from the top row, left to right.
 */
using UnityEngine;
using System.Collections;
using CardGameFramework;
using System.Collections.Generic;

public class ClassicPyramidLayout : CardGameLayout {

    /// <summary>
    /// Matches the rows: 1+2+3+4+5+6+7 = 28.
    /// </summary>
    [HideInInspector]
    public const int CardSlotsInPyramid = 28;

    [HideInInspector]
    public const int Pyramid_Row_Count = 7; //always same for pyramid

    public Transform TopPile;

    private void OnEnable()
    {
        // Sets capacity only; the list stays empty until a Calculate method fills it.
        CardSlots = new List<Vector3>(CardSlotsInPyramid); //allocate

        Vector3 deckPosition, topPilePosition;
        if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
        {
            deckPosition = Landscape_DeckHolderPosition;
            topPilePosition = Landscape_TopPilePosition;
            CalculateLandscapeLayout();
        }
        else
        {
            deckPosition = Portrait_DeckHolderPosition;
            topPilePosition = Portrait_TopPilePosition;
            CalculatePortraitLayout();
        }

        //position deckholder and cardpile
        if (GameSettings.RightHandLayout)
        {
            DeckHolder.position = deckPosition;
            TopPile.position = topPilePosition;
        }
        else
        {
            DeckHolder.position = topPilePosition;
            TopPile.position = deckPosition;
        }

        AdjustDrawnCardHolder(GameSettings.RightHandLayout);

        // Runs after the slots and holder positions in this method are already set.
        StartDealCardLogic();

        GameSettings.OnRightHandSettingChange += ChangeLayoutForGameSettings;
        OrientationController.OnChangeOrientation += OrientationController_OnChangeOrientation;
        CardGamelogic.FinishDealCardsEvent += CardGamelogic_FinishDealCardsEvent;
    }

    private void OnDisable()
    {
        GameSettings.OnRightHandSettingChange -= ChangeLayoutForGameSettings;
        OrientationController.OnChangeOrientation -= OrientationController_OnChangeOrientation;
        CardGamelogic.FinishDealCardsEvent -= CardGamelogic_FinishDealCardsEvent;
    }

    private void CardGamelogic_FinishDealCardsEvent(CardGamelogic obj)
    {
    }

    //when setting change, swap position
    void ChangeLayoutForGameSettings(bool rightHandOn)
    {
        // Swaps the current positions, so it works in either orientation without reading the
        // configured values, and it swaps again even if the setting did not actually change.
        Vector3 deckPosition = DeckHolder.transform.position;
        DeckHolder.transform.position = TopPile.position;
        TopPile.position = deckPosition;
        AdjustDrawnCardHolder(rightHandOn);
    }

    protected void AdjustDrawnCardHolder(bool rightHandLayout)
    {
        // In Classic mode the drawn card holder is left alone.
        if (GameModeManager.currentGameMode == GameModeManager.GameMode.Classic)
        {
            //handled by animation
            return;
        }


        if (rightHandLayout)
        {
            // The right-hand layout uses a fixed local x of -0.3; the left-hand layout uses the
            // layout's multiplier.
            DrawnCardHolder.localPosition = new Vector3(-0.3f, 0, 0);
        }
        else
        {
            DrawnCardHolder.localPosition = new Vector3(FirstDrawnCardMultiplier_OnLeftHand, 0, 0);
        }
    }

    protected override void StartDealCardLogic()
    {
        cardGameLogic.DealCards();
    }

    protected override void CalculatePortraitLayout()
    {
        Vector3[] newSceneRowPosition = new Vector3[Pyramid_Row_Count];
        Vector3 localLayoutPosition = Portrait_StartLayoutPosition;

        if (CardSlots.Count > 0)
        {
            CardSlots.Clear();
        }
        for (int row = 0; row < Pyramid_Row_Count; row++)
        {
            // Each row drops by the vertical spacing in y and by offsetOnZ in z, giving every row
            // its own depth.
            newSceneRowPosition[row] = new Vector3(localLayoutPosition.x, localLayoutPosition.y - (row * Portrait_verticalSpace), localLayoutPosition.z - (row * offsetOnZ));
            // The row start moves left by half the row's width, which centres each row under the
            // apex; for example, with a spacing of 1, row 2 holds cards at x-1, x and x+1.
            Vector3 rowStartPosition = newSceneRowPosition[row] - new Vector3((row * Portrait_horizontalSpace) / 2.0f, 0, 0);
            // Row r holds r+1 cards, so the seven rows add 28 slots.
            for (int i = 0; i <= row; i++)
            {
                Vector3 cardPosition = rowStartPosition + new Vector3(i * Portrait_horizontalSpace, 0, 0);
                CardSlots.Add(cardPosition);
            }
        }

        // Scales only x and y; each holder keeps its own z scale.
        DeckHolder.localScale = new Vector3(Portrait_CardScaleMultiply, Portrait_CardScaleMultiply, DeckHolder.localScale.z);
        TopPile.localScale = new Vector3(Portrait_CardScaleMultiply, Portrait_CardScaleMultiply, TopPile.localScale.z);
        CardHolder.localScale = new Vector3(Portrait_CardScaleMultiply, Portrait_CardScaleMultiply, CardHolder.localScale.z);
    }

    /// <summary>
    /// Uses the same row-by-row slot layout as the portrait version, with the landscape spacing,
    /// start position and scale.
    /// </summary>
    protected override void CalculateLandscapeLayout()
    {
        Vector3[] newSceneRowPosition = new Vector3[Pyramid_Row_Count];
        Vector3 localLayoutPosition = Landscape_StartLayoutPosition;
        if (CardSlots.Count > 0)
        {
            CardSlots.Clear();
        }
        for (int row = 0; row < Pyramid_Row_Count; row++)
        {
            newSceneRowPosition[row] = new Vector3(localLayoutPosition.x, localLayoutPosition.y - (row * Landscape_verticalSpace), localLayoutPosition.z - (row * offsetOnZ));
            Vector3 rowStartPosition = newSceneRowPosition[row] - new Vector3((row * Landscape_horizontalSpace) / 2.0f, 0, 0);
            for (int i = 0; i <= row; i++)
            {
                Vector3 cardPosition = rowStartPosition + new Vector3(i * Landscape_horizontalSpace, 0, 0);
                CardSlots.Add(cardPosition);
            }
        }

        DeckHolder.localScale = new Vector3(Landscape_CardScaleMultiply, Landscape_CardScaleMultiply, DeckHolder.localScale.z);
        TopPile.localScale = new Vector3(Landscape_CardScaleMultiply, Landscape_CardScaleMultiply, TopPile.localScale.z);
        CardHolder.localScale = new Vector3(Landscape_CardScaleMultiply, Landscape_CardScaleMultiply, CardHolder.localScale.z);
    }

    /// <summary>
    /// The index is ignored because this layout has a single top pile.
    /// </summary>
    public override Transform GetTopPileTransform(int i = 0)
    {
        return TopPile;
    }

    //editor only
    public Vector2 GetMainGameViewSize()
    {
        // Reads the editor Game view size by reflection on a non-public static method of
        // UnityEditor.GameView.
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null, null);
        return (Vector2)Res;
    }

    protected virtual void OrientationController_OnChangeOrientation(ScreenOrientation orientation)
    {
        StartCoroutine(ChangeLayout(orientation));
    }

    /// <summary>
    /// All the work happens before the single yield, so the new layout applies in the same frame
    /// the coroutine starts.
    /// </summary>
    IEnumerator ChangeLayout(ScreenOrientation orientation)
    {
        if (orientation == ScreenOrientation.LandscapeLeft)
        {
            // Makes the same side choice as OnEnable, reading the current setting from
            // GameSettings.
            DeckHolder.position = GameSettings.RightHandLayout ? Landscape_DeckHolderPosition : Landscape_TopPilePosition;
            TopPile.position = GameSettings.RightHandLayout ? Landscape_TopPilePosition : Landscape_DeckHolderPosition;
            CalculateLandscapeLayout();
        }
        else if (orientation == ScreenOrientation.Portrait)
        {
            DeckHolder.position = GameSettings.RightHandLayout ? Portrait_DeckHolderPosition : Portrait_TopPilePosition;
            TopPile.position = GameSettings.RightHandLayout ? Portrait_TopPilePosition : Portrait_DeckHolderPosition;
            CalculatePortraitLayout();
        }
        AdjustDrawnCardHolder(GameSettings.RightHandLayout);

        // Cards with a y rotation of exactly 0 go to the deck holder; every other table card goes
        // to its slot's newly computed position.
        foreach (var item in cardGameLogic.CardsOnTable)
        {
            if (item.transform.eulerAngles.y == 0)
            {
                item.transform.position = DeckHolder.position;
            }
            else
            {
                item.transform.position = cardGameLogic.GetSlotPosition(item.CardSlot);
            }
        }

        yield return null;
    }
}
