// The Classic and Classic-tutorial gameplay controllers: the logic with its ClassicSolitaireLayout,
// the holders (cards, deck, drawn cards, four foundations, seven empty-column places), the deck
// trigger, the empty-deck marker, the card back and two hint arrows. No art.
using UnityEngine;
using CardGameFramework;

public static class ClassicControllers {
	public static GameObject BuildClassic () {
		GameObject controller = new GameObject ("ClassicGameplayController");
		Build (controller, controller.AddComponent<ClassicSolitaireLogic> ());
		return controller;
	}

	public static GameObject BuildTutorial () {
		GameObject controller = new GameObject ("TutorialGameplayController");
		ClassicTutorialLogic logic = controller.AddComponent<ClassicTutorialLogic> ();
		logic.triggerDrawCardScript = Build (controller, logic);
		return controller;
	}

	/// <summary>
	/// Adds the layout and the objects to the controller (left inactive, as GameModeManager turns it
	/// on); returns the deck trigger.
	/// </summary>
	static DrawCardTrigger Build (GameObject controller, ClassicSolitaireLogic logic) {
		controller.SetActive (false);
		ClassicSolitaireLayout layout = controller.AddComponent<ClassicSolitaireLayout> ();
		layout.cardGameLogic = logic;
		logic.cardGameLayout = layout;

		// Spaces for the scene's camera, whose screen is 10 units high; a card is 1 unit at scale 1.
		layout.Phone_Portrait_horizontalSpace = 0.75f;
		layout.Phone_Portrait_verticalSpace = 0.3f;
		// In landscape the table sits between the foundations and the deck (and its drawn cards), so its columns stand
		// closer, and left-handed the table moves right, off the deck's fan.
		layout.Phone_Landscape_horizontalSpace = 0.55f;
		layout.adjustForLeftHandLayout = 0.55f;
		layout.Phone_Landscape_verticalSpace = 0.4f;
		layout.Phone_Landscape_CardScaleMultiply = 0.72f;
		layout.Phone_Offset_Vertical_For_Foundation = 1.2f;
		layout.CardAnimationCurve = new AnimationCurve ();

		layout.CardHolder = Child (controller.transform, "CardHolder");
		layout.DeckHolder = Child (controller.transform, "DeckHolder");
		layout.DrawnCardHolder = Child (layout.DeckHolder, "DrawnCardHolder");
		layout.TopPile = new Transform[4];
		for (int i = 0; i < 4; i++)
			layout.TopPile [i] = Child (controller.transform, "Foundation-" + i);
		layout.EmptySlotsUI = new Transform[7];
		for (int i = 0; i < 7; i++)
			layout.EmptySlotsUI [i] = Child (controller.transform, "EmptySlot-" + i);

		DrawCardTrigger trigger = Child (layout.DeckHolder, "Deck").gameObject.AddComponent<DrawCardTrigger> ();
		trigger.gameObject.AddComponent<BoxCollider> ();
		trigger.cardGameLogic = logic;
		trigger.refreshIcon = Child (trigger.transform, "RefreshIcon").gameObject.AddComponent<SpriteRenderer> ();

		logic.emptyDeck = Child (layout.DeckHolder, "EmptyDeck").gameObject;
		logic.emptyDeck.SetActive (false);
		logic.cardBack = Child (layout.DeckHolder, "CardBack").gameObject;
		logic.cardBack.AddComponent<MeshRenderer> ();

		logic.TutorialArrows = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			logic.TutorialArrows [i] = Child (controller.transform, "HintArrow-" + i).gameObject;
			logic.TutorialArrows [i].AddComponent<HintArrowBehaviour> ();
			logic.TutorialArrows [i].SetActive (false);
		}
		return trigger;
	}

	static Transform Child (Transform parent, string name) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go.transform;
	}
}
