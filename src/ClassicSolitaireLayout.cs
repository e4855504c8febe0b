/*
 * Places the solitaire table for the current screen orientation and handedness: the deck holder,
 * the foundation piles, the drawn-card holder and a 7-column grid of tableau slots. OnEnable first
 * computes the layout, then deals, then subscribes to orientation and right-hand setting changes;
 * OnDisable unsubscribes from both. Each layout method works in the same order: place the deck and
 * foundations, generate the slots, scale the holders, then offset the drawn-card holder. An
 * orientation change reruns a layout and moves cards already on the table. A handedness change
 * does the same in landscape, but in portrait it only moves the deck, the foundations and the
 * drawn cards.
 */
using UnityEngine;
using System.Collections.Generic;
using CardGameFramework;

public class ClassicSolitaireLayout : CardGameLayout {
    public Transform[] TopPile;
    
    public Transform[] EmptySlotsUI;
    public Vector2 Tablet_LandScape_LeftHand_DeckHolder_Pos;
    public Vector2 Tablet_LandScape_LeftHand_TopPile_Pos;
    public Vector2 Tablet_LandScape_LeftHand_Start_Pos;
    public float adjustForLeftHandLayout;
    public List<int> InitCardSlot = new List<int>();
    public float offsetHorizontalForPiles = 1.05f; 
    public float Phone_Offset_Vertical_For_Foundation = 0.5f;
    public float Tablet_Offset_Vertical_For_Foundation = 0.44f;

    private Vector3 GetWorldPosition(Vector2 pos) {
        // Depth is measured from the camera, so the point lands offsetOnCameraFarClipPlane in
        // front of the far clip plane. The x and y values are viewport fractions from 0 to 1.
        float offset = (Camera.main.farClipPlane - offsetOnCameraFarClipPlane);
        return Camera.main.ViewportToWorldPoint(new Vector3(pos.x, pos.y, offset));
    }

	void OnEnable() {
        // CardSlots must exist before either layout method runs, because GenerateSlots clears and
        // fills it.
        CardSlots = new List<Vector3>();

        // Any orientation other than LandscapeLeft gets the portrait layout here.
        if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
            CalculateLandscapeLayout();
        }
        else {
            CalculatePortraitLayout();
        }

        // Dealing comes after the layout, so CardSlots and InitCardSlot are already filled when
        // cards are dealt.
        StartDealCardLogic();

        GameSettings.OnRightHandSettingChange += GameSettings_OnRightHandSettingChange;
        OrientationController.OnChangeOrientation += OrientationController_OnChangeOrientation;
	}

    void OnDisable() {
        GameSettings.OnRightHandSettingChange -= GameSettings_OnRightHandSettingChange;
        OrientationController.OnChangeOrientation -= OrientationController_OnChangeOrientation;
    }

    public float offsetVerticalForPiles
    {
        get 
        {
            return ((IsTablet)?Tablet_Offset_Vertical_For_Foundation:Phone_Offset_Vertical_For_Foundation);
        }
    }


    /// <summary>
    /// In portrait the piles run in a row from startFoundationPos, and rightHand = -1 mirrors them
    /// leftward. For example, pile 2 sits 2 × 1.05 × the card spacing to the right, or to the left
    /// when mirrored. In any other orientation the piles stack downward by offsetVerticalForPiles,
    /// and rightHand has no effect.
    /// </summary>
    protected void AdjustFoundationsPosition(Vector3 startFoundationPos, int rightHand = 1) {
        int currPile = 0;
        if (OrientationController.CurrentScreenOrientation == ScreenOrientation.Portrait) 
        {
            foreach (Transform tr in TopPile) 
            {
                tr.position = (startFoundationPos + (rightHand * new Vector3(GetHorizontalSpaceBetweenEachCard() * offsetHorizontalForPiles * currPile, 0, 0)));
                currPile++;
            }
        }
        else
        {
            foreach (Transform tr in TopPile) 
            {
                tr.position = (startFoundationPos - new Vector3(0, offsetVerticalForPiles * currPile, 0));
                currPile++;
            }
        }
    }
        
    protected override void CalculatePortraitLayout() {
        if (GameSettings.RightHandLayout) {
            DeckHolder.position = DeckHolderPosition;
            AdjustFoundationsPosition(TopPilePosition);
        }
        else {
            // Left-handed portrait swaps the deck and first-foundation positions, and the
            // foundations then extend leftward from the deck's usual spot.
            DeckHolder.position = TopPilePosition;
            AdjustFoundationsPosition(DeckHolderPosition, -1);
        }

        GenerateSlots(StartLayoutPosition, HorizontalSpace, VerticalSpace);
        ScaleCardHolders();
        AdjustDrawnCardHolder(GameSettings.RightHandLayout);
    }

    protected override void CalculateLandscapeLayout() {
        Vector3 startPos = Vector3.zero;
        if (GameSettings.RightHandLayout) {
            DeckHolder.position = DeckHolderPosition;
            AdjustFoundationsPosition(TopPilePosition);

            startPos = StartLayoutPosition;
        }
        else {
            // Left-handed tablets use fixed viewport positions. Phones reuse the swapped placement
            // and shift the tableau by adjustForLeftHandLayout.
            if (IsTablet) {
                DeckHolder.position = GetWorldPosition(Tablet_LandScape_LeftHand_DeckHolder_Pos);
                AdjustFoundationsPosition(GetWorldPosition(Tablet_LandScape_LeftHand_TopPile_Pos));
                startPos = GetWorldPosition(Tablet_LandScape_LeftHand_Start_Pos);
            }
            else
            {
                startPos = StartLayoutPosition + new Vector3(adjustForLeftHandLayout, 0, 0);
                DeckHolder.position = TopPilePosition;
                AdjustFoundationsPosition(DeckHolderPosition, -1);
            }
        }

        GenerateSlots(startPos, HorizontalSpace, VerticalSpace);
        ScaleCardHolders();
        AdjustDrawnCardHolder(GameSettings.RightHandLayout);
    }
        
    /// <summary>
    /// Builds 21 rows of 7 slots with index row × 7 + column, the columns centred on startPos at
    /// -3..3 × horizontalSpace. Each row steps down by verticalSpace and in depth by offsetOnZ.
    /// Both lists are cleared first because every layout change calls this again.
    /// </summary>
    private void GenerateSlots(Vector3 startPos, float horizontalSpace, float verticalSpace) {
        int currCard = 0;
        if (CardSlots.Count > 0) {
            CardSlots.Clear();
        }
        if (InitCardSlot.Count > 0) {
            InitCardSlot.Clear();
        }

        for (int i = 0; i < 21; i++) {
            int initSlot = 0;
            for (int j = -3; j < 4; j++) {
                Vector3 cardSlot =  startPos + new Vector3(j * horizontalSpace, -i * verticalSpace, -i * offsetOnZ);
                CardSlots.Add(cardSlot);

                // initSlot is the column, so row i adds columns i..6. Row 0 adds slots 0–6, row 1
                // adds 8–13 and row 6 adds only 48, which gives 28 slots, with column c receiving
                // c + 1 of them. Rows from 7 on add nothing, since the column never exceeds 6.
                if (initSlot >= i && i <= 7) {
                    InitCardSlot.Add(currCard);
                }
                // The first row's seven slots anchor the empty-column markers, so EmptySlotsUI
                // needs at least seven entries.
                if (currCard < 7) {
                    EmptySlotsUI[currCard].position = cardSlot;
                }

                currCard++;
                initSlot++;
            }
        }
    }

    private void ScaleCardHolders() {
        // Only x and y are scaled; each holder keeps its own z scale.
        DeckHolder.localScale = new Vector3(CardScaleMultiply, CardScaleMultiply, DeckHolder.localScale.z);
        CardHolder.localScale = new Vector3(CardScaleMultiply, CardScaleMultiply, CardHolder.localScale.z);
        foreach (Transform tr in TopPile) {
            tr.localScale = new Vector3(CardScaleMultiply, CardScaleMultiply, tr.localScale.z);
        }

        foreach (Transform tr in EmptySlotsUI) {
            tr.localScale = new Vector3(CardScaleMultiply, CardScaleMultiply, tr.localScale.z);
        }
    }

    public override List<int> GetInitCardSlots() {
        // Returns the live list, which GenerateSlots clears and refills on every layout.
        return InitCardSlot;
    }

    protected override void StartDealCardLogic() {
        cardGameLogic.DealCards();
    }

    protected void AdjustDrawnCardHolder(bool rightHandLayout) {
        if (rightHandLayout) {
            DrawnCardHolder.localPosition = new Vector3(-0.3f, 0, 0);
        }
        else {
            DrawnCardHolder.localPosition = new Vector3(FirstDrawnCardMultiplier_OnLeftHand, 0, 0);
        }
    }

    public override Transform GetTopPileTransform(int i = 0)
    {
        // An index outside TopPile throws.
        return TopPile[i];
    }

    #region On Change Orientation

    private void OrientationController_OnChangeOrientation(ScreenOrientation orientation) {
        ChangeLayout(orientation);
    }

    /// <summary>
    /// Orientations other than LandscapeLeft and Portrait skip the relayout but still reposition
    /// the cards.
    /// </summary>
    private void ChangeLayout(ScreenOrientation orientation) {
        if(orientation == ScreenOrientation.LandscapeLeft) {
            CalculateLandscapeLayout();
        } else if (orientation == ScreenOrientation.Portrait) {
            CalculatePortraitLayout();
        }

        int i = 0;
        foreach(CardBehaviour c in cardGameLogic.CardsOnTable) {
            // i counts every card in CardsOnTable, dealt ones included. The card at index 0 is
            // offset by 24 × offsetOnZ along z, and each later card by one more step.
            if(!c.isDealt) {
                c.transform.position = DeckHolder.position - new Vector3(0, 0, offsetOnZ * (i + 24));
            }
            else if (c.parentCard == null) {
                c.transform.position = cardGameLogic.GetSlotPosition(c.CardSlot) ;
                c.transform.localScale = Vector3.one;
                c.StopAllCoroutines();
            }

            i++;
        }
    }

    #endregion

    #region On Change Right Hand Setting

    private void GameSettings_OnRightHandSettingChange(bool rightHandOn) {
        // In landscape the tableau itself moves with handedness, so the slots are rebuilt and root
        // cards are moved. Unlike ChangeLayout, this leaves scale and coroutines untouched.
        if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
            CalculateLandscapeLayout();

            foreach(CardBehaviour c in cardGameLogic.CardsOnTable) {
                if (c.parentCard == null) {
                    // Undealt cards stay stacked at the deck, as ChangeLayout lays them.
                    c.transform.position = c.isDealt ? cardGameLogic.GetSlotPosition(c.CardSlot)
                        : DeckHolder.position - new Vector3(0, 0, offsetOnZ * (cardGameLogic.CardsOnTable.IndexOf(c) + 24));
                }
            }
        }
        else { 
            // Portrait slots do not depend on handedness, so only the deck, the foundations and
            // the drawn-card holder move.
            if (rightHandOn) {
                DeckHolder.position = DeckHolderPosition;
                AdjustFoundationsPosition(TopPilePosition);
            }
            else {
                DeckHolder.position = TopPilePosition;
                AdjustFoundationsPosition(DeckHolderPosition, -1);
            }
            AdjustDrawnCardHolder(rightHandOn);
        }

        AdjustDrawnCards(rightHandOn);
    }

    #endregion

    #region Adjust Cards

    private void AdjustDrawnCards(bool rightHandLayout) {
        // Drawn cards are only shifted when more than one card is drawn at a time.
        if(CardGamelogic.CardsPerDraw <= 1) { 
            return;
        }
        
        if(cardGameLogic.DrawnCards == null || cardGameLogic.DrawnCards.Count == 0) {
            return;
        }

        // The shift is relative. Right-handed moves each drawn card left by 1.4000001 ×
        // HorizontalSpace / 3, and left-handed moves it right by the same amount. With
        // HorizontalSpace 1.5 that is about 0.7 units, so alternating settings cancel out.
        float multiplier = rightHandLayout ? 1.4000001f : -1.4000001f;
        foreach(CardBehaviour c in cardGameLogic.DrawnCards) {
            c.transform.position -= new Vector3(multiplier * (HorizontalSpace / 3f), 0, 0);
        }
    }


    #endregion
}
