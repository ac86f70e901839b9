// Scene "gameScene" (a level) and the UI prefabs the level side loads. The camera looks straight
// down from y 9000 at the plane the ship flies on (y 0, layer 10); the level scrolls toward -z.
using UnityEngine;
using static Host.Build;

namespace Host {

public static class Level {
	public const int MovementLayer = 10, CorpseLayer = 11;

	/// <summary>
	/// Registration has to run before a level is built. BuildScene reads Pieces.ShotExplosion,
	/// Pieces.FragmentExplosion and FillPool, which Pieces.Register fills.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("gameScene", BuildScene);
		Prefab("prefabs/ui/DialogManager", DialogManagerPrefab);
		Prefab("prefabs/ui/DialogItem", DialogItemPrefab);
		Prefab("prefabs/ui/ResultScreen", ResultScreenPrefab);
		Prefab("prefabs/GameMenu", () => { GameObject go = new GameObject("GameMenu"); Add<GameMenu>(go); return go; });
		Prefab("prefabs/ui/loading", LoadingPrefab);
		Pieces.Register();
	}

	static void BuildScene() {
		// The objects first; their scripts after, in the order they must wake.
		GameObject targets = Obj("TargetManager", null);
		Add<Light>(Obj("light_environment", null), l => l.intensity = 0.8f);
		Obj("UIContainer", null);
		GameObject ui = Obj("UI", null);
		GameObject glass = Obj("glass", ui);
		// Seventeen crack sprites, crack_1 to crack_17, and crack_dead are stacked at the glass's
		// origin.
		for (int i = 1; i <= 17; i++) Sprite(glass, "crack_" + i, "crack_" + i, 0, 0);
		Sprite(glass, "crack_dead", "crack_dead", 0, 0);
		// (360, 640) is the centre of a 720 by 1280 pixel area.
		Add<tk2dCamera>(Obj("ui_camera", ui, 360, 640, -1000));

		GameObject cameraParent = Obj("camera_parent", null);
		GameObject nav = Obj("nav_points", cameraParent);
		// i % 3 - 1 gives -1, 0 or 1, and i / 3 gives 0, 1 or 2. The points form a 3 by 3 grid
		// with x at -2000, 0 or 2000 and z at -1000, 1500 or 4000; point_4, for example, is (0, 0,
		// 1500).
		for (int i = 0; i < 9; i++) Obj("point_" + i, nav, (i % 3 - 1) * 2000, 0, (i / 3) * 2500 - 1000);
		GameObject cameraObject = Obj("main_camera", cameraParent, 0, 9000, 0);
		// A 90 degree turn about x points the camera's forward axis down -y, toward the movement
		// plane.
		cameraObject.transform.eulerAngles = new Vector3(90, 0, 0);
		cameraObject.tag = "MainCamera";
		Add<Camera>(cameraObject, c => c.fieldOfView = 63);
		// The camera's AudioSource starts with no clip.
		Audio(cameraObject, null);
		// The three screen effects are present but disabled, so scripts can switch them on.
		Add<Blur>(cameraObject, b => b.enabled = false);
		Add<GrayscaleEffect>(cameraObject, g => g.enabled = false);
		Add<ColorCorrectionEffect>(cameraObject, c => c.enabled = false);

		GameObject plane = Obj("movement_plane", null);
		plane.layer = MovementLayer;
		// The collider is 40000 by 40000 on layer 10 and gives rays a surface to hit at y 0.
		Add<BoxCollider>(plane, b => b.size = new Vector3(40000, 1, 40000));

		GameObject player = Player();
		GameObject tankFly = player.transform.Find("_tank_Fly").gameObject;
		GameObject hud = Hud(ui);

		GameObject segments = Obj("SegmentGenerator", null);
		GameObject common = Obj("Common", null);
		foreach (string music in new[] { "level_music", "level_music_1", "level_music_2", "level_music_3", "one_shots" })
			Audio(common, Sound(music, 180));
		// GetComponent returns a single source, so loop is set on just one of the five.
		common.GetComponent<AudioSource>().loop = true;
		GameObject coins = Obj("coins", Obj("sounds", common));
		// The coin object gets three separate sources, each with its own coin clip.
		for (int i = 0; i < 3; i++) Audio(coins, Sound("coin", 0.3f));

		Add<TargetManager>(targets);
		Add<CommonScript>(common, c => {
			c.player = player;
			c.LightColors = new[] { new Color(0.8f, 0.9f, 1f), new Color(1f, 0.85f, 0.7f) };
			c.smallExplosion = Pieces.ShotExplosion;
			// Explosion builds a new prefab on every call, so each run of BuildScene makes these
			// four.
			c.enemyExplosion = Pieces.Explosion("enemy_explosion");
			c.enemyExplosion2 = Pieces.Explosion("enemy_explosion_2");
			c.enemyExplosion3 = Pieces.Explosion("enemy_explosion_3");
			c.debrisExplosion = Pieces.Explosion("debris_explosion");
			c.fragmentExplosion = Pieces.FragmentExplosion;
			c.winSound = Sound("win", 3);
		});
		// "corpse" is the inactive child built in Player.
		Add<PlayerScript>(tankFly, p => { p.corpse = tankFly.transform.Find("corpse").gameObject; p.glassClips = new[] { Sound("glass_hit", 0.5f) }; });
		Add<check2Dcollision>(tankFly, c => { c.detection = CollisionDetectionType.PLAYER; c.colliderBounds = new Vector2(50, 50); });
		// FillPool is passed as the init, so the Pool gets the Pieces prefabs while it is being
		// added.
		Add<Pool>(common, Pieces.FillPool);
		// The ten clips are named combo_0 to combo_9 and fill slots 0 to 9.
		Add<ComboManager>(common, c => { c.soundClip = new AudioClip[10]; for (int i = 0; i < 10; i++) c.soundClip[i] = Sound("combo_" + i, 1); });
		Add<FormationManager>(common);
		Add<LevelSetup>(common);
		GameObject raketa = tankFly.transform.Find("raketa_low").gameObject;
		Add<cameraScript>(cameraObject, c => {
			// The order is minigun, laser, plasma, then raketa_low itself as the fourth entry;
			// guns_rockets is not listed. Each child is found by name directly under raketa_low.
			c.primaryWeapons = new[] { raketa.transform.Find("guns_minigun").gameObject, raketa.transform.Find("guns_laser").gameObject, raketa.transform.Find("guns_plasma").gameObject, raketa };
			c.playerGunSound = new[] { Sound("minigun_loop", 1), Sound("laser_loop", 1), Sound("guns_loop", 1) };
			c.materials = new Material[0];
		});
		Add<Glass>(glass);
		// Every HUD part is looked up by the name Hud gave it, directly under "hud".
		Add<PlayerUIScript>(Obj("player_ui", hud), p => {
			p.player = player;
			p.player_model = tankFly;
			p.camera = cameraObject.GetComponent<Camera>();
			p.hpBar = hud.transform.Find("hp_bar").GetComponent<tk2dClippedSprite>();
			p.shieldBar = hud.transform.Find("shield_bar").GetComponent<tk2dClippedSprite>();
			p.hpBg = hud.transform.Find("hp_bg").GetComponent<tk2dSprite>();
			p.shieldBg = hud.transform.Find("shield_bg").GetComponent<tk2dSprite>();
			p.pauseBg = hud.transform.Find("pause_bg").GetComponent<tk2dSprite>();
			p.redScreen = hud.transform.Find("red_screen").GetComponent<tk2dSprite>();
			p.blood_1 = hud.transform.Find("blood_1").GetComponent<tk2dSprite>();
			p.blood_2 = hud.transform.Find("blood_2").GetComponent<tk2dSprite>();
			p.blood_3 = hud.transform.Find("blood_3").GetComponent<tk2dSprite>();
			p.blood_4 = hud.transform.Find("blood_4").GetComponent<tk2dSprite>();
		});
		// Segments.Fill initialises the generator while it is added, last of the scripts.
		Add<SegmentGenerator>(segments, Segments.Fill);
	}

	/// <summary>The player: "_tank_Fly" with the model parts initModel keeps or drops, and each gun under its part.</summary>
	static GameObject Player() {
		// The player starts at z -7000 on the y 0 plane, tagged "Player".
		GameObject player = Obj("player", null, 0, 0, -7000);
		player.tag = "Player";
		GameObject tankFly = Obj("_tank_Fly", player);
		Audio(tankFly, Sound("player_explosion", 3));
		Audio(tankFly, Sound("player_fail", 3));
		Add<ParticleSystem>(tankFly);
		Obj("trail", tankFly);
		Obj("aim", tankFly, 0, 0, 3000);
		Obj("corpse", tankFly).SetActive(false);
		// Parts and guns are built under raketa_low, which is then deactivated at the end.
		GameObject raketa = Obj("raketa_low", tankFly);
		foreach (string part in new[] { "motor_1", "motor_2", "motor_3", "motor_1_armor", "motor_2_armor", "motor_3_armor",
				"cabin_armor_1", "cabin_armor_2", "cabin_armor_3", "wings_armor_1", "wings_armor_2", "wings_armor_3" })
			Obj(part, raketa);
		// Each gun fires its own shot type, with burst delays from 0.08 s for the minigun to 1.5 s
		// for the rockets.
		Gun(raketa, "guns_plasma", ShotType.PLAYER_1, 0.15f);
		Gun(raketa, "guns_minigun", ShotType.PLAYER_2, 0.08f);
		Gun(raketa, "guns_laser", ShotType.PLAYER_3, 0.25f);
		Gun(raketa, "guns_rockets", ShotType.PLAYER_HOMING_MISSILE, 1.5f);
		raketa.SetActive(false);
		return player;
	}

	static void Gun(GameObject raketa, string name, ShotType type, float burstDelay) {
		// The firing point is a "gun" child 300 units ahead on z of a part named for the weapon.
		// That part lies directly under raketa_low, so cameraScript can find it.
		GameObject gun = Obj("gun", Obj(name, raketa), 0, 0, 300);
		Obj("new_shot", gun);
		// All player guns are initiators with no start delay and no cannons to activate.
		Add<PlayerGun>(gun, g => { g.shotType = type; g.initiator = true; g.startDelay = 0; g.burstDelay = burstDelay; g.activateCannon = new GameObject[0]; });
	}

	/// <summary>The HUD beside PlayerUIScript: bars, shields, vignette, blood and pause backdrop, in screen pixels.</summary>
	static GameObject Hud(GameObject ui) {
		GameObject hud = Obj("hud", ui);
		foreach (string name in new[] { "hp_bar", "shield_bar" }) {
			GameObject bar = Obj(name, hud);
			Add<MeshRenderer>(bar);
			// Each clipped sprite takes its name as its sprite name.
			Add<tk2dClippedSprite>(bar, s => s.spriteName = name);
		}
		foreach (string name in new[] { "hp_bg", "shield_bg", "pause_bg", "red_screen" }) Sprite(hud, name, name, 0, 0);
		// The shields, vignette and blood carry colliders for PlayerUIScript to measure (and then drop).
		foreach (string name in new[] { "shield_sprite_front", "shield_sprite_side", "shield_sprite_top", "vignet_1", "vignet_2", "vignet_3", "vignet_4", "blood_1", "blood_2", "blood_3", "blood_4" })
			Box(Sprite(hud, name, name, 0, 0).gameObject, 128, 128);
		return hud;
	}

	static GameObject DialogManagerPrefab() {
		GameObject window = new GameObject("DialogManager");
		Box(window, 600, 800);
		DialogManager manager = Add<DialogManager>(window);
		manager.closeButton = Button("btn_back", window, window, "closeWindow", 0, -350);
		manager.scrollContent = ScrollArea(window, 600, 700).transform.Find("Content").gameObject;
		// The whole screen behind the window: a tap shows the next line.
		GameObject modal = Obj("modal", window, 0, 0, 5);
		Box(modal, 4000, 4000);
		Item(modal, window, "modalClicked");
		manager.backgroundSprite = Sprite(modal, "background", "modal_bg", 0, 0);
		// The backdrop is black at 70 percent alpha.
		manager.backgroundSprite.color = new Color(0, 0, 0, 0.7f);
		return window;
	}

	static GameObject DialogItemPrefab() {
		GameObject item = new GameObject("DialogItem");
		DialogItem dialog = Add<DialogItem>(item);
		// Both slide animators have a 0.4 s state length.
		dialog.fromLeftAnimation = Add<Animator>(Obj("from_left", item), a => a.stateLength = 0.4f);
		dialog.fromRightAnimation = Add<Animator>(Obj("from_right", item), a => a.stateLength = 0.4f);
		dialog.content = Obj("content", item);
		dialog.face = Obj("face", dialog.content, 60, 0, 0);
		dialog.faceImg = Sprite(dialog.face, "face_img", "Character_1", 0, 0);
		Box(dialog.faceImg.gameObject, 120, 120);
		dialog.textBg = Sliced(dialog.content, "text_bg", "dialog_bg", 400, 100);
		dialog.text = Text(dialog.content, "text", 140, 0);
		dialog.continueText = Text(dialog.content, "continue_text", 300, -60);
		dialog.nameBg = Sliced(dialog.content, "name_bg", "name_bg", 150, 40);
		dialog.name = Text(dialog.content, "name", 140, 60);
		return item;
	}

	static GameObject ResultScreenPrefab() {
		GameObject window = new GameObject("ResultScreen");
		ResultScreen result = Add<ResultScreen>(window);
		result.resultScreenCam = Add<tk2dCamera>(Obj("camera", window, 0, 0, -500));
		GameObject[] rows = new GameObject[5];
		string[] names = { "credits_collected", "credits_collected_total", "enemies_killed", "enemies_killed_total", "structures_destroyed" };
		for (int i = 0; i < 5; i++) {
			// The rows step down 70 units each, from y 150 to -130.
			rows[i] = Obj(names[i], window, 0, 150 - i * 70, -1);
			Text(rows[i], "label", -200, 0);
			Text(rows[i], "value", 200, 0);
			// Each icon is named after its row, for example "icon_enemies_killed".
			Sprite(rows[i], "icon", "icon_" + names[i], -270, 0);
		}
		result.creditsCollected = rows[0];
		result.creditsCollectedTotal = rows[1];
		result.enemiestKilled = rows[2];
		result.enemiestKilledTotal = rows[3];
		result.structuresDestroyed = rows[4];
		result.levelResultTxt = Text(window, "result", 0, 400);
		result.levelNumber = Text(window, "level", 0, 330);
		result.badgeWinGO = Obj("badge_win", window, 0, 250, -2);
		Sliced(result.badgeWinGO, "graphics", "badge_win", 200, 200);
		Sliced(result.badgeWinGO, "graphics_overlay", "badge_win_light", 200, 200);
		Sliced(result.badgeWinGO, "shadow", "badge_shadow", 220, 220);
		result.badgeFailGO = Obj("badge_fail", window, 0, 250, -2);
		Sliced(result.badgeFailGO, "graphics", "badge_fail", 200, 200);
		Sliced(result.badgeFailGO, "shadow", "badge_shadow", 220, 220);
		result.btn_continue = Button("btn_continue", window, window, "continueClicked", 0, -300);
		result.btn_retry = Button("btn_retry", window, window, "retryClicked", -120, -300);
		result.btn_menu = Button("btn_menu", window, window, "menuClicked", 120, -300);
		result.smoke = Particles(window, "smoke");
		result.smoke_ring = Particles(window, "smoke_ring");
		result.light_rays = Obj("light_rays", window);
		return window;
	}

	static GameObject LoadingPrefab() {
		GameObject screen = new GameObject("loading");
		Text(screen, "loading_txt", 0, 0);
		Sprite(screen, "bg", "loading_bg", 0, 0);
		Add<loading>(screen);
		Add<loading_ixnerix>(screen);
		return screen;
	}
}
}
