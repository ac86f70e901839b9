using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	static CommonScript Common { get { return CommonScript.Instance; } }

	/// <summary>A ship that lives through a whole test.</summary>
	static void Tough() { Common.playerScript.max_health = Common.playerScript.health = 1e6f; }

	static bool AnyActive(GameObject[] pool) { return pool != null && pool.Any(g => g.activeInHierarchy); }

	[Fact]
	public void StoryDialogShowsLineByLineAndHoldsTheGame() {
		Play play = new Play().Run("click btn_play", "wait 1");
		Assert.True(Common.dialog);
		Assert.Equal(0, Common.gameTimeScale);
		Assert.Equal("Story line 1, part 1.", play.Text("DialogItem(Clone)[0]/from_left/content/text"));
		Assert.Equal("General", play.Text("DialogItem(Clone)[0]/from_left/content/name"));
		Assert.Equal("Character_2", play.Get<tk2dSprite>("DialogItem(Clone)[0]/from_left/content/face/face_img").spriteName);
		float levelZ = play.Find("segment_0(Clone)").transform.position.z;
		play.Run("click modal", "wait 1");
		Assert.Equal("Pilot", play.Text("DialogItem(Clone)[1]/from_left/content/name"));
		play.Run("click modal", "wait 1", "click modal", "wait 0.1");
		Assert.Equal("Continue", play.Text("DialogManager(Clone)/btn_back/ButtonGraphic/Text"));
		Assert.Equal(levelZ, play.Find("segment_0(Clone)").transform.position.z);
		play.Run("click DialogManager(Clone)/btn_back", "wait 2");
		Assert.False(Common.dialog);
		Assert.Equal(1, Common.gameTimeScale);
		Assert.True(play.Find("segment_0(Clone)").transform.position.z < levelZ);
	}

	[Fact]
	public void TouchSteersTheShipWhichLeans() {
		Play play = new Play().StartLevel(0);
		Transform ship = play.Find("player").transform;
		float x = ship.position.x;
		play.Run("touch 360 300", "wait 0.1", "move 460 300", "wait 0.05");
		Assert.True(ship.position.x > x + 500);
		Assert.NotEqual(0f, ship.eulerAngles.z);

		play = new Play();
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		play.StartLevel(0).Run("touch 600 300", "wait 0.3");
		Assert.True(play.Find("player").transform.position.x > 1500);
	}

	[Fact]
	public void HeldFireShootsEachOwnedGunAndRocketsLockOn() {
		Play play = new Play();
		Play.Own(X.EquipItem.Minigun);
		Play.Own(X.EquipItem.Rockets);
		play.StartLevel(0);
		Tough();
		play.Run("touch 360 300", "wait 1");
		Pool pool = Pool.Instance;
		Assert.True(AnyActive(pool.playerShots1) && AnyActive(pool.playerShots2));
		Assert.Null(pool.playerShots3);
		play.Run("wait 2");
		Assert.True(AnyActive(pool.player_missiles_1));
		Assert.Contains(pool.player_missiles_1s, m => m.active && m.targetID != -1);
		play.Run("release", "wait 0.5");
		Assert.Null(play.Find("raketa_low"));
		Assert.True(Common.paused);
	}

	[Fact]
	public void WavesComeAndTheirEnemiesDieDroppingCredits() {
		Play play = new Play().StartLevel(0);
		Tough();
		play.Run("touch 360 300", "wait 1");
		Assert.True(play.Find("enemy_1(Clone)") != null);
		for (int i = 0; i < 40 && Common.enemiesKilled == 0; i++) play.Run("wait 0.1");
		Assert.True(play.Logged("explode-ship-small"));
		Assert.True(play.Find("enemy_explosion(Clone)") != null || play.Find("fragment_explosion(Clone)") != null);
		play.Run("wait 3");
		Assert.True(Common.enemiesKilled >= 3);
		Assert.True(Common.totalEnemies >= 5);
		Assert.True(play.Find("coin(Clone)") != null || play.Find("coin_big(Clone)") != null);
	}

	[Fact]
	public void BuildingsAndTheCannonFireAndAreDestroyed() {
		Play play = new Play();
		Play.Own(X.EquipItem.Minigun);
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		play.StartLevel(1);
		Tough();
		Assert.Equal(5, Common.totalStructures);
		play.Run("touch 360 300").Follow("radial_tower(Clone)", 5);
		Assert.True(play.Logged("shoot/shoot-enemy"));
		for (int i = 0; i < 10 && play.Find("cannon(Clone)/corpse") == null; i++) play.Follow("cannon(Clone)", 1);
		Assert.True(play.Find("radial_tower(Clone)/corpse") != null);
		Assert.True(play.Find("cannon(Clone)/corpse") != null);
		Assert.True(Common.structuresDestroyed >= 2);
		Assert.True(play.Logged("explode-building"));
	}
}
