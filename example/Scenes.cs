// The host's part of Space Shift: each scene's objects built in code, with the components and field values
// that the scripts look up, and blank placeholder art and clips (no .unity files, no art).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	// The build order: MainMenu, then for each zone Z: Video_Z1, Level_Z0 ... Level_Z9, Video_Z2.
	public static readonly string[] BuildOrder = new[] { "MainMenu" }.Concat(Enumerable.Range(1, 4).SelectMany(z =>
		new[] { "Video_" + z + "1" }.Concat(Enumerable.Range(0, 10).Select(i => "Level_" + z + i)).Concat(new[] { "Video_" + z + "2" }))).ToArray();

	public static void Build(string scene)
	{
		// Only the exact name MainMenu gets the menu, and any name starting with Video_ gets a
		// slideshow. Every other name, including one missing from BuildOrder, gets the single
		// level layout.
		if (scene == "MainMenu") MainMenu();
		else if (scene.StartsWith("Video_")) Video(scene);
		else Level();
	}

	// ---- helpers ----
	static GameObject Make(string name, GameObject parent, float x, float y, string tag = "Untagged")
	{
		// The tag defaults to Untagged, so only objects given a tag here carry one.
		GameObject go = new GameObject(name) { tag = tag };
		// The parent is attached before the position is set, so x and y are measured from the
		// parent rather than from the world origin.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// The setter runs immediately after AddComponent, before the caller continues. Field
		// values are therefore in place before the component's Awake whenever Engine holds suspend
		// above zero, as LoadNow does while building a scene.
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// Every texture requested through Art is 128 by 64. Only its name differs.
	/// </summary>
	static Texture2D Art(string name) { return Host.Art(name, 128, 64); }

	static AudioSource Sound(GameObject go, string clip, float length, bool music = false)
	{
		// Music sources loop and start on awake, while effect sources do neither. The stub
		// AudioSource plays in EngineAwake only when playOnAwake is set.
		return Add<AudioSource>(go, a => { a.clip = Host.Clip(clip, length); a.loop = music; a.playOnAwake = music; });
	}

	static GameObject Sprite(string name, GameObject parent, float x, float y, float width, float height, string tag = "Untagged")
	{
		GameObject go = Make(name, parent, x, y, tag);
		// The scale carries the size. With no sprite set, the stub Renderer.bounds is one unit
		// times lossyScale, so a 1.2 by 0.6 Sprite covers 1.2 by 0.6 world units.
		go.transform.localScale = new Vector3(width, height, 1);
		Add<SpriteRenderer>(go);
		return go;
	}

	static void MakeCamera(string music)
	{
		GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
		// At z -10 the stub frustum's near plane lies at -9.7 and its far plane at 990, so every
		// object built at z 0 falls inside it.
		camera.transform.position = new Vector3(0, 0, -10);
		Add<Camera>(camera);
		Sound(camera, music, 60, true);
	}

	static GameObject Button(string name, GameObject parent, float x, float y, string function)
	{
		GameObject go = Make(name, parent, x, y);
		Add<GUITexture>(go, g => g.texture = Art(name));
		Add<SizeControlls>(go);
		// The function string is stored as given, and the hover art is named after the button plus
		// _over.
		Add<ControllerGUIButton>(go, b => { b.functionOnTouchDown = function; b.imageOver = Art(name + "_over"); });
		Sound(go, "click", 0.1f);
		return go;
	}

	static GameObject MenuButton(string name, GameObject parent, float x, float y, string function, GameObject screen = null, string level = null)
	{
		GameObject go = Button(name, parent, x, y, function);
		// The screen and level arguments stay null for buttons that neither switch screens nor
		// load a scene.
		Add<MenuButtons>(go, m => { m.pauseHendler = screen; m.levelToLoad = level; });
		return go;
	}

	// a zone, level or video button: open or locked by its saved key (LevelProgressDetection)
	static GameObject Lockable(GameObject button)
	{
		// This requires the ControllerGUIButton that Button adds, so it only works on objects made
		// by Button or MenuButton. Any other object would throw here.
		button.GetComponent<ControllerGUIButton>().inactiveImage = Art(button.name + "_inactive");
		Add<LevelProgressDetection>(button);
		return button;
	}

	static GameObject MakeScreen(string name, GameObject parent, bool active)
	{
		GameObject go = Make(name, parent, 0, 0);
		// While Engine.suspend is above zero, SetActive(false) only stores the flag. The screen
		// and its children are then skipped by the Activate pass after building, and they wake
		// only when the screen is first shown.
		go.SetActive(active);
		return go;
	}

	static GameObject Prefab(string name, float width, float height)
	{
		// The sprite is built at the origin with no parent, and whatever Host.Prefab returns is
		// what callers receive.
		return Host.Prefab(Sprite(name, null, 0, 0, width, height));
	}

	// ---- MainMenu ----
	static void MainMenu()
	{
		MakeCamera("music_menu");
		GameObject gui = Make("GUIMainMenu", null, 0, 0);
		Add<OptionsOnStart>(gui);
		Sound(gui, "click", 0.1f);
		// Only the MainMenu screen starts active. Options, ZoneList, the four zone screens and
		// Credits are reached through DisplayGuiSet buttons.
		GameObject main = MakeScreen("MainMenu", gui, true);
		GameObject options = MakeScreen("Options", gui, false);
		GameObject zoneList = MakeScreen("ZoneList", gui, false);
		GameObject[] zones = Enumerable.Range(1, 4).Select(z => MakeScreen("Zone" + z, gui, false)).ToArray();
		GameObject credits = MakeScreen("Credits", gui, false);

		MenuButton("Play", main, 0.5f, 0.6f, "DisplayGuiSet", zoneList);
		MenuButton("OptionsButton", main, 0.5f, 0.48f, "DisplayGuiSet", options);
		MenuButton("CreditsButton", main, 0.5f, 0.36f, "DisplayGuiSet", credits);
		MenuButton("ShareFB", main, 0.4f, 0.2f, "ShareFBMain");
		MenuButton("ShareTwitter", main, 0.6f, 0.2f, "ShareTwitterMain");

		foreach (string option in new[] { "Music", "Sound", "Graphics" })
		{
			// Heights run from 0.7 for Music to 0.58 for Sound to 0.46 for Graphics. Music and
			// Sound use their own names as the function, while Graphics uses GraphicsLevel.
			GameObject button = Button(option, options, 0.5f, option == "Music" ? 0.7f : option == "Sound" ? 0.58f : 0.46f, option == "Graphics" ? "GraphicsLevel" : option);
			// Each of the three option buttons receives all three graphics texture pairs, not just
			// the Graphics button.
			Add<OptionButtons>(button, o =>
			{
				o.newImageNormal = Art(option + "_off");
				o.newImageOver = Art(option + "_off_over");
				o.graphicsLow = Art("graphics_low"); o.graphicsLowActive = Art("graphics_low_over");
				o.graphicsMed = Art("graphics_medium"); o.graphicsMedActive = Art("graphics_medium_over");
				o.graphicsHigh = Art("graphics_high"); o.graphicsHighActive = Art("graphics_high_over");
			});
		}
		// ResetProgress gets an OptionButtons with none of its textures set. It also carries the
		// main screen in pauseHendler.
		Add<OptionButtons>(MenuButton("ResetProgress", options, 0.5f, 0.34f, "ResetProgress", main));
		MenuButton("Return", options, 0.1f, 0.1f, "DisplayGuiSet", main);

		for (int z = 1; z <= 4; z++)
		{
			// The zone buttons sit at x 0.2, 0.4, 0.6 and 0.8.
			GameObject zoneButton = Lockable(MenuButton("Zone_" + z, zoneList, 0.2f * z, 0.5f, "DisplayGuiSet", zones[z - 1]));
			GameObject stars = Make("StarCount", zoneButton, 0, -0.6f);
			Add<GUIText>(stars);
			Add<StarChapter>(stars);
			for (int i = 0; i < 10; i++)
			{
				string level = "Level_" + z + i;
				// Levels form two rows of five. For example, i = 7 gives x = 0.15 + 0.17 × 2 =
				// 0.49 in the lower row at y 0.45.
				GameObject levelButton = Lockable(MenuButton(level, zones[z - 1], 0.15f + 0.17f * (i % 5), i < 5 ? 0.6f : 0.45f, "LoadLevel", null, level));
				GameObject starsLevel = Make("StarsLevel", levelButton, 0, -0.6f);
				// The three stars sit at local x -0.3, 0 and 0.3 under the level button.
				for (int s = 1; s <= 3; s++) Add<GUITexture>(Make("Star" + s, starsLevel, -0.3f + 0.3f * (s - 1), 0), g => g.texture = Art("star"));
				Add<StarLevel>(starsLevel);
			}
			Lockable(MenuButton("Video_" + z + "1", zones[z - 1], 0.3f, 0.25f, "LoadLevel", null, "Video_" + z + "1"));
			Lockable(MenuButton("Video_" + z + "2", zones[z - 1], 0.7f, 0.25f, "LoadLevel", null, "Video_" + z + "2"));
			MenuButton("Return", zones[z - 1], 0.1f, 0.1f, "DisplayGuiSet", zoneList);
		}
		MenuButton("Return", zoneList, 0.1f, 0.1f, "DisplayGuiSet", main);
		Add<GUIText>(Make("CreditsText", credits, 0.5f, 0.6f), t => t.text = "Space Shift");
		MenuButton("Return", credits, 0.1f, 0.1f, "DisplayGuiSet", main);

		// AdClose is a root object outside GUIMainMenu, so switching screens never deactivates it.
		GameObject ad = Make("AdClose", null, 0, 0);
		Add<GUITexture>(ad, g => g.texture = Art("ad_close"));
		Add<SizeControlls>(ad);
		Add<ControllerGUIButton>(ad, b => b.functionOnTouchDown = "Hide");
		Add<AdHelperMainMenu>(ad, a =>
		{
			a.adUnitIDSmall = "menu-banner";
			a.adUnitIDIntersatial = "menu-interstitial";
			// The ad helper is given every screen built above, the zone screens in zone order.
			a.mainMenu = main; a.options = options; a.zoneList = zoneList; a.credits = credits;
			a.zone1 = zones[0]; a.zone2 = zones[1]; a.zone3 = zones[2]; a.zone4 = zones[3];
		});
	}

	// ---- Video_Z1 / Video_Z2 ----
	static void Video(string scene)
	{
		MakeCamera("music_story");
		GameObject video = Make("Video", null, 0, 0);
		for (int i = 1; i <= 4; i++)
		{
			GameObject slide = Make("Slide" + i, video, 0.5f, 0.5f);
			Add<GUITexture>(slide, g => g.texture = Art(scene + "_slide" + i));
			Host.Animate(Add<Animator>(slide), "slide" + i, 3);
		}
		GameObject manual = Make("ManualControl", video, 0, 0);
		MenuButton("Back", manual, 0.1f, 0.1f, "SlideBackwardStub");
		MenuButton("Forward", manual, 0.9f, 0.1f, "SlideForwardStub");
		Add<VideoHelper>(video, v => v.manualControl = manual);
		// For example, Video_11 at index 1 is followed by Level_10. Video_42 at index 48 gives
		// next = 49 = Length, which falls back to MainMenu. A name missing from BuildOrder gives
		// -1 + 1 = 0, which is also MainMenu.
		int next = Array.IndexOf(BuildOrder, scene) + 1;
		Add<LoadSceneAfterTime>(Make("SceneLoader", null, 0, 0), l => { l.timer = 20; l.sceneName = next < BuildOrder.Length ? BuildOrder[next] : "MainMenu"; });
	}

	// ---- Level_ZI: one layout for every level ----
	static GameObject Shot(string name, int type, bool enemy, float speed, int damage = 1)
	{
		// Every shot is a 0.4 by 0.12 trigger. Player shots head along +x and enemy shots along
		// -x, at the same speed on both axes.
		GameObject shot = Prefab(name, 0.4f, 0.12f);
		Add<BoxCollider2D>(shot, c => c.isTrigger = true);
		Add<ShotParameters>(shot, s =>
		{
			s.behaviourType = type; s.isEnemyShot = enemy; s.damage = damage; s.reduceCapabiliteisSec = 3;
			s.speed = new Vector2(speed, speed); s.direction = new Vector2(enemy ? -1 : 1, 0);
		});
		return shot;
	}

	static Shooting Barrel(string name, GameObject parent, float y, GameObject shot, float rate)
	{
		// The barrel sits half a unit along x from its parent's origin, and it fires whichever
		// prefab's transform it is handed.
		GameObject barrel = Make(name, parent, 0.5f, y);
		Sound(barrel, "shot", 0.2f);
		Add<DisableSound>(barrel);
		return Add<Shooting>(barrel, s => { s.misslePrefab = shot.transform; s.shootingRate = rate; });
	}

	static GameObject Ship(string name, GameObject parent, float x, float y, int pattern, int health, int score, float speed = 2)
	{
		// Enemies are 1 by 0.6 and tagged Enemy. The speed argument defaults to 2, so only the
		// kamikaze and the trickster differ.
		GameObject ship = Sprite(name, parent, x, y, 1, 0.6f, "Enemy");
		Add<BoxCollider2D>(ship);
		Add<Rigidbody2D>(ship);
		Add<AudioController>(ship, a => a.destroySound = Host.Clip("explosion", 1));
		Add<Health>(ship, h => { h.isEnemy = true; h.health = health; h.scoreValue = score; });
		Add<EnemyMovement>(ship, m => { m.movementPattern = pattern; m.speed = new Vector2(speed, speed); });
		Add<EnemyScript>(ship);
		return ship;
	}

	static void PowerUpAt(string name, float x, int type, int value)
	{
		GameObject p = Sprite(name, null, x, -4, 0.6f, 0.6f);
		Add<BoxCollider2D>(p, c => c.isTrigger = true);
		Add<PowerUp>(p, u => { u.powerUpType = type; u.powerUpValue = value; });
	}

	static GameObject Trigger(string name, float x)
	{
		GameObject t = Make(name, null, x, 0);
		// The strip is 1 wide and 20 tall around y 0. Since the camera's orthographic size of 5
		// shows 10 units of height, the player crosses the strip wherever it flies vertically.
		Add<BoxCollider2D>(t, c => { c.isTrigger = true; c.size = new Vector2(1, 20); });
		return t;
	}

	static void Level()
	{
		MakeCamera("music_level");
		// Player lasers travel at 15 and enemy lasers at 8.
		GameObject laser = Shot("Laser", 0, false, 15), enemyLaser = Shot("EnemyLaser", 0, true, 8);

		GameObject effects = Make("Helpers", null, 0, 0, "HelperScripts");
		SpecialEffects special = Add<SpecialEffects>(effects);
		// Each public GameObject field of SpecialEffects gets its own 1 by 1 prefab named after
		// the field, with a half-second particle lifetime. A field added to SpecialEffects is
		// filled with no change here.
		foreach (System.Reflection.FieldInfo f in typeof(SpecialEffects).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			GameObject effect = Prefab(f.Name, 1, 1);
			Add<ParticleSystem>(effect, p => p.startLifetime = 0.5f);
			f.SetValue(special, effect);
		}
		GameObject scoreText = Make("Score", null, 0.9f, 0.95f, "ScoreHendler");
		Add<GUIText>(scoreText);
		Score score = Add<Score>(scoreText);

		// the in-game GUI: limit messages, lives, joystick and buttons
		GameObject gui = Make("GUI", null, 0, 0, "GUI");
		GameObject messages = Make("Messages", gui, 0, 0);
		string[] names = { "LimitFiring", "LimitInvert", "LimitMove" };
		// The three messages stack at y 0.8, 0.7 and 0.6. Their textures and animators start
		// disabled.
		for (int i = 0; i < 3; i++)
		{
			GameObject message = Make(names[i], messages, 0.5f, 0.8f - 0.1f * i);
			Add<GUITexture>(message, g => { g.texture = Art(message.name); g.enabled = false; });
			Add<Animator>(message, a => a.enabled = false);
		}
		Add<GUITimer>(messages);
		Add<Lives>(Make("Lives", gui, 0.02f, 0.95f), l => { l.texturelLivesContainers = Host.Art("lives", 256, 64); l.texturelLivesBars = Host.Art("lives_bar", 16, 32); });
		GameObject joystick = Make("Joystick", gui, 0, 0, "GameControllerJoystick");
		foreach (string part in new[] { "ThumbArea", "ThumbFinger" })
			Add<GUITexture>(Make(part, joystick, 0.12f, 0.2f), g => { g.texture = Art(part); g.pixelInset = part == "ThumbArea" ? new Rect(-64, -64, 128, 128) : new Rect(-32, -32, 64, 64); });
		Add<JoystickCircle>(joystick, j => j.radiusThumbAreaRatio = 0.08f);
		GameObject buttons = Make("Buttons", gui, 0, 0, "GameControllerButtons");
		foreach (string name in new[] { "BombButton", "FireButton" })
		{
			// The fire and bomb buttons get an empty function string and extra inactive and blink
			// art.
			GameObject button = Button(name, buttons, name == "FireButton" ? 0.9f : 0.75f, 0.15f, "");
			ControllerGUIButton b = button.GetComponent<ControllerGUIButton>();
			b.inactiveImage = Art(name + "_inactive");
			b.blinkImage = Art(name + "_blink");
		}

		// the ship, its guns and shield
		GameObject bomb = Prefab("Bomb", 1, 1);
		Add<CircleCollider2D>(bomb, c => c.isTrigger = true);
		Sound(bomb, "blast", 1);
		Add<Bomb>(bomb, b => b.damage = 5);
		GameObject player = Sprite("Player", null, -6, 0, 1.2f, 0.6f, "Player");
		Add<BoxCollider2D>(player);
		Add<Rigidbody2D>(player);
		Add<Animator>(player);
		Add<AudioController>(player, a =>
		{
			// Each public AudioClip field of AudioController gets a half-second clip named after
			// that field.
			foreach (System.Reflection.FieldInfo f in typeof(AudioController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
				f.SetValue(a, Host.Clip(f.Name, 0.5f));
		});
		Add<Health>(player, h => h.health = 20);
		Add<Scrolling>(player, s => { s.speed = new Vector2(3, 0); s.direction = new Vector2(1, 0); s.isLinkedToCamera = true; });
		Add<PlayerScript>(player, p => { p.speed = new Vector2(8, 8); p.bombPrefab = bomb.transform; p.bombTreshhold = 100; });
		GameObject gun1 = Make("Gun1", player, 0, 0), gun2 = Make("Gun2", player, 0, 0), gun3 = Make("Gun3", player, 0, 0);
		// The five barrels spread at y -0.3, -0.15, 0, 0.15 and 0.3, each firing every 0.25.
		for (int i = 0; i < 5; i++) Barrel("Barrel" + i, gun1, (i - 2) * 0.15f, laser, 0.25f);
		GameObject cluster = Shot("Cluster", 2, false, 10);
		// The cluster shot carries the player laser as its own missile prefab.
		cluster.GetComponent<ShotParameters>().misslePrefab = laser.transform;
		Barrel("Barrel0", gun2, 0, cluster, 0.6f);
		// Rockets deal 2 damage and fire once per unit of the rate, in bursts.
		Shooting rockets = Barrel("Barrel0", gun3, 0, Shot("Rocket", 1, false, 8, 2), 1);
		rockets.isBurst = true; rockets.isRocket = true;
		foreach (GameObject gun in new[] { gun1, gun2, gun3 }) Add<GunTypeComplect>(gun);
		GameObject shield = Sprite("Shield", player, 0, 0, 1.5f, 2.5f);
		// The shield starts hidden, with its renderer and collider both disabled.
		shield.GetComponent<SpriteRenderer>().enabled = false;
		Add<Animator>(shield);
		Add<CircleCollider2D>(shield, c => c.enabled = false);
		Add<ShieldScript>(shield);
		// The engine glow is a root object starting at the player's x of -6, not a child of the
		// player.
		Add<MoveWithObject>(Sprite("EngineGlow", null, -6, 0, 0.3f, 0.2f));

		// scenery
		GameObject background = Make("Background", null, 0, 0);
		// The tiles are 18 wide with centres 18 apart at x 0, 18 and 36. They therefore meet edge
		// to edge and cover x -9 to 45.
		for (int i = 0; i < 3; i++) Sprite("Bg" + (i + 1), background, 18 * i, 0, 18, 10);
		Add<Scrolling>(background, s => { s.speed = new Vector2(1, 0); s.direction = new Vector2(1, 0); s.isLooping = true; s.hasParallax = true; });

		// ahead of the ship: tutorial, power-ups, enemies of each kind, the music's change and, last, the boss
		GameObject tutorialScreen = MakeScreen("TutorialScreen", null, false);
		Add<GUIText>(Make("TutorialText", tutorialScreen, 0.5f, 0.6f), t => t.text = "Move with the joystick, fire with the button");
		MenuButton("Proceed", tutorialScreen, 0.5f, 0.3f, "Proceed");
		Add<Tutorial>(Trigger("Tutorial", 0), t => t.tutorialGUI = tutorialScreen);
		// Power-ups stand every 3 units from x 10 to 25, all at y -4.
		PowerUpAt("PowerUpWeapon", 10, 1, 2);
		PowerUpAt("PowerUpLevel", 13, 2, 1);
		PowerUpAt("PowerUpRepair", 16, 3, 3);
		PowerUpAt("PowerUpShield", 19, 4, 5);
		PowerUpAt("PowerUpSlomo", 22, 5, 3);
		PowerUpAt("PowerUpRockets", 25, 1, 3);
		Barrel("Gun", Ship("Shooter1", null, 14, 0, 1, 2, 20), 0, enemyLaser, 1.5f);
		// Both shooters share the enemy laser at a rate of 1.5. They differ only in position and
		// movement pattern.
		Barrel("Gun", Ship("Shooter2", null, 20, 1, 10, 2, 20), 0, enemyLaser, 1.5f);
		GameObject split = Ship("SplitShip", null, 0, 0, 1, 1, 10);
		// The split ship is built at the origin and handed to Host.Prefab, and the splitter keeps
		// this object itself in newShips.
		Host.Prefab(split);
		EnemyScript splitter = Ship("Splitter", null, 26, 2, 1, 3, 30).GetComponent<EnemyScript>();
		splitter.isBifurcation = true;
		splitter.newShips = split;
		GameObject pair = Make("ChainedPair", null, 34, 0);
		Ship("ChainShipA", pair, 0, 2, 1, 2, 20);
		Ship("ChainShipB", pair, 0.5f, -2, 1, 2, 20);
		// The chain collider keeps the default unit-square points, and it sits between the two
		// ships at (0, 2) and (0.5, -2).
		Add<PolygonCollider2D>(Make("Chain", pair, 0, 0));
		Sprite("ChainSprite", pair, 0, 0, 0.2f, 1);
		Add<ChainedShipController>(pair);
		GameObject kamikaze = Ship("Kamikaze", null, 40, 0, 12, 1, 20, 4);
		kamikaze.GetComponent<Health>().isKamikadze = true;
		kamikaze.GetComponent<Health>().kamikadzeDamage = 3;
		GameObject trickster = Ship("Trickster", null, 46, 2, 1, 3, 30, 1);
		int[] specials = { 4, 6, 7, 8 };
		// For example, i = 2 gives shot type 7 on a barrel at y 0.2 firing every 3. All four
		// special shots deal 0 damage.
		for (int i = 0; i < 4; i++) Barrel("SpecialGun" + specials[i], trickster, 0.1f * i, Shot("SpecialShot" + specials[i], specials[i], true, 6, 0), 2 + i * 0.5f);
		// The music changes at x 52, ahead of the boss at x 64.
		Add<MusicFade>(Trigger("MusicFade", 52), m => m.newMelody = Host.Clip("music_boss", 60));
		Boss(enemyLaser);

		// pause, end of level and ads
		GameObject pauseScreen = MakeScreen("PauseScreen", null, false);
		// The pause button is a root object outside gui, so PauseButton.Pause hiding gui does not
		// hide this button.
		GameObject pause = Button("PauseButton", null, 0.95f, 0.9f, "ButtonClick");
		Add<PauseButton>(pause, p => { p.gui = gui; p.guipause = pauseScreen; });
		// Continue carries the pause button in pauseHendler.
		MenuButton("Continue", pauseScreen, 0.5f, 0.6f, "Continue", pause);
		MenuButton("Restart", pauseScreen, 0.5f, 0.48f, "LevelRestart");
		MenuButton("ToMainMenu", pauseScreen, 0.5f, 0.36f, "ToMainMenu");
		GameObject end = Make("EndGame", null, 0, 0);
		GameObject over = MakeScreen("GameOver", end, false), win = MakeScreen("GameWin", end, false);
		Add<GUIText>(Make("ScoreCounter", over, 0.5f, 0.5f));
		// The three win stars sit at x 0.4, 0.5 and 0.6.
		for (int s = 1; s <= 3; s++) Add<Animator>(Make("Star" + s, win, 0.4f + 0.1f * (s - 1), 0.7f));
		MenuButton("ShareFB", win, 0.4f, 0.3f, "ShareFBScore");
		MenuButton("ShareTwitter", win, 0.6f, 0.3f, "ShareTwitterScore");
		Sound(end, "score_tick", 0.1f);
		Add<DisableSound>(end);
		Add<EndGame>(end, e => { e.gameOverGui = over; e.gameWinGui = win; e.ingameGui = gui; e.gameScore = score; });
		Add<AdHelperGame>(Make("AdHelperGame", null, 0, 0), a => a.adUnitIDIntersatial = "level-interstitial");
	}

	static void Boss(GameObject enemyLaser)
	{
		GameObject boss = Sprite("Boss", null, 64, 0, 3, 3, "Enemy");
		// The setter runs inside Add before i changes, so only the first of the three polygon
		// colliders starts enabled.
		for (int i = 0; i < 3; i++) Add<PolygonCollider2D>(boss, c => c.enabled = i == 0);
		Add<Rigidbody2D>(boss);
		Add<AudioController>(boss, a => { a.helperSound = Host.Clip("boss_phase", 0.3f); a.destroySound = Host.Clip("explosion", 1); });
		// The boss has 24 health and is worth 100 points.
		Add<Health>(boss, h => { h.isEnemy = true; h.health = 24; h.scoreValue = 100; h.enemyExplosionVersion = 10; });
		Add<EnemyMovement>(boss, m => m.movementPattern = 14);
		GameObject bombShot = Shot("BossBomb", 3, true, 5, 2);
		bombShot.GetComponent<ShotParameters>().misslePrefab = enemyLaser.transform;
		// The four cannons sit at y -0.2, 0, 0.2 and 0.4.
		for (int i = 1; i <= 4; i++) Barrel("Cannon" + i, boss, -0.4f + 0.2f * i, enemyLaser, 1);
		// The two non-lethal barrels sit at y 0.45 and -0.45 and fire slowing shots with 0 damage.
		for (int i = 1; i <= 2; i++) Barrel("NonLetal" + i, boss, i == 1 ? 0.45f : -0.45f, Shot("Slowing", 6, true, 6, 0), 2);
		Barrel("UsualBomb", boss, 0, bombShot, 2);
		Barrel("SelfGuidedBomb", boss, 0, Shot("GuidedBomb", 1, true, 4, 2), 2);
		Shooting rail = Barrel("RailGun", boss, 0, enemyLaser, 3);
		// The rail gun fires bursts of 5 at a rate of 3.
		rail.isBurst = true; rail.isRails = true; rail.burstLength = 5;
		GameObject shield = Sprite("Shield", boss, 0, 0, 1.2f, 1.2f);
		shield.GetComponent<SpriteRenderer>().enabled = false;
		Add<Animator>(shield);
		Add<CircleCollider2D>(shield, c => c.enabled = false);
		Add<ShieldScript>(shield);
		GameObject field = Make("AttackField", boss, -0.5f, 0);
		// The attack field is a 1 by 1 trigger half a unit to the boss's -x side.
		Add<BoxCollider2D>(field, c => { c.isTrigger = true; c.size = new Vector2(1, 1); });
		Add<AttackField>(field, a => { a.damage = 2; a.attackRate = 1; });
		// The half-state threshold is 10, out of the boss's 24 health.
		Add<Boss1>(boss, b => { b.stateHalfShieldHP = 10; b.stateHalf = Host.Art("boss_half", 300, 300); b.stateEnd = Host.Art("boss_end", 200, 200); });
	}
}
