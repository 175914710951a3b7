// The game's scene, built in the order its scripts need: the managers first, then the cameras,
// the road, the engine, the HUD, the menus and the share buffer, and the game manager last.
using UnityEngine;
using static Make;

/// <summary>
/// Builds every prefab, then registers the scene builder that the engine calls when clGameManager's
/// scene loads.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Set from --debug before Register. Build copies it into the dispenser and jumper debug flags.
	/// </summary>
	public static bool DebugSwitches;

	public static void Register()
	{
		Prefabs.Register();
		// Build does not run here; it is handed to the engine and runs on LoadScene.
		Engine.RegisterScene(clGameManager.cSCENE_NAME, Build);
	}

	static void Build()
	{
		GameObject managers = Obj("Managers");
		managers.AddComponent<clProfileManager>();
		managers.With<clSoundManager>(s =>
		{
			s.pSounds = new AudioClip[13];
			// Each clip is named after the sound enum member with value i. A value with no member
			// would be named by its number.
			for (int i = 0; i < s.pSounds.Length; i++) s.pSounds[i] = new AudioClip { name = ((clSoundManager.enSounds)i).ToString() };
			s.pSoundSource = managers.AddComponent<AudioSource>();
			s.pMusicSource = managers.AddComponent<AudioSource>();
		});
		managers.AddComponent<clAdManager>();
		managers.AddComponent<clIAPManager>();
		managers.AddComponent<clNewsManager>();
		// The theme manager gets a grey and an orange step color.
		managers.With<clThemeManager>(t => t.cSTEPS_COLOR = new[] { new Color(0.5f, 0.5f, 0.5f), new Color(1f, 0.3f, 0f) });

		GameObject mainCamera = Obj("MainCamera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<clMainCamera>();
		// The menu camera sits at z -20. Its orthographic size of 8 gives the view its 16-unit
		// height.
		GameObject menuCamera = Obj("MenuCamera", null, 0, 0, -20);
		menuCamera.AddComponent<Camera>().orthographicSize = 8;
		menuCamera.AddComponent<clMenuCamera>();

		GameObject road = Obj("RoadManager");
		road.With<clRoadManager>(r =>
		{
			r.roadPrefab = Prefabs.Road;
			r.lavaParticles = Obj("LavaParticles", road.transform);
			r.parLavaParticles = r.lavaParticles.AddComponent<ParticleSystem>();
		});

		// The HUD sits at z 20. Its pivot starts inactive, so the score and pause button are
		// hidden until a run shows them.
		GameObject hud = Obj("HUD", null, 0, 0, 20);
		clHUD hudScript = hud.AddComponent<clHUD>();
		hudScript.pPivot = Obj("HUDPivot", hud.transform);
		hudScript.pPivot.SetActive(false);
		hudScript.txtScore = Text("RunScore", hudScript.pPivot.transform, 0, 7, "0");
		Button("PauseButton", hudScript.pPivot.transform, 4, 7, "NTF_BTN_PAUSE");
		GameObject lavaMode = Obj("LavaMode", hud.transform, 0, 3);
		lavaMode.SetActive(false);
		TextMesh floorIsLava = Text("FloorIsLava", lavaMode.transform, 0, 1, "the floor is lava!");
		TextMesh lavaCounter = Text("LavaCounter", lavaMode.transform, 0, 0, "3");
		// The tutorial hint shows at y -4 and hides at y -20. It is handed to the jumper as its
		// tutorial pivot below.
		clMenuPositionComponent hint = Pivot("TutorialHint", hud.transform, 0, -4, 0, -20);
		Text("HintText", hint.transform, 0, 0, clLocStrings.cLST_SUB_MAIN_TAP_TO[0] + " jump");

		GameObject engine = Obj("Engine");
		clEngine e = engine.AddComponent<clEngine>();
		e.enemyFactory = Add<clEnemyFactory>("EnemyFactory", engine.transform);
		e.enemyFactory.enemyPrefabs = new[] { Prefabs.Zombie, Prefabs.Coin };
		// Paired by index with enemyPrefabs: 12 zombies and 8 coins.
		e.enemyFactory.enemyTypeCacheCount = new[] { 12, 8 };
		e.enemyDispenser = Add<clEnemyDispenser>("EnemyDispenser", engine.transform);
		e.enemyDispenser.dumpPatternDebugData = DebugSwitches;
		e.maestro = Add<clMaestro>("Maestro", engine.transform);
		e.maestro.stepsPrefab = Prefabs.Step;
		// Two dispenser points sit 60 units ahead at x 3.5 and x 6.5.
		e.maestro.dispenser = new[] { Obj("DispenserLeft", engine.transform, 3.5f, 0, 60).transform, Obj("DispenserRight", engine.transform, 6.5f, 0, 60).transform };
		// Two default-valued Color entries.
		e.maestro.cSTEPS_COLOR = new Color[2];
		e.maestro.LavaMaterial = new Material();
		e.maestro.lavaModePivot = lavaMode;
		e.maestro.txtFloorIsLavaFader = floorIsLava.gameObject.AddComponent<clMenuColorFader>();
		e.maestro.txtLavaCounterFader = lavaCounter.gameObject.AddComponent<clMenuColorFader>();
		e.maestro.txtLavaCounter = lavaCounter;
		// The jumper's x is the track's middle position. The player is placed at cPLAYER_Z in the
		// jumper's local space.
		clJumper j = e.jumper = Add<clJumper>("Jumper", engine.transform, clJumper.cTRACK_MIDDLE_POS_X);
		j.DEBUG_DumpStateData = DebugSwitches;
		j.thePlayer = Obj("Player", j.transform, 0, 0, clJumper.cPLAYER_Z);
		j.playerCollider = j.thePlayer.AddComponent<clPlayerCollider>();
		// The collider keeps a link back to its jumper.
		j.playerCollider.jumper = j;
		Collider body = j.thePlayer.AddComponent<Collider>();
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(1, 2, 1);
		j.theShadow = Add<SpriteRenderer>("PlayerShadow", j.transform);
		j.tutorialPivot = hint;
		j.parDashSpeed = Add<ParticleSystem>("DashSpeed", j.thePlayer.transform);

		GameObject menus = Obj("MenuManager");
		clMenuManager m = menus.AddComponent<clMenuManager>();
		m.pMenuDefinitions = Menus.Names;
		// One shadow prefab serves both sub-menus and popups.
		m.SubMenuShadowPrefab = Prefabs.Shadow.GetComponent<clFadeShadow>();
		m.pPopupManager = Add<clPopupManager>("PopupManager", menus.transform);
		m.pPopupManager.pPopupDefinitions = Popups.Names;
		m.pPopupManager.pShadowPrefab = m.SubMenuShadowPrefab;

		// The share buffer is placed at x 1000, far outside the menu camera's view, so its texts
		// never appear in Show.
		GameObject share = Obj("ShareBuffer", null, 1000, 0, 0);
		share.AddComponent<Camera>();
		share.With<clShareBuffer>(s =>
		{
			s.pScorePivot = Obj("ScoreLayout", share.transform);
			s.txtScore = Text("ShareScore", s.pScorePivot.transform, 0, 1, "");
			s.txtBest = Text("ShareBest", s.pScorePivot.transform, 0, -1, "");
			s.pCharacterPivot = Obj("CharacterLayout", share.transform).transform;
		});

		Obj("GameManager").AddComponent<clGameManager>();
	}
}
