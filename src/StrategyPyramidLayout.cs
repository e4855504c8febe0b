/*
 * Extends the classic pyramid layout with eight columns of three stacked cards, appended to
 * CardSlots after the pyramid's slots. On enable it rebuilds CardSlots for the current orientation
 * and moves the deck holder and top pile to that orientation's start positions. It then subscribes
 * to orientation changes and only then asks the game logic to deal, so the slots are filled before
 * dealing begins. Phone or tablet values are chosen through IsTablet in the read-only properties.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrategyPyramidLayout : ClassicPyramidLayout {

    /// <summary>
    /// Multiplies the vertical step inside a column; at 0.7 each row sits 0.7 of the layout's
    /// vertical spacing below the one above it.
    /// </summary>
    public float Phone_Landscape_VerticalSpaceOffset = 0.7f;
    public float Tablet_Landscape_VerticalSpaceOffset = 0.7f;

    public float LandscapeVerticalSpaceOffset
    {
        get { return IsTablet ? Tablet_Landscape_VerticalSpaceOffset : Phone_Landscape_VerticalSpaceOffset; }
    }

    public float Phone_Portrait_VerticalSpaceOffset = 0.7f;
    public float Tablet_Portrait_VerticalSpaceOffset = 0.7f;

    public float PortraitVerticalSpaceOffset
    {
        get { return IsTablet ? Tablet_Portrait_VerticalSpaceOffset : Phone_Portrait_VerticalSpaceOffset; }
    }

    /// <summary>
    /// Viewport points from 0 to 1 that anchor the extra columns: x is their centre and y the first
    /// row. Portrait uses one value for both phones and tablets.
    /// </summary>
    public Vector2 Portrait_BottomCards_ViewPortPos = new Vector2(0.5f, 0.4f);
    public Vector2 Phone_Landscape_BottomCards_ViewPortPos = new Vector2(0.73f, 0.83f);
    public Vector2 Tablet_Landscape_BottomCards_ViewPortPos = new Vector2(0.392f, 0.26f);

    public Vector2 Landscape_BottomCards_ViewPortPos
    {
        get { return IsTablet ? Tablet_Landscape_BottomCards_ViewPortPos : Phone_Landscape_BottomCards_ViewPortPos; }
    }

    void OnEnable()
    {
        // A fresh list on each enable, so slots from an earlier enable are not kept.
        CardSlots = new List<Vector3>();

        Vector3 startingDeckHolderPos, startingPilePos; 

        if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
        {
            startingDeckHolderPos = Landscape_DeckHolderPosition;
            startingPilePos = Landscape_TopPilePosition;

            CalculateLandscapeLayout();

        }
        else
        {
            startingDeckHolderPos = Portrait_DeckHolderPosition;
            startingPilePos = Portrait_TopPilePosition;

            CalculatePortraitLayout();

        }

        DeckHolder.position = startingDeckHolderPos;
        TopPile.position = startingPilePos;

        OrientationController.OnChangeOrientation += OrientationController_OnChangeOrientation;
        cardGameLogic.DealCards();
    }

    void OnDisable()
    {
        OrientationController.OnChangeOrientation -= OrientationController_OnChangeOrientation;
    }

    protected override void CalculateLandscapeLayout()
    {
        base.CalculateLandscapeLayout();

        Vector3 bottomLeftCardPos = Camera.main.ViewportToWorldPoint(new Vector3(Landscape_BottomCards_ViewPortPos.x,
            Landscape_BottomCards_ViewPortPos.y, Camera.main.farClipPlane - offsetOnCameraFarClipPlane));

        // Eight columns (column -3 to 4) by three cards each adds 24 slots after the base layout's
        // slots. With the base pyramid at 28 slots, these are slots 28 to 51.
        for (int column = -3; column <= 4; column++)
        {
            // Each lower row moves down by the vertical spacing times the offset and lowers z by
            // offsetOnZ; with the default offset, row 2 sits 2 × 0.7 = 1.4 spacings below row 0.
            for (int cardInColumn = 0; cardInColumn < 3; cardInColumn++)
            {
                // The half-step offset centres the eight columns on the viewport point: column -3
                // sits 3.5 spacings left and column 4 sits 3.5 spacings right.
                Vector3 cardPosition = new Vector3(bottomLeftCardPos.x + (column - 0.5f) * Landscape_horizontalSpace,
                    bottomLeftCardPos.y - cardInColumn * Landscape_verticalSpace * LandscapeVerticalSpaceOffset, bottomLeftCardPos.z - cardInColumn * offsetOnZ);

                CardSlots.Add(cardPosition);
            }
        }

    }

    protected override void CalculatePortraitLayout()
    {
        base.CalculatePortraitLayout();

        Vector3 bottomLeftCardPos = Camera.main.ViewportToWorldPoint(new Vector3(Portrait_BottomCards_ViewPortPos.x,
            Portrait_BottomCards_ViewPortPos.y, Camera.main.farClipPlane - offsetOnCameraFarClipPlane));

       // Portrait fills slots in the same column-then-row order as landscape, so each column's
       // three cards are consecutive slots in both orientations, which the dealing code's
       // three-slot blocker links rely on.
       for (int column = -3; column <= 4; column++)
       {
           for(int cardInColumn = 0; cardInColumn < 3; cardInColumn++)
            {
                Vector3 cardPosition = new Vector3(bottomLeftCardPos.x + (column - 0.5f) * Portrait_horizontalSpace,
                    bottomLeftCardPos.y - cardInColumn * Portrait_verticalSpace * PortraitVerticalSpaceOffset, bottomLeftCardPos.z - cardInColumn * offsetOnZ);

                CardSlots.Add(cardPosition);
            }
        }
    }
}
