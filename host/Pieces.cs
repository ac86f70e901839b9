// The pooled prefabs of a level: enemies with their special scripts, 2D shots, homing missiles, the
// mine, coins, explosions, buildings, the cannon and asteroids, and the Pool fields that hold them.
using System;
using UnityEngine;
using static Host.Build;

namespace Host {

public static class Pieces {
	/// <summary>
	/// These fields stay null until Register runs. FillPool and Level's BuildScene read them, so
	/// Register has to come first.
	/// </summary>
	public static GameObject ShotExplosion, FragmentExplosion;
	static GameObject[] enemies, buildings, playerShot1, playerShot2, playerShot3, asteroidsBig, asteroidsSmall;
	static GameObject enemyShot1, enemyShot2, enemyShot3, enemyShot4, enemyMissile, playerMissile, mine, coin, coinHP, coinBig;

	public static void Register() {
		// A null path keeps the prefab out of Resources, so it is reached only through these
		// fields.
		ShotExplosion = Prefab(null, () => {
			GameObject go = new GameObject("shot_explosion");
			Box(go, 20, 20);
			Add<tk2dSpriteAnimator>(go).AddClip("shotExplosion", 0.3f);
			Add<ShotExplosion>(go);
			return go;
		});
		FragmentExplosion = Prefab(null, () => {
			GameObject go = new GameObject("fragment_explosion");
			Sprite(go, "fragment", "fragment", 0, 0);
			Add<_2DExplosion>(go);
			return go;
		});
		// The enemies' screen hit boxes grow with their size, from 60 for enemy_1 to 150 for the
		// mine cruiser.
		enemies = new[] {
			Prefab(null, () => Enemy("enemy_1", EnemyType.ENEMY_1, 60, e => Fighter(e, ShotType.ENEMY_RED_DOT))),
			Prefab(null, () => Enemy("enemy_2a", EnemyType.ENEMY_2a, 70, e => Fighter(e, ShotType.ENEMY_RED_FAST))),
			Prefab(null, () => Enemy("enemy_3_small", EnemyType.ENEMY_3, 90, e => Fighter(e, ShotType.ENEMY_GREEN_DOT))),
			Prefab(null, () => Enemy("enemy_3_big", EnemyType.INTERCEPTOR, 110, Interceptor)),
			Prefab(null, () => Enemy("enemy_4", EnemyType.MINE_CRUISER, 150, MineCruiser)) };
		// Each player shot type is an array of three prefabs, one for each gun level, all at the
		// same speed.
		playerShot1 = Shots("plasma_shot", 1400);
		playerShot2 = Shots("minigun_shot", 1800);
		playerShot3 = Shots("laser_shot", 2000);
		// Enemy shots are single prefabs that move more slowly than any player shot, from 600 to
		// 1100.
		enemyShot1 = Prefab(null, () => Shot("red_dot", 700));
		enemyShot2 = Prefab(null, () => Shot("red_fast", 1100));
		enemyShot3 = Prefab(null, () => Shot("green_dot", 800));
		enemyShot4 = Prefab(null, () => Shot("flame", 600));
		enemyMissile = Prefab(null, () => Missile("enemy_missile", TargetType.PLAYER));
		playerMissile = Prefab(null, () => Missile("player_missile", TargetType.ENEMY));
		mine = Prefab(null, Mine);
		coin = Prefab(null, () => Coin("coin", CreditType.CREDIT));
		coinHP = Prefab(null, () => Coin("repair", CreditType.HP));
		coinBig = Prefab(null, () => Coin("coin_big", CreditType.CREDIT_BIG));
		// The array order is laser, radial, side and spiral towers, then the cannon at index 4 and
		// the gunless depot at index 5.
		buildings = new[] {
			Prefab(null, () => Building("laser_tower", 0, 3, ShotType.ENEMY_GREEN_DOT, true)),
			Prefab(null, () => Building("radial_tower", 8, 1, ShotType.ENEMY_RED_DOT, false)),
			Prefab(null, () => Building("side_tower", 2, 2, ShotType.ENEMY_RED_FAST, false)),
			Prefab(null, () => Building("spiral_tower", 4, 4, ShotType.ENEMY_RED_DOT, false)),
			Prefab(null, Cannon),
			Prefab(null, () => Building("depot", -1, 0, ShotType.ENEMY_RED_DOT, false)) };
		asteroidsBig = new[] { Prefab(null, BigAsteroid) };
		asteroidsSmall = new[] { Prefab(null, () => { GameObject a = new GameObject("small_asteroid"); Add<MotionScript>(a); Add<AsteroidLow>(Obj("model", a)); return a; }) };
	}

	public static void FillPool(Pool p) {
		// Plain assignment hands the Pool the same array instances these fields hold.
		p.enemies = enemies;
		p.buildings = buildings;
		p.playerShot1 = playerShot1;
		p.playerShot2 = playerShot2;
		p.playerShot3 = playerShot3;
		p.__2DEnemyShot_1 = enemyShot1;
		p.__2DEnemyShot_2 = enemyShot2;
		p.__2DEnemyShot_3 = enemyShot3;
		p.__2DEnemyShot_4 = enemyShot4;
		p.enemy_missile_1 = enemyMissile;
		p.player_missile_1 = playerMissile;
		p.enemy_mine = mine;
		p.coins = coin;
		p.coinsHP = coinHP;
		p.coins_big = coinBig;
		p.asteroidsBig = asteroidsBig;
		p.asteroidsSmall = asteroidsSmall;
	}

	public static GameObject Explosion(string name) {
		return Prefab(null, () => { GameObject go = new GameObject(name); Add<HTExplosion>(go); return go; });
	}

	static GameObject Model(string name, GameObject parent, float x, float y, float z) {
		GameObject go = Obj(name, parent, x, y, z);
		// Each model gets its own Diffuse material and a MeshRenderer but no mesh.
		Add<MeshRenderer>(go, r => r.material = new Material(Shader.Find("Diffuse")));
		return go;
	}

	/// <summary>An enemy: EnemyScript, a lock-on target and its screen hit box, a "body" model.</summary>
	static GameObject Enemy(string name, EnemyType type, float bounds, Action<GameObject> special) {
		GameObject e = new GameObject(name);
		// "engines" sits under the "body" model, which special then finds by name.
		Obj("engines", Model("body", e, 0, 0, 0));
		// EnemyScript and EnemyConfig both get mass 2.
		Add<EnemyScript>(e, s => { s.enemyType = type; s.mass = 2; });
		Add<EnemyConfig>(e, c => c.mass = 2);
		Add<LockableTarget>(e);
		Add<check2Dcollision>(e, c => c.colliderBounds = new Vector2(bounds, bounds));
		// special runs last, so it can rely on "body" and every component added above.
		special(e);
		return e;
	}

	/// <summary>A gun facing where its owner flies (-z), or at the player when aimed.</summary>
	static EnemyGun Gun(GameObject parent, string name, ShotType type, bool initiator, float startDelay, float burstDelay, float yaw) {
		GameObject go = Obj(name, parent);
		// The yaw turns the gun about y. 180 points its forward axis from +z to -z, the way the
		// level scrolls.
		go.transform.localEulerAngles = new Vector3(0, yaw, 0);
		return Add<EnemyGun>(go, g => {
			g.shotType = type; g.initiator = initiator; g.startDelay = startDelay; g.burstDelay = burstDelay;
			g.activateCannon = new GameObject[0]; g.sound = "shoot/shoot-enemy";
		});
	}

	static void Fighter(GameObject e, ShotType shot) {
		Add<CommonEnemy>(e, c => c.FMOD_explosion_name = "explosions/explode-ship-small");
		// A fighter's gun starts 2 s in and bursts every 4 s.
		Gun(e, "enemy_gun", shot, true, 2f, 4f, 180);
	}

	/// <summary>Its doors open once it is on screen, arming the two missile cannons it can lose.</summary>
	static void Interceptor(GameObject e) {
		GameObject body = e.transform.Find("body").gameObject;
		GameObject[] guns = new GameObject[2];
		int i = 0;
		foreach (string side in new[] { "cannon_L", "cannon_R" }) {
			// The first side, cannon_L, goes to x -1300 and cannon_R to x 1300, because i only
			// advances after the gun is stored.
			GameObject cannon = Model(side, body, i == 0 ? -1300 : 1300, 0, 0);
			Add<DestructablePart>(cannon, d => { d.health = 600; d.creditsDrop = 10; d.explosionSound = "explosions/explode-ship-small"; });
			Add<check2Dcollision>(cannon, c => c.colliderBounds = new Vector2(50, 50));
			EnemyGun gun = Gun(cannon, "enemy_gun", ShotType.ENEMY_HOMING_MISSILE, true, 1f, 6f, 180);
			// Setting gun.parent to the body, not the cannon, ties the gun to the body.
			gun.parent = body.transform;
			gun.sound = "shoot/shoot-enemy-rocket";
			guns[i++] = gun.gameObject;
			// The guns start inactive. The interceptor_open clip calls activateInterceptorGuns at
			// its 1 s mark.
			gun.gameObject.SetActive(false);
		}
		Anim(e, Clip("interceptor_open", 1, 1f, "activateInterceptorGuns", null), Clip("interceptor_canon_fire", 0.3f));
		Add<interceptor>(e, s => { s._guns = guns; s.FMOD_opening_door = "enemies/interceptor-doors"; s.FMOD_explosion_name = "explosions/explode-ship-big"; });
	}

	/// <summary>Drops mines as it flies; its secondary gun aims a laser, then fires.</summary>
	static void MineCruiser(GameObject e) {
		GameObject hull = Obj("cruiser_body", e.transform.Find("body").gameObject);
		foreach (string motor in new[] { "motor FL", "motor FR", "motor BL", "motor BR" }) Obj("halo", Obj("engine", Obj(motor, hull)));
		Anim(Obj("door", hull), Clip("door_open", 1));
		Obj("laser_aim", e, 0, 0, -200);
		Obj("lights", e);
		// The secondary gun is aimed at the player and does not fire on its own, so it bursts
		// every 0.2 s only once triggered.
		Gun(e, "secondary_gun", ShotType.ENEMY_RED_FAST, false, 0, 0.2f, 180).aimed = true;
		Gun(e, "enemy_gun", ShotType.ENEMY_MINE, true, 1f, 2.5f, 180).sound = "enemies/mine-drop";
		// The line renderer starts disabled.
		Add<LineRenderer>(e, l => l.enabled = false);
		Add<MineCruiser>(e, m => { m.FMOD_open_door_name = "enemies/cruiser-door"; m.FMOD_explosion_name = "explosions/explode-ship-big"; });
	}

	/// <summary>Three prefabs of a player shot, one a gun level.</summary>
	static GameObject[] Shots(string name, float speed) {
		GameObject[] shots = new GameObject[3];
		// Each lambda captures its own copy, level, so the prefabs are named _1, _2 and _3 even if
		// they are built after the loop.
		for (int i = 0; i < 3; i++) { int level = i; shots[i] = Prefab(null, () => Shot(name + "_" + (level + 1), speed)); }
		return shots;
	}

	static GameObject Shot(string name, float speed) {
		GameObject go = new GameObject(name);
		Add<MeshRenderer>(go);
		Add<tk2dSprite>(go, s => s.spriteName = name);
		// The hit box is 12 by 30, long along the shot's path.
		Box(go, 12, 30);
		Add<_2Dshot>(go, s => s.speed = speed);
		return go;
	}

	static GameObject Missile(string name, TargetType target) {
		GameObject go = new GameObject(name);
		GameObject trail = Obj("trail", go);
		Add<ParticleSystem>(trail);
		Add<TrailRenderer>(trail);
		Obj("target_direction", go);
		Model("missle", go, 0, 0, 0);
		Add<HomingMissileScript>(go, m => { m.missile_target = target; m.speed = 100; });
		return go;
	}

	static GameObject Mine() {
		GameObject go = new GameObject("mine");
		Model("mine_model", go, 0, 0, 0);
		Add<ParticleSystem>(Obj("particle", Obj("particles", go)));
		Anim(go, Clip("mine_arm", 0.5f));
		Add<Mine>(go, m => { m.mineActivation = "enemies/mine-activation"; m.mineExplosion = "explosions/explode-mine"; m.mineDestruction = "explosions/default"; m.startColor = Color.yellow; m.endColor = Color.red; });
		Add<check2Dcollision>(go, c => c.colliderBounds = new Vector2(50, 50));
		Add<cityScript>(go);
		return go;
	}

	static GameObject Coin(string name, CreditType type) {
		GameObject go = new GameObject(name);
		Add<MeshRenderer>(go);
		Add<tk2dAnimatedSprite>(go, s => s.spriteName = name);
		Box(go, 20, 20);
		// Every coin type plays the coin_big sound.
		Add<Credit>(go, c => { c.type = type; c.sound = Sound("coin_big", 0.5f); });
		return go;
	}

	/// <summary>A building with guns turned evenly round (guns 0: one gun aimed at the player; -1: no gun).</summary>
	static GameObject Building(string name, int guns, int burst, ShotType shot, bool aimed) {
		GameObject b = new GameObject(name);
		GameObject model = Model("model", b, 0, 0, 0);
		GameObject corpse = Model("corpse", b, 0, 0, 0);
		corpse.SetActive(false);
		GameObject position = Obj("explosion_position", b, 0, 200, 0);
		GameObject gun = null;
		// A gun count of -1 skips this block, so gun stays null and DestructableBuilding gets no
		// gun.
		if (guns >= 0) {
			gun = Obj("gun", b);
			// Math.Max makes a count of 0 into one gun at yaw 0. Eight guns sit at 0, 45 and so on
			// up to 315 degrees, and two at 0 and 180.
			for (int i = 0; i < Math.Max(guns, 1); i++) {
				EnemyGun g = Gun(gun, "enemy_gun_" + i, shot, true, 1.5f, 0.3f, i * 360f / Math.Max(guns, 1));
				g.burstCount = burst;
				g.aimed = aimed;
			}
		}
		Add<DestructableBuilding>(b, d => { d.model = model; d.corpse = corpse; d.gun = gun; d.explosion_position = position; d.explosion_sound = "explosions/explode-building"; });
		Add<check2Dcollision>(b, c => c.colliderBounds = new Vector2(90, 90));
		return b;
	}

	/// <summary>The cannon: its tower turns to the player and fires in pairs once the player comes near.</summary>
	static GameObject Cannon() {
		GameObject c = new GameObject("cannon");
		// The gun model is 100 units ahead inside a tower raised 100. Its gun has yaw 0, so it
		// faces wherever the tower is turned.
		Gun(Model("gun", Model("cannon_tower", c, 0, 100, 0), 0, 0, 100), "enemy_gun", ShotType.ENEMY_RED_FAST, false, 0, 0.2f, 0).aimed = true;
		Obj("explosion_position", c, 0, 200, 0);
		Model("base", c, 0, 0, 0);
		Obj("look_direction", c);
		GameObject corpse = Model("corpse", c, 0, 0, 0);
		corpse.SetActive(false);
		Anim(c, Clip("cannon_1", 0.5f));
		// The cannon wakes once the player is within 12000 units.
		Add<CannonScript_1>(c, s => { s.corpse = corpse; s.explosion_sound = "explosions/explode-building"; s.activeDistance = 12000; });
		Add<check2Dcollision>(c, b => b.colliderBounds = new Vector2(80, 80));
		return c;
	}

	/// <summary>A big asteroid: it spins, flies along -z and breaks into debris when shot down.</summary>
	static GameObject BigAsteroid() {
		GameObject a = new GameObject("asteroid");
		Add<MotionScript>(a);
		GameObject model = Model("asteroid_model", a, 0, 0, 0);
		// The debris and its particle anchor hang under "corpse" inside the model.
		GameObject corpse = Obj("corpse", model);
		Obj("particle", corpse);
		GameObject debris = Model("debris", corpse, 100, 0, 0);
		// The debris takes 100 damage and drops nothing. The model itself takes 300 and drops 20
		// credits.
		Add<DestructablePart>(debris, d => { d.health = 100; d.explosionSound = "explosions/explode-asteroid"; });
		Add<check2Dcollision>(debris, c => c.colliderBounds = new Vector2(30, 30));
		// The Rigidbody has gravity off, so the asteroid does not fall.
		Add<Rigidbody>(model, r => r.useGravity = false);
		Add<DestructablePart>(model, d => { d.health = 300; d.creditsDrop = 20; d.explosionSound = "explosions/explode-asteroid"; });
		// The model's hit box keeps check2Dcollision's default bounds.
		Add<check2Dcollision>(model);
		Add<asteroid>(model);
		return a;
	}
}
}
