// Scene "gameScene" (a level) and the prefabs the level side loads.
using UnityEngine;
using static Host.Build;

namespace Host {

public static class Level {
	public const int MovementLayer = 10, CorpseLayer = 11;

	public static void Register() {
	}
}
}
