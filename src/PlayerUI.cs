/*
 * Places a GUITexture shield overlay over the player's screen position, shrinking it from 370 to
 * 220 reference pixels as the player moves up the screen. Its opacity is shield/100 times an alpha
 * that jumps to 1 while hitCounter is positive and otherwise fades by 2 per second.
 */
using UnityEngine;

public class PlayerUI : MonoBehaviour {
	
	public GameObject player;
	public GameObject player_model;
	private PlayerScript playerScript;
	
	public Camera camera;
	private Vector3 playerPosition;
	
	private GUITexture myGUITexture;
	
	private float width;
	private float height;
	
	private float ratioW;
	private float ratioH;
	private float alpha;
	
	private float MaxSize = 370f;
	private float MinSize = 220f;


	void Start () 
	{
	
	}
	
	void Awake () 
	{
		myGUITexture = 	(GUITexture)gameObject.GetComponent("GUITexture");
		playerScript = player_model.GetComponent<PlayerScript>();
		ratioW = (float)Screen.width / CommonScript.Instance.referW;
		ratioH = (float)Screen.height / CommonScript.Instance.referH;
	}
	
	void Update () 
	{
		if(playerScript.hitCounter > 0)
		{
			alpha = 1f;
		}
		else
		{
			alpha -= Time.deltaTime * 2f;
		}
		
		playerPosition = camera.WorldToScreenPoint(player.transform.position);
		{
			// At the screen bottom the size is 370*ratioW, and at mid-height it is 295*ratioW.
			float tmpSize = (MaxSize - (MaxSize - MinSize) * (playerPosition.y/Screen.height)) * ratioW;
			
			myGUITexture.pixelInset = new Rect (playerPosition.x - Screen.width/2f - tmpSize/2, 
												playerPosition.y - Screen.height/2f - tmpSize/2,
												tmpSize, tmpSize);
		}
		
		{
			Color col = myGUITexture.color;
			col.a = (playerScript.shield/100f) * alpha;
			myGUITexture.color = col;
		}
	}
}
