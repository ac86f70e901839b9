/*
 * Checks the rules under the game: saving and loading, localized text, enemy movement by gesture,
 * shot hits, missile target locking and level scrolling. Persistence is tested by building a
 * second Play on the first Play's data folder. That restores the statics, so only what was written
 * to that folder comes back. The other tests reach into the pools and managers directly, using the
 * helpers below that put pooled enemies and shots into a known state before the game runs again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {
	[Fact]
	public void ProgressComesBackOnTheNextStart() {
		// Buys the second vessel item, then leaves the shop. Next, music is turned off in settings
		// before the level is played.
		Play play = new Play().OpenShop().Run("click tab_vessel", "wait 0.5", "click Content_0/shop_list_item(Clone)[1]/upgrade_button", "wait 2", "key Escape", "wait 1");
		play.Run("click btn_settings", "wait 0.5", "click Settings_window(Clone)/music", "click Settings_window(Clone)/btn_back");
		play.StartLevel(0).Run("touch 360 300");
		// Waits up to 30 seconds for the won level to raise Level from 0.
		for (int i = 0; i < 60 && X.i.Level == 0; i++) play.Run("wait 0.5");
		int kills = X.i.totalKills, credits = X.i.getCredits();
		Assert.True(kills > 0);

		// The new Play reuses the same data folder, so the asserts read what the earlier session
		// left there.
		new Play(play.Data);
		Assert.Equal(credits, X.i.getCredits());
		Assert.Equal(1, X.i.Level);
		Assert.Equal(kills, X.i.totalKills);
		Assert.Equal(X.Setting.Off, X.i.musicSetting);
		// The armour bought above is expected to read as item level 0.
		Assert.Equal(0, X.getNormeraItemLevel(X.EquipItem.Armor_Cabin));
	}

	[Fact]
	public void SavingWritesWhatLoadingReads() {
		Play play = new Play();
		// The balance goes from 400 to 100 after 300 is removed. One progress step on the first
		// engine item must come back as progress level 1.
		X.i.removeCredits(300);
		X.i.inventoryItems[(int)X.InventoryItemType.Engine][0].upgradeProggress();
		X.i.Level = 3;
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		X.saveData();
		// X.i is cleared after saveData, so the reads below come from the save file.
		X.i = null;
		Assert.Equal(100, X.i.getCredits());
		Assert.Equal(1, X.getNormeraItemProgressLevel(X.EquipItem.Engines));
		Assert.Equal(3, X.i.Level);
		Assert.Equal(X.ControlStyle.Absolute, X.i.controlStyleSetting);
		// A save cut short starts the game anew.
		byte[] save = System.IO.File.ReadAllBytes(X.getSaveFilePath());
		// Keeps only the first half of the saved bytes. The restart must then fall back to a new
		// game: 400 credits and level 0.
		System.IO.File.WriteAllBytes(X.getSaveFilePath(), save.Take(save.Length / 2).ToArray());
		new Play(play.Data).Run("wait 0.5");
		Assert.Equal(400, X.i.getCredits());
		Assert.Equal(0, X.i.Level);
	}

	[Fact]
	public void TextsComeFromTheTableAndOtherLanguagesFallBackToEnglish() {
		// French is expected to show the English texts.
		Play play = new Play(lang: "French").OpenShop();
		Assert.Equal("Vessel", play.Text("tab_vessel/text"));
		Assert.Equal("Back", play.Text("UI_Shop(Clone)/btn_back/ButtonGraphic/Text"));
		Assert.Equal("Engines", play.Text("Content_0/shop_list_item(Clone)[0]/title"));
		LocalizationManager.i.init("Klingon");
		// An unknown language also yields English. A key that is not in the table comes back as
		// the key itself.
		Assert.Equal("Not enough credits", LocalizationManager.i.GetText(LString.NOT_ENOUGHT_CREDITS));
		Assert.Equal("NO_SUCH_KEY", LocalizationManager.i.GetText("NO_SUCH_KEY"));
	}

	/// <summary>A scout of the pool put on screen, still and off its wave.</summary>
	static EnemyScript Scout(Play play) {
		// Takes the first inactive enemy_1 from all objects; First throws if none is left. The
		// enemy gets 1000 health, no wave speed and its city script turned off, then one short
		// wait so the game updates it once.
		EnemyScript enemy = Engine.AllObjects().First(g => g.name == "enemy_1(Clone)" && !g.activeSelf).GetComponent<EnemyScript>();
		enemy.transform.position = new Vector3(0, 0, 3000);
		enemy.gameObject.SetActive(true);
		enemy.setHealth(1000);
		enemy.setWaveSpeed(0);
		enemy.enableCityScript(false);
		play.Run("wait 0.05");
		return enemy;
	}

	static _2Dshot Shot(GameObject[] pool, Vector2 at) {
		_2Dshot shot = pool.First(g => !g.activeSelf).GetComponent<_2Dshot>();
		// The shot is placed at z 5 with no speed, so it stays at the given screen point. Both the
		// GameObject and the shot's own active flag are set.
		shot.transform.position = new Vector3(at.x, at.y, 5);
		shot.speed = 0;
		shot.gameObject.SetActive(true);
		shot.active = true;
		return shot;
	}

	static GestureStruct Gesture(WaveGesture gesture, float value, params float[] options) {
		// The options come in pairs of option and value. For example, (X, 1000, SPEED, 2000) gives
		// two options, X = 1000 and SPEED = 2000. With an odd count, integer division drops the
		// last number.
		GestureStruct g = new GestureStruct { gesture = gesture, value = value, option = new GestureOption[options.Length / 2], optionVal = new float[options.Length / 2] };
		for (int i = 0; i < g.option.Length; i++) { g.option[i] = (GestureOption)options[2 * i]; g.optionVal[i] = options[2 * i + 1]; }
		return g;
	}

	[Fact]
	public void EnemiesMoveAsAskedAndAsTheirGesturesSay() {
		Play play = new Play().StartLevel(0);
		EnemyScript enemy = Scout(play);
		float x = enemy.transform.position.x;
		enemy.moveTo(500, 0);
		play.Run("wait 2");
		// moveTo(500, 0) must move the enemy between 450 and 500 units in x within two seconds.
		Assert.InRange(enemy.transform.position.x - x, 450, 500);

		// A ship taken out mid-translate makes its whole translate when it is used again.
		GestureStruct[] translate = { Gesture(WaveGesture.TRANSLATE, 0, (float)GestureOption.X, 1000, (float)GestureOption.SPEED, 2000) };
		enemy.setGestures(translate);
		play.Run("wait 0.2");
		// The enemy is removed 0.2 seconds into the translate and put back at the start. With the
		// same gesture set again, it must end near x 1000, between 960 and 1000.
		enemy.removeFromScene();
		enemy.transform.position = new Vector3(0, 0, 3000);
		enemy.gameObject.SetActive(true);
		enemy.setGestures(translate);
		play.Run("wait 1");
		Assert.InRange(enemy.transform.position.x, 960, 1000);

		// An interlaced spin to the left ends where its turns led.
		enemy.setGestures(new[] { Gesture(WaveGesture.INTERLACE, 1), Gesture(WaveGesture.SPIN, -30) });
		// reset with wave speed 1 runs the interlace and spin pair. The y angle must lie between
		// 20 and 31 after 1.5 seconds, and between 29 and 31 after a further second.
		enemy.reset();
		enemy.setWaveSpeed(1);
		play.Run("wait 1.5");
		float turned = enemy.transform.eulerAngles.y;
		play.Run("wait 1");
		Assert.InRange(turned, 20, 31);
		Assert.InRange(enemy.transform.eulerAngles.y, 29, 31);
	}

	[Fact]
	public void PlayerShotsHitWhatTheyTouchOnScreenAndEnemyShotsHitTheShip() {
		Play play = new Play().StartLevel(0);
		EnemyScript enemy = Scout(play);
		// One shot is put 200 pixels right of the enemy's screen point and one 20 pixels off. Only
		// the near shot may hit.
		_2Dshot miss = Shot(Pool.Instance.playerShots1, enemy.screenPos + new Vector2(200, 0));
		_2Dshot hit = Shot(Pool.Instance.playerShots1, enemy.screenPos + new Vector2(20, -20));
		play.Run("wait 0.05");
		// The hit takes the damage truncated to an int from the 1000 health. The shot is spent,
		// the far shot stays active, and an active shot explosion must appear.
		Assert.Equal(1000 - (int)hit.damage, enemy.getHealth());
		Assert.False(hit.active || hit.gameObject.activeSelf);
		Assert.True(miss.active);
		Assert.Contains(Engine.AllObjects(), g => g.name == "shot_explosion(Clone)" && g.activeSelf);

		PlayerScript ship = CommonScript.Instance.playerScript;
		float health = ship.health;
		// An enemy shot placed on the ship's screen point must take exactly its damage from health
		// and be spent.
		_2Dshot enemyShot = Shot(Pool.Instance._2DEnemyShots_1, ship.getScreenPos());
		play.Run("wait 0.05");
		Assert.Equal(health - enemyShot.damage, ship.health);
		Assert.False(enemyShot.active);
	}

	[Fact]
	public void MissilesLockTheFreeTargetOfHighestPriority() {
		Play play = new Play();
		Play.Own(X.EquipItem.Rockets);
		play.StartLevel(4).Run("wait 8");
		TargetManager targets = TargetManager.Instance;
		// A rocket that flies four seconds without a hit gives its target back.
		HomingMissileScript rocket = Pool.Instance.addPlayerMissileFromPool(play.Find("player").transform, ShotType.PLAYER_HOMING_MISSILE).GetComponent<HomingMissileScript>();
		int locked = rocket.targetID;
		Assert.NotEqual(-1, locked);
		// With zero speed the rocket cannot hit anything. After 5.5 seconds it must be gone, and
		// the target it locked is the next one getTarget returns.
		rocket.speed = 0;
		play.Run("wait 5.5");
		Assert.False(rocket.gameObject.activeSelf);
		Assert.Equal(locked, targets.getTarget());
		targets.unlockTarget(locked);
		int first = targets.getTarget();
		Assert.Equal("center", targets.getTargetTransform(first).name);
		// Each getTarget call is expected to give a different target until one is unlocked.
		// Unlocking -1 must leave the first target free to be returned again.
		Assert.NotEqual(first, targets.getTarget());
		targets.unlockTarget(first);
		targets.unlockTarget(-1);
		Assert.Equal(first, targets.getTarget());
		// Deactivating the target turns isActive false for its id.
		targets.deactivateTarget(first);
		Assert.False(targets.isActive(first));
	}

	[Fact]
	public void TheLevelScrollsAndStopsWithGameTimeOrSpeed() {
		Play play = new Play().StartLevel(0);
		Transform level = play.Find("segment_0(Clone)").transform;
		float z = level.position.z;
		play.Run("wait 1");
		// In one second the level must scroll more than 1000 units toward negative z.
		Assert.True(level.position.z < z - 1000);
		// Both the current and the target game time scale are set to 0, so the scroll stops at
		// once and z stays exactly the same.
		CommonScript.Instance.gameTimeScale = CommonScript.Instance.targetGameTimeScale = 0;
		z = level.position.z;
		play.Run("wait 0.5");
		Assert.Equal(z, level.position.z);
		CommonScript.Instance.targetGameTimeScale = 1;
		// The target time scale goes back to 1 but the speed is set to 0. After 8 seconds to
		// settle, the level must move less than 1 unit in a second.
		CommonScript.Instance.setSpeed(0);
		play.Run("wait 8");
		z = level.position.z;
		play.Run("wait 1");
		Assert.True(z - level.position.z < 1);
	}
}
