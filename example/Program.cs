/*
 * The host's part, which the engine and the game's scenes would do: it makes the game's persistent
 * objects, says what the transition and stage scenes of level 1 hold, starts level 1 of the hero
 * named by the first argument (c, o or g) as a level cover does, touches the screen as a player
 * would and runs frames until the EndLevelPane has shown the result. It exits non-zero if the
 * level never ends. Progress is kept under the user's local application data folder; tracking
 * goes to WISETRACK_URL, this machine when that is not set.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.scripts;
using Assets.scripts.ui;

static class Program
{
	const int GroundLayer = 8;
	const int MaxFrames = 20000;

	static int Main(string[] args)
	{
		string hero = args.Length > 0 ? args[0] : "c";
		if (Environment.GetEnvironmentVariable("WISETRACK_URL") == null)
		{
			Environment.SetEnvironmentVariable("WISETRACK_URL", "http://127.0.0.1:9/");
		}
		Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner");
		Directory.CreateDirectory(Application.persistentDataPath);

		EngineHost.Build(Persistent);
		EngineHost.RegisterScene("Transition" + hero, BuildTransition);
		for (int stage = 1; stage <= Assets.scripts.controllers.LevelManager.STAGE_COUNT; stage++)
		{
			EngineHost.RegisterScene("level1" + hero + "_" + stage, () => BuildStage(hero));
		}

		GameManager.userSelectedCharacter = hero == "o" ? GameCharacter.OWLET : hero == "g" ? GameCharacter.GECKO : GameCharacter.CATBOY;
		EngineHost.Build(() => Make<Cover>("Cover").levelId = "level1" + hero);
		GameObject.Find("Cover").GetComponent<Cover>().CoverLoadLevel();

		int shownAt = -1;
		for (int frame = 0; frame < MaxFrames; frame++)
		{
			Touch(hero, frame);
			EngineHost.Step();
			var pane = GameObject.Find("EndLevelPane");
			if (shownAt < 0 && pane != null && pane.transform.localPosition == Vector3.zero)
			{
				shownAt = frame;
			}
			if (shownAt >= 0 && frame - shownAt > 300)
			{
				var shown = pane.GetComponent<EndLevelPane>();
				Console.WriteLine("EndLevelPane: " + shown.stars.Count(s => s.transform.localScale.x > 1) + " stars, score " + shown.score.text
					+ ", amulet " + (new[] { shown.bonusItem1, shown.bonusItem2, shown.bonusItem3 }.Any(i => i.gameObject.activeSelf && i.color.a == 1) ? "won" : "not won"));
				return 0;
			}
		}
		Console.WriteLine("The level did not end in " + MaxFrames + " frames");
		return 1;
	}

	// The game's first scene: GameManager with the analytics component, SoundManager with blank
	// clips, and WiseTrack.
	internal static void Persistent()
	{
		var manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>().GA = manager.AddComponent<AnalyticsTracker>();
		var sound = Make<SoundManager>("SoundManager");
		foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			field.SetValue(sound, new AudioClip { name = field.Name });
		}
		Make<WiseTrack>("WiseTrack");
	}

	// A tap every 1.8 s for Catboy and Gekko; for Owlette a touch held for 0.2 s in every 1.2 s.
	static void Touch(string hero, int frame)
	{
		if (hero == "o" ? frame % 60 < 10 : frame % 90 == 0)
		{
			Input.SetTouches(new Touch { phase = hero == "o" && frame % 60 > 0 ? TouchPhase.Stationary : TouchPhase.Began });
		}
	}

	internal static T Make<T>(string name, GameObject parent = null) where T : Component, new()
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T>();
	}

	internal static GameObject At(string name, float x, float y, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	internal static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	internal static void BuildTransition()
	{
		var transition = Make<TransitionController>("Transition");
		transition.gameCharacter = GameManager.instance.LM.CurrentCharacter;
		transition.mask = Make<Image>("Mask");
		transition.whiteout = Make<Image>("Whiteout");
		transition.character = new GameObject("Character");
		transition.vortexSpinner = new GameObject("Vortex");
		var fade = new GameObject("Fade");
		fade.AddComponent<Image>();
		transition.fade = fade.AddComponent<Fade>();
	}

	static void BuildStage(string hero)
	{
		Stage(hero, 100);
		for (int i = 0; i < 10; i++)
		{
			Collectable("Coin", 10 + 2 * i, CollectableObject.Collectables.COIN).tag = "Coin";
		}
		Collectable("PowerUp", 35, CollectableObject.Collectables.POWER_UP);
		Collectable("Bonus", 45, CollectableObject.Collectables.BONUS);
		At("Checkpoint", 50, 0.5f, "Checkpoint");
		var hazard = At("Hazard", 60, 0.5f);
		hazard.AddComponent<Animator>();
		Box(hazard, 0.5f, 0.5f, true);
		hazard.AddComponent<HazardObject>();
	}

	// What every stage holds: the GameController with the camera under it, the hero of the level
	// with its ground sensor, the ground (and a ceiling for Gekko) up past the stage end sensor at
	// x end, the HealthHUD and the EndLevelPane with the pause pane and button.
	internal static HeroController Stage(string hero, float end)
	{
		var controller = new GameObject("GameController");
		controller.AddComponent<GameController>();
		var camera = At("Main Camera", 7f, 2f, "MainCamera");
		camera.transform.parent = controller.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow>();

		var body = At("Hero", 0, 0.5f, "Hero");
		body.AddComponent<Rigidbody2D>().gravityScale = hero == "c" ? 5f : hero == "o" ? 3f : 1f;
		body.AddComponent<Animator>();
		body.AddComponent<SpriteRenderer>();
		Box(body, 1, 1, false);
		HeroController heroController = hero == "o" ? body.AddComponent<Owlette>() : hero == "g" ? (HeroController)body.AddComponent<Gekko>() : body.AddComponent<Catboy>();
		heroController._layermask = 1 << GroundLayer;
		At("GroundSensor", 0, 0).transform.parent = body.transform;

		Box(At("Ground", end / 2, -0.5f), end + 30, 1, false).gameObject.layer = GroundLayer;
		if (hero == "g")
		{
			Box(At("Ceiling", end / 2, 4.5f), end + 30, 1, false).gameObject.layer = GroundLayer;
		}
		At("StageEnd", end, 0, "StageEndSensor");

		var hud = Make<Image>("HealthHUD").gameObject.AddComponent<HealthHUD>();
		foreach (var sprites in new[] { hud.catboyHealthHud, hud.owletHealthHud, hud.geckoHealthHud })
		{
			sprites.AddRange(new[] { new Sprite(), new Sprite(), new Sprite() });
		}

		// Out of sight, where EndLevelPane itself hides it, until the level ends.
		var pane = At("EndLevelPane", 5000000, 1).AddComponent<EndLevelPane>();
		pane.stars = Enumerable.Range(1, 3).Select(i => new GameObject("Star" + i)).ToList();
		pane.bonusItem1 = Make<Image>("GekkoAmulet", pane.gameObject);
		pane.bonusItem2 = Make<Image>("CatboyAmulet", pane.gameObject);
		pane.bonusItem3 = Make<Image>("OwletteAmulet", pane.gameObject);
		pane.score = Make<Text>("Score", pane.gameObject);
		pane.pausePanel = new GameObject("PausePane");
		pane.pausePanel.SetActive(false);
		var pause = Make<PauseButton>("PauseButton");
		pause.pausePane = pane.pausePanel;
		pane.pauseButton = pause.gameObject;
		return heroController;
	}

	internal static GameObject Collectable(string name, float x, CollectableObject.Collectables type)
	{
		var item = At(name, x, 0.5f);
		item.AddComponent<Animator>();
		Box(item, 0.5f, 0.5f, true);
		item.AddComponent<CollectableObject>().Type = type;
		return item;
	}
}
