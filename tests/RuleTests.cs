using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {
	[Fact]
	public void ProgressComesBackOnTheNextStart() {
		Play play = new Play().OpenShop().Run("click tab_vessel", "wait 0.5", "click Content_0/shop_list_item(Clone)[1]/upgrade_button", "wait 2", "key Escape", "wait 1");
		play.Run("click btn_settings", "wait 0.5", "click Settings_window(Clone)/music", "click Settings_window(Clone)/btn_back");
		play.StartLevel(0).Run("touch 360 300");
		for (int i = 0; i < 60 && X.i.Level == 0; i++) play.Run("wait 0.5");
		int kills = X.i.totalKills, credits = X.i.getCredits();
		Assert.True(kills > 0);

		new Play(play.Data);
		Assert.Equal(credits, X.i.getCredits());
		Assert.Equal(1, X.i.Level);
		Assert.Equal(kills, X.i.totalKills);
		Assert.Equal(X.Setting.Off, X.i.musicSetting);
		Assert.Equal(0, X.getNormeraItemLevel(X.EquipItem.Armor_Cabin));
	}

	[Fact]
	public void SavingWritesWhatLoadingReads() {
		new Play();
		X.i.removeCredits(300);
		X.i.inventoryItems[(int)X.InventoryItemType.Engine][0].upgradeProggress();
		X.i.Level = 3;
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		X.saveData();
		X.i = null;
		Assert.Equal(100, X.i.getCredits());
		Assert.Equal(1, X.getNormeraItemProgressLevel(X.EquipItem.Engines));
		Assert.Equal(3, X.i.Level);
		Assert.Equal(X.ControlStyle.Absolute, X.i.controlStyleSetting);
	}

	[Fact]
	public void TextsComeFromTheTableAndOtherLanguagesFallBackToEnglish() {
		Play play = new Play(lang: "French").OpenShop();
		Assert.Equal("Vessel", play.Text("tab_vessel/text"));
		Assert.Equal("Back", play.Text("UI_Shop(Clone)/btn_back/ButtonGraphic/Text"));
		Assert.Equal("Engines", play.Text("Content_0/shop_list_item(Clone)[0]/title"));
		LocalizationManager.i.init("Klingon");
		Assert.Equal("Not enough credits", LocalizationManager.i.GetText(LString.NOT_ENOUGHT_CREDITS));
		Assert.Equal("NO_SUCH_KEY", LocalizationManager.i.GetText("NO_SUCH_KEY"));
	}

	/// <summary>A scout of the pool put on screen, still and off its wave.</summary>
	static EnemyScript Scout(Play play) {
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
		shot.transform.position = new Vector3(at.x, at.y, 5);
		shot.speed = 0;
		shot.gameObject.SetActive(true);
		shot.active = true;
		return shot;
	}

	[Fact]
	public void PlayerShotsHitWhatTheyTouchOnScreenAndEnemyShotsHitTheShip() {
		Play play = new Play().StartLevel(0);
		EnemyScript enemy = Scout(play);
		_2Dshot miss = Shot(Pool.Instance.playerShots1, enemy.screenPos + new Vector2(200, 0));
		_2Dshot hit = Shot(Pool.Instance.playerShots1, enemy.screenPos + new Vector2(20, -20));
		play.Run("wait 0.05");
		Assert.Equal(1000 - (int)hit.damage, enemy.getHealth());
		Assert.False(hit.active || hit.gameObject.activeSelf);
		Assert.True(miss.active);
		Assert.Contains(Engine.AllObjects(), g => g.name == "shot_explosion(Clone)" && g.activeSelf);

		PlayerScript ship = CommonScript.Instance.playerScript;
		float health = ship.health;
		_2Dshot enemyShot = Shot(Pool.Instance._2DEnemyShots_1, ship.getScreenPos());
		play.Run("wait 0.05");
		Assert.Equal(health - enemyShot.damage, ship.health);
		Assert.False(enemyShot.active);
	}

	[Fact]
	public void MissilesLockTheFreeTargetOfHighestPriority() {
		new Play().StartLevel(4).Run("wait 8");
		TargetManager targets = TargetManager.Instance;
		int first = targets.getTarget();
		Assert.Equal("center", targets.getTargetTransform(first).name);
		Assert.NotEqual(first, targets.getTarget());
		targets.unlockTarget(first);
		targets.unlockTarget(-1);
		Assert.Equal(first, targets.getTarget());
		targets.deactivateTarget(first);
		Assert.False(targets.isActive(first));
	}

	[Fact]
	public void TheLevelScrollsAndStopsWithGameTimeOrSpeed() {
		Play play = new Play().StartLevel(0);
		Transform level = play.Find("segment_0(Clone)").transform;
		float z = level.position.z;
		play.Run("wait 1");
		Assert.True(level.position.z < z - 1000);
		CommonScript.Instance.gameTimeScale = CommonScript.Instance.targetGameTimeScale = 0;
		z = level.position.z;
		play.Run("wait 0.5");
		Assert.Equal(z, level.position.z);
		CommonScript.Instance.targetGameTimeScale = 1;
		CommonScript.Instance.setSpeed(0);
		play.Run("wait 8");
		z = level.position.z;
		play.Run("wait 1");
		Assert.True(z - level.position.z < 1);
	}
}
