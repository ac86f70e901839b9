/*
 * Plays levels through Play and checks the state of the running game. CommonScript.Instance
 * supplies counters, time scales and the player, Pool.Instance supplies pooled shots, missiles and
 * pickups, and TargetManager handles rocket locks. Most tests start a level with StartLevel, which
 * reads the story dialog through and waits out the ship's flight in. They then make the ship hard
 * to kill and fly it with touch lines or Follow. Waits are often loops with a cap, for example up
 * to 40 steps of 0.1 seconds, so a slow event does not turn into a fixed delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	/// <summary>
	/// The property reads CommonScript.Instance on every call, so after a new Play or a scene load
	/// it returns the instance that is current then, not one kept from earlier.
	/// </summary>
	static CommonScript Common { get { return CommonScript.Instance; } }

	/// <summary>A ship that lives through a whole test.</summary>
	static void Tough() { Common.playerScript.max_health = Common.playerScript.health = 1e6f; }

	/// <summary>The level played with absolute control by a lasting ship with the minigun beside its plasma gun.</summary>
	static Play Armed(int level) {
		// Order matters here: the minigun is marked owned and the control style set before the
		// level starts, and the ship is made tough only after it exists.
		Play play = new Play();
		Play.Own(X.EquipItem.Minigun);
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		play.StartLevel(level);
		Tough();
		return play;
	}

	/// <summary>
	/// A pool that was never built (null) counts as having no active object, so a caller can test
	/// pools that are missing without a null check.
	/// </summary>
	static bool AnyActive(GameObject[] pool) { return pool != null && pool.Any(g => g.activeInHierarchy); }

	[Fact]
	public void StoryDialogShowsLineByLineAndHoldsTheGame() {
		Play play = new Play().Run("click btn_play", "wait 1");
		Assert.True(Common.dialog);
		// While the dialog is open the game time scale is 0. The checks below compare the level
		// segment's z before and after it closes to confirm the level is held.
		Assert.Equal(0, Common.gameTimeScale);
		Assert.Equal("Story line 1, part 1.", play.Text("DialogItem(Clone)[0]/from_left/content/text"));
		Assert.Equal("General", play.Text("DialogItem(Clone)[0]/from_left/content/name"));
		Assert.Equal("Character_2", play.Get<tk2dSprite>("DialogItem(Clone)[0]/from_left/content/face/face_img").spriteName);
		float levelZ = play.Find("segment_0(Clone)").transform.position.z;
		play.Run("click modal", "wait 1");
		Assert.Equal("Pilot", play.Text("DialogItem(Clone)[1]/from_left/content/name"));
		// Two more clicks on the modal reach the last line, where the back button turns into
		// "Continue".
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
		// A 100 pixel drag under the default control must move the ship more than 500 units and
		// tilt it on z.
		Assert.True(ship.position.x > x + 500);
		Assert.NotEqual(0f, ship.eulerAngles.z);

		// A second Play restarts the game from restored statics. Absolute control is set before
		// the level starts, and a touch at x 600 alone must carry the ship past 1500.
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
		// With the minigun and rockets owned, holding the touch must fire from the first two shot
		// pools. The third pool is expected never to be created.
		Assert.True(AnyActive(pool.playerShots1) && AnyActive(pool.playerShots2));
		Assert.Null(pool.playerShots3);
		play.Run("wait 2");
		Assert.True(AnyActive(pool.player_missiles_1));
		// At least one active homing missile must hold a target; -1 means no target.
		Assert.Contains(pool.player_missiles_1s, m => m.active && m.targetID != -1);
		play.Run("release", "wait 0.5");
		Assert.Null(play.Find("raketa_low"));
		// Lifting the finger pauses the game.
		Assert.True(Common.paused);
	}

	[Fact]
	public void WavesComeAndTheirEnemiesDieDroppingCredits() {
		Play play = new Play().StartLevel(0);
		Tough();
		// A wave of a later level stays put when it comes on screen.
		GameObject later = new GameObject("wave_later");
		// The object is made inactive before AddComponent, so the component's Awake and OnEnable
		// only run at SetActive(true), after ActiveLevel is set. It is placed at the ship's
		// position so it is on screen at once.
		later.SetActive(false);
		later.transform.position = play.Find("player").transform.position;
		later.AddComponent<WaveScript>().ActiveLevel = 5;
		later.SetActive(true);
		play.Run("touch 360 300", "wait 1");
		Assert.True(play.Find("enemy_1(Clone)") != null);
		// Waits in 0.1 second steps, at most 4 seconds, until the first kill.
		for (int i = 0; i < 40 && Common.enemiesKilled == 0; i++) play.Run("wait 0.1");
		Assert.True(play.Logged("explode-ship-small"));
		Assert.True(play.Find("enemy_explosion(Clone)") != null || play.Find("fragment_explosion(Clone)") != null);
		play.Run("wait 3");
		// Three seconds later, at least 3 kills out of at least 5 enemies are expected, with a
		// coin of either size left behind.
		Assert.True(Common.enemiesKilled >= 3);
		Assert.True(Common.totalEnemies >= 5);
		Assert.True(play.Find("coin(Clone)") != null || play.Find("coin_big(Clone)") != null);
	}

	[Fact]
	public void BuildingsAndTheCannonFireAndAreDestroyed() {
		Play play = Armed(1);
		// Level 1 is expected to count 5 structures.
		Assert.Equal(5, Common.totalStructures);
		// The touch is held while the ship follows the tower for up to 5 seconds, firing at it.
		play.Run("touch 360 300").Follow("radial_tower(Clone)", 5);
		Assert.True(play.Logged("shoot/shoot-enemy"));
		// The cannon, turned off and on again, wakes anew.
		CannonScript_1 cannon = play.Get<CannonScript_1>("cannon(Clone)");
		// Waits up to 25 × 0.2 = 5 seconds for the cannon to wake. It is then disabled and enabled
		// again, and must be active again within 0.05 seconds.
		for (int i = 0; i < 25 && !cannon.isActive(); i++) play.Run("wait 0.2");
		cannon.gameObject.SetActive(false);
		cannon.gameObject.SetActive(true);
		play.Run("wait 0.05");
		Assert.True(cannon.isActive());
		// Follows the cannon for one second at a time, at most ten times, until its corpse child
		// appears.
		for (int i = 0; i < 10 && play.Find("cannon(Clone)/corpse") == null; i++) play.Follow("cannon(Clone)", 1);
		Assert.True(play.Find("radial_tower(Clone)/corpse") != null);
		Assert.True(play.Find("cannon(Clone)/corpse") != null);
		Assert.True(Common.structuresDestroyed >= 2);
		Assert.True(play.Logged("explode-building"));
	}

	[Fact]
	public void InterceptorMineCruiserAndAsteroidFieldFightAndFall() {
		Play play = Armed(2);
		play.Run("wait 1.5", "touch 360 300");
		// Waits up to 12 × 0.5 = 6 seconds for an enemy missile from the interceptor.
		for (int i = 0; i < 12 && !AnyActive(Pool.Instance.enemy_missiles_1); i++) play.Run("wait 0.5");
		Assert.True(play.Logged("interceptor-doors"));
		Assert.True(AnyActive(Pool.Instance.enemy_missiles_1));
		// A cannon in the line of fire is shot off while the body lives.
		Assert.True(play.Get<interceptor>("enemy_3_big(Clone)").gunLeftDestructable.health <= 0);
		// No kill yet: the shot-off gun does not count, only the body's death does.
		Assert.Equal(0, Common.enemiesKilled);
		for (int i = 0; i < 12 && Common.enemiesKilled == 0; i++) play.Follow("enemy_3_big(Clone)", 1);
		Assert.Equal(1, Common.enemiesKilled);
		Assert.True(play.Logged("explode-ship-big"));
		// Each step waits 0.25 seconds, then follows the mine layer for 0.25 seconds, for up to 12
		// steps until a mine is active.
		for (int i = 0; i < 12 && !AnyActive(Pool.Instance.enemy_mines); i++) play.Run("wait 0.25").Follow("enemy_4(Clone)", 0.25f);
		Assert.True(AnyActive(Pool.Instance.enemy_mines));
		for (int i = 0; i < 25 && !Common.endOfRound; i++) play.Follow("enemy_4(Clone)", 1);
		Assert.True(play.Logged("explode-mine") || play.Logged("explosions/default"));
		// Two kills in all: the interceptor and the mine layer. Their deaths must end the round.
		Assert.Equal(2, Common.enemiesKilled);
		Assert.True(Common.endOfRound);

		// Level 3 starts with a new Play, so it has none of Armed's setup: no minigun and the
		// default control.
		play = new Play();
		play.StartLevel(3);
		Tough();
		Assert.NotNull(Common.asteroidGenerator);
		play.Run("touch 360 300", "wait 5");
		// After five seconds of flight the generator's delay must be positive.
		Assert.True(Common.asteroidGenerator.delay > 0);
		// A big asteroid used again has the health it had the first time.
		GameObject big = Pool.Instance.addAsteroidFromPool(play.Find("player").transform, 0, 0, 2);
		DestructablePart rock = big.transform.Find("asteroid_model").GetComponent<DestructablePart>();
		float rockHealth = rock.health;
		big.SetActive(false);
		big.SetActive(true);
		Assert.Equal(rockHealth, rock.health);
		// Follows asteroid_model one second at a time, for up to 15 seconds, until an active
		// object named debris exists.
		for (int i = 0; i < 15 && !Engine.AllObjects().Any(g => g.name == "debris" && g.activeInHierarchy); i++) play.Follow("asteroid_model", 1);
		Assert.Contains(Engine.AllObjects(), g => g.name == "debris" && g.activeInHierarchy);
	}

	/// <summary>
	/// Hits the part with its whole current health, which leaves it no health.
	/// </summary>
	static void Destroy(DestructablePart part) { part.hit(part.health); }

	[Fact]
	public void TheBossIsFoughtPartByPartAndItsFallEndsTheLevel() {
		Play play = new Play();
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		play.StartLevel(4);
		Tough();
		Animation hinge = play.Get<Animation>("hinge_0");
		// Waits up to 20 × 0.5 = 10 seconds for the first hinge animation.
		for (int i = 0; i < 20 && !hinge.isPlaying; i++) play.Run("wait 0.5");
		Assert.True(hinge.isPlaying);
		DestructablePart center = play.Get<DestructablePart>("boss/center");
		play.Run("wait 2", "touch 360 300").Follow("boss/center", 2);
		Assert.True(center.health < center.max_hp);
		// The flamethrowers must not be on the ring yet while the center is still alive.
		Assert.Null(play.Find("ring_part/flamethrower"));

		// Destroying the center brings out the ring. The ring parts are found among all objects,
		// and 4 are expected.
		Destroy(center);
		play.Run("wait 1");
		BossRingPartScript[] ring = Engine.AllObjects().Select(g => g.GetComponent<BossRingPartScript>()).Where(r => r != null).ToArray();
		Assert.Equal(4, ring.Length);
		// The ring falls while the game menu is open: phase two still comes once.
		play.Run("key Escape", "wait 0.1");
		Assert.True(Common.camScript.gameMenuOpened);
		// All four flamethrowers are destroyed while the game menu is open, and Escape closes the
		// menu again. Each part must still record its flamethrower as destroyed, and the side
		// cannons are not out yet.
		foreach (BossRingPartScript part in ring) Destroy(part.transform.Find("flamethrower").GetComponent<DestructablePart>());
		play.Run("wait 1", "key Escape", "wait 0.1");
		Assert.All(ring, r => Assert.True(r.flamethrowerDestroyed));
		Assert.Null(play.Find("ring_part/side_cannon"));

		// Waits up to 20 seconds for the side cannons of phase two.
		for (int i = 0; i < 40 && play.Find("ring_part/side_cannon") == null; i++) play.Run("wait 0.5");
		foreach (BossRingPartScript part in ring) {
			Destroy(part.transform.Find("side_cannon").GetComponent<DestructablePart>());
			Destroy(part.transform.Find("burst_cannon").GetComponent<DestructablePart>());
		}
		play.Run("wait 1");
		// Every part must flag phase two destroyed once both of its cannons are gone. The center's
		// cannon is then destroyed, and after 12 seconds the result must read "Success".
		Assert.All(ring, r => Assert.True(r.bPhase2Destroyed));
		play.Run("wait 10");
		Destroy(play.Get<DestructablePart>("boss/center/cannon"));
		play.Run("wait 12");
		Assert.Equal("Success", play.Text("ResultScreen(Clone)/result"));
		Assert.Single(play.Log, l => l.Contains("dialog Exception"));
	}

	/// <summary>Flies the ship (absolute control) onto a pickup in the UI layer, until it is taken or gone.</summary>
	static void Collect(Play play, string pickup, float seconds) {
		// Repeats every 0.2 seconds until the time runs out or the pickup is gone. The touch goes
		// to the pickup's screen x and 150 pixels below its y.
		for (float t = 0; t < seconds && play.Find(pickup) != null; t += 0.2f) {
			Vector3 p = play.Find(pickup).transform.position;
			play.Run("move " + (int)p.x + " " + (int)(p.y - 150), "wait 0.2");
		}
	}

	[Fact]
	public void CoinsFlyToTheShipAndRepairsRestoreHealth() {
		Play play = new Play();
		Play.Own(X.EquipItem.Magnet);
		X.i.controlStyleSetting = X.ControlStyle.Absolute;
		play.StartLevel(0);
		PlayerScript ship = Common.playerScript;
		// Max health is raised while health is set to 1000, which leaves room for the repair bonus
		// to raise it.
		ship.max_health = 1e6f;
		ship.health = 1000;
		play.Run("touch 360 300");
		// Up to 20 rounds. Each waits half a second, then chases a big coin and a small coin for
		// up to 2 seconds each, until the balance leaves 400.
		for (int i = 0; i < 20 && X.i.getCredits() == 400; i++) { play.Run("wait 0.5"); Collect(play, "coin_big(Clone)", 2); Collect(play, "coin(Clone)", 2); }
		Assert.True(X.i.getCredits() > 400);
		// Every credit gained must be counted as a collected coin, and the credits label must show
		// the new balance.
		Assert.Equal(X.i.getCredits() - 400, Common.coinsCollected);
		Assert.Equal("| " + X.i.getCredits(), play.Text("CreditsText(Clone)"));
		// A formation's repair bonus, dropped just above the ship: the magnet brings it in.
		float health = ship.health;
		// The repair bonus is dropped 120 units above the ship. Within a second it must be picked
		// up and raise health.
		Common.addBonus(Common.camScript.playerPos + new Vector2(0, 120), BonusType.BONUS_HP);
		play.Run("wait 1");
		Assert.True(play.Logged("pickups/pickups-repair"));
		Assert.True(ship.health > health);
		// A credits bonus on a late level pays the coins of its interval, scaled once by the level.
		X.i.Level = 19;
		// Values the active coins, a small coin as 1 and a big coin as 5. For example, 3 small and
		// 2 big coins give 3 + 10 = 13.
		System.Func<int> paidCoins = () => Engine.AllObjects().Count(g => g.name == "coin(Clone)" && g.activeSelf) + 5 * Engine.AllObjects().Count(g => g.name == "coin_big(Clone)" && g.activeSelf);
		int coins = paidCoins();
		Common.addBonus(new Vector2(360, 900), BonusType.BONUS_CREDITS);
		coins = paidCoins() - coins;
		Vector2 interval = Common.getCoinInterval((int)PlayerData.bonusCreditsValue);
		// The coins paid by the credits bonus must fall in the interval for bonusCreditsValue. The
		// upper bound is interval.y - 1, so interval.y itself is excluded.
		Assert.InRange(coins, interval.x, interval.y - 1);
		// The level is set back to 0 so the rest of the test runs with the level it started with.
		X.i.Level = 0;
		// At the level's end a coin left far off comes in too.
		play.Run("move 360 300", "wait 1");
		int collected = Common.coinsCollected;
		Vector2 far = Common.camScript.playerPos + new Vector2(0, 700);
		// A coin placed 700 units above the ship, at z 4, must be collected once the round ends.
		// Within two seconds it must be inactive and below the top of the screen.
		GameObject coin = Pool.Instance.addCreditFromPool(new Vector3(far.x, far.y, 4), CreditType.CREDIT, Vector2.zero);
		Common.EndRound();
		play.Run("wait 2");
		Assert.False(coin.activeSelf);
		Assert.True(coin.transform.position.y < Screen.height);
		Assert.True(Common.coinsCollected > collected);
	}

	[Fact]
	public void ShotsTakeTheShieldThenHealthAndDeathShowsTheFailure() {
		Play play = new Play();
		Play.Own(X.EquipItem.Shields_Front);
		play.StartLevel(0);
		PlayerScript ship = Common.playerScript;
		// The front shields give the ship a shield of 20, and the front shield sprite is drawn.
		Assert.Equal(20, ship.max_shield);
		Assert.True(play.Get<tk2dSprite>("shield_sprite_front").renderer.enabled);
		// Waits up to 20 seconds, in 0.2 second steps, until the ship loses health. The shield
		// must have been drained first, and a crack under glass must show.
		for (int i = 0; i < 100 && ship.health == ship.max_health; i++) play.Run("wait 0.2");
		Assert.True(ship.shield < 20);
		Assert.True(ship.health < ship.max_health);
		Assert.Contains(play.Find("glass").transform.Cast<Transform>(), crack => crack.gameObject.activeSelf);
		// Waits up to 50 seconds for the result screen, then 4 more seconds for its texts.
		for (int i = 0; i < 100 && play.Find("ResultScreen(Clone)") == null; i++) play.Run("wait 0.5");
		play.Run("wait 4");
		Assert.True(Common.gameOver);
		Assert.Equal("Failed", play.Text("ResultScreen(Clone)/result"));
		Assert.Equal("Retry", play.Text("btn_retry/ButtonGraphic/Text"));
		Assert.Equal("Hangar", play.Text("btn_menu/ButtonGraphic/Text"));
		// A failed level offers Retry and Hangar but no Continue.
		Assert.Null(play.Find("btn_continue"));
		play.Run("click btn_retry");
		// The loading screen shows right after the click, and is gone 0.1 seconds later with the
		// game no longer over.
		Assert.NotNull(play.Find("loading(Clone)"));
		play.Run("wait 0.1");
		Assert.Null(play.Find("loading(Clone)"));
		Assert.False(CommonScript.Instance.gameOver);
	}

	[Fact]
	public void LiftingPausesAndEscapeOpensTheGameMenu() {
		Play play = new Play().StartLevel(0).Run("touch 360 300", "wait 0.5");
		Transform level = play.Find("segment_0(Clone)").transform;
		float z = level.position.z;
		play.Run("wait 0.5");
		// The distance the level moved in half a second of normal flight is kept as the yardstick
		// for the paused speed.
		float flying = z - level.position.z;
		play.Run("release", "wait 0.5");
		Assert.True(Common.paused);
		Assert.True(Time.timeScale < 0.2f);
		// The level slows with the rest.
		z = level.position.z;
		play.Run("wait 0.5");
		// While paused, the level must move less than a fifth of that distance in the same half
		// second.
		Assert.True(z - level.position.z < flying / 5);
		Assert.NotNull(play.Find("GameMenu(Clone)"));
		// Touching again resumes the game.
		play.Run("touch 360 300", "wait 0.5");
		Assert.False(Common.paused);

		play.Run("key Escape", "wait 0.2");
		Assert.True(Common.camScript.gameMenuOpened);
		Assert.Equal(0, Common.gameTimeScale);
		// In game, the settings window is the game menu: its retry button reads "Back", and it has
		// no btn_back.
		Assert.Equal("Back", play.Text("Settings_window(Clone)/btn_retry/ButtonGraphic/Text"));
		Assert.Equal("Menu", play.Text("Settings_window(Clone)/btn_menu/ButtonGraphic/Text"));
		Assert.Null(play.Find("Settings_window(Clone)/btn_back"));
		play.Run("click Settings_window(Clone)/btn_retry", "wait 0.5");
		Assert.False(Common.camScript.gameMenuOpened);
		Assert.Null(play.Find("Settings_window(Clone)"));

		// Escape twice opens and closes the menu. Escape again followed by Menu starts the loading
		// screen, and the scene returns to first_scene.
		play.Run("key Escape", "wait 0.2", "key Escape", "wait 0.2");
		Assert.Null(play.Find("Settings_window(Clone)"));
		play.Run("key Escape", "wait 0.2", "click Settings_window(Clone)/btn_menu");
		Assert.NotNull(play.Find("loading(Clone)"));
		play.Run("wait 0.1");
		Assert.Equal("first_scene", Application.loadedLevelName);
	}

	[Fact]
	public void AWonLevelShowsItsResultsRaisesTheLevelAndGoesBack() {
		Play play = new Play().StartLevel(0).Run("touch 360 300");
		// Waits up to 30 seconds for the result screen, then 5 more seconds for its texts.
		for (int i = 0; i < 60 && play.Find("ResultScreen(Clone)") == null; i++) play.Run("wait 0.5");
		play.Run("wait 5");
		Assert.Equal("Success", play.Text("ResultScreen(Clone)/result"));
		Assert.Equal("Level 1", play.Text("ResultScreen(Clone)/level"));
		Assert.Equal(Common.enemiesKilled.ToString(), play.Text("enemies_killed/value"));
		Assert.Equal(X.i.totalKills.ToString(), play.Text("enemies_killed_total/value"));
		Assert.Equal("Continue", play.Text("btn_continue/ButtonGraphic/Text"));
		Assert.Null(play.Find("btn_retry"));
		// Winning level 0 raises the level to 1, and it must still be 1 after X.i is dropped and
		// read again.
		Assert.Equal(1, X.i.Level);
		X.i = null;
		Assert.Equal(1, X.i.Level);
		play.Run("release", "click btn_continue");
		Assert.NotNull(play.Find("loading(Clone)"));
		play.Run("wait 0.1");
		Assert.Equal("first_scene", Application.loadedLevelName);
	}
}
