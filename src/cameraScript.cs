/*
 * Drives the player ship and the game camera from touch or mouse input. Update raycasts the
 * pointer onto the ground layer to get a destination in x and z. It then moves and banks the
 * player toward it, follows with the camera along x within bounds, eases the field of view and
 * counts down blur. Releasing the pointer slows time to a tenth and creates the game menu, and a
 * later touch below the top strip resumes. The menu callbacks zero or restore the time scales, the
 * music and the control style.
 */
using UnityEngine;
using System;

public class cameraScript : MonoBehaviour, GameMenuDelegate {

    GameObject player;

    public float shake = 0.0f;
    public float shakeScale = 1.0f;
    Vector3 shakePosition;

    Vector2 destination;

    public GameObject shotObj;
    public GameObject shotRapid;

    /// <summary>
    /// This sentinel marks "no value": touch holds it while nothing is pressed, and relativeX holds
    /// it until a relative drag records its starting offset.
    /// </summary>
    private int _NULL = -9999;

    private float relativeX = -9999;
    private float relativeXDelta = -9999;
    private float relativeYDelta = -9999;

    float WIDTH;
    /// <summary>
    /// Both edges get the same value, so there is no dead zone and the camera follows whenever the
    /// player's screen x is off that line.
    /// </summary>
    float leftFollowEdge;
    float rightFollowEdge;

    /// <summary>
    /// Stays true until the player first reaches its destination; until then input is ignored and
    /// the player flies at a fixed speed of 80.
    /// </summary>
    private bool intro = true;

    public Material[] materials;

    public Vector2 lastPositionCast = new Vector2(0, 0);

    public float moveDelta = 2f;

    public bool LEAN;
    public bool LOW_QUALITY;
    public bool relativeControl;

    public GameObject[] primaryWeapons;

    public float fieldOfWiev = 63;

    public float zoomSpeed = 1.0f;

    [HideInInspector]
    public GameObject player_gun;

    private float camera_bounds = 3000;
    private float cameraYpos;

    private Quaternion defaultRotation;

    private Transform[] nav_point;

    private GameObject playerGun;

    private Transform playerTransform;
	public Transform _Transform;

    public GrayscaleEffect grayscaleEffect;

    private bool touched;

    private CommonScript _cmn;

    [HideInInspector]
    public Blur motionBlur;

    public AudioClip[] playerGunSound;

    private Vector2 touchDelta;
    private Vector2 touch;

    private bool shootSound;

    private GameMenu gameMenu;

    [HideInInspector]
    public bool gameMenuOpened;
    public Vector2 playerPos;

    /// <summary>
    /// Set to 2 around pausing and counted down once per Update while the menu is closed. Input is
    /// handled only at 0, so the frame after it is set is skipped.
    /// </summary>
    private int absoluteControlDelay;

    private float randomEnemyDelay;

    GameObject lookAt;

    private float playerAngle;
    private float lastPlayerAngle;
    private float lastPlayerYAngle;
    private float playerYAngle;

    /// <summary>
    /// An extra roll added to the bank angle; updatePlayerMove decays it toward zero.
    /// </summary>
    private float acroLoop;
    private float rollChance;

    private float lastAngle;

    private Vector3 screenPos;

    private bool randomGenerate = false;
    private float randomGenerateInterval;

    private float blurDuration = 0;
    private float blurAmount = 0;

    private bool wasMusicOn;

    /// <summary>
    /// Only the target time scales are restored here, not the current ones. Music is started or
    /// stopped only when the music setting changed while the menu was open.
    /// </summary>
    void GameMenuDelegate.menuClosed() {
        if (X.i.controlStyleSetting == X.ControlStyle.Relative) {
            relativeControl = true;
        }
        else {
            relativeControl = false;
        }

        if (_cmn.paused) {
            absoluteControlDelay = 2;
        }

        gameMenuOpened = false;
        _cmn.targetGameTimeScale = 1f;
        _cmn.targetPlayerTimeScale = 1f;

        if (!wasMusicOn && X.isMusicOn()) {
            _cmn.playMusic(_cmn.audio,true);
        }
        else if (wasMusicOn && !X.isMusicOn()) {
            _cmn.audio.Stop();
        }
    }

    /// <summary>
    /// Both the target and the current time scales are zeroed so the game freezes at once. The
    /// music state is recorded so menuClosed can tell whether it changed.
    /// </summary>
    void GameMenuDelegate.menuOpened() {
        relativeControl = true;

        if (_cmn.paused) {
            absoluteControlDelay = 2;
        }

        audio.Stop();

        if (!relativeControl) {
            setDestination(playerPos);
        }

        gameMenuOpened = true;
        wasMusicOn = X.isMusicOn();

        _cmn.targetGameTimeScale = 0.0f;
        _cmn.targetPlayerTimeScale = 0.0f;
        _cmn.gameTimeScale = 0.0f;
        _cmn.playerTimeScale = 0.0f;
    }

    void Start() {
        initQuality();
        shakePosition = Vector3.zero;
        shake = 0;
        player = GameObject.FindGameObjectWithTag("Player");
        playerTransform = player.transform;
    }

	void Awake () {
        _cmn = CommonScript.Instance;

        _Transform = gameObject.transform;

        cameraYpos = _Transform.position.y;

        leftFollowEdge = X.i.WIDTH / 2;
        rightFollowEdge = leftFollowEdge * 1;

        lookAt = new GameObject();

        // The gun defaults to the fourth primary weapon, so primaryWeapons needs at least four
        // entries.
        player_gun = primaryWeapons[3];

        nav_point = new Transform[9];

        // The parent must hold nine children named nav_points/point_0 through point_8; getNavPoint
        // indexes this array directly, so ids outside 0 to 8 throw.
        for (int i = 0; i < 9; ++i) {
            nav_point[i] = transform.parent.FindChild("nav_points/point_" + i);
        }

		motionBlur = gameObject.GetComponent<Blur> ();
		grayscaleEffect = gameObject.GetComponent<GrayscaleEffect> ();

        if (X.i.controlStyleSetting == X.ControlStyle.Relative) {
            relativeControl = true;
        }

        // The first destination is on the ground plane as (x, z), so the intro flight heads there
        // before input is accepted.
        setDestination(new Vector2(0, -2500));
	}

    public Transform getNavPoint(int _id) {
        return nav_point[_id];
    }

   
    /// <summary>
    /// Devices with at most 128 MB of graphics memory, two or fewer processor cores, or a graphics
    /// device name containing the listed string switch to vertex-lit rendering and have enableFmod
    /// turned off.
    /// </summary>
    private void initQuality() {

        Debug.Log("gulky " + SystemInfo.graphicsDeviceName);
        
        if (SystemInfo.graphicsMemorySize <= 128 || SystemInfo.processorCount <= 2 || SystemInfo.graphicsDeviceName.ToLower().Contains("tegra")) { 
            Camera.main.renderingPath = RenderingPath.VertexLit;
            _cmn.enableFmod = false;
        }
    }

    public void setDestination(Vector2 dest) {
        destination = dest;
    }

    void resetRotation() {
        playerTransform.Rotate(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Raycasts up to 20000 units against layer 10 only. On a hit, the player takes the hit height
    /// and the destination becomes the hit's x and z. In absolute mode the destination is pushed
    /// 1400 plus up to 100 more along z by screen height; a touch at half height adds 1450. On a
    /// miss the destination is kept, but lastPositionCast is still updated.
    /// </summary>
    void castPosition(Vector2 position) {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(position);

        int layerMask = 1 << 10;

        if (Physics.Raycast(ray,out hit, 20000, layerMask)) {
            playerTransform.position = new Vector3(playerTransform.position.x, hit.point.y, playerTransform.position.z);
            if (relativeControl) {
                setDestination(new Vector2(hit.point.x, hit.point.z));
            }
            else {
                setDestination(new Vector2(hit.point.x, hit.point.z + 1400 + (position.y / Screen.height * 100)));
            }
        }

        lastPositionCast = position;
    }

    /// <summary>
    /// Keeps the gun's active state in step with the player script's activeGuns flag.
    /// </summary>
    void shot() {
        if (!player_gun.gameObject.activeInHierarchy && _cmn.playerScript.activeGuns) {
            player_gun.SetActive(true);
        }
        else if (player_gun.gameObject.activeInHierarchy && !_cmn.playerScript.activeGuns) {
            player_gun.SetActive(false);
        }
    }
	
	void Update () {
		if (!gameMenuOpened && absoluteControlDelay > 0) {
            absoluteControlDelay--;
        }

        if (!_cmn.gameOver && !gameMenuOpened && absoluteControlDelay == 0) {
            playerPos = camera.WorldToScreenPoint(playerTransform.position);

            if (!intro && !_cmn.dialog && !gameMenuOpened) {  
                //
                //MOBILE DEVICES
                //
                if (Input.touchCount > 0 && !_cmn.endOfRound) {
                    touched = true; 

                    // Touch takes priority over the mouse, and only the first touch is read.
                    touch = new Vector2(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
                
                    // shootSound starts the gun sound once per press and stops it on release.
                    if (!shootSound) {
                        shootSound = true;
                        _cmn.playSound(audio);
                    }
                }
                else if (Input.GetMouseButton(0) && !_cmn.endOfRound) {    
                    touch = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    touched = true;
                    if (!shootSound) {
                        shootSound = true;
                        _cmn.playSound(audio);
                    }
                }
                else {
                    touch = new Vector2(_NULL, _NULL);

                    if (shootSound) {
                        shootSound = false;
                        audio.Stop();
                    }
                }
         
                //
                // TOUCHED LOGIC
                //
                if (touch.x != _NULL) {
                    if (_cmn.paused) {
                        absoluteControlDelay = 2;
                    }
                    // Any touch while paused sets the input delay, but only a touch below the top
                    // 5% of the screen unpauses. A touch in that strip leaves the pause in place.
                    if (_cmn.paused && touch.y < Screen.height * 0.95f) {
                        _cmn.paused = false;
                        _cmn.setTimeScale(1.0f);
                        gameMenu.closeWindow();
                    }

                    shot();

                    if (relativeControl) {
                        // The first frame of a drag only records the offset from finger to player.
                        // For example, player (500,300) and finger (400,100) give offset
                        // (100,200), and a later finger at (450,120) targets (550,320), clamped to
                        // the screen.
                        if (relativeX == _NULL) {
                            relativeXDelta = playerPos.x - touch.x;
                            relativeYDelta = playerPos.y - touch.y;
                            relativeX = touch.x;
                        }
                        else {
                            Vector2 newPosition = new Vector2(touch.x + relativeXDelta, touch.y + relativeYDelta);
                            if (newPosition.x < 0) newPosition.x = 0;
                            if (newPosition.x > Screen.width) newPosition.x = Screen.width;
                            if (newPosition.y < 0) newPosition.y = 0;
                            if (newPosition.y > Screen.height) newPosition.y = Screen.height;
                            // touchDelta is the player's screen position minus the target point,
                            // and its x drives the bank angle.
                            touchDelta = new Vector2(playerPos.x - touch.x - relativeXDelta, playerPos.y - touch.y - relativeYDelta); 
                            castPosition(newPosition);
                            relativeX = touch.x;
                        }
                    }
                    else {
                        if (absoluteControlDelay <= 0) {
                            touchDelta = new Vector2(playerPos.x - touch.x, playerPos.y - touch.y); 
                            castPosition(touch);
                        }
                    }
                }
                else if (touched) {
                    if (player_gun.gameObject.activeInHierarchy) {
                        player_gun.SetActive(false);
                    }

                    if (!_cmn.endOfRound) {
                        relativeX = _NULL;

                        playerAngle = 0;
                        playerYAngle = 0;

                        if (!_cmn.paused) {
                            _cmn.paused = true;
                            _cmn.setTimeScale(0.1f);


                            if (!gameMenu) {
                                gameMenu = X.createNormeraGameMenu(this);
                            }
                        }
                    }
                }

                // At the end of a round any pause is lifted every frame.
                if (_cmn.endOfRound) {
                    _cmn.paused = false;
                    _cmn.setTimeScale(1.0f);
                }

            }

            if (Input.GetKeyDown(KeyCode.Escape)) { //backbutton
                if (gameMenuOpened) {
                    gameMenu.closeGameMenu();                
                }
                else {
                    if (!gameMenu) {
                        gameMenu = X.createNormeraGameMenu(this);
                    }
                    gameMenu.createGameMenu();
                }
            }

            // The player moves before the camera, so the camera follows this frame's player
            // position.
            updatePlayerMove();
            updateCameraMove();
            updateCameraZoom();
            updateBlur();
        }
        else if (_cmn.endOfRound || _cmn.gameOver) {
            if (audio.isPlaying) {
                audio.Stop();
            }
        }
    }

    /// <summary>
    /// When the app is paused during play, the game menu is opened.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus && !gameMenuOpened && !_cmn.endOfRound && !_cmn.gameOver) {
            if (!gameMenu) {
                gameMenu =  X.createNormeraGameMenu(this);
            }

            gameMenu.createGameMenu();
        }
    }

    /// <summary>
    /// Steps toward the destination in the x–z plane by speed times playerTimeScale per frame,
    /// without deltaTime. If the step would overshoot on either axis, the player snaps to the
    /// destination, and the first arrival ends the intro and turns the trail off. For example, from
    /// (0,0) toward (0,50) at speed 80, the step of 80 exceeds 50, so it snaps.
    /// </summary>
    void updatePlayerMove() {
        Vector2 position = new Vector2(playerTransform.position.x, playerTransform.position.z);
        Vector2 deltaPos = new Vector2(Mathf.Abs(playerTransform.position.x - destination.x), Mathf.Abs(playerTransform.position.z - destination.y));
        
        float speed = intro ? 80.0f : X.i.getCurrentSpeed();
        Vector2 v = (-position + destination).normalized * speed * _cmn.playerTimeScale;

         if (Mathf.Abs(v.x) > deltaPos.x || Mathf.Abs(v.y) > deltaPos.y) {
            playerTransform.position = new Vector3(destination.x, playerTransform.position.y, destination.y);

            if (intro) {
                intro = false;
                _cmn.playerScript.activateTrail(false);
            }
        }
        else {
			// Rotation is cleared before Translate, which moves in local space, so the step
			// follows world axes rather than the banked orientation.
			playerTransform.eulerAngles = Vector3.zero;
            playerTransform.Translate(v.x, 0, v.y);
        }

        // The bank is touchDelta.x clamped to a twelfth of the screen width and mapped to plus or
        // minus 90 degrees; at width 1200, a delta of 50 gives 45.
        float max = Screen.width / 12.0f;

        //ACRO
        if (acroLoop == 0) {
            //normal bank
            if (touchDelta.x > max) touchDelta.x = max;
            else if (touchDelta.x < -max) touchDelta.x = -max;

            playerAngle = 90 * (touchDelta.x / max);
        }
        else {
            float previousAcroLoop = acroLoop;

            float speedStep = 600.0f * Time.deltaTime * _cmn.playerTimeScale;
            if (acroLoop < 0) {
                acroLoop += speedStep;
            }
            else if (acroLoop > 0) {
                acroLoop -= speedStep;
            }

            // The roll decays by 600 degrees per scaled second. It is zeroed once the product of
            // old and new values drops below 90, which happens near zero or when the sign flips;
            // for example, 10 stepping to 0 gives 0.
            if ((previousAcroLoop * acroLoop) < 90) {
                acroLoop = 0;
            }
        }

        // Both angles are eased from last frame's value at a rate of 10 per second of player time,
        // so the bank follows input smoothly.
        playerAngle = Mathf.Lerp(lastPlayerAngle, playerAngle, 10 * Time.deltaTime * _cmn.playerTimeScale);
        playerYAngle = Mathf.Lerp(lastPlayerYAngle, playerYAngle, 10 * Time.deltaTime * _cmn.playerTimeScale);
        player.transform.eulerAngles = new Vector3(playerYAngle, 0, playerAngle + acroLoop);


        lastPlayerAngle = playerAngle;
        lastPlayerYAngle = playerYAngle;
    }

    /// <summary>
    /// When LEAN is off this permanently lowers camera_bounds to 1000 before returning it;
    /// otherwise 3000 is returned.
    /// </summary>
    public float getCameraBounds() {
        if (!LEAN) camera_bounds = 1000;

        return camera_bounds;
    }

    public void setPlayerAudioClip(int id) {
        audio.clip = playerGunSound[id];
    }

    /// <summary>
    /// Last frame's shake offset is removed first and a new one added at the end, so following
    /// works on the unshaken position and shake never accumulates. The offset is up to 10 times
    /// shakeScale per axis, scaled to 60 frames per second.
    /// </summary>
    void updateCameraMove() {
        _Transform.position = new Vector3(_Transform.position.x - shakePosition.x, _Transform.position.y - shakePosition.y, _Transform.position.z - shakePosition.z);

        if (shake > 0) {
            shakePosition = new Vector3(UnityEngine.Random.Range(-10f, 10f) * shakeScale * _cmn.scaledDelta * 60, UnityEngine.Random.Range(-10f, 10f) * shakeScale * _cmn.scaledDelta * 60, UnityEngine.Random.Range(-10f, 10f) * shakeScale * _cmn.scaledDelta * 60);
            shake -= Time.deltaTime * _cmn.gameTimeScale;
        }
        else {
            shakePosition = Vector3.zero;
        }

        if (LEAN) {
            screenPos = playerPos;

			float delta = 1;
			// Following slows as the camera nears the bound on the side the player is on; at x
			// 1500 with bounds 3000 the rate halves, and at the bound it is zero.
			if ( 
			(screenPos.x < leftFollowEdge && _Transform.position.x < 0)
			||(screenPos.x > rightFollowEdge && _Transform.position.x > 0)
			){
				delta = 1 - (Mathf.Abs(_Transform.position.x) / camera_bounds);
			}

            // LEAN follows four times faster than the other mode. lastAngle is the camera x as a
            // fraction of the bounds times 10; for example, 1500 of 3000 gives 5.
            float followX = Mathf.Lerp(_Transform.position.x, playerTransform.position.x, 4 * delta * Time.deltaTime);

            if (screenPos.x < leftFollowEdge) {
                if (_Transform.position.x > -camera_bounds) {
                    _Transform.position = new Vector3(followX, cameraYpos, _Transform.position.z);
                }
            }
            else if (screenPos.x > rightFollowEdge) {
                if (_Transform.position.x < camera_bounds) {
                    _Transform.position = new Vector3(followX, cameraYpos, _Transform.position.z);
                }
            }

            // After following, the camera x is clamped hard to the bounds.
            if (_Transform.position.x < -camera_bounds) {
                _Transform.position = new Vector3(-camera_bounds, cameraYpos, _Transform.position.z);
            }
            else if (_Transform.position.x > camera_bounds) {
                _Transform.position = new Vector3(camera_bounds, cameraYpos, _Transform.position.z);
            }

            lastAngle = (_Transform.position.x / camera_bounds) * 10;
        }
        else {
            screenPos = playerPos;

			float delta = 1;
			if ( 
			(screenPos.x < leftFollowEdge && _Transform.position.x < 0)
			||(screenPos.x > rightFollowEdge && _Transform.position.x > 0)
			){
				delta = 1 - (Mathf.Abs(_Transform.position.x) / camera_bounds);
			}

            float followX = Mathf.Lerp(_Transform.position.x, playerTransform.position.x, 1 * Time.deltaTime * delta);

            if (screenPos.x < leftFollowEdge) {
                if (_Transform.position.x > -camera_bounds) {
                    _Transform.position = new Vector3(followX, cameraYpos, _Transform.position.z);
                }
            }
            else if (screenPos.x > rightFollowEdge) {
                if (_Transform.position.x < camera_bounds) {
                    _Transform.position = new Vector3(followX, cameraYpos, _Transform.position.z);
                }
            }

            if (_Transform.position.x < -camera_bounds) {
                _Transform.position = new Vector3(-camera_bounds, cameraYpos, _Transform.position.z);
            }
            else if (_Transform.position.x > camera_bounds) {
                _Transform.position = new Vector3(camera_bounds, cameraYpos, _Transform.position.z);
            }
        }

        _Transform.position = new Vector3(_Transform.position.x + shakePosition.x, _Transform.position.y + shakePosition.y, _Transform.position.z + shakePosition.z);
    }

    /// <summary>
    /// The field of view eases with game time, so it is frozen while gameTimeScale is zero. It
    /// snaps to the target once within 0.05 so the lerp stops.
    /// </summary>
    void updateCameraZoom() {
        if (camera.fieldOfView != fieldOfWiev) {
            camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, fieldOfWiev, Time.deltaTime * _cmn.gameTimeScale * zoomSpeed);

            if (Mathf.Abs(camera.fieldOfView - fieldOfWiev) < 0.05f) {
                camera.fieldOfView = fieldOfWiev;
            }
        }
    }

    public void setRandomGenerate(bool _generate,float _interval) {
        randomGenerate = _generate;
        randomGenerateInterval = _interval;
    }
	
	/// <summary>
	/// _time is counted down in game-scaled seconds, and _scale multiplies the random offset range.
	/// </summary>
	public void shakeCam(float _time, float _scale) { 
		shake = _time;
		shakeScale = _scale;
	}
	 
	public void EnableMotionBlur(bool _val) {
		motionBlur.enabled = _val;
	}
	
	/// <summary>
	/// Blur stays enabled until updateBlur counts blurDuration down. blurAmount is set to half the
	/// duration.
	/// </summary>
	public void shockBlur(float _duration) {
		blurDuration = _duration;
		blurAmount = blurDuration / 2f;
		
		motionBlur.enabled = true;
	}
	
	/// <summary>
	/// This runs only while blurDuration is positive, so blur enabled through EnableMotionBlur
	/// without a duration stays on.
	/// </summary>
	void updateBlur() {
		if (blurDuration > 0) {
			blurDuration -= Time.deltaTime * _cmn.playerTimeScale;
			if (blurDuration <= 0) {
				motionBlur.enabled = false;	
			}
		}
	}
}
