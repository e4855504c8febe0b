// The 52 card prefabs "NewCards/Card_<Suit>_<Value>": a card with a back and a front (blank
// placeholders), the front's parts that tilt (CardParallax), a collider for the pointer and the
// animator that plays an invalid tap or drag.
using UnityEngine;
using CardGameFramework;

public static class CardPrefabs {
	public static void Register () {
		for (int suit = 0; suit < 4; suit++) {
			for (int value = 1; value <= 13; value++) {
				string asset = new Card ((CardType)suit, value, 0).GetCardAsset ();
				Engine.RegisterPrefab ("NewCards/" + asset, () => Build (asset));
			}
		}
	}

	static GameObject Build (string name) {
		GameObject card = new GameObject (name);
		card.AddComponent<BoxCollider> ();
		// Rotation y 0 turns the back (nearer the camera) to it; y 180 the front.
		Part (card.transform, "Back", new Vector3 (0f, 0f, -0.001f)).AddComponent<SpriteRenderer> ();
		GameObject front = Part (card.transform, "Front", new Vector3 (0f, 0f, 0.001f));
		front.AddComponent<SpriteRenderer> ();
		Parallax (front.transform, CardParallax.CardComponentType.LargeSuit, Vector3.zero);
		Parallax (front.transform, CardParallax.CardComponentType.SmallSuit, new Vector3 (0f, 0.35f, 0f));
		Parallax (front.transform, CardParallax.CardComponentType.CardNumber, new Vector3 (0f, -0.35f, 0f));

		// Each invalid-move state returns to Idle on the next frame, which calls its exit.
		card.AddComponent<Animator> ().runtimeAnimatorController = new RuntimeAnimatorController ()
			.State ("Idle")
			.State ("InvalidTap", new OnFinishInvalidMoveOnTap ())
			.State ("InvalidDrag", new OnFinishInvalidMoveOnDrag ())
			.Transition ("Idle", "InvalidTap", "TapCardTrigger")
			.Transition ("InvalidTap", "Idle")
			.Transition ("Idle", "InvalidDrag", "DragCardTrigger")
			.Transition ("InvalidDrag", "Idle");
		card.AddComponent<CardBehaviour> ();
		return card;
	}

	static GameObject Part (Transform parent, string name, Vector3 localPosition) {
		GameObject part = new GameObject (name);
		part.transform.SetParent (parent, false);
		part.transform.localPosition = localPosition;
		return part;
	}

	static void Parallax (Transform front, CardParallax.CardComponentType type, Vector3 localPosition) {
		// CardParallax caps x around 0, so each part rests at x 0.
		Part (front, type.ToString (), localPosition).AddComponent<CardParallax> ().myType = type;
	}
}
