// Scene "first_scene" (the hangar) and the prefabs the menu side loads, built in code with the names,
// components, inspector values, button wiring and clips that the scripts look up.
using UnityEngine;
using static Host.Build;

namespace Host {

public static class Hangar {
	public const int PlayerLayer = 8, DoorLayer = 9, ShopRotatingAreaLayer = 12;

	/// <summary>The part models on the shop's ship: three a model prefix, as the inventory names them.</summary>
	static readonly string[] ModelPrefixes = {
		"Ship_minigun_", "Ship_laser_", "Ship_plasma_", "Ship_rocketlauncher_", "Ship_shield_E_", "Ship_shield_T_", "Ship_shield_F_",
		"cabin_armor_", "wings_armor_", "motor_armor_", "engine_" };

	/// <summary>
	/// Registers the hangar scene as a build callback and builds each menu prefab once through
	/// Prefab, filing it under its Resources path. The last four prefabs are a single object
	/// carrying only the components the loading scripts look for.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("first_scene", BuildScene);
		Prefab("prefabs/shop/UI_Shop", Shop);
		Prefab("prefabs/shop/shop_list_item", ShopListItemRow);
		Prefab("prefabs/ui/TextWindow", TextWindowPrefab);
		Prefab("prefabs/ui/Settings_window", SettingsWindow);
		Prefab("prefabs/ui/CreditsText", () => { GameObject go = new GameObject("CreditsText"); Add<tk2dTextMesh>(go); Add<CreditsText>(go); return go; });
		Prefab("prefabs/shop/sparkles_particles", () => { GameObject go = new GameObject("sparkles_particles"); Add<ParticleSystem>(go); return go; });
		Prefab("prefabs/shop/disassemble_particles", () => { GameObject go = new GameObject("disassemble_particles"); Add<ParticleSystem>(go); return go; });
		Prefab("prefabs/shop/expanding_circle_effect", () => { GameObject go = new GameObject("expanding_circle_effect"); Add<HTExplosion_UI>(go); return go; });
	}

	static void BuildScene() {
		// The rig sits at (-700, 3000, 0), the same point as the ship model. Cameras and the shop
		// pivot hang from it, so moving the rig moves them all together.
		GameObject rig = Obj("cam_obj", null, -700, 3000, 0);
		GameObject hangar = Obj("hangar", null);

		// Its local offset (0, 300, -1800) puts this camera at world (-700, 3300, -1800). LookAt
		// then turns it toward the rig's own position, and so toward the ship.
		Camera environmentCamera = Add<Camera>(Obj("environment_camera", rig, 0, 300, -1800), c => c.fieldOfView = 60);
		environmentCamera.tag = "MainCamera";
		environmentCamera.transform.LookAt(rig.transform.position);
		// Position and angles are set in world space after parenting, so the pivot's pose does not
		// depend on where the rig stands.
		GameObject shopPivot = Obj("cam_obj_shop", rig);
		shopPivot.transform.position = new Vector3(100.5f, 3144.8f, 24.9f);
		shopPivot.transform.eulerAngles = new Vector3(11.2f, 275.6f, 0);
		GameObject playerCameraObject = Obj("player_camera", shopPivot);
		Camera playerCamera = Add<Camera>(playerCameraObject, c => c.fieldOfView = 45);
		Anim(playerCameraObject);
		// The player camera starts inactive and carries an Animation with no clips, so
		// playAutomatically is off and nothing plays until a script adds or plays a clip.
		playerCameraObject.SetActive(false);

		// Half the screen over X.i.ratioW puts the UI camera at the centre of the layout. For
		// example, a 1440 by 2560 screen with ratioW 2 gives (360, 640).
		GameObject uiCameraObject = Obj("tk2dCamera_main", null, Screen.width / 2f / X.i.ratioW, Screen.height / 2f / X.i.ratioW, -1000);
		// The orthographic size is half the screen height in layout units. With the same example,
		// 2560 / 2 / 2 gives 640, so the view spans 1280 units high.
		Add<Camera>(uiCameraObject, c => { c.orthographic = true; c.orthographicSize = Screen.height / 2f / X.i.ratioW; });
		tk2dCamera uiCamera = Add<tk2dCamera>(uiCameraObject);

		// The hangar: its opening animation calls the hangar script's events; the door is the box the
		// menu raycasts; source 0 plays effects, source 1 the music.
		GameObject doorParticles = Obj("door_particles", hangar);
		// doorParticles is both a child of the hangar and handed to hangarScript, which the
		// opening clip's resetDoorParticles event reaches.
		Add<ParticleSystem>(doorParticles);
		GameObject door = Obj("door", hangar, -700, 4200, 1500);
		door.layer = DoorLayer;
		// The collider is 1400 by 600 and sits on DoorLayer, the layer whose mask is later given
		// to menuMainScript as layermask.
		Add<BoxCollider>(door, b => b.size = new Vector3(1400, 600, 50));
		// The ship is built before the Animation, so hangarScript and menuMainScript can take it
		// and its "raketa" child.
		GameObject shipModel = ShopShip(hangar);
		Anim(hangar,
			Clip("hangar_animation", 6, 0f, "playHangarOpeningSound", null, 0.5f, "openDoor", null, 1f, "playShipAnimSound", null,
				1.5f, "shake", 2f, 2.5f, "shake", 0f, 3f, "startLight", null, 4f, "startUI", null, 5.5f, "resetDoorParticles", null),
			Clip("hangar_door", 1.5f));
		// The door stands closed: the first press turns its clip forward and opens it.
		hangar.GetComponent<Animation>()["hangar_door"].speed = -1;
		// This source is added first, so it is the first AudioSource on the hangar. The looping
		// music source is added second.
		Audio(hangar, Sound("hangar_effects", 3));
		Add<AudioSource>(hangar, a => { a.clip = Sound("hangar_music", 120); a.loop = true; });
		// The init runs inside Add, so every reference is in place before the component is
		// returned.
		Add<hangarScript>(hangar, h => { h.doorParticles = doorParticles; h.shipModel = shipModel; h.cam_obj = rig; });

		Add<menuMainScript>(rig, m => {
			m.hangar = hangar;
			m.environmentCamera = environmentCamera;
			m.playerCamera = playerCamera;
			// layerAll -1 has every bit set. layerPlayer is 1 << 8 = 256 and layerExclPlayer is
			// ~256, every layer but 8. uiLodkaRotatingArea is 1 << 12 = 4096, and layermask is 1
			// << 9 = 512, the door.
			m.layerAll = -1;
			m.layerPlayer = 1 << PlayerLayer;
			m.layerExclPlayer = ~(1 << PlayerLayer);
			// Find only searches direct children. ShopShip creates "raketa" directly under the
			// model, so this returns it.
			m.targetLookAt = shipModel.transform.Find("raketa");
			m.uiLodkaRotatingArea = 1 << ShopRotatingAreaLayer;
			m.tk2dMainShopCamera = uiCamera;
			m.layermask = 1 << DoorLayer;
		});

		GameObject mainMenu = Obj("UI_MainMenu", null, 0, 0, -100);
		// All three buttons send their clicks to the rig, where menuMainScript holds the named
		// methods.
		Button("btn_settings", mainMenu, rig, "openSettings", 120, 120);
		Button("btn_shop", mainMenu, rig, "toggleHangarShop", 360, 120);
		Button("btn_play", mainMenu, rig, "startGameScene", 600, 120);

		// The ship that now and then flies past the hangar, turned by its parent.
		GameObject randomShip = Obj("random_ship", Obj("random_ship_parent", null, 0, 3500, 4000));
		Anim(randomShip, Clip("random_ship_flyby", 5, 0f, "startAnimation", null, 0.5f, "playSound", null, 2f, "shake", 3f, 2.5f, "shake", 0f, 5f, "endAnimation", null));
		Audio(randomShip, Sound("random_ship", 3));
		Add<animatedRandomShip>(randomShip, r => r.camera = rig);
		// The field is filled after Add because the random ship is built only after menuMainScript
		// exists.
		rig.GetComponent<menuMainScript>().randomShip = randomShip;
	}

	/// <summary>The ship of the hangar and shop: "raketa" with three models a part, and the swap animation parents.</summary>
	static GameObject ShopShip(GameObject hangar) {
		// The model stands at the rig's point. Its PlayerLayer is set only on this object;
		// children created earlier than this line copied the parent's layer, but "raketa" and the
		// parts are created afterwards and so inherit layer 8.
		GameObject model = Obj("hangarModel_new_anim", hangar, -700, 3000, 0);
		model.layer = PlayerLayer;
		GameObject raketa = Obj("raketa", model);
		// raketa holds two one-second clips with no events.
		Anim(raketa, Clip("weapons_leaving", 1), Clip("armor_arriving", 1));
		// The first branch that matches decides the spot. Shield_E, motor and engine go to (0, 0,
		// -500); cabin and Shield_F to (0, 50, 500); wings and Shield_T to (0, 150, 0). The guns
		// spread along x by name length: "Ship_minigun_" is 13 characters, giving 13 * 30 - 450 =
		// -60, and "Ship_rocketlauncher_" is 20, giving 150.
		foreach (string prefix in ModelPrefixes) {
			// Where the part sits on the ship: guns on the wings, shields around, armour and engine on the hull.
			Vector3 at = prefix.StartsWith("engine") || prefix.StartsWith("motor") || prefix.EndsWith("_E_") ? new Vector3(0, 0, -500)
				: prefix.StartsWith("cabin") || prefix.EndsWith("_F_") ? new Vector3(0, 50, 500)
				: prefix.StartsWith("wings") || prefix.EndsWith("_T_") ? new Vector3(0, 150, 0) : new Vector3(prefix.Length * 30 - 450, 0, 100);
			// Suffixes run from 1 to 3, giving names such as "engine_1" to "engine_3". All three
			// share the same spot.
			for (int i = 1; i <= 3; i++) {
				GameObject part = Obj(prefix + i, raketa, at.x, at.y, at.z);
				Add<MeshFilter>(part);
				// Each part gets its own Material made from the Diffuse shader.
				Add<MeshRenderer>(part, r => r.material = new Material(Shader.Find("Diffuse")));
				// Only weapon and shield parts, the prefixes beginning with "Ship_", get the two
				// sparkle anchors, 100 units to either side.
				if (prefix.StartsWith("Ship_")) {
					Obj("sparklesL", part, -100, 0, 0);
					Obj("sparklesR", part, 100, 0, 0);
				}
			}
		}
		// The arriving parent is raised 200 units above the leaving one.
		Obj("leaving_animation_parent", model);
		Obj("arriving_animation_parent", model, 0, 200, 0);
		return model;
	}

	/// <summary>The shop (UI units are screen pixels over X.i.ratioW, on a 720 wide layout).</summary>
	static GameObject Shop() {
		GameObject shop = new GameObject("UI_Shop");
		ShopScript script = Add<ShopScript>(shop);
		// The opening clip calls animateSwipeButtonList at 0.3 s of its 0.6 s.
		Anim(shop, Clip("ui_shop_opening", 0.6f, 0.3f, "animateSwipeButtonList", null), Clip("shop_menu_arrows_anim", 1));
		shop.GetComponent<Animation>()["shop_menu_arrows_anim"].wrapMode = WrapMode.Loop;
		// The label is reached through the "ButtonGraphic/Text" path that Button builds. The
		// button is given a null target.
		script.backButtonText = Button("btn_back", shop, null, "toggleHangarShop", 90, 1220).transform.Find("ButtonGraphic/Text").GetComponent<tk2dTextMesh>();

		GameObject menu = Obj("shop_menu_parent", shop);
		// Touches over the ship's view turn it.
		GameObject shipArea = Obj("lodka_area", menu, 360, 1050, 0);
		// The layer is set after Obj has already copied the parent's layer, so only this box sits
		// on layer 12, the mask menuMainScript gets as uiLodkaRotatingArea.
		shipArea.layer = ShopRotatingAreaLayer;
		Box(shipArea, 720, 400);

		// The tabs, shields, weapons and vessel from left to right, in their snapping strip.
		GameObject tabs = Obj("swipe_buttons", menu, 360, 790, -5);
		Box(tabs, 720, 110);
		Add<ScrollableAreaWithSnap>(tabs);
		Add<SwipeButtonListController>(tabs);
		// Tab i gets contents[i]: shields map to Content_2, weapons to Content_1 and vessel to
		// Content_0.
		string[] tabNames = { "tab_shields", "tab_weapons", "tab_vessel" }, contents = { "Content_2", "Content_1", "Content_0" };
		tk2dUIItem[] tabItems = new tk2dUIItem[3];
		tk2dTextMesh[] tabTexts = new tk2dTextMesh[3];
		for (int i = 0; i < 3; i++) {
			// (i - 1) * 220 places the tabs at x -220, 0 and 220.
			GameObject tab = Obj(tabNames[i], tabs, (i - 1) * 220, 0, 0);
			Box(tab, 200, 100);
			// The lambda runs inside Add, so i still holds this tab's index when optionalData3 is
			// read.
			tabItems[i] = Add<tk2dUIItem>(tab, t => t.optionalData3 = contents[i]);
			tabTexts[i] = Text(tab, "text", 0, 0);
		}
		script.swipeButtonList = Add<InfiniteDraggableButtonsList>(tabs, l => l.buttons = tabItems);
		script.tabShieldsText = tabTexts[0];
		script.tabWeaponsText = tabTexts[1];
		script.tabVesselText = tabTexts[2];
		Sprite(menu, "back_left", "swipe_shadow", 40, 790);
		Sprite(menu, "back_right", "swipe_shadow", 680, 790);
		script.alphaForShadows = 0.6f;

		// The item list: one content container a tab, and its scrollbar.
		GameObject area = Obj("shop_content_scroll_area", menu, 360, 420, 0);
		Box(area, 660, 600);
		GameObject content1 = null;
		foreach (string name in new[] { "Content_0", "Content_1", "Content_2" }) {
			// All three containers start at x -800. Content_1 is kept as the one the scroll area
			// holds first.
			GameObject c = Obj(name, area, -800, 0, 0);
			if (name == "Content_1") content1 = c;
		}
		// With h 600, the thumb starts at y 600 / 2 - 20 = 280 and scrollBarLength is 600 - 40 =
		// 560.
		tk2dUIScrollbar bar = Scrollbar(area, 345, 600);
		Add<tk2dUIScrollableArea>(area, s => { s.contentContainer = content1; s.scrollBar = bar; });
		Add<ScrollContent>(area);
		Add<tk2dUIMask>(Obj("TopMask", menu, 360, 720, -3));
		Add<tk2dUIMask>(Obj("BottomMask", menu, 360, 120, -3));
		Sprite(menu, "table_top_shadow", "table_shadow", 360, 725);

		// The stats of the selected item, and the tutorial 2 highlight.
		string[] statNames = { "damage_upgrade", "speed_upgrade", "armor_upgrade" };
		GameObject[] stats = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// The columns sit at x 140, 360 and 580. Each has a label, a value and a value_up
			// text, the last two at the same spot.
			stats[i] = Obj(statNames[i], menu, 140 + i * 220, 60, -2);
			Text(stats[i], "label", 0, 20);
			Text(stats[i], "value", 0, -20);
			Text(stats[i], "value_up", 0, -20);
		}
		script.damageUpgrade = stats[0];
		script.speedUpgrade = stats[1];
		script.armorUpgrade = stats[2];
		// Each up text is found by name under its own stat column.
		script.damageUpText = stats[0].transform.Find("value_up").GetComponent<tk2dTextMesh>();
		script.speedUpText = stats[1].transform.Find("value_up").GetComponent<tk2dTextMesh>();
		script.armorUpText = stats[2].transform.Find("value_up").GetComponent<tk2dTextMesh>();
		script.overallValuesGO = Obj("overall_values", menu);
		// The highlight has the list area's position and size (360, 420; 660 by 600) and starts
		// fully transparent.
		script.tutorial2AnimSprite = Add<tk2dSlicedSprite>(Obj("tutorial_area", menu, 360, 420, -4), s => { s.dimensions = new Vector2(660, 600); s.color = new Color(0, 0, 0, 0); });

		GameObject credits = Obj("btn_credit_purchase_parent", shop, 560, 1220, -2);
		Sliced(Obj("parent", credits), "ButtonGraphic", "button", 240, 80);
		script.coinsParentObject = credits;
		return shop;
	}

	/// <summary>A row of the shop's list; its click selects it, its button buys or upgrades.</summary>
	static GameObject ShopListItemRow() {
		GameObject row = new GameObject("shop_list_item");
		Box(row, 600, 120);
		// A click on the row reaches the row itself, where ShopListItem holds
		// shopListItemSelected.
		Item(row, row, "shopListItemSelected");
		Add<ChangeGraphicsToDIsabled>(row);
		ShopListItem item = Add<ShopListItem>(row);
		Text(row, "title", 130, 30);
		item.itemDescription = Text(row, "item_description", 130, -10);
		item.price = Text(row, "price", 230, 30);
		item.main_icon = Sprite(row, "main_icon", "", -220, 0);
		item.main_icon_highlighted = Sprite(row, "main_icon_highlighted", "", -220, 0);
		item.level_icon = Sprite(row, "level_icon", "", -130, 0);
		item.level_icon_highlighted = Sprite(row, "level_icon_highlighted", "", -130, 0);
		item.vykricnik_icon = Sprite(row, "vykricnik_icon", "exclamation", -270, 40);
		item.selector_left = Sprite(row, "selector_left", "selector", -300, 0);
		item.selector_right = Sprite(row, "selector_right", "selector", 300, 0);
		item.gauge_main_level = Obj("gauge_main_level", row, 0, -40, 0);
		item.gauge_main_level_overlay = Obj("gauge_main_level_overlay", row, 0, -40, -1);
		// The tiles run from 1 to the count ShopListItem declares, 30 units apart from x 30. Each
		// one appears in both the base gauge and its overlay.
		for (int i = 1; i <= ShopListItem.GAUGE_MAIN_LEVEL_PROGRESS_PARTS_COUNT; i++) {
			Sprite(item.gauge_main_level, "tile_" + i, "main_upgrd_prog_" + i + "_off", i * 30, 0);
			Sprite(item.gauge_main_level_overlay, "tile_" + i, "main_upgrd_prog_" + i + "_overlay", i * 30, 0);
		}
		item.gauge_dmg = Obj("gauge_dmg", row);
		item.gauge_weight = Obj("gauge_weight", row);
		item.gauge_speed = Obj("gauge_speed", row);
		item.equipped_icon = Obj("equipped_icon", row);
		GameObject button = Obj("upgrade_button", row, 230, -30, -2);
		Box(button, 160, 60);
		// The upgrade button is a child with its own item and collider, and it also sends to the
		// row.
		Item(button, row, "upgradeButtonClicked");
		Sliced(button, "graphic", "button", 160, 60);
		item.upgradeButton = button;
		item.upgradeButtonText = Text(button, "text", 0, 0);
		return row;
	}

	static GameObject TextWindowPrefab() {
		GameObject window = new GameObject("TextWindow");
		Box(window, 500, 500);
		// ScrollArea returns the component. Its object, "ScrollableArea_Vertical", is what the
		// back button, the box, the text and TextWindow are attached to.
		GameObject area = ScrollArea(window, 500, 400).gameObject;
		// The back button sends closeWindow to the area, where TextWindow is added below.
		Button("btn_back", window, area, "closeWindow", 0, -200);
		Box(area, 480, 400);
		// The text lives under "Content", the container the scroll area moves.
		Text(area.transform.Find("Content").gameObject, "text", 0, 0);
		Add<TextWindow>(area);
		return window;
	}

	static GameObject SettingsWindow() {
		GameObject window = new GameObject("Settings_window");
		// Every toggle and button below sends to the window itself, where Settings holds the named
		// methods.
		Settings settings = Add<Settings>(window);
		settings.settingsTxt = Text(window, "title", 0, 250);
		settings.sounds = Toggle("sounds", window, window, "toggleSounds", 0, 150);
		settings.music = Toggle("music", window, window, "toggleMusic", 0, 50);
		settings.control = Toggle("control", window, window, "toggleControl", 0, -50);
		settings.backButton = Button("btn_back", window, window, "closeWindow", 0, -200);
		settings.retryButton = Button("btn_retry", window, window, "retryButtonClicked", -120, -200);
		settings.menuButton = Button("btn_menu", window, window, "menuButtonClicked", 120, -200);
		return window;
	}
}
}
