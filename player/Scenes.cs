// The game's two scenes, built in code as the engine would build them from its scene files.
using System;
using UnityEngine;
using CardGameFramework;

public static class Scenes {
	/// <summary>
	/// The index of the scene built last.
	/// </summary>
	public static int Current = -1;

	public static void Register () {
		Engine.RegisterScene (0, BuildIntro);
		Engine.RegisterScene (1, BuildGame);
		CardPrefabs.Register ();
		UIPrefabs.Register ();
		TutorialPrefabs.Register ();
		GameScreenPrefabs.Register ();
	}

	/// <summary>
	/// The intro: a movie that loads the game scene when it ends.
	/// </summary>
	static void BuildIntro () {
		Current = 0;
		GameObject camera = MainCamera ();
		LoadingSceneBehaviour loading = camera.AddComponent<LoadingSceneBehaviour> ();
		loading.audioListener = camera.AddComponent<AudioListener> ();

		GameObject movie = new GameObject ("VideoManager");
		LoadSceneOnVideoEnd loadScene = movie.AddComponent<LoadSceneOnVideoEnd> ();
		loadScene.mediaControl = movie.AddComponent<MediaPlayerCtrl> ();
		loadScene.sceneIndex = 1;
	}

	static GameObject MainCamera () {
		GameObject go = new GameObject ("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3 (0f, 0f, -10f);
		Camera camera = go.AddComponent<Camera> ();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		camera.farClipPlane = 1000f;
		return go;
	}

	/// <summary>
	/// The game: camera, managers, the three gameplay controllers and the UI canvases.
	/// </summary>
	static void BuildGame () {
		Current = 1;
		GameObject camera = MainCamera ();
		CameraBehaviour shake = camera.AddComponent<CameraBehaviour> ();
		shake.shakeDuration = 0.3f;
		shake.ShakeRange = new Vector2 (-1f, 1f);
		camera.AddComponent<AudioListener> ();

		Manager<ServerDataController> ();
		Manager<GameSettings> ();
		Sounds ();
		Manager<PlayerStateController> ();
		Manager<OrientationController> ();
		Manager<TiltDeviceController> ();
		Manager<LocalNotificationController> ();
		Manager<UnityAnalyticsController> ();
		Particles ();
		Manager<AdController> ();
		Manager<IAPController> ();

		GameModeManager modes = Manager<GameModeManager> ();
		modes.ClassicGameplayController = ClassicControllers.BuildClassic ();
		modes.StrategyGameplayController = PyramidControllers.BuildStrategy ();
		modes.TutorialGameplayController = Environment.GetEnvironmentVariable ("SOLITAIRE_TUTORIAL") == "pyramid"
			? PyramidControllers.BuildTutorial () : ClassicControllers.BuildTutorial ();

		Canvas ("Canvas").AddComponent<UIManager> ();
		Canvas ("Canvas-Settings").AddComponent<SettingUIManager> ();
		Canvas ("Canvas-Tutorial").AddComponent<TutorialUIManager> ();
		Canvas ("Canvas-Prompt").AddComponent<UIPromptController> ();
		// The ad window opens and closes through its animator's Interstitial and Video bools.
		GameObject ads = Canvas ("Canvas-Ads");
		ads.AddComponent<Animator> ();
		ads.AddComponent<AdManager> ();
	}

	static T Manager<T> () where T : Component {
		return new GameObject (typeof (T).Name).AddComponent<T> ();
	}

	static GameObject Canvas (string name) {
		GameObject go = new GameObject (name);
		go.AddComponent<RectTransform> ();
		return go;
	}

	/// <summary>
	/// The sound player: two sources and a clip for each sound, named after its field.
	/// </summary>
	static void Sounds () {
		SoundController sounds = Manager<SoundController> ();
		sounds.mainSource = sounds.gameObject.AddComponent<AudioSource> ();
		sounds.audioSource = sounds.gameObject.AddComponent<AudioSource> ();
		sounds.buttonForwardSound = new AudioClip { name = "buttonForwardSound" };
		sounds.buttonBackSound = new AudioClip { name = "buttonBackSound" };
		sounds.UISettingTapSound = new AudioClip { name = "UISettingTapSound" };
		sounds.soundOnSelectingGameMode = new AudioClip { name = "soundOnSelectingGameMode" };
		sounds.drawOneCardSound = new AudioClip { name = "drawOneCardSound" };
		sounds.landingOnPileSound = new AudioClip { name = "landingOnPileSound" };
		sounds.invalidMoveSound = new AudioClip { name = "invalidMoveSound" };
		sounds.undoSound = new AudioClip { name = "undoSound" };
		sounds.outOfMoveButtonPressSound = new AudioClip { name = "outOfMoveButtonPressSound" };
	}

	/// <summary>
	/// The card particles: one and two-card effects per suit (in CardType order), the pile effect and the
	/// drag trail, with a material per suit.
	/// </summary>
	static void Particles () {
		CardGameParticles particles = Manager<CardGameParticles> ();
		particles.particleForCard1 = new ParticleSystem[4];
		particles.particleForCard2 = new ParticleSystem[4];
		particles.dragParticleMat = new Material[4];
		particles.ToPileTrailParticleMat = new Material[4];
		Shader additive = Shader.Find ("Particles/Additive");
		for (int i = 0; i < 4; i++) {
			CardType suit = (CardType)i;
			particles.particleForCard1 [i] = Particle (particles.transform, "Particle1-" + suit);
			particles.particleForCard2 [i] = Particle (particles.transform, "Particle2-" + suit);
			particles.dragParticleMat [i] = new Material (additive) { name = "Drag-" + suit };
			particles.ToPileTrailParticleMat [i] = new Material (additive) { name = "ToPile-" + suit };
		}
		particles.particleOnPile = Particle (particles.transform, "ParticleOnPile");
		particles.TrailParticle = Particle (particles.transform, "TrailParticle");
		particles.TrailParticle.gameObject.AddComponent<ParticleSystemRenderer> ();
		particles.TriggerDragParticleDistance = new Vector2 (0.01f, 0.05f);
	}

	static ParticleSystem Particle (Transform parent, string name) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go.AddComponent<ParticleSystem> ();
	}
}
