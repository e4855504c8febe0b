// The Strategy and pyramid-tutorial gameplay controllers, built in code as the engine would build
// them from the game scene: logic, layout, holders, deck trigger, empty-deck marker, card back and
// hint arrows.
using UnityEngine;

public static class PyramidControllers {
	public static GameObject BuildStrategy () {
		GameObject go = new GameObject ("StrategyGameplayController");
		Build (go, go.AddComponent<StrategyPyramidLogic> (), go.AddComponent<StrategyPyramidLayout> ());
		return go;
	}

	public static GameObject BuildTutorial () {
		GameObject go = new GameObject ("TutorialGameplayController");
		PyramidTutorialLogic logic = go.AddComponent<PyramidTutorialLogic> ();
		logic.triggerDrawCardScript = Build (go, logic, go.AddComponent<ClassicPyramidLayout> ());
		return go;
	}

	/// <summary>
	/// Wires logic and layout with their objects, leaves the controller inactive and returns its
	/// deck trigger.
	/// </summary>
	static DrawCardTrigger Build (GameObject go, PyramidLogic logic, ClassicPyramidLayout layout) {
		layout.cardGameLogic = logic;
		logic.cardGameLayout = layout;
		layout.CardHolder = Child (go.transform, "CardHolder").transform;
		layout.DeckHolder = Child (go.transform, "DeckHolder").transform;
		layout.DrawnCardHolder = Child (layout.DeckHolder, "DrawnCardHolder").transform;
		layout.TopPile = Child (go.transform, "TopPile").transform;
		layout.CardAnimationCurve = new AnimationCurve ();
		layout.Phone_Portrait_horizontalSpace = layout.Phone_PortraitSmall_horizontalSpace = layout.Tablet_Portrait_horizontalSpace = 0.65f;
		layout.Split_Thin_horizontalSpace = layout.Split_PortraitWide_horizontalSpace = layout.Split_PortraitThin_horizontalSpace = 0.65f;
		layout.Phone_Portrait_verticalSpace = layout.Tablet_Portrait_verticalSpace = layout.Split_Thin_VerticalSpace = 0.35f;
		// Landscape keeps the portrait card size and spacing, so the pyramid's cards don't overlap there either.
		layout.Phone_Landscape_horizontalSpace = layout.Tablet_Landscape_horizontalSpace = 0.65f;
		layout.Phone_Landscape_verticalSpace = layout.Tablet_Landscape_verticalSpace = 0.35f;
		layout.Phone_Landscape_CardScaleMultiply = layout.Tablet_Landscape_CardScaleMultiply = 0.72f;

		GameObject deck = Child (layout.DeckHolder, "Deck");
		deck.AddComponent<BoxCollider> ();
		DrawCardTrigger trigger = deck.AddComponent<DrawCardTrigger> ();
		trigger.cardGameLogic = logic;
		logic.cardBack = Child (layout.DeckHolder, "CardBack");
		logic.cardBack.AddComponent<MeshRenderer> ();
		logic.emptyDeck = Child (layout.DeckHolder, "EmptyDeck");
		logic.emptyDeck.SetActive (false);

		logic.TutorialArrows = new GameObject[2];
		for (int i = 0; i < logic.TutorialArrows.Length; i++) {
			logic.TutorialArrows [i] = Child (go.transform, "HintArrow" + (i + 1));
			logic.TutorialArrows [i].AddComponent<HintArrowBehaviour> ().Portrait_Phone_OffsetArrow = 0.3f;
			logic.TutorialArrows [i].SetActive (false);
		}

		go.SetActive (false);
		return trigger;
	}

	static GameObject Child (Transform parent, string name) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go;
	}
}
