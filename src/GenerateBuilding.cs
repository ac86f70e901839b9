/*
 * On Awake, picks a random building type among the values whose bits are all set in type. It uses
 * DESTRUCTABLE when startingLevel is above X.i.Level. It then registers the type with the pool at
 * this transform with gunDelay and deactivates itself.
 */
using UnityEngine; 
using System.Collections.Generic;
using System;

public class GenerateBuilding : MonoBehaviour {

	[EnumFlagAttribute("Type")]
	public BuildingType type;
	public float gunDelay;
	public int startingLevel; 

	void Start () {
	
	}

	private static T GetRandomEnum<T>()
	{
		// Picks uniformly among the declared enum values.
		System.Array A = System.Enum.GetValues(typeof(T));
		return (T)A.GetValue(UnityEngine.Random.Range(0, A.Length));
	}

	public static int getBitCount(int bits)
	{
		// Parallel bit count: it sums set bits in 2-bit, then 4-bit, then 8-bit groups, and the
		// multiply gathers the four byte sums into the top byte.
		bits = bits - ((bits >> 1) & 0x55555555);
		bits = (bits & 0x33333333) + ((bits >> 2) & 0x33333333);
		return (((bits + (bits >> 4)) & 0xf0f0f0f) * 0x1010101) >> 24;
	}

	void Awake() {

		List<BuildingType> listOfBuildings = new List<BuildingType>();
		listOfBuildings.Clear();

		if((int)type < -1) {
			Debug.LogError("Wrong EnumFlag setting!");
			return;
		}

		Array theBuildings = Enum.GetValues(typeof(BuildingType));

		for (int i = 0; i < theBuildings.Length; i++) { 

			// Type 0b0110 keeps 0b0010, 0b0100 and 0b0110; a zero-valued member always matches.
			if(((int)type & (int)theBuildings.GetValue(i)) == (int)theBuildings.GetValue(i)) {
				listOfBuildings.Add((BuildingType)theBuildings.GetValue(i));
			}
		}

		BuildingType bt = listOfBuildings[UnityEngine.Random.Range(0, listOfBuildings.Count)];

		if(startingLevel > X.i.Level) {
			bt = BuildingType.DESTRUCTABLE;
		}

		Pool.Instance.AddBuilding(bt, gameObject.transform, gunDelay);

		gameObject.SetActive(false);
	}

}
