/*
 * Draws the player's HUD: health and shield bars that follow the player on screen, shield flash
 * sprites, a blood overlay when hit, and a dimmed, grayscale pause screen. Awake finds sibling
 * sprites under the parent, scales everything to the screen by the ratio of screen width to
 * CommonScript's reference width, and hides the shield sprites whose item level is -1. Each Update
 * runs the pause fade first. It then projects the player's world position to screen space to place
 * and perspective-scale the bars and shields, and finally runs the blood fade. PlayerScript's
 * hitCounter drives both the shield flash and the blood overlay.
 */
using UnityEngine;
using Vectrosity;

public class PlayerUIScript : MonoBehaviour {
	/* Player */
	public GameObject player;
	public GameObject player_model;
	PlayerScript playerScript;
	//Camera
	public Camera camera;
	//Player UI
	public tk2dClippedSprite hpBar;
	public tk2dClippedSprite shieldBar;
	public tk2dSprite shieldBg, hpBg;

	[HideInInspector]public tk2dSprite shield_sprite;
	[HideInInspector]public tk2dSprite shield_sprite_top;
	[HideInInspector]public tk2dSprite shield_sprite_side;

	public tk2dSprite pauseBg;
	tk2dSprite[] gridPoints;
	bool[] gridActivePoint;
	Transform hpBarTransform, shieldBarTransform, shieldBgTransform, hpBgTransform;
	Transform shield_spriteTransform;

	/* Bloody screen */
	public tk2dSprite blood_1;
	public tk2dSprite blood_2;
	public tk2dSprite blood_3;
	public tk2dSprite blood_4;

	[HideInInspector]public tk2dSprite vignet_1;
	[HideInInspector]public tk2dSprite vignet_2;
	[HideInInspector]public tk2dSprite vignet_3;
	[HideInInspector]public tk2dSprite vignet_4;

	public tk2dSprite redScreen;

	Vector3 playerPosition;
	float MaxSize = 1.2f;
	float MinSize = 1.0f;
	float ratioW;
	float ratioH;

	/// <summary>
	/// Start runs after Awake, which has already set playerScript. A zero max shield hides the
	/// shield bar and its background for the rest of the scene.
	/// </summary>
	void Start () {
		if(playerScript.max_shield == 0f){
			shieldBar.renderer.enabled = false;
			shieldBg.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Each frame these are copied from the sprite, edited and written back. Only y changes, to 1
	/// minus the filled fraction, so 30 of 100 health gives y = 0.7.
	/// </summary>
	Rect hpClip = new Rect();
	Rect shieldClip = new Rect();

	/// <summary>
	/// The shield flash alpha starts at 1.5 on a hit and falls by 2 per second, so it reaches 0
	/// after 0.75 s.
	/// </summary>
	float alpha = 0.0f;
	float bloodAlpha = 0.0f;
	/// <summary>
	/// The red tint's alpha starts at 0, so redScreen is invisible until the blood fade sets it.
	/// </summary>
	Color redColor = new Color (1, 0, 0, 0);

	float gridPointW;
	bool gridActive;
	int[] actualLine;
	int linePointCount;
	int lineCount;

	Texture2D bgTexture;
	Material bgMaterial;

	/// <summary>
	/// playerScript must be found here because Start reads max_shield from it. The transforms are
	/// cached for the per-frame placement in Update.
	/// </summary>
	void Awake(){
		actualLine  = new int[9];


		playerScript = player_model.GetComponent<PlayerScript> ();

		shield_sprite_side = transform.parent.transform.FindChild ("shield_sprite_side").gameObject.GetComponent<tk2dSprite> ();
		shield_sprite_top = transform.parent.transform.FindChild ("shield_sprite_top").gameObject.GetComponent<tk2dSprite> ();
		shield_sprite = transform.parent.transform.FindChild ("shield_sprite_front").gameObject.GetComponent<tk2dSprite> ();

		hpBarTransform = hpBar.transform;
		shieldBarTransform = shieldBar.transform;
		shieldBgTransform = shieldBg.transform;
		hpBgTransform = hpBg.transform;
		shield_spriteTransform = shield_sprite.transform;

		//ratios
		ratioW = Screen.width / CommonScript.Instance.referW;
		ratioH = Screen.height / CommonScript.Instance.referH;
		shield_sprite.scale = new Vector3(ratioW, ratioW, 1f);
		hpBar.scale = new Vector3(ratioW, ratioW, 1f);
		shieldBar.scale = new Vector3(ratioW, ratioW, 1f);
		shieldBg.scale = new Vector3(ratioW, ratioW, 1f);
		hpBg.scale = new Vector3(ratioW, ratioW, 1f);
		// The red overlay and pause background are scaled by the screen's pixel size on each axis.
		redScreen.scale = new Vector3(Screen.width, Screen.height, 1f);

		initBloodyScreen();
		initVignet();
		pauseBg.scale = new Vector3(Screen.width, Screen.height, 1f);

		redScreen.color = redColor;


		if (X.getNormeraItemLevel(X.EquipItem.Shields_Front) == -1) {
			shield_sprite.renderer.enabled = false;
		}

		if (X.getNormeraItemLevel(X.EquipItem.Shields_Edge) == -1) {
			shield_sprite_side.renderer.enabled = false;
		}

		if (X.getNormeraItemLevel(X.EquipItem.Shields_Top) == -1) {
			shield_sprite_top.renderer.enabled = false;
		}

		// The bars sit this far left (health) and right (shield) of the player's screen x: 40
		// pixels at the reference width, 80 at ratio 2.
		hpOffset = 40f * ratioW;
	}

	/// <summary>
	/// The blood sprites are scaled so that blood_1's collider is half the screen wide. The width
	/// is then read again after scaling to put each sprite at a corner, and flips mirror the image
	/// for the other corners.
	/// </summary>
	void initBloodyScreen() {
		float wBlood = blood_1.transform.collider.bounds.size.x;
		// For example, a collider 200 wide on a 1280-wide screen gives scale 3.2 and a new width
		// of 640.
		float scaleBlood = (Screen.width / 2f) / wBlood;
		blood_1.scale = new Vector3(scaleBlood, scaleBlood, 1);
		blood_2.scale = new Vector3(scaleBlood, scaleBlood, 1);
		blood_3.scale = new Vector3(scaleBlood, scaleBlood, 1);
		blood_4.scale = new Vector3(scaleBlood, scaleBlood, 1);
		
		wBlood = blood_1.transform.collider.bounds.size.x;
		blood_1.transform.position = new Vector3(Screen.width - wBlood, Screen.height, 1);
		blood_2.transform.position = new Vector3(wBlood, 0, 1);
		blood_3.transform.position = new Vector3(wBlood, Screen.height, 1);
		blood_4.transform.position = new Vector3(Screen.width - blood_1.transform.collider.bounds.size.x, 0, 1);
		blood_2.FlipX = true;
		blood_2.FlipY = true;
		blood_3.FlipX = true;
		blood_4.FlipY = true;
	}

	/// <summary>
	/// The vignette uses the same corner layout as the blood. Its colliders are only needed for
	/// measuring, so they are destroyed once the sprites are placed.
	/// </summary>
	void initVignet() {
		vignet_1 = transform.parent.transform.FindChild ("vignet_1").GetComponent<tk2dSprite> ();
		vignet_2 = transform.parent.transform.FindChild ("vignet_2").GetComponent<tk2dSprite> ();
		vignet_3 = transform.parent.transform.FindChild ("vignet_3").GetComponent<tk2dSprite> ();
		vignet_4 = transform.parent.transform.FindChild ("vignet_4").GetComponent<tk2dSprite> ();

		float wVignet = vignet_1.transform.collider.bounds.size.x;
		float scaleVignet = (Screen.width / 2f) / wVignet;
		vignet_1.scale = new Vector3(scaleVignet, scaleVignet, 1);
		vignet_2.scale = new Vector3(scaleVignet, scaleVignet, 1);
		vignet_3.scale = new Vector3(scaleVignet, scaleVignet, 1);
		vignet_4.scale = new Vector3(scaleVignet, scaleVignet, 1);
		
		wVignet = vignet_1.transform.collider.bounds.size.x;
		vignet_1.transform.position = new Vector3(Screen.width - wVignet, Screen.height, 1);
		vignet_2.transform.position = new Vector3(wVignet, 0, 1);
		vignet_3.transform.position = new Vector3(wVignet, Screen.height, 1);
		vignet_4.transform.position = new Vector3(Screen.width - vignet_1.transform.collider.bounds.size.x, 0, 1);
		vignet_2.FlipX = true;
		vignet_2.FlipY = true;
		vignet_3.FlipX = true;
		vignet_4.FlipY = true;
		
		Destroy(vignet_1.collider);Destroy(vignet_2.collider);Destroy(vignet_3.collider);Destroy(vignet_4.collider);
	}
	/* ------- Update -------- */

	int lastTouchCount;
	bool paintingPatern;
	void Update () {
		updatePauseBG ();

		if (Input.GetMouseButton(0)) {
			lastTouchCount = 1;
		} else {
			lastTouchCount = 0;
		}

		// While hitCounter is positive, alpha is reset to 1.5 every frame, so the fade only starts
		// after the hit ends.
		if(playerScript.hitCounter > 0){
			alpha = 1.5f;
		} else {
			alpha -= Time.deltaTime * 2.0f;
			if (alpha < 0)
				alpha = 0;
		}

		Color c = shield_sprite.color;

		// The shield sprites are only shown while the player has some shield left.
		if(playerScript.shield > 0){
			c.a = alpha;
		} else {
			c.a = 0;
		}
		

		shield_sprite.color = c;
		shield_sprite_side.color = c;
		shield_sprite_top.color = c;

		hpClip = hpBar.ClipRect;
		hpClip.y = 1-playerScript.health/playerScript.max_health;
		hpBar.ClipRect = hpClip;

		shieldClip = shieldBar.ClipRect;
		shieldClip.y = 1-playerScript.shield/playerScript.max_shield;
		shieldBar.ClipRect = shieldClip;

		playerPosition = camera.WorldToScreenPoint(player.transform.position);

		// The scale shrinks as the player rises on screen: at y = 0 it is 1.2 × ratioW, at the top
		// 1.0 × ratioW, and at half height 1.1 × ratioW.
		float scalaProspettica = (MaxSize - (MaxSize-MinSize) * (playerPosition.y/Screen.height)) * ratioW;
		hpBg.scale = new Vector3(scalaProspettica, scalaProspettica, 1f);
		hpBar.scale = new Vector3(scalaProspettica, scalaProspettica, 1f);
		shieldBg.scale = new Vector3(scalaProspettica, scalaProspettica, 1f);
		shieldBar.scale = new Vector3(scalaProspettica, scalaProspettica, 1f);
		// The shield sprites use half the bar scale.
		shield_sprite.scale = new Vector3(scalaProspettica*0.5f, scalaProspettica*0.5f, 1f);
		shield_sprite_side.scale = new Vector3(scalaProspettica*0.5f, scalaProspettica*0.5f, 1f);
		shield_sprite_top.scale = new Vector3(scalaProspettica*0.5f, scalaProspettica*0.5f, 1f);

		// The backgrounds use z 0.9 and the bars use z 0, so the two sit at different depths.
		hpBgTransform.position = new Vector3 (playerPosition.x - hpOffset, playerPosition.y, 0.9f);
		hpBarTransform.position = new Vector3 (playerPosition.x - hpOffset, playerPosition.y, 0);

		shieldBgTransform.position = new Vector3 (playerPosition.x + hpOffset, playerPosition.y, 0.9f);
		shieldBarTransform.position = new Vector3 (playerPosition.x + hpOffset, playerPosition.y, 0);
		// All three shield sprites sit together, 5 × ratioW above the player's screen point.
		shield_sprite.transform.position = new Vector3 (playerPosition.x, playerPosition.y + 5*ratioW, 1);
		shield_sprite_side.transform.position = new Vector3 (playerPosition.x, playerPosition.y + 5*ratioW, 1);
		shield_sprite_top.transform.position = new Vector3 (playerPosition.x, playerPosition.y + 5*ratioW, 1);
		Destroy(shield_sprite.collider);
		Destroy(shield_sprite_side.collider);
		Destroy(shield_sprite_top.collider);

		updateBloodScreen ();
	}

	float hpOffset;

	/// <summary>
	/// The overlay has three states: it is switched on at full alpha during a hit, fades while
	/// bloodAlpha is above 0, and is switched off once when the fade ends. During game over
	/// bloodAlpha is reset to 1 each frame, so the blood stays near full alpha and the red tint
	/// stays at 0.1.
	/// </summary>
	void updateBloodScreen() {
		// The blood has its own alpha, apart from the shield fade in Update; on game over it is
		// pinned to 1 before the hit check.
		if(CommonScript.Instance.gameOver) bloodAlpha = 1;
		if(CommonScript.Instance.playerScript.hitCounter > 0) {
			blood_1.gameObject.SetActive(true);
			blood_2.gameObject.SetActive(true);
			blood_3.gameObject.SetActive(true);
			blood_4.gameObject.SetActive(true);
			redScreen.gameObject.SetActive(true);
			bloodAlpha = 1;
		} else if(bloodAlpha > 0) {
			// This fades by CommonScript's scaledDelta, not Time.deltaTime as Update's shield fade.
			bloodAlpha -= CommonScript.Instance.scaledDelta;
			Color c = blood_1.color;
			c.a = bloodAlpha;
			blood_1.color = c;
			blood_2.color = c;
			blood_3.color = c;
			blood_4.color = c;

			if(CommonScript.Instance.gameOver) redColor.a = c.a = 0.1f;
			else redColor.a = c.a / 2;
			redScreen.color = redColor;
		} else if(blood_1.gameObject.activeInHierarchy) {
			blood_1.gameObject.SetActive(false);
			blood_2.gameObject.SetActive(false);
			blood_3.gameObject.SetActive(false);
			blood_4.gameObject.SetActive(false);
			redScreen.gameObject.SetActive(false);
		}
	}
	
	// variabili pausa
	float fade = 5f;

	/// <summary>
	/// While paused, the background eases toward 0.5 alpha, the vignettes toward 1 and the
	/// grayscale amount toward 1 (unless LOW_QUALITY). After unpausing, everything eases back to 0,
	/// but only while grayscale is enabled. The effect is switched off only outside LOW_QUALITY,
	/// once its amount drops below 0.02.
	/// </summary>
	void updatePauseBG() {
		Color colPause = pauseBg.color;
		Color colorVignet = vignet_1.color;

		if (CommonScript.Instance.paused) {
			if(!CommonScript.Instance.camScript.grayscaleEffect.enabled)
				CommonScript.Instance.camScript.grayscaleEffect.enabled = true;
			colPause.a = Mathf.Lerp(colPause.a, 0.5f, Time.deltaTime * fade);
			colorVignet.a = Mathf.Lerp(colorVignet.a, 1f, Time.deltaTime * fade);
			if(!CommonScript.Instance.camScript.LOW_QUALITY)
				CommonScript.Instance.camScript.grayscaleEffect.effectAmount = Mathf.Lerp (CommonScript.Instance.camScript.grayscaleEffect.effectAmount, 1f, Time.deltaTime * fade);
		} else {
			if (CommonScript.Instance.camScript.grayscaleEffect.enabled) {
				colPause.a = Mathf.Lerp (colPause.a, 0f, Time.deltaTime * fade);
				colorVignet.a = Mathf.Lerp (colorVignet.a, 0f, Time.deltaTime * fade);
				CommonScript.Instance.camScript.grayscaleEffect.effectAmount = Mathf.Lerp  (CommonScript.Instance.camScript.grayscaleEffect.effectAmount, 0f, Time.deltaTime * fade);

				if(!CommonScript.Instance.camScript.LOW_QUALITY)
					if(CommonScript.Instance.camScript.grayscaleEffect.effectAmount < 0.02)
						CommonScript.Instance.camScript.grayscaleEffect.enabled = false;
			}
		}
		// All four vignettes share vignet_1's colour, which is read and written back every frame
		// even when nothing changes.
		vignet_1.color = colorVignet;
		vignet_2.color = colorVignet;
		vignet_3.color = colorVignet;
		vignet_4.color = colorVignet;
		pauseBg.color = colPause;

	}
}
