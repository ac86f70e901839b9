/*
 * Counts members per formation ID. Adding increments the count and creates an entry on first use.
 * Removing decrements it and returns the stored bonus when the count reaches zero. Both ignore ID
 * -1.
 */
using UnityEngine; 
using System.Collections.Generic; 

[System.Serializable]
public class Formation {

	public int ID;
	public int count;
	public BonusType bonus; 

}

public class FormationManager : MonoBehaviour {

	public List<Formation> formation; 

	void Awake() {
		formation = new List<Formation>();
	}

	public void addToFormation(int ID, BonusType bonusType) {
		if(ID == -1) {
			return; 
		}

		int val = getFormation(ID);
		formation[val].ID = ID;
		formation[val].count = formation[val].count + 1;
		// Each add overwrites the bonus, so the latest one is kept.
		formation[val].bonus = bonusType; 
	}

	private int getFormation(int ID) {
		for(int i = 0; i < formation.Count; i++) {
			if( formation[i].ID == ID) {
				return i;
			}
		}
		// A new entry starts at count 0, so the caller's increment makes it 1.
		formation.Add(new Formation());

		return (formation.Count - 1);
	}

	public BonusType removeFromFormation(int ID) {
		if(ID == -1) {
			return BonusType.NONE; 
		}

		for(int i = 0; i < formation.Count; i++) {
			if( formation[i].ID == ID) {
				formation[i].count = formation[i].count - 1;
				// Only the step down to exactly 0 returns the bonus; the entry stays in the list
				// for reuse by a later add.
				if(formation[i].count == 0) {
					return formation[i].bonus; 
				}
			}
		}
		return BonusType.NONE;
	}
}
