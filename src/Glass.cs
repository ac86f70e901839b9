/*
 * Shows a cracked-glass overlay that fills in as health drops: Awake scales the object to the
 * screen and hides every child, and updateCracks turns random children on or off until the count
 * of visible ones matches the share of health lost.
 */
using UnityEngine;
using System.Collections.Generic;


public class Glass : MonoBehaviour {

	private float xScale;
	private float yScale;
	CommonScript _cmn;

	List<GameObject> crack;


	Transform _transform;

	// Use this for initialization
	void Awake () {

		crack = new List<GameObject>();
		_cmn = CommonScript.Instance;
		_transform = transform;
		// Scales against a 480 by 800 layout, so a 960 by 1600 screen gives 2 on both axes.
		xScale =(float) Screen.width / 480.0f;
		yScale =(float) Screen.height / 800.0f;
		transform.localScale = new Vector3(xScale, yScale, 1);
		foreach(Transform child in _transform){
						
			crack.Add(child.gameObject);
			crack[crack.Count-1].SetActive(false);

		}

	}//awake

	// Update is called once per frame
	void Update () {

	
	}

	public void updateCracks(float health, float max_health){
		
		if( health < 0.0f) { health = 0; }

		// Target count out of 17: health 50 of 100 gives (int)8.5 = 8 cracks.
		int numOfActive = (int)( 17.0f * (1.0f - health/max_health));
		int delta = numOfActive - getActiveCracks();
		if( delta > 0 ) {
						if( getActiveCracks() < 17 ) {
								for (int counter = 0; counter < delta ; counter++) {
									int pick = Random.Range(0, crack.Count-1);
									int i=0;
									int j=0;
									int count=0;
	
									while(j<pick){

										// Indices wrap modulo crack.Count-1, so the last child is
										// never picked here; it is only shown once health reaches
										// zero.
										if(!crack[count%(crack.Count-1)].activeInHierarchy){
											i=count%(crack.Count-1);
											j++;
										}//if
										count++;
		
									}//while
	
									crack[i].SetActive(true );
								}
						}

		}
		
		//deactivate crack
		if(delta < 0) {
			for (; delta < 0; delta++) {
				int pick = Random.Range(0, crack.Count-1);
				int i=0;
				int j=0;
				int count=0;
				
				while(j<pick){
					if(crack[count%(crack.Count-1)].activeInHierarchy){
						i=count%(crack.Count-1);
						j++;
					}
					count++;
					
				}
				
				crack[i].SetActive(false );
			}
			
		}

		if (health <= 0) {
			crack[crack.Count-1].SetActive (true);		

		}

	}//updatecracks

	int getActiveCracks(){
		int count = 0;
		for(int i=0; i < crack.Count; i++){
			if(crack[i].activeInHierarchy){
				
				count++;
			}//if
		}//for
		return count;
	}




}
