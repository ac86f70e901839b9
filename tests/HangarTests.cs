/*
 * Drives the hangar scene through Play, which runs scripted input lines ("wait", "key", "click",
 * "touch", "move", "release") against a freshly started game and fails the test on any engine
 * error after each batch. The tests then check the scene graph, shown texts, the state in X.i and
 * the save folder. Each test builds its own Play, so the statics are restored and a new data
 * folder is used unless one is passed in. Within a test, steps are ordered: each check depends on
 * the waits and clicks run before it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HangarTests {
	[Fact]
	public void HangarAnimatesOpensItsDoorAndTurns() {
		Play play = new Play();
		Animation hangar = play.Get<Animation>("hangar");
		// The hangar's second AudioSource must already be playing at start; the settings test also
		// reads this source as the music it toggles.
		Assert.True(play.Find("hangar").GetComponents<AudioSource>()[1].isPlaying);
		play.Run("wait 2.1");
		Assert.True(hangar.IsPlaying("hangar_animation"));
		// A Space press 8.1 seconds in must not stop the hangar animation.
		play.Run("wait 6", "key Space", "wait 0.5");
		Assert.True(hangar.IsPlaying("hangar_animation"));
		play.Run("wait 6");

		// Play.At turns the door's world position into the "x y" screen pixel that a touch line
		// expects, so the tap lands wherever the camera shows the door.
		string door = Play.At(play.Find("door").transform.position);
		play.Run("touch " + door, "wait 0.1", "release", "wait 0.1");
		// The first tap plays the door clip forward (positive speed); the same tap two seconds
		// later must play it backwards (negative speed).
		Assert.True(hangar.IsPlaying("hangar_door") && hangar["hangar_door"].speed > 0);
		play.Run("wait 2", "touch " + door, "wait 0.1", "release", "wait 0.1");
		Assert.True(hangar.IsPlaying("hangar_door") && hangar["hangar_door"].speed < 0);

		// A drag from 300,400 to 500,600 must turn cam_obj away from a zero yaw and narrow the
		// environment camera below a 60 degree field of view.
		play.Run("wait 2", "touch 300 400", "wait 0.1", "move 500 600", "wait 0.2", "release", "wait 0.1");
		Assert.NotEqual(0f, play.Find("cam_obj").transform.eulerAngles.y);
		Assert.True(play.Get<Camera>("environment_camera").fieldOfView < 60);
	}

	[Fact]
	public void ShopOpensWithItsItemsAndClosesSaving() {
		// Escape after the first second opens the shop with its first tutorial window.
		Play play = new Play().Run("wait 1", "key Escape", "wait 1");
		Assert.Equal("Shop tutorial 1.1.", play.Text("TextWindow(Clone)/ScrollableArea_Vertical/Content/text"));
		play.Run("click TextWindow(Clone)/btn_back", "wait 0.5");
		// The credits label starts at 400, the amount the other tests take as a new game's
		// balance.
		Assert.Equal("| 400", play.Text("CreditsText(Clone)"));
		Assert.Equal("Weapons", play.Text("tab_weapons/text"));
		// Content_0, Content_1 and Content_2 are the lists behind the tabs; they are expected to
		// hold 5, 4 and 3 items in that order.
		Assert.Equal(new[] { 5, 4, 3 }, new[] { "Content_0", "Content_1", "Content_2" }.Select(c => play.Find(c).transform.childCount));
		Assert.Equal("Avenger", play.Text("Content_1/shop_list_item(Clone)[0]/title"));
		play.Run("click UI_Shop(Clone)/btn_back", "wait 1");
		Assert.Null(play.Find("UI_Shop(Clone)"));
		Assert.True(play.Find("UI_MainMenu") != null);
		// Closing the shop must write save.dat into this Play's own data folder.
		Assert.True(File.Exists(Path.Combine(play.Data, "save.dat")));
	}

	[Fact]
	public void TabsSwitchTheListAndASelectedPartTurnsTheCamera() {
		Play play = new Play().OpenShop();
		tk2dUIScrollableArea list = play.Get<tk2dUIScrollableArea>("shop_content_scroll_area");
		// The shop opens on Content_1, the weapons list, before any tab is pressed.
		Assert.Equal("Content_1", list.contentContainer.name);
		play.Run("click tab_vessel", "wait 0.5");
		Assert.Equal("Content_0", list.contentContainer.name);
		Assert.Equal("400 ^C00000000+ 256", play.Text("speed_upgrade/value"));

		Transform camera = play.Find("player_camera").transform, engine = play.Find("raketa/engine_1").transform;
		// The angle between the player camera's view and the engine is taken before the wait;
		// after two seconds it must be under half of that, so the camera turns toward the shown
		// part.
		float before = Vector3.Angle(camera.forward, engine.position - camera.position);
		play.Run("wait 2");
		Assert.True(Vector3.Angle(camera.forward, engine.position - camera.position) < before / 2);

		// A leftward drag of 210 pixels across the list area is expected to move from Content_0 to
		// Content_2.
		play.Run("touch 360 790", "wait 0.1", "move 150 790", "wait 0.1", "release", "wait 0.5");
		Assert.Equal("Content_2", list.contentContainer.name);
	}

	[Fact]
	public void BuyingAndUpgradingSpendCreditsAndRaiseTheItem() {
		Play play = new Play().OpenShop().Run("click tab_vessel", "wait 0.5");
		play.Run("click Content_0/shop_list_item(Clone)[1]/upgrade_button", "wait 2");
		// Buying the second vessel item takes the balance from 400 to 140, so it costs 260; the
		// button then reads "Upgrade" and the next step costs 300.
		Assert.Equal("| 140", play.Text("CreditsText(Clone)"));
		Assert.Equal("Upgrade", play.Text("Content_0/shop_list_item(Clone)[1]/upgrade_button/text"));
		Assert.Equal("| 300", play.Text("Content_0/shop_list_item(Clone)[1]/price"));
		Assert.True(play.Find("raketa/cabin_armor_1") != null);

		// With 140 credits left, the 300 credit upgrade must be refused with a message and leave
		// the balance unchanged.
		play.Run("click Content_0/shop_list_item(Clone)[1]/upgrade_button", "wait 1");
		Assert.Equal("Not enough credits", play.Text("TextWindow(Clone)/ScrollableArea_Vertical/Content/text"));
		Assert.Equal("| 140", play.Text("CreditsText(Clone)"));

		// Credits are added straight to X.i so the five weapon upgrades below can be paid for.
		X.i.normeraAddCredits(5000);
		play.Run("click TextWindow(Clone)/btn_back", "click tab_weapons", "wait 0.5");
		// Each click is followed by a three second wait so that one upgrade ends before the next
		// starts.
		for (int i = 0; i < 5; i++) play.Run("click Content_1/shop_list_item(Clone)[0]/upgrade_button", "wait 3");
		Assert.Equal("main_upgrd_prog_2_off", play.Get<tk2dSprite>("Content_1/shop_list_item(Clone)[0]/gauge_main_level/tile_2").spriteName);
		Assert.Equal("icon_rank_2", play.Get<tk2dSprite>("Content_1/shop_list_item(Clone)[0]/level_icon").spriteName);
		Assert.Equal(1, X.i.inventoryItems[(int)X.InventoryItemType.WeaponPrimary][2].getCurrentLevel());
		// After the upgrades, the ship model is expected to swap its plasma_1 part for plasma_2.
		Assert.True(play.Find("raketa/Ship_plasma_2") != null);
		Assert.Null(play.Find("raketa/Ship_plasma_1"));
	}

	[Fact]
	public void TooLittleTorqueAndAMaxedItemRefuse() {
		Play play = new Play().OpenShop();
		X.i.normeraAddCredits(20000);
		// The second item is bought first; buying the third then fails with the torque message.
		play.Run("click Content_1/shop_list_item(Clone)[1]/upgrade_button", "wait 2", "click Content_1/shop_list_item(Clone)[2]/upgrade_button", "wait 2");
		Assert.Equal("Too low torque", play.Text("TextWindow(Clone)/ScrollableArea_Vertical/Content/text"));
		// The balance is read after the refusal, so the sum below counts only the vessel upgrades.
		int credits = X.i.getCredits();
		play.Run("click TextWindow(Clone)/btn_back", "click tab_vessel", "wait 0.5");
		// Six clicks, but only five prices are subtracted below: 500+825+1120+1460+1850 = 5755.
		// The sixth click meets a maxed item and must cost nothing.
		for (int i = 0; i < 6; i++) play.Run("click Content_0/shop_list_item(Clone)[4]/upgrade_button", "wait 3");
		Assert.Equal("Maxed", play.Text("Content_0/shop_list_item(Clone)[4]/upgrade_button/text"));
		Assert.Equal("| -", play.Text("Content_0/shop_list_item(Clone)[4]/price"));
		Assert.Equal(credits - (500 + 825 + 1120 + 1460 + 1850), X.i.getCredits());
	}

	[Fact]
	public void LaterShopVisitsOpenTheirTutorials() {
		Play play = new Play();
		// Setting Level before opening the shop selects which tutorial is shown.
		X.i.Level = 1;
		play.Run("click btn_shop", "wait 1");
		Assert.Equal("Shop tutorial 2.1.", play.Text("TextWindow(Clone)/ScrollableArea_Vertical/Content/text"));
		// The tutorial area pulses five times, then takes back its colour.
		play.Run("click TextWindow(Clone)/btn_back", "wait 11");
		Assert.Equal(6, play.Log.Count(l => l.Contains("tutorial-pulse")));
		Assert.Equal(new Color(0, 0, 0, 0), play.Get<tk2dSlicedSprite>("tutorial_area").color);
		play.Run("key Escape", "wait 1");

		X.i.Level = 2;
		play.Run("click btn_shop", "wait 1");
		Assert.Equal("Shop tutorial 3.1.", play.Text("TextWindow(Clone)/ScrollableArea_Vertical/Content/text"));
		play.Run("click TextWindow(Clone)/btn_back", "wait 0.5");
		// The third tutorial is expected to leave the list on the vessel tab, Content_0.
		Assert.Equal("Content_0", play.Get<tk2dUIScrollableArea>("shop_content_scroll_area").contentContainer.name);
		Assert.True(X.i.tutorial_2_completed && X.i.tutorial_3_completed);
	}

	[Fact]
	public void SettingsToggleAndSaveOnClosing() {
		// The one-second wait comes before the click on the settings button.
		Play play = new Play().Run("wait 1", "click btn_settings", "wait 0.5");
		Assert.Equal("Settings", play.Text("Settings_window(Clone)/title"));
		AudioSource music = play.Find("hangar").GetComponents<AudioSource>()[1];
		play.Run("click Settings_window(Clone)/music");
		Assert.False(music.isPlaying);
		play.Run("click Settings_window(Clone)/music");
		Assert.True(music.isPlaying);
		// Sounds and control are each toggled once; the first must mute the hangar's first
		// AudioSource.
		play.Run("click Settings_window(Clone)/sounds", "click Settings_window(Clone)/control");
		Assert.True(play.Find("hangar").GetComponents<AudioSource>()[0].mute);
		play.Run("key Escape", "wait 0.5");
		Assert.Null(play.Find("Settings_window(Clone)"));
		Assert.Null(play.Find("UI_Shop(Clone)"));

		// Clearing X.i drops the in-memory data, so the next reads must get the settings that
		// closing the window saved.
		X.i = null;
		Assert.Equal(X.Setting.Off, X.i.soundsSetting);
		Assert.Equal(X.ControlStyle.Absolute, X.i.controlStyleSetting);
	}

	[Fact]
	public void PlayLoadsTheLevel() {
		Play play = new Play().Run("wait 1", "click btn_play", "wait 0.1");
		// Clicking play must load gameScene, where a Common object exists.
		Assert.Equal("gameScene", Application.loadedLevelName);
		Assert.True(play.Find("Common") != null);
	}
}
