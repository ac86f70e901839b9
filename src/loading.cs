/*
 * When awakened, lays out a loading screen in screen-pixel coordinates: stretches the background
 * over the whole screen, scales the text by the common width ratio, and sets its text.
 */
using UnityEngine;

public class loading : MonoBehaviour {
	
	[HideInInspector]
	public int progress = 0;
	
	GameObject txt_loading;
	GameObject bg;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake ()
	{
		txt_loading = transform.FindChild("loading_txt").gameObject;
		bg = transform.FindChild("bg").gameObject;
	
		txt_loading.transform.localScale = new Vector3(txt_loading.transform.localScale.x * CommonScript.Instance.ratioW, txt_loading.transform.localScale.y * CommonScript.Instance.ratioW, txt_loading.transform.localScale.z);
		bg.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
		bg.transform.position = new Vector3(0,0,bg.transform.position.z);
		
		// The text is centred horizontally at one sixth of the screen height; at 1920x1080 that is
		// (960, 180).
		txt_loading.transform.position = new Vector3((Screen.width / 2f), (Screen.height / 6f), txt_loading.transform.position.z);
		bg.GetComponent<tk2dSprite>().scale = new Vector3(Screen.width, Screen.height, 1);
		txt_loading.GetComponent<tk2dTextMesh>().text = "LOADING...";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
