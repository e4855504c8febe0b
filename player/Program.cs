// The start: runs the engine stand-in on scene 0 and reads typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;
using CardGameFramework;

/// <summary>
/// Runs the game without a screen. Main registers the scenes, loads scene 0, then echoes each input
/// line, dispatches it through Command and runs one engine second, so timed transitions advance
/// between commands.
/// </summary>
public static class Program {
	/// <summary>
	/// With the invariant culture, arguments such as "0.5" parse and numbers print with a dot
	/// whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Main () {
		// A numeric SOLITAIRE_SEED fixes UnityEngine.Random so deals repeat across runs; a
		// non-numeric value makes int.Parse throw before any scene loads.
		string seed = Environment.GetEnvironmentVariable ("SOLITAIRE_SEED");
		if (!string.IsNullOrEmpty (seed))
			UnityEngine.Random.InitState (int.Parse (seed));

		// Each UI state change is printed as it happens, so a log shows states that pass within a second.
		UIManager.OnChangeUIStateEvent += state => Console.WriteLine ("ui " + state);

		// Scene and prefab builders must be registered before LoadScene(0) asks the engine to
		// build scene 0.
		Scenes.Register ();
		SceneManager.LoadScene (0);

		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0)
				continue;
			// The echo lets a log pair each block of output with the command that caused it.
			Console.WriteLine ("> " + line);
			if (line == "quit")
				break;
			// A failing command, such as "drag" with one name (names[1] out of range), only prints
			// "error" and the loop goes on.
			try {
				Command (line);
			} catch (Exception e) {
				Console.WriteLine ("error " + e.Message);
			}
			// Every command, including unknown or failed ones, is followed by one simulated
			// second.
			Engine.Run (1f);
		}
		// Reached both on "quit" and at the end of input.
		Engine.ApplicationQuit ();
	}

	static void Command (string line) {
		// The verb ends at the first space: "drag A B" gives verb "drag" and arg "A B".
		int space = line.IndexOf (' ');
		string verb = space < 0 ? line : line.Substring (0, space);
		string arg = space < 0 ? "" : line.Substring (space + 1).Trim ();

		switch (verb) {
		case "show": Show (); break;
		case "click": Click (arg); break;
		case "tap": Tap (arg); break;
		case "drag":
			// RemoveEmptyEntries keeps a doubled space from producing an empty name.
			string[] names = arg.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			Drag (names [0], names [1]);
			break;
		// The wait time comes on top of the one second Main runs after every command.
		case "wait": Engine.Run (float.Parse (arg, Inv)); break;
		case "pause": Engine.ApplicationPause (true); break;
		case "resume": Engine.ApplicationPause (false); break;
		case "rotate":
			// Any argument other than "portrait" selects landscape.
			bool portrait = arg == "portrait";
			Screen.SetResolution (portrait ? 1080 : 1920, portrait ? 1920 : 1080, true);
			Screen.orientation = portrait ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
			break;
		// Sets only the y rotation rate; Show's "tilt" line reports the shift this produces in the
		// card parts.
		case "tilt": Input.gyro.rotationRateUnbiased = new Vector3 (0f, float.Parse (arg, Inv), 0f); break;
		// The key name is parsed case-insensitively; an unknown name throws and Main prints it as
		// an error.
		case "key": Input.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), arg, true)); break;
		default: Console.WriteLine ("unknown command " + verb); break;
		}
	}

	/// <summary>
	/// A scene object by name, active ones first (only those unless anyState); "(Clone)" may be left off.
	/// </summary>
	static GameObject Find (string name, bool anyState = false) {
		// The first active match returns at once; an inactive match is kept only when anyState is
		// set, and only the first one.
		GameObject inactive = null;
		foreach (GameObject go in Engine.SceneObjects) {
			// A clone matches by its name with or without "(Clone)".
			if (go == null || Name (go) != name && go.name != name)
				continue;
			if (go.activeInHierarchy)
				return go;
			if (inactive == null && anyState)
				inactive = go;
		}
		if (inactive == null)
			Console.WriteLine ("no object " + name);
		return inactive;
	}

	static string Name (GameObject go) {
		// 7 is the length of "(Clone)".
		return go.name.EndsWith ("(Clone)") ? go.name.Substring (0, go.name.Length - 7) : go.name;
	}

	static void Click (string name) {
		GameObject go = Find (name);
		if (go == null)
			return;
		Button button = go.GetComponent<Button> ();
		Toggle toggle = go.GetComponent<Toggle> ();
		// A non-interactable button is skipped, but the object's other click handlers still fire
		// below.
		if (button != null && button.interactable)
			button.onClick.Invoke ();
		if (toggle != null)
			toggle.isOn = !toggle.isOn;
		foreach (IPointerClickHandler handler in ClickHandlers (go))
			handler.OnPointerClick (new PointerEventData (null));
	}

	/// <summary>
	/// The game's own click handlers on the object (a Button or Toggle is handled by itself).
	/// </summary>
	static IPointerClickHandler[] ClickHandlers (GameObject go) {
		// Button and Toggle implement IPointerClickHandler themselves and were already handled in
		// Click, so they are left out here to avoid a second click.
		return go.GetComponents<MonoBehaviour> ().Where (c => c is IPointerClickHandler && !(c is Button) && !(c is Toggle))
			.Cast<IPointerClickHandler> ().ToArray ();
	}

	static Vector3 ScreenPosition (GameObject go) {
		return Camera.main.WorldToScreenPoint (go.transform.position);
	}

	/// <summary>
	/// The engine sends mouse messages only to an object whose collider is on.
	/// </summary>
	static bool UnderPointer (GameObject go) {
		Collider collider = go == null ? null : go.GetComponent<Collider> ();
		// A null object was already reported by Find, so only a found object without an enabled
		// collider is reported here.
		if (go != null && (collider == null || !collider.enabled))
			Console.WriteLine ("no collider on " + Name (go));
		return collider != null && collider.enabled;
	}

	static void Tap (string name) {
		GameObject go = Find (name);
		if (!UnderPointer (go))
			return;
		// Code that reads Input.mousePosition sees the pointer over the object's screen point.
		Input.mousePosition = ScreenPosition (go);
		Input.SetMouseButton (0, true);
		go.SendMessage ("OnMouseDown");
		// One frame with the button held lets Update code see the press before the release.
		Engine.Frame ();
		Input.SetMouseButton (0, false);
		go.SendMessage ("OnMouseUp");
		go.SendMessage ("OnMouseUpAsButton");
	}

	static void Drag (string name, string targetName) {
		GameObject go = Find (name);
		// The target only supplies a position, so an inactive one is accepted.
		GameObject target = Find (targetName, true);
		if (!UnderPointer (go) || target == null)
			return;
		Vector3 from = ScreenPosition (go);
		Vector3 to = ScreenPosition (target);
		Input.mousePosition = from;
		Input.SetMouseButton (0, true);
		go.SendMessage ("OnMouseDown");
		Engine.Frame ();
		// With 10 steps the pointer moves to 10%, 20% … 100% of the way, and a frame runs after
		// each step.
		const int steps = 10;
		for (int i = 1; i <= steps; i++) {
			Input.mousePosition = Vector3.Lerp (from, to, (float)i / steps);
			go.SendMessage ("OnMouseDrag");
			Engine.Frame ();
		}
		// Unlike Tap, no OnMouseUpAsButton is sent, so the drag does not count as a tap.
		Input.SetMouseButton (0, false);
		go.SendMessage ("OnMouseUp");
	}

	/// <summary>
	/// What the screen shows: UI states, buttons, texts, cards a camera draws, and the piles' counts.
	/// </summary>
	static void Show () {
		Console.WriteLine ("scene " + Scenes.Current);
		// Active objects are captured once, and every section below reads this same list.
		GameObject[] active = Engine.SceneObjects.Where (go => go != null && go.activeInHierarchy).ToArray ();

		foreach (UIManager manager in active.Select (go => go.GetComponent<UIManager> ()).Where (m => m != null))
			Console.WriteLine ("state " + manager.GetType ().Name + " " + manager.currentState);

		foreach (GameObject go in active) {
			Toggle toggle = go.GetComponent<Toggle> ();
			Button button = go.GetComponent<Button> ();
			// An object with both a Toggle and a Button is listed only as a toggle.
			if (toggle != null)
				Console.WriteLine ("toggle " + Name (go) + (toggle.isOn ? " on" : " off"));
			else if (button != null || ClickHandlers (go).Any ())
				Console.WriteLine ("button " + Name (go) + (button != null && !button.interactable ? " (off)" : "") + Label (go));
		}

		foreach (GameObject go in active) {
			string text = TextOf (go);
			// Text under a clickable object is shown as that button's label instead.
			if (!string.IsNullOrEmpty (text) && !InsideButton (go.transform))
				Console.WriteLine ("text " + Name (go) + " " + text);
		}

		Camera camera = Camera.main;
		foreach (GameObject go in active) {
			CardBehaviour card = go.GetComponent<CardBehaviour> ();
			// A card is listed only if some renderer on it or its children is enabled and its
			// centre lies inside the viewport range 0 to 1.
			if (card == null || camera == null || !go.GetComponentsInChildren<Renderer> ().Any (r => r.enabled))
				continue;
			Vector3 v = camera.WorldToViewportPoint (go.transform.position);
			if (v.x < 0f || v.x > 1f || v.y < 0f || v.y > 1f)
				continue;
			// Face-down (rotation y 0) turns the card's back to the camera.
			bool faceDown = Vector3.Dot (go.transform.forward, camera.transform.forward) > 0f;
			// Face-down cards print "##" instead of their name; " *" marks an interactable card.
			Console.WriteLine (string.Format (Inv, "card {0} {1:0.00} {2:0.00}{3}",
				faceDown ? "##" : Name (go), v.x, v.y, card.Interactable ? " *" : ""));
		}

		// The hint and tutorial arrows the camera shows.
		foreach (GameObject go in active.Where (go => go.GetComponent<HintArrowBehaviour> () != null && camera != null)) {
			Vector3 v = camera.WorldToViewportPoint (go.transform.position);
			Console.WriteLine (string.Format (Inv, "arrow {0} {1:0.00} {2:0.00}", Name (go), v.x, v.y));
		}

		// The largest shift of a card part (CardParallax) that a tilt has made.
		CardParallax[] parts = active.SelectMany (go => go.GetComponents<CardParallax> ()).ToArray ();
		if (parts.Length > 0)
			Console.WriteLine (string.Format (Inv, "tilt {0:0.0000}", parts.Max (p => Mathf.Abs (p.transform.localPosition.x))));

		// Only the first logic that is found gets counted.
		CardGamelogic logic = UnityEngine.Object.FindObjectOfType<CardGamelogic> ();
		if (logic != null)
			Console.WriteLine ("deck " + logic.CardsOnDeck.Count + " drawn " + logic.DrawnCards.Count
				+ " pile " + logic.CardsOnPile.Count + " table " + logic.CardsOnTable.Count);
	}

	static string TextOf (GameObject go) {
		Text text = go.GetComponent<Text> ();
		TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI> ();
		// When both are enabled, a uGUI Text wins over a TextMeshPro text; newlines become spaces
		// so each entry stays on one line.
		string s = text != null && text.enabled ? text.text : tmp != null && tmp.enabled ? tmp.text : null;
		return s == null ? null : s.Replace ('\n', ' ');
	}

	/// <summary>
	/// " <text>" of the first active text under a button, or "".
	/// </summary>
	static string Label (GameObject button) {
		// GetComponentsInChildren includes the button itself, so the button's own text is checked
		// first.
		foreach (Transform t in button.GetComponentsInChildren<Transform> ()) {
			string text = TextOf (t.gameObject);
			if (!string.IsNullOrEmpty (text))
				return " " + text;
		}
		return "";
	}

	static bool InsideButton (Transform t) {
		// The walk goes up to the root, so any clickable ancestor counts.
		for (; t != null; t = t.parent)
			if (t.GetComponent<Button> () != null || t.GetComponent<Toggle> () != null || ClickHandlers (t.gameObject).Any ())
				return true;
		return false;
	}
}
