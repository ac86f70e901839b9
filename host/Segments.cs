// The level segments SegmentGenerator places, one a level from level 0, short, so that playing them
// in turn meets every kind of enemy and target: formations of each enemy type with gestures and
// bonuses, buildings and the cannon, the interceptor, the mine cruiser, an asteroid field, the boss.
// Each ends as the code ends a level. Distances are along z from the camera; the level scrolls at
// about 1560 a second and the screen shows z -5500 to 5500.
using System;
using UnityEngine;
using static Host.Build;

namespace Host {

public static class Segments {
	public static void Fill(SegmentGenerator generator) {
		GameObject waveManager = Prefab(null, () => { GameObject go = new GameObject("wave_manager"); Add<WaveManager>(go); return go; });
		generator.segments = new[] {
			Prefab(null, () => Segment0(waveManager)), Prefab(null, () => Segment1(waveManager)), Prefab(null, () => Segment2(waveManager)),
			Prefab(null, () => Segment3()), Prefab(null, () => Segment4()) };
		generator.levelOrder = new[] { 0, 1, 2, 3, 4 };
		generator.levelMusic = new[] { 1, 2, 3, 1, 2 };
		generator.levelEndDialog = new int[20];
	}

	static GameObject Root(string name) {
		GameObject root = new GameObject(name);
		Add<gunManager>(Obj("guns_on", root, 0, 0, 300));
		return root;
	}

	static GestureStruct Gesture(WaveGesture gesture, float value) { return new GestureStruct { gesture = gesture, value = value }; }

	static GestureStruct Gesture(WaveGesture gesture, float value, GestureOption option, float optionValue) {
		return new GestureStruct { gesture = gesture, value = value, option = new[] { option }, optionVal = new[] { optionValue } };
	}

	/// <summary>A formation: count enemies of a type, spawned above the screen when its marker comes in.</summary>
	static WaveScript Wave(GameObject root, GameObject manager, float z, float x, EnemyType type, WaveType shape, int count, float speed,
			int formation, BonusType bonus, params GestureStruct[] gestures) {
		GameObject marker = Obj("wave_" + type, root, x, 0, z);
		Obj("spawnPoint", marker, 0, 0, 1500);
		return Add<WaveScript>(marker, w => {
			w.enemyType = type; w.wave_manager = manager; w.waveType = shape; w.WAVE_COUNT = count; w.waveSpeed = speed;
			w.formationId = formation; w.bonusType = bonus; w.lifeTime = LifeTime.DESTROY; w.waveSpacing = 750;
			w.GestureList = new System.Collections.Generic.List<GestureStruct>(gestures);
		});
	}

	static void Building(GameObject root, BuildingType type, float x, float z) {
		Add<GenerateBuilding>(Obj("building_" + type, root, x, 0, z), b => { b.type = type; b.gunDelay = 0.5f; });
	}

	/// <summary>Level 1: scouts and fighters, a depot and a column of scouts; a win position ends it.</summary>
	static GameObject Segment0(GameObject manager) {
		GameObject root = Root("segment_0");
		Wave(root, manager, 7000, 0, EnemyType.ENEMY_1, WaveType.F_1, 5, 0.5f, 1, BonusType.BONUS_CREDITS,
			Gesture(WaveGesture.GUNS_ACTIVE, 0), Gesture(WaveGesture.WAIT, 1.5f), Gesture(WaveGesture.SPIN, 45, GestureOption.RADIUS, 2));
		Building(root, BuildingType.DESTRUCTABLE, -1800, 12000);
		Wave(root, manager, 16000, 0, EnemyType.ENEMY_2a, WaveType.F_2, 3, 0.6f, 2, BonusType.BONUS_HP,
			Gesture(WaveGesture.GUNS_ACTIVE, 0), Gesture(WaveGesture.NEXT_STATE_POS_H, 0.7f), Gesture(WaveGesture.SPIN, -90, GestureOption.RADIUS, 2));
		// A long column of scouts off to the side, for combos.
		WaveScript column = Wave(root, manager, 19000, 1500, EnemyType.ENEMY_1, WaveType.F_6, 20, 0.3f, 6, BonusType.BONUS_CREDITS, Gesture(WaveGesture.GUNS_UNACTIVE, 0));
		column.lifeTime = LifeTime.OFF_SCREEN;
		column.waveSpacing = 400;
		Add<WinPosition>(Obj("win", root, 0, 0, 30000));
		return root;
	}

	/// <summary>Level 2: the radial, side, spiral and laser towers and the cannon, then missile cruisers; their last ship ends it.</summary>
	static GameObject Segment1(GameObject manager) {
		GameObject root = Root("segment_1");
		Building(root, BuildingType.RADIAL_SHOT, -1800, 8000);
		Building(root, BuildingType.SIDE_SHOT, 1800, 11000);
		Building(root, BuildingType.CANNON, -1800, 14000);
		Building(root, BuildingType.SPIRAL_SHOT, 1800, 17000);
		Building(root, BuildingType.LASER, 0, 20000);
		Wave(root, manager, 24000, 0, EnemyType.ENEMY_3, WaveType.F_6, 3, 0.4f, 3, BonusType.NONE,
			Gesture(WaveGesture.GUNS_ACTIVE, 0), Gesture(WaveGesture.NEXT_STATE_TIME, 2), Gesture(WaveGesture.RANDOM_NAV_POINT, 0)).WinOnDisable = true;
		return root;
	}

	/// <summary>Level 3: the interceptor, then the mine cruiser, whose formation bonus wins the level.</summary>
	static GameObject Segment2(GameObject manager) {
		GameObject root = Root("segment_2");
		Wave(root, manager, 7000, 1500, EnemyType.INTERCEPTOR, WaveType.F_6, 1, 1, 4, BonusType.BONUS_CREDITS,
			Gesture(WaveGesture.SET_ACCELERATION, 2), Gesture(WaveGesture.WAIT, 1.5f), Gesture(WaveGesture.SET_SPEED, 0.1f), Gesture(WaveGesture.WAIT, 12), Gesture(WaveGesture.SET_SPEED, 1)).addCityScript = false;
		Wave(root, manager, 20000, -1500, EnemyType.MINE_CRUISER, WaveType.F_6, 1, 1, 5, BonusType.WIN,
			Gesture(WaveGesture.SET_ACCELERATION, 2), Gesture(WaveGesture.WAIT, 1.5f), Gesture(WaveGesture.SET_SPEED, 0.1f),
			Gesture(WaveGesture.ENEMY_SPECIAL, 0, GestureOption.OPEN_DOOR, 0), Gesture(WaveGesture.ENEMY_SPECIAL, 0, GestureOption.SECONDARY_GUN, 0),
			Gesture(WaveGesture.GUNS_ACTIVE, 0), Gesture(WaveGesture.WAIT, 20), Gesture(WaveGesture.SET_SPEED, 1)).addCityScript = false;
		Add<WinPosition>(Obj("win", root, 0, 0, 70000));
		return root;
	}

	/// <summary>Level 4: an asteroid field between two checkpoints; the guns-off marker after it ends the level.</summary>
	static GameObject Segment3() {
		GameObject root = Root("segment_3");
		Checkpoint(root, 6000, 0.4f);
		Checkpoint(root, 28000, 0);
		Add<AsteroidGenerator>(Obj("asteroid_generator", root, 0, 0, 30000));
		Add<AsteroidParallaxGenerator>(Obj("asteroid_parallax", root, 0, -3000, 40000));
		GameObject end = Obj("guns_off", root, 0, 0, 34000);
		Add<gunManager>(end, g => g.active = false);
		Add<winOnDisable>(end, w => w.disablesCount = 1);
		return root;
	}

	static void Checkpoint(GameObject root, float z, float delay) {
		GameObject checkpoint = Obj("asteroid_checkpoint", root, 0, 0, z);
		Obj("Cube", checkpoint);
		Add<AsteroidCheckpoint>(checkpoint, c => { c.delay = delay; c.speed = 1.5f; c.scale = 0.9f; c.angle = 0; c.variance = 10; });
	}

	/// <summary>Level 5: the boss in its pit; the destroyed boss ends the level.</summary>
	static GameObject Segment4() {
		GameObject root = Root("segment_4");
		GameObject pit = Obj("boss_pit", root, 0, 0, 16000);
		for (int i = 0; i < 4; i++) Anim(Obj("hinge_" + i, pit, (i % 2 * 2 - 1) * 2500, 0, (i / 2 * 2 - 1) * 2500), Clip("hinge_open", 2));
		GameObject boss = Boss(root);
		Add<BossPit>(pit, p => p.boss = boss);
		// What the falling hull meets.
		Add<BoxCollider>(Obj("pit_floor", root, 0, -12000, 10000), b => b.size = new Vector3(10000, 15000, 10000));
		return root;
	}

	static GameObject Boss(GameObject root) {
		GameObject boss = Obj("boss", root, 0, -9000, 10000);
		Add<BoxCollider>(boss, b => b.size = new Vector3(2000, 2000, 2000));
		Add<Rigidbody>(boss);
		GameObject ring = Obj("ring", boss);
		Add<Rotate>(ring);
		for (int i = 0; i < 4; i++) {
			float angle = i * Mathf.PI / 2;
			GameObject part = Obj("ring_part", ring, Mathf.Cos(angle) * 1800, 0, Mathf.Sin(angle) * 1800);
			BossWeapon(part, "flamethrower", ShotType.ENEMY_FLAME, 0.1f, 2000);
			BossWeapon(part, "side_cannon", ShotType.ENEMY_RED_FAST, 0.8f, 1000);
			BossWeapon(part, "burst_cannon", ShotType.ENEMY_RED_DOT, 0.3f, 1000);
			Add<BossRingPartScript>(part);
		}
		GameObject center = Obj("center", boss, 0, 3000, 0);
		Add<MeshRenderer>(center, r => r.materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Transparent/Diffuse")) });
		Gun(center, "center_gun", ShotType.ENEMY_RED_DOT, 0.4f);
		Gun(center, "center_gun_enrage", ShotType.ENEMY_RED_FAST, 0.2f);
		GameObject cannon = Obj("cannon", center, 0, -500, 0);
		Add<MeshRenderer>(cannon, r => r.material = new Material(Shader.Find("Diffuse")));
		Gun(cannon, "center_gun_enrage_2", ShotType.ENEMY_RED_FAST, 0.15f);
		Gun(cannon, "enemy_gun", ShotType.ENEMY_RED_DOT, 0.3f);
		Add<DestructablePart>(cannon, d => { d.health = 1000; d.creditsDrop = 50; d.explosionScale = 2; d.explosionSound = "explosions/explode-ship-big"; });
		Add<check2Dcollision>(cannon, c => c.colliderBounds = new Vector2(80, 80));
		Add<LockableTarget>(cannon, l => l.priority = 2);
		Add<DestructablePart>(center, d => { d.destroy = false; d.creditsDrop = 100; d.explosionScale = 2.5f; d.explosionSound = "explosions/explode-ship-big"; });
		Add<check2Dcollision>(center, c => c.colliderBounds = new Vector2(150, 150));
		Add<LockableTarget>(center, l => l.priority = 2);
		Add<Rotate>(center);
		GameObject explosion = Obj("boss_explosion", boss);
		explosion.SetActive(false);
		Add<BossScript>(boss, b => { b.boss_explosion = explosion; b.boss_energy = Obj("boss_energy", boss); });
		return boss;
	}

	static void BossWeapon(GameObject part, string name, ShotType shot, float burstDelay, float health) {
		GameObject weapon = Obj(name, part);
		Add<MeshRenderer>(weapon, r => r.material = new Material(Shader.Find("Diffuse")));
		Gun(weapon, "enemy_gun", shot, burstDelay);
		Add<DestructablePart>(weapon, d => { d.health = health; d.creditsDrop = 10; d.explosionSound = "explosions/explode-ship-small"; });
		Add<check2Dcollision>(weapon, c => c.colliderBounds = new Vector2(70, 70));
		Add<LockableTarget>(weapon);
	}

	static void Gun(GameObject parent, string name, ShotType shot, float burstDelay) {
		Add<EnemyGun>(Obj(name, parent), g => { g.shotType = shot; g.initiator = true; g.aimed = true; g.startDelay = 1; g.burstDelay = burstDelay; g.activateCannon = new GameObject[0]; g.sound = "shoot/shoot-enemy"; });
	}
}
}
