/*
 * Drives the main-menu hangar scene each frame. It reads touch or mouse input, turns and zooms the
 * camera rig with inertia, plays the hangar door and ship animations, and switches between the
 * hangar view and the shop. Update removes last frame's shake offset, runs its steps in order,
 * then adds a fresh offset. changeToShop builds the shop UI from a prefab and changes the camera
 * masks, while changeToHangar hides the shop and restores the cameras once the shop animation
 * ends. shopActive is static, so other code can read it through isShopActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class menuMainScript : MonoBehaviour {

	public GameObject hangar;
	public GameObject randomShip;
	public Camera environmentCamera;
	public LayerMask layerAll;
	public LayerMask layerExclPlayer;
	public Camera playerCamera;
	public LayerMask layerPlayer;
	public Transform targetLookAt;

	public bool startUI = false;
	private float showUI = 0.0f;

	public int equip_offset;

	private GameObject shop_camera_pivot;

	private static bool shopActive = false;

	private bool rotate = false;
	private float avarageSpeed = 0;
	private float touchDuration = 0;
	private float releaseDuration = 0;
	/// <summary>
	/// -999 means no drag is in progress, so the first frame of a drag only records its position.
	/// </summary>
	private float lastX = -999;
	private float lastY = -999;

	private Vector3 cameraShake;

	private float animationDelay = 0f;
	private bool animate = true;

	private Vector2 touchPos;

	/// <summary>
	/// Sets the fade length: showUI rises by deltaTime * 100, so the fade takes about one second.
	/// </summary>
	private float UIshowingDelay = 100;

	private ShopScript shopScript;
	private GameObject shopParentObject;
	private GameObject mainMenuParentObject;

	public bool changeCameraToShop = false;

	public LayerMask uiLodkaRotatingArea;
	public tk2dCamera tk2dMainShopCamera;

	private float yDiff = 0;
	private float zoom;
	private float baseFoW;

	public LayerMask layermask;

	// What the shop camera looks at (the whole ship, or the part the shop turns it to) and the pose
	// the shop asks of it.
	private Transform wholeShipLookAt;
	private Vector3 shopCameraPosition;
	private Vector3 shopCameraEulerAngles;

	void Start () {

	}

	void Awake()
	{
		shop_camera_pivot = GameObject.Find("cam_obj_shop");
		// The pivot's starting pose is the target until setCamRotationAndPosition supplies
		// another.
		shopCameraPosition = shop_camera_pivot.transform.position;
		shopCameraEulerAngles = shop_camera_pivot.transform.eulerAngles;
		// Kept so that changeTargetLookAt(null) can return to the whole ship.
		wholeShipLookAt = targetLookAt;
		// Starting at -1 means the first animateShip call flips it to 1 and plays forward.
		hangar.GetComponent<Animation>()["hangar_animation"].speed = -1f;

		mainMenuParentObject = GameObject.Find("UI_MainMenu");

		cameraShake = new Vector3(0, 0, 0);


		baseFoW = environmentCamera.fieldOfView;

		shopParentObject = Instantiate(Resources.Load("prefabs/shop/UI_Shop"), new Vector3(0,0,-100), Quaternion.identity) as GameObject;
		Destroy(shopParentObject);
	}

	void Update () {

		// The shake offset is undone before any movement and added back at the end, so offsets do
		// not build up across frames.
		gameObject.transform.Translate(-cameraShake);
		UIEffect();

		shakeCamera();
		UpdateChangeCamera();
		shipAnimation();
		handleTouch();

        rotateCamera();

        gameObject.transform.Translate(cameraShake);
	}

	private void UpdateChangeCamera() {
		// Until the player turns the ship by hand, the shop camera eases to the asked pose; in the
		// shop the player camera keeps turning to what it should look at.
		if (changeCameraToShop) {
			shop_camera_pivot.transform.position = Vector3.Lerp(shop_camera_pivot.transform.position, shopCameraPosition, 5 * Time.deltaTime);
			shop_camera_pivot.transform.rotation = Quaternion.Slerp(shop_camera_pivot.transform.rotation, Quaternion.Euler(shopCameraEulerAngles), 5 * Time.deltaTime);
		}
		if (shopActive) {
			Quaternion rotation = Quaternion.LookRotation(targetLookAt.position - playerCamera.transform.position);
			playerCamera.transform.rotation = Quaternion.Slerp(playerCamera.transform.rotation, rotation, 5 * Time.deltaTime);
		}
	}

	/// <summary>
	/// The shop camera looks at the part, or at the whole ship for null.
	/// </summary>
	public void changeTargetLookAt(GameObject part) {
		targetLookAt = part != null ? part.transform : wholeShipLookAt;
	}

	public void setCamRotationAndPosition(Vector3 position, Vector3 eulerAngles) {
		shopCameraPosition = position;
		shopCameraEulerAngles = eulerAngles;
	}

	private void shipAnimation() {
		if (animate) {
			animationDelay += Time.deltaTime;
		
			if(animationDelay >= 2.0f) {
				animateShip();
				animationDelay = 0;
				animate = false;
			}
		}

		// Space toggles the ship animation only in the hangar. Escape toggles between hangar and
		// shop unless the player camera is animating or a window is open.
		if(Input.GetKeyDown("space") && !shopActive) {
			animateShip();
		} else if (Input.GetKeyDown (KeyCode.Escape) && !playerCamera.GetComponent<Animation>().isPlaying && !WindowsManager.isAnyWindowVisible()) {
			if (!shopActive) {
				changeToShop();
			} else {
				changeToHangar();
			}
		}
	}

	private float shakeIntensity;

	private void shakeCamera() {
		if (shakeIntensity > 0f) {
			// A new random offset is drawn each frame while the intensity is above 0.
			cameraShake.x = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
			cameraShake.y = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
			cameraShake.z = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
		}
	}

	private void startGameScene(tk2dUIItem button) {
		hangar.GetComponent<hangarScript>().loadScene("gameScene");
	}

	private void openSettings(tk2dUIItem button) {
		Settings.createWindow(mainMenuParentObject).showMenuButtons();
	}

	private void rotateCamera() {

		if(rotate) {
			// Drags in the bottom 4.6% of the screen do not turn the camera.
			if(touchPos.y < X.i.HEIGHT*0.046f)
				return;
			
			if(lastX != -999) {
				// A drag across the full width turns 180 degrees. For example, a quarter width to
				// the left gives an xDelta of 45.
				float xDelta = ((lastX - touchPos.x) / X.i.WIDTH) * 180f;
				float yDelta = ((lastY - touchPos.y) / X.i.HEIGHT) * 300f;



				// Vertical drag adds to zoom, clamped to ±80. In the hangar, the field of view
				// narrows by (zoom/1.8)^2/100, so a zoom of 36 takes 4 degrees off baseFoW. At the
				// clamp the FOV is left as it is.
				float zoomDelta = ((lastY - touchPos.y) / X.i.HEIGHT) * 180f*2;

				zoom += zoomDelta;
				if (zoom > 80) {
					zoom = 80;
				} else if (zoom < -80) {
					zoom = -80;
				} else if( !shopActive ) {
					float k = Mathf.Pow (zoom/1.8f, 2)/100 * (-1);
					environmentCamera.fieldOfView = baseFoW + k;
				}


				// The rig also moves up or down, but only while the total vertical travel yDiff
				// stays within ±80.
				if(Mathf.Abs (yDiff + zoomDelta) < 80 && !shopActive) {
					yDiff += zoomDelta;
					transform.Translate (0, zoomDelta, 0);
				}

				transform.Rotate(0, -xDelta, 0);

				if (!shopActive) {
					Quaternion rotation = Quaternion.LookRotation (targetLookAt.transform.position - environmentCamera.transform.position);
					environmentCamera.transform.rotation = Quaternion.Slerp (environmentCamera.transform.rotation, rotation, 5 * Time.deltaTime);
				}

				// A running average of horizontal deltas. After release it keeps the rig spinning
				// at half this speed per frame while handleTouch eases it toward 0.
				avarageSpeed = (avarageSpeed + xDelta)/2;
			} else {
				avarageSpeed = 0;
			}

			lastX = touchPos.x;
			lastY = touchPos.y;
		} else {
			lastX = -999;
			transform.Rotate(0, 0.5f*-avarageSpeed, 0);
		}
	}

	private void UIEffect() {
		if (!shopActive) {
			if (startUI) {
				Color c;
	        
				// The fade factor showUI / UIshowingDelay goes from 0 to 1 and then stops.
				if (showUI < UIshowingDelay) {
					showUI += Time.deltaTime * UIshowingDelay;
	            
					c = new Color(showUI/(UIshowingDelay), showUI/(UIshowingDelay), showUI/(UIshowingDelay), showUI/(UIshowingDelay));
	        
				} else {
					c = new Color(1f, 1f, 1f, 1f);
					startUI = false;
				}
	    
			} else if (((touchDuration <= 1f)) && (releaseDuration > 1f)) {
				showUI = 0f;
				startUI = true;
			}
		}
		UpdateHideEquip ();
	}

	public static bool isShopActive() {
		return shopActive;
	}

	private bool isHitInUI(Vector2 touchPos) {
		Ray ray = tk2dMainShopCamera.camera.ScreenPointToRay(touchPos);
		
		RaycastHit hit;
		// Returns true when the ray misses the rotating-area layer.
		bool isHit = !Physics.Raycast(ray, out hit, 20000.0f, uiLodkaRotatingArea);
		return isHit;
	}
	
	private void handleTouch() {
		touchPos = new Vector2 (0, 0);
		if (Input.touchCount > 0) {
			// Outside the shop every press turns the camera. In the shop only presses over the
			// rotating area do, and they stop the camera easing toward the shop pose.
			if (!isHitInUI (Input.GetTouch (0).position) || !shopActive) {
				if (shopActive) {
					touchPos = Input.GetTouch (0).position;
					rotate = true;
					castTouch ();				
					changeCameraToShop = false;
				} else {
					touchPos = Input.GetTouch (0).position;
					rotate = true;
					castTouch ();
				}
			}
		} else if (Input.GetMouseButton (0)) {
			if (!isHitInUI ((Vector2)Input.mousePosition) || !shopActive) {
				if (shopActive) {
					touchPos = Input.mousePosition;
					rotate = true;
					castTouch ();				
					changeCameraToShop = false;
				} else {
					touchPos = Input.mousePosition;
					rotate = true;
					castTouch ();
				}
			}
		} else {
			// With no input, the hold timer resets, the release timer runs and the spin slows
			// toward 0.
			touchDuration = 0f;
			releaseDuration += Time.deltaTime;
			rotate = false;	
			
			if (avarageSpeed > 0) {
				avarageSpeed = Mathf.Lerp (avarageSpeed, 0, 5 * Time.deltaTime);
			} else if (avarageSpeed < 0) {
				avarageSpeed = Mathf.Lerp (avarageSpeed, 0, 5 * Time.deltaTime);
			}
		}
	}
	
	private void castTouch() {
		releaseDuration = 0f;
		
		// While the hangar is animating, touches neither count time nor operate the door.
		if (!hangar.GetComponent<Animation> ().isPlaying) {
			touchDuration += Time.deltaTime;
			
			Ray ray = Camera.main.ScreenPointToRay (touchPos); 
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 20000.0f, layermask)) {
				// Each hit reverses the door. Reversed playback starts from the end of the clip so
				// that it runs back to the start.
				hangar.GetComponent<Animation> () ["hangar_door"].speed *= -1f;
				hangar.GetComponent<Animation> ().Play ("hangar_door");
							
				if (hangar.GetComponent<Animation> () ["hangar_door"].speed == -1) {
					hangar.GetComponent<Animation> () ["hangar_door"].time = hangar.GetComponent<Animation> () ["hangar_door"].length;
				}
			}
		}
	}

	private void animateShip() {
		// The direction flips on every call, but a new play starts only if nothing is playing on
		// the hangar.
		hangar.GetComponent<Animation>()["hangar_animation"].speed *= -1f;
		
		if (!hangar.GetComponent<Animation>().isPlaying) {
			hangar.GetComponent<Animation>().Play("hangar_animation");
		
			if (hangar.GetComponent<Animation>()["hangar_animation"].speed == -1) {
				hangar.GetComponent<Animation>()["hangar_animation"].time = hangar.GetComponent<Animation>()["hangar_animation"].length;
			}
		}
	}

	public void shake(float _intensity) {
		shakeIntensity = _intensity;
	}

	private void changeToHangar() {
		shopScript.Hide ();
		// Restarting the coroutine by name means only one hangar transition runs at a time.
		StopCoroutine ("doChangeToHangar");
		StartCoroutine ("doChangeToHangar");

	}

	IEnumerator doChangeToHangar() {
		// Waits for the shop's closing animation before switching cameras and destroying the shop
		// UI.
		while(shopParentObject.GetComponent<Animation>().isPlaying) {
			yield return new WaitForSeconds (0.1f);
		}
		playerCamera.fieldOfView = backupPlayerCameraFOV;
		playerCamera.gameObject.SetActive(false);
		environmentCamera.cullingMask = layerAll;
		mainMenuParentObject.SetActive(true);
		shopParentObject.SetActive (false);
		environmentCamera.gameObject.SetActive (true);
		shopActive = false;
		changeCameraToShop = false;
		Destroy(shopParentObject);
	}

	private float backupPlayerCameraFOV;

	private void changeToShop() {
	 	// Jumps the ship animation to its end so the shop opens on the final hangar pose.
	 	if(hangar.GetComponent<Animation>()["hangar_animation"].time < hangar.GetComponent<Animation>()["hangar_animation"].length) {
			   hangar.GetComponent<Animation>()["hangar_animation"].time =  hangar.GetComponent<Animation>()["hangar_animation"].length;
	   }

		mainMenuParentObject.SetActive(false);
		shopParentObject = Instantiate(Resources.Load("prefabs/shop/UI_Shop"), new Vector3(0,0,-100), Quaternion.identity) as GameObject;
		
		shopScript = shopParentObject.GetComponent<ShopScript>();
		shopScript.setMainMenuScript(this);
		
		// The back button sends its messages to this object.
		shopParentObject.transform.Find("btn_back").GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
		
		shopScript.Show();

		HideEquip ();

		shopActive = true;
		changeCameraToShop = true;
		// The player camera draws only the player layer and the environment camera draws
		// everything else, so the ship renders through its own camera.
		playerCamera.cullingMask = layerPlayer;
		playerCamera.gameObject.SetActive(true);
		environmentCamera.cullingMask = layerExclPlayer;
		// The player camera FOV is saved here and restored by doChangeToHangar.
		backupPlayerCameraFOV = playerCamera.fieldOfView;
		playerCamera.fieldOfView = 59;
		// Moves the player camera's viewport down to y -0.65 while keeping its size.
		playerCamera.rect = new Rect(playerCamera.rect.x, -0.65f, playerCamera.rect.width, playerCamera.rect.height);
	}
	
	private void toggleHangarShop() {
		if (!shopActive) {
			changeToShop();
		} else {
			changeToHangar();
		}
	}

	private void SwitchCameras() {
		playerCamera.gameObject.SetActive(false);
		environmentCamera.cullingMask = layerAll;
	}

	private bool hideEquip = false;

	public void HideEquip() {
		hideEquip = true;
	}

	private void UpdateHideEquip() {
		// The flag set by HideEquip is cleared the next time UIEffect runs.
		if (hideEquip) {
			hideEquip = false;
		}
	}
}
