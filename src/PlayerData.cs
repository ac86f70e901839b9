/*
 * Holds the game's balance numbers as public static fields: weapon damage, weight and price
 * tables, shield, armor, magnet and engine tables, level, enemy and boss hit points, scaling
 * settings, credit rewards and collision damage. There is no logic here. The fields are static and
 * writable, so a value changed at runtime is seen everywhere it is read.
 */
using UnityEngine;

/// <summary>
/// Has only static members, so an instance of this class carries no state.
/// </summary>
public class PlayerData {
	// Lasers
	public static int[] LaserDmg=new int[]{75,90,105,120,135,150,160,170,180,190,220,230,240,250,260};

	// Minigun
	public static int[] MinigunDmg=new int[]{15,19,23,27,31,39,43,47,51,55,67,72,77,82,87};

	// Plasma
	public static int[] PlasmaDmg=new int[]{30,37,44,51,58,72,79,86,93,100,130,140,150,160,170};

	// Rocket
	public static int[] RocketDmg=new int[]{150,200,250,300,350,450,500,550,600,650,800,850,900,950,1000};

	// Ability stats (basis)
	public static float redDotDmg=50f;
	/// <summary>
	/// Ability damage values are floats, unlike the int weapon damage tables above.
	/// </summary>
	public static float BurstShotDmg=80f;
	public static float laserShotDmg=30f;
	public static float flameShotDmg=30f;
	public static float missileDmg=110f;

	// Inmortal Levels HP
	public static float SideHP = 1500;
	public static float RadialHP = 1500;
	public static float SpiralHP = 1400;
	public static float LaserHP = 1600;
	public static float BurstHP = 1600;
	public static float DestructableHP = 1900;

	// Enemy HP	
	public static int scoutHP=100;
	/// <summary>
	/// Enemy hit points rise from 100 for scouts to 7000 for mine cruisers. The credit rewards
	/// further down follow the same order of enemies, from 5 up to 50.
	/// </summary>
	public static int fighterHP=220;
	public static int missileCruiserHP=750;
	public static int interceptorHP=3800;
	public static int mineCruiserHP=7000;

	// % Enemy HP scaling
	public static int healthScaleStart=2;
	/// <summary>
	/// Each start value is an int and each percentage a float stored as a whole number, so 14 means
	/// fourteen percent, not 0.14.
	/// </summary>
	public static float healthScalePercentage=14f;
	
	// % Enemy damage scaling
	public static int damageScaleStart=5;
	public static float damageScalePercentage=11f;

	///////////////////////////////////
	// WEAPONS

	// Laser
	public static int[] LaserWeight=new int[]{200, 220, 240, 260, 280, 360, 380, 400, 420, 440, 520, 540, 560, 580, 600};
	/// <summary>
	/// Every weapon table has 15 entries, and weight, price and damage line up by position.
	/// LaserPrices and EnginesPrices are the only price tables whose first entry is 0.
	/// </summary>
	public static int[] LaserPrices=new int[]{0,    300,      360, 415, 475, 600, 910,1215,1520,1835,2200,
		2805,3445,4110,5000};
		
	// Minigun
	public static int[] MinigunWeight=new int[]{200, 220, 240, 260, 280, 360, 380, 400, 420, 440, 520, 540, 560, 580, 600};
	public static int[] MinigunPrices=new int[]{1600, 705,830, 965,1020,1500,
		1770,2060,2345,2610,3600,4040,4550,5050,5700};

	// Plasma
	public static int[] PlasmaWeight=new int[]{200, 220, 240, 260, 280, 360, 380, 400, 420, 440, 520, 540, 560, 580, 600};
	public static int[] PlasmaPrices=new int[]{2400,1000,1145,1275,1420,1800,
		2105,2380,2635,3040,3900,4400,5015,5670,6200};

	// Rocket
	public static int[] RocketWeight=new int[]{200, 220, 240, 260, 280, 360, 380, 400, 420, 440, 520, 540, 560, 580, 600};
	public static int[] RocketPrices=new int[]{1300, 510, 625, 745, 850,
		1150,1335,1575,1810,2055,2840,3430,3995,4565,5150};

	// Shield engine (back)
	public static int[] ShieldEngineDefense=new int[]{20, 30, 40, 50, 60, 80, 90, 100, 110, 120, 140, 150, 160, 170, 180};
	/// <summary>
	/// The three shield weight tables and EnginesWeight are created with 15 slots and no values, so
	/// every entry starts at 0.
	/// </summary>
	public static int[] ShieldEngineWeight=new int[15];
	/// <summary>
	/// The three shield parts share the same defense table, 20 to 180. Only their prices differ:
	/// the front is cheapest at 400, then the top at 880, and the engine is dearest at 1400.
	/// </summary>
	public static int[] ShieldEnginePrices=new int[]{1400,1490,1605,1685,1750,
		1900,2085,2150,2280,2410,2630,2820,2990,
		3155,3350};
		
	// Shield top
	public static int[] ShieldTopDefense=new int[]{20, 30, 40, 50, 60, 80, 90, 100, 110, 120, 140, 150, 160, 170, 180};
	public static int[] ShieldTopWeight=new int[15];
	public static int[] ShieldTopPrices=new int[]{880, 975,1060,1170,1265,
		1430,1545,1670,1790,1910,2075,2230,2400,
		2595,2760};
	
	// Shield front
	public static int[] ShieldFrontDefense=new int[]{20, 30, 40, 50, 60, 80, 90, 100, 110, 120, 140, 150, 160, 170, 180};
	public static int[] ShieldFrontWeight=new int[15];
	public static int[] ShieldFrontPrices=new int[]{400, 450,525,600  ,775,900,
		995,1100,1215,1300,1485,1640,1795,
		1950,2100};

	// Magnet
	public static int[] MagnetStrength=new int[]{350,480,620,800,1100};
	/// <summary>
	/// The magnet tables hold only 5 entries, so an index valid for the 15-entry tables can run
	/// past their end.
	/// </summary>
	public static int[] MagnetPrices=new int[]{500,825,1120,1460,1850};
	
	// Armor Cockpit
	public static int[] ArmorCockpitDefense=new int[]{40, 60, 80, 100, 120, 160, 180, 200, 220, 240, 280, 300, 320, 340, 360};
	/// <summary>
	/// The three armor parts share identical defense and weight tables. Armor defense is exactly
	/// double the shield defense at each position, from 40 against 20 up to 360 against 180.
	/// </summary>
	public static int[] ArmorCockpitWeight=new int[]{100, 120, 140, 160, 180, 240, 260, 280, 300, 320, 380, 400, 420, 440, 460};
	public static int[] ArmorCockpitPrices=new int[]{260, 300,355,410,565,640,705,
		790,880,970,1080,1205,1355,1490,1640};
	
	// Armor Wings
	public static int[] ArmorWingsDefense=new int[]{40, 60, 80, 100, 120, 160, 180, 200, 220, 240, 280, 300, 320, 340, 360};
	public static int[] ArmorWingsWeight=new int[]{100, 120, 140, 160, 180, 240, 260, 280, 300, 320, 380, 400, 420, 440, 460};
	public static int[] ArmorWingsPrices=new int[]{610,680,770,865,950,1055,1160,1295,1420,1550,
		1780,1935,2080,2230,2400};

		
	// Armor Engine
	public static int[] ArmorEngineDefense=new int[]{40, 60, 80, 100, 120, 160, 180, 200, 220, 240, 280, 300, 320, 340, 360};
	public static int[] ArmorEngineWeight=new int[]{100, 120, 140, 160, 180, 240, 260, 280, 300, 320, 380, 400, 420, 440, 460};
	public static int[] ArmorEnginePrices=new int[]{1060,1145,1250,1345,1430,1600,1720,1845,1960,2075,2250,2425,2580,2740,2900};
	
	// Moving Engine
	public static int[] EnginesTorque=new int[]{600, 856, 1112, 1368, 1624, 1880, 2136, 2392, 2648, 2904, 3260, 3616, 3972, 4330, 4500};
	/// <summary>
	/// Torque rises by 256 per step from 600 to 2904, then by 356 up to 3972, and the last two
	/// steps are 358 and 170.
	/// </summary>
	public static int[] EnginesWeight=new int[15];
	public static int[] EnginesPrices=new int[]{0,400,510,615,720,890,
		1050,1145,1270,1400,1705,1925,2100,2330,2600};
	
	// COINS,SCORE AND ECONOMY
	// Coin value
	public static int coinValue=5;
	
	// Coin price  scale
	public static int coinScaleStart=4;
	/// <summary>
	/// These coin settings use the same start-plus-percentage pattern as the enemy scaling fields,
	/// here a start of 4 and 5 percent.
	/// </summary>
	public static float coinScalePercentage=5f;	

	// Shield regen
	public static float shieldRegen=22f;

	// Boss attributes
	public static float bossCenterHP1=15000f;
	public static float bossFlamethroverHP=2000f;
	public static float bossCenterHP2=3500;
	public static float bossBurstCannonHP=1000;
	public static float bossSideCannonHP=1000;

	
	// Bonuses
	public static float bonusShieldRegen=100;
	public static float bonusHealthRegen=30;
	public static float bonusCreditsValue=30;
	
	// Destruction credit value
	public static int mineCruiserCredits=50;
	/// <summary>
	/// Credit rewards follow the order of enemy hit points, so tougher enemies pay more, from 5 for
	/// a scout to 50 for a mine cruiser.
	/// </summary>
	public static int interceptorCredits=30;
	public static int missileCruiserCredits=15;
	public static int fighterCredits=10;
	public static int scoutCredits=5;
	public static int buildingCredits=15;
	
	public static int creditsRandomInterval=30;
	
	// COLLISION DAMAGE
	// PLAYER
	public static float playerCollisionDmg=100;
	// FIGHTER,SCOUT,MISSILECRUISER -ASTEROID
	public static float generalCollisionDmg=200;
	// INTERCEPTOR/ MINECRUISER
	public static float asteroidCollisionDmg=130;
}
