using UnityEngine;

public class gunManager : MonoBehaviour {
	
	private PlayerScript playerScript;
	
	public bool active = true;
	
	// Use this for initialization
	void Start () {
		playerScript = CommonScript.Instance.playerScript;
	}
	
	void Awake ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		// Once the camera passes this object on z, it sets the player's guns and then disables
		// itself, so it applies once.
		if(Camera.main.transform.position.z > this.transform.position.z)
		{
			playerScript.activeGuns = active;			
			Destroy ();			
		}

	}
	
	void Destroy(){
		this.gameObject.SetActive(false);
	}
}
