/*
 * Scales a GUITexture by the screen-to-reference ratios once in Awake.
 */
using UnityEngine;

public class top_gradient : MonoBehaviour {
	
	private GUITexture myGUITexture;
	private float width;
	private float height;
	private float ratioW;
	private float ratioH;
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake(){
		myGUITexture = this.gameObject.GetComponent("GUITexture") as GUITexture;
		ratioW = (float)Screen.width/CommonScript.Instance.referW;
		ratioH = (float)Screen.height/CommonScript.Instance.referH;
		width = myGUITexture.texture.width*ratioW;
		height = myGUITexture.texture.height*ratioH;
		// The inset starts half a screen width to the left and puts the top edge half a screen
		// height above the object's screen position.
		myGUITexture.pixelInset = new Rect(-Screen.width/2f, Screen.height/2f-height, width, height);
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
}
