/*
 * Serves as the single per-scene controller that the rest of the game reads for timing, audio,
 * lighting, explosions, dialogs and the end-of-round flow. Awake wires up references found by name
 * in the scene, picks the level's light colour and music, and fills fixed explosion pools. Each
 * frame, Update turns gameTimeScale and playerTimeScale into scaledDelta, playerScaledDelta,
 * gameSpeed and playerSpeed, then eases those scales, Unity's Time.timeScale, the music and the
 * scene light back toward their targets. Other code changes only the targets through the
 * set*TimeScale, setSpeed and light methods, so every change shows up gradually over later frames.
 * EndRound runs a timed coroutine that slows the game, waits out any dialog, shows the result
 * window and advances the saved level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements both delegate interfaces, so dialog open and close events and result-screen buttons
/// arrive here and are turned into time-scale changes or scene loads.
/// </summary>
public class CommonScript : MonoBehaviour, DialogManagerDelegate, ResultScreenDelegate {

	/// <summary>
	/// Set in Awake; the Instance getter falls back to looking up the "Common" object if it is read
	/// before Awake has run.
	/// </summary>
	private static CommonScript instance = null;

	public GameObject result;

	public Color[] LightColors;

	public GameObject disableOnStart;

	//dalsie premenne
	
	private static float sleepLen = 0.000f;
	[HideInInspector]
	public float microSleep = 0.1f;
	
	/// <summary>
	/// Update eases speed toward 2% of this value once the first second has passed, so the default
	/// of 1300 gives a speed of 26; setSpeed(0) in IEndRound brings it toward 0.
	/// </summary>
	private float targetSpeed = 1300.0f;

 	//referencna hodnota sirky a vysky v pixeloch
	public float referW=720.0f;
	/// <summary>
	/// ratioW and ratioH are the screen size divided by these reference sizes, so a 1080x1920
	/// screen gives 1.5 for both.
	/// </summary>
	public float referH=1280.0f;	
	
	//total enemies count
	[HideInInspector]
	public int totalEnemies;
	
	//killed enemies count
	[HideInInspector]
	public int enemiesKilled;
	
	[HideInInspector]
	public int totalStructures;
	
	[HideInInspector]
	public int structuresDestroyed;

	//player collected coins
	[HideInInspector]
	public int coinsCollected;

	/// <summary>
	/// While true, Update fades the music volume toward 0 at rate 10 instead of toward musicVolume.
	/// </summary>
	[HideInInspector]
	public bool paused = false;
	[HideInInspector]
	public GameObject currentLevel;
	
	/// <summary>
	/// Set once by IEndRound, which then skips any later run; while true, the music pitch is held
	/// at 1 instead of following gameTimeScale.
	/// </summary>
	[HideInInspector]
	public bool endOfRound;

	public float speed;		//zadana rychlost
	/// <summary>
	/// Recomputed every frame in Update as 1500 times the frame delta, so any value set from
	/// outside lasts only until the next frame.
	/// </summary>
	public float referSpeed;		//se zpeomalenim
	
	public float removePos;
	public GameObject removeTrigger;
	
	public bool LOW_QUALITY;
	
	public GameObject player;
	[HideInInspector]
	public PlayerScript playerScript;
	public GameObject[] bonuses;
	[HideInInspector]
	public Light sceneLight;
	public Light explosionsLight;
	public Light lowQualityLight;
	[HideInInspector]
	public cameraScript camScript;
	public Transform tk2Dcam;
	public GameObject[] randomGeneratedEnemies;
	public GameObject[] shots;
	public GameObject[] playerShots;
	public GameObject smallExplosion;
	public GameObject enemyExplosion;
	public GameObject enemyExplosion2;
	public GameObject enemyExplosion3;
	public GameObject debrisExplosion;
	public GameObject fragmentExplosion;
	public GameObject explosionLookAt;
	
	private float WIDTH;
	private float HEIGHT;
	
	private int fps;
	private float timeCounter;
	private int fpsCounter;
	
	public float ratioW;
	public float ratioH;
	
	//get light color and intensity from level
	private float defaultIntensity;
	private Color defaultColor;
	
	//time managment
	private float time;
	
	/// <summary>
	/// Index 0 is the music source whose clip Awake picks by level; index 4 of audioSources plays
	/// every one-shot clip.
	/// </summary>
	private AudioSource[] audioSource;
	
	//sounds
	public AudioClip winSound;
	
	[HideInInspector]
	public GameObject UIContainer;		// UI elementsy z GUI	
	
	//set levelu pre spawnovanie nepriatelov
	[HideInInspector]
	public LevelSetup levelSetup;
	
	[HideInInspector]
	public FormationManager formationManager;
	
	[HideInInspector]
	public bool gameOver = false;
	
	[HideInInspector]
	public float fake3DmoveY;
	[HideInInspector]
	public float fake3DmoveX;	

	[HideInInspector]
	public Glass glass;
	
	public bool plus1Design=false;
	
	[HideInInspector]
	public AsteroidGenerator asteroidGenerator;
	[HideInInspector]
	public SegmentGenerator segmentGenerator;
	
	[HideInInspector]
	public bool silent = false;		//umoznuje bez vyplynutie music
	
	//scaled delta
	[HideInInspector]
	public float scaledDelta; //zadana scale
	[HideInInspector]
	public float playerScaledDelta; //zadana scale
	
	private float dTime; //delta time
	
	/// <summary>
	/// Sums scaledDelta, so it does not advance while gameTimeScale is 0; playMusic with resume
	/// seeks the music to this many seconds.
	/// </summary>
	private float levelDuration; //uplynuly cas levelu

	//------------------------------
	
	//jednoduchy pool explsozcii	
	private GameObject[] shotExplosionPool;		
	/// <summary>
	/// Each pool is filled once in preinstantiateExplosions, and a slot counts as free whenever its
	/// object is inactive in the hierarchy.
	/// </summary>
	private GameObject[] enemyExplosionPool;		
	private GameObject[] enemy2ExplosionPool;		
	private GameObject[] enemy3ExplosionPool;		
	private GameObject[] debrisExplosionPool;		
	private GameObject[] fragmentExplosionPool;		
	private Explosion[] explosionScript;		
	private Explosion[] enemyExplosionScript;		
	private Explosion[] enemy2ExplosionScript;		
	private Explosion[] enemy3ExplosionScript;		
	private Explosion[] debrisExplosionScript;		
	private Explosion[] fragmentExplosionScript;		
	
	//audiosouces pool
	AudioSource[] audioSources;
	
	/// <summary>
	/// The AudioSources on the child "sounds/coins"; playCoinSound plays the first idle one, and
	/// updateSoundsPitch lowers a raised pitch back toward 1.
	/// </summary>
	AudioSource[] coinSounds;
	//time scale
	public float playerTimeScale = 1;
	/// <summary>
	/// gameTimeScale and playerTimeScale multiply the frame delta into scaledDelta and
	/// playerScaledDelta; updateTimeScales eases them toward their targets.
	/// </summary>
	public float gameTimeScale = 1;
	
	public float targetPlayerTimeScale = 1;
	public float targetGameTimeScale = 1;
	/// <summary>
	/// Target for Unity's own Time.timeScale; setTimeScale changes only this target, and
	/// updateTimeScales eases the real value toward it.
	/// </summary>
	public float targetTimeScale = 1;
	
	//base pool
	private GameObject[] pool;
	/// <summary>
	/// getId returns the current value and then increments it, so the first id handed out is 0.
	/// </summary>
	private int enemy_id;
	
	public Color blinkColor = new Color(1,1,1,1);
	/// <summary>
	/// Lerp rate for the music volume toward musicVolume; IEndRound lowers it to 1.5 to make the
	/// final fade slower.
	/// </summary>
	private float musicFadeOut = 3f;
	
	[HideInInspector]
	public bool enableFmod = true;

	/// <summary>
	/// Default range for distance-based volume: a sound at this distance or farther plays at volume
	/// 0.
	/// </summary>
	private float gunSoundDistance = 25000f;
	
	[HideInInspector] public bool dialog = false;
	[HideInInspector] public bool musicDuringDialog = false;
	/// <summary>
	/// When set, closing a dialog starts EndRound.
	/// </summary>
	[HideInInspector] public bool winOnDialogClose = false;
	
	[HideInInspector]
	public float gameSpeed = 1f;
	[HideInInspector]
	public float playerSpeed = 1f;
	
	/// <summary>
	/// Update eases the music volume toward this value every unpaused frame; IEndRound sets it to 0
	/// so the music fades out.
	/// </summary>
	public float musicVolume = 0.0001f;
	
	public static Transform[] _trans = new Transform[2000000];
	
	/// <summary>
	/// Loaded on the first call to changeToCorpseMaterial and shared by every later call, because
	/// the field is static.
	/// </summary>
	private static Texture dissolveTexture = null;
	private static Texture noiseTexture = null;
	
	
	/// <summary>
	/// Continue and Menu both load "first_scene", and Retry reloads "gameScene"; loadScene resets
	/// Time.timeScale before loading.
	/// </summary>
	void ResultScreenDelegate.resultScreenContinueClicked() {
        loadScene("first_scene");
	}
	
	void ResultScreenDelegate.resultScreenMenuClicked() {
		loadScene("first_scene");
	}
	
	void ResultScreenDelegate.resultScreenRetryClicked() {
		loadScene("gameScene");
	}
	
	/**
	 *umozni se spravit scaled delta ked sa zapne dialog 
	 */ 
	void DialogManagerDelegate.dialogShown() {
		// Zeroing both scales freezes everything driven by scaledDelta or gameSpeed, while
		// Time.timeScale goes to 1 so that WaitForSeconds and the dialog's own timing keep
		// running; updateTimeScales keeps both scales at 0 for as long as dialog is true.
		this.dialog = true;
		this.gameTimeScale = 0f;
		this.playerTimeScale = 0f;
		
		Time.timeScale = 1f;
	}
	
	void DialogManagerDelegate.dialogClosed() {
		// Both scales jump straight to 1 instead of easing, and the music pitch follows
		// gameTimeScale again because musicDuringDialog is cleared.
		this.dialog = false;
		this.gameTimeScale = 1f;
		this.playerTimeScale = 1f;
		this.musicDuringDialog = false;
		
		if(this.winOnDialogClose) {	
			this.EndRound();
		}
	}
		
	/// <summary>
	/// Order matters: loadSounds runs before anything can play, loadLevel finds sceneLight before
	/// its intensity is read, and camScript is found before its LOW_QUALITY flag and setDestination
	/// are used.
	/// </summary>
	void Awake () {
		silent = false;
		
		X.i.normeraAddCredits(0);
		
		Destroy(this.disableOnStart);
		loadSounds();
		
		loadLevel(X.i.Level);
		
		instance=this;
		
		//ziskame WIDTH a HEIGHT
		WIDTH = Screen.width;
		HEIGHT = Screen.height;
		//ziskame WIDTH relativne k 720px
		ratioW =(float)Screen.width/referW;
		//ziskame HEIGHT relativne k 1280px
		ratioH =(float)Screen.height/referH;		
				
		// Requires a child named "_tank_Fly" with a PlayerScript under the player object; without
		// it, this line throws and the rest of Awake does not run.
		playerScript = (PlayerScript)player.transform.FindChild("_tank_Fly").GetComponent(typeof(PlayerScript));
			
		UIContainer = GameObject.Find("UIContainer").gameObject;
		camScript= (cameraScript)Camera.main.GetComponent(typeof(cameraScript));
		
		Application.targetFrameRate = 60;
		defaultIntensity = sceneLight.intensity;
		// The light colour cycles by level, so level 7 with five colours uses index 2.
		defaultColor = LightColors[ X.i.Level % this.LightColors.Length ];
		
		sceneLight.color = defaultColor;
		
		preinstantiateExplosions();
		
		if (camScript.LOW_QUALITY)
			lowQualityLight.gameObject.SetActive(true);
			
		endOfRound = false;	
		// For a 720-pixel-wide screen, the camera's starting destination is (0, 144).
		camScript.setDestination(new Vector2(0,Screen.width/5f));
		
		//score text instatntation
		Instantiate(Resources.Load("prefabs/ui/CreditsText"),
		new Vector3(Screen.width/2f,Screen.height,1),
		Quaternion.identity);

		glass = GameObject.Find("UI/glass").GetComponent<Glass>();

		segmentGenerator = GameObject.Find("SegmentGenerator").GetComponent<SegmentGenerator>();
		
		formationManager = (FormationManager)this.gameObject.GetComponent(typeof(FormationManager));
		audioSource = this.gameObject.GetComponents<AudioSource>();
		// levelMusic, indexed by level modulo levelOrder.Length, gives an index into this object's
		// AudioSources; that source's clip becomes the music on source 0. For example, level 5
		// with four entries in levelOrder reads levelMusic[1].
		audioSource[0].clip = audioSource[this.segmentGenerator.levelMusic[ X.i.Level % this.segmentGenerator.levelOrder.Length]].clip;
		
		this.audioSource[1].clip =null;
		this.audioSource[2].clip =null;
		this.audioSource[3].clip =null;
		
		this.audioSource = this.gameObject.GetComponents<AudioSource>();
		
		//message config
		if(X.i.showStartDialog && X.i.Level < 20) {
			X.createNormeraStartDialogIfNeeded(this.transform, this);
		}
		
		X.i.showStartDialog = false;
	} // end Awake
	
	/// <summary>
	/// Plays only when FMOD is enabled, sound is on, the event name is non-empty, silent is false
	/// and the game menu is closed; the name gets the "event:/" prefix and plays at the world
	/// origin.
	/// </summary>
	public void FMOD_playSound (string _event,float vol) {
		if(enableFmod && X.isSoundOn() && _event != null && _event != string.Empty && !this.silent && !this.camScript.gameMenuOpened) 
		{
				FMOD_StudioSystem.instance.PlayOneShot("event:/"+ _event, Vector3.zero, vol);			
		}		
	}
	
	public void FMOD_playSoundByDistance (string _event, float distance) {
		FMOD_playSoundByDistance(_event, distance, gunSoundDistance);
	}
	
	public void FMOD_playSoundByDistance (string _event, float distance, float activeDistance) {
		// Volume falls off linearly with distance: at 5000 of a 25000 range it is 0.8, and at or
		// beyond the range it stays 0 but the call is still made.
		float vol = 0;
		
		if (distance < activeDistance)
			vol = 1 - distance / activeDistance;
			
		FMOD_playSound(_event, vol);
	}
	
	/// <summary>
	/// Every one-shot clip goes through audioSources[4], so this object needs at least five
	/// AudioSources.
	/// </summary>
	public void playSound(AudioClip _audio,float vol) {
		if(X.isSoundOn() && !this.silent) {
			audioSources[4].PlayOneShot(_audio, vol);
		}
	}	
	
	public void playSoundByDistance(AudioClip _audio, float distance) {
		if(X.isSoundOn() && !this.silent) {
			float vol = 0;

			if (distance < gunSoundDistance)
				vol = 1 - distance / gunSoundDistance;

			audioSources[4].PlayOneShot(_audio, vol);
		}

	}
	
	public void playSoundByDistance(AudioClip _audio, float distance, float activeDistance) {
		if(X.isSoundOn() && !this.silent) {
			float vol = 0;

			if (distance < activeDistance)
				vol = 1 - distance / activeDistance;

			audioSources[4].PlayOneShot(_audio, vol);
		}

	}
	
	/// <summary>
	/// Unlike the clip overloads, this checks only the sound setting and ignores silent.
	/// </summary>
	public void playSound(AudioSource _audio) {
				if(X.isSoundOn()) {
						_audio.Play();						
				}		
	}
	
	public void playMusic(AudioSource _audio, bool resume) {
		if(X.isMusicOn()) {
				if(resume) {
					// Seeks to the elapsed game time, so music restarted after a pause continues
					// where level time is.
					_audio.time = this.levelDuration;
				}
				_audio.Play();				
		}
	}
	
	//funkci getScaledValue pomaha ziskat scalovanu hodnotu
	//do funkcie sa posielaju tieto parametre:
	// level z ktoreho sa startuje scalovanie
	// percentage - percenta oklie sa to bude meniť so zvisajucu level
	public float getScaledValue(float _val, int _level, float _percentage) {
		
		//ba sa netrapim				
		if(X.i.Level+1 < _level)
			return _val;
		
		// The scale grows linearly from _level. Example: value 100, percentage 10, Level 4,
		// _level 2 gives 100 * (1 + 0.1 * 4) = 140.
		return _val * ( 1+(_percentage)/100 * (X.i.Level+2 - _level));
	}
	
	public int getRandomCoinCount(int _min, int _max) {
		
		// The bounds come from getCoinInterval, already scaled by level; Random.Range with ints
		// excludes the upper bound, so the max itself is never returned.
		return UnityEngine.Random.Range(_min, _max);
	}
		
	/// <summary>
	/// Both lookups run in Awake before any play call; the child path "sounds/coins" must exist.
	/// </summary>
	private void loadSounds() {
		
		audioSources = this.gameObject.GetComponents<AudioSource>();
		
		//powerup sounds
		coinSounds = this.gameObject.transform.FindChild("sounds/coins").GetComponents<AudioSource>();
	}
	
	
	// Use this for initialization
	void Start () {
		// Runs after every Awake in the scene; levelDuration is still 0 here, so resuming starts
		// the music from its beginning.
		playMusic(this.audio,true);
	} // end Start
	
	
	void loadLevel(int _ID) {		

		// Takes the level setup from this object and the scene light from the object named
		// "light_environment".
		levelSetup = this.gameObject.GetComponent<LevelSetup>();
				
		sceneLight = GameObject.Find("light_environment").light;
	}
	
	// Update is called once per frame
	void Update () {
		
		dTime = Time.deltaTime;
		
		// The scaled deltas are derived from the scales as they stood before updateTimeScales runs
		// below, so an eased change takes effect one frame later.
		scaledDelta = dTime *  gameTimeScale;
		playerScaledDelta = dTime * playerTimeScale;
		
		if(paused) {
			this.gameObject.audio.volume =  Mathf.Lerp(this.gameObject.audio.volume,0, 10*Time.deltaTime);
		}else{
			this.gameObject.audio.volume =  Mathf.Lerp(this.gameObject.audio.volume, this.musicVolume, this.musicFadeOut*Time.deltaTime);		
		}		
		
		if(this.endOfRound || this.musicDuringDialog) {
			this.gameObject.audio.pitch = 1;
		}else{
			// Slow motion lowers the music pitch with the game, except after the round ends or
			// while music plays during a dialog.
			this.gameObject.audio.pitch = gameTimeScale;
		}
		
		this.levelDuration+= scaledDelta;
		
		this.updateTimeScales();
		
		time+=Time.deltaTime;
	
		fpsCounter++;
		timeCounter += Time.deltaTime;
		
		// The time check keeps speed unchanged during the first second of the scene.
		if(time > 1f) {
			speed = Mathf.Lerp(speed, this.targetSpeed * 0.02f, Time.deltaTime);
		}
		
		// 1500 is the base distance per second; gameSpeed and playerSpeed apply their own time
		// scale to it.
		referSpeed = 1500f * dTime;
		gameSpeed = referSpeed *  gameTimeScale;
		playerSpeed = referSpeed * playerTimeScale;
		
		this.updateLight();
		this.updateSoundsPitch();
	} // end Update
	
	private void updateTimeScales() {
		
		// Each scale eases toward its target at rate 6 per second of delta and snaps to the target
		// once it is within 0.01, so the easing stops instead of creeping forever.
		if(!this.dialog) {
				if(this.targetGameTimeScale != this.gameTimeScale) {
					this.gameTimeScale = Mathf.Lerp(this.gameTimeScale, this.targetGameTimeScale, 6*Time.deltaTime);
					
					if(Mathf.Abs(this.gameTimeScale - this.targetGameTimeScale) < 0.01) {
						this.gameTimeScale = targetGameTimeScale;
					}
				}
				
				if(this.targetPlayerTimeScale != this.playerTimeScale) {
					this.playerTimeScale = Mathf.Lerp(this.playerTimeScale, this.targetPlayerTimeScale, 6*Time.deltaTime);
					
					if(Mathf.Abs(this.playerTimeScale - this.targetPlayerTimeScale) < 0.01) {
						this.playerTimeScale = targetPlayerTimeScale;
					}
				}
				
				if(this.targetTimeScale != Time.timeScale) {
					// Time.deltaTime is already scaled by Time.timeScale, so dividing by
					// Time.timeScale keeps the easing rate steady; at 0.5 the halved delta is
					// doubled back.
					Time.timeScale = Mathf.Lerp(Time.timeScale, this.targetTimeScale, 6*Time.deltaTime * ( 1 / Time.timeScale));
					
					if(Mathf.Abs(Time.timeScale - this.targetTimeScale) < 0.01) {
						Time.timeScale = this.targetTimeScale;
					}
				}
		} else {
			// While a dialog is open, both scales are forced to 0 every frame, whatever their
			// targets are.
			this.gameTimeScale = 0;
			this.playerTimeScale = 0;
		}
	
	}

	public void addBonus(Vector2 pos, BonusType type) {
		
		// A shield bonus turns into credits when the player can hold no shield.
		if((BonusType.BONUS_SHIELD == type) && playerScript.max_shield == 0) {
			type = BonusType.BONUS_CREDITS;
		}
		
		if(BonusType.BONUS_CREDITS == type) {
				
				// The credit amount comes from getCoinInterval and is then drawn at random between
				// its bounds; other bonus types do nothing here.
				Vector2 intr = getCoinInterval((int)PlayerData.bonusCreditsValue);
				
				Pool.Instance.addCredits(new Vector2(pos.x, pos.y), 40, getRandomCoinCount((int)intr.x, (int)intr.y), CreditType.CREDIT); 
				
		} else if(BonusType.BONUS_HP == type) {
				
			Pool.Instance.addCredit(new Vector2(pos.x, pos.y), CreditType.HP, new Vector2(0,0)); 
				
		} else if(BonusType.WIN == type) {
			this.EndRound();
		}
	}
	
	//postupny prechod zo sveltleho to positon dark level
	void updateLight() {
		// Brings back, at rate 5 for intensity and rate 2 for colour, whatever addExpLight or
		// blinkLight changed.
		sceneLight.intensity = Mathf.Lerp(sceneLight.intensity, defaultIntensity,  5* Time.deltaTime);
		sceneLight.color = Color.Lerp(sceneLight.color, defaultColor, 2*Time.deltaTime);
	}


	
	/**
	 *vrati instance commonu 
	 */ 
	public static CommonScript Instance {
		
		get {
			if(instance == null)
				instance = GameObject.Find("Common").GetComponent<CommonScript>();
			
			return instance;
		}
	}
	
	public static void sleep(float len, float scale) {
		
	}
	
	//prechod z default GameF rgb,,norm,,spec to alpha -- ked hrac umrie
	public static void changeObjectColor(GameObject obj, Color newColor) {
		// Recursively walks the descendants only, never the root object's own renderer, and
		// replaces each renderer's material with a new Diffuse material tinted with newColor.
		Transform parentObj = obj.transform;
		
		foreach(Transform child in parentObj) {
			if(child.renderer) {
				child.renderer.material = new Material(Shader.Find("Diffuse"));
				child.renderer.material.color = newColor;
			}
			if(child.childCount > 0) {
				changeObjectColor(child.gameObject, newColor);
			}
		}
	}
	
	//prechod z default GameF rgb,,norm,,spec to alpha -- ked hrac umrie
	public static void changeObjectShader(GameObject obj, string shader, Color newColor) {

		Transform parentObj = obj.transform;
		foreach(Transform child in parentObj) {
			
			// Renderers whose shader name contains "Particle" keep their shader and colour.
			if(child.renderer && !child.renderer.material.shader.name.Contains("Particle")) {
				child.renderer.material.shader = Shader.Find(shader);
				child.renderer.material.color = newColor;
			}
			if(child.childCount > 0) {
				changeObjectShader(child.gameObject, shader, newColor);
			}
		}
	}
	
	public void hitPlayer(float dmg) {
		playerScript.hit( dmg);
	}
	
	public Color getModelColor(GameObject obj) {
		// Depth-first search: it returns the _Color of the first descendant renderer that uses one
		// of these three shaders.
		Transform parentObj = obj.transform;
		
		foreach(Transform child in parentObj) {
			
			if(child.renderer) {
				if(child.renderer.material.shader.name == "Surface/colored_specular_air_units" || child.renderer.material.shader.name == "Surface/Colored Specular" || child.renderer.material.shader.name == "Diffuse") {
					return child.renderer.material.GetColor("_Color");
				}
			}
			
			if(child.childCount > 0) {
				// Nested children are searched too; without a match the result is transparent black.
				Color nestedColor = getModelColor(child.gameObject);
				if(nestedColor != new Color(0,0,0,0)) {
					return nestedColor;
				}
			}
		}
		
		return new Color(0,0,0,0);
	}
	
	public static void changeToCorpseMaterial(GameObject obj, Color newColor) {
		
		// Each texture is loaded only while its static field is still empty, then reused.
		if(!dissolveTexture)
			dissolveTexture = Resources.Load("textures/dissolve") as Texture;
			
		if(!noiseTexture)
			noiseTexture = Resources.Load("textures/noise") as Texture;
		
		Transform parentObj = obj.transform;
		
		foreach(Transform child in parentObj) {
			
			if(child.renderer) {
				
				// Every material slot on the renderer gets the dissolve shader, not only the first
				// one as in the other recursive helpers.
				Material[] materialList = child.renderer.materials;
				
				for (int i = 0; i < materialList.Length; ++i) {
					materialList[i].SetColor("_Color",newColor);
					materialList[i].shader = Shader.Find("Dissolve/Diffuse"); //pouzivame dissolve shader
					materialList[i].SetTexture("_DissolveTex", dissolveTexture);
					materialList[i].SetTexture("_NoiseTex", noiseTexture);
					materialList[i].SetColor("_EdgeColor", new Color(1f,0.2f,0f,1f));
				}
			}

			if(child.childCount > 0) {
				changeToCorpseMaterial(child.gameObject, newColor);
			}
	
		}
	}
	
	public static List<Material> getObjectMaterials(GameObject obj, string shader) {
		// Collects, in tree order, the matching materials from the root's renderer and then from
		// all descendants; only exact shader-name matches are added.
		List<Material> materials = new List<Material>();
		materials.Clear();
	
		//top level obj
		if(obj.renderer) {
				for (int i = 0; i < obj.renderer.materials.Length; ++i) {
					if(obj.renderer.materials[i].shader.name == shader) {
						materials.Add(obj.renderer.materials[i]);
					}
				}
		}
		
		getMaterialsArray(obj, materials, shader);
		
		return materials;
	}
	
	/// <summary>
	/// Adds matches from every descendant depth-first into the caller's list.
	/// </summary>
	private static void getMaterialsArray(GameObject obj, List<Material> materials, string shader) {

		Transform parentObj = obj.transform;
		
		foreach(Transform child in parentObj) {
		
			if(child.renderer) {
				
				for (int i = 0; i < child.renderer.materials.Length; ++i) {
					
					if(child.renderer.materials[i].shader.name == shader) {
						materials.Add(child.renderer.materials[i]);
					}
				}
			}
			
			if(child.childCount > 0) {
				getMaterialsArray(child.gameObject, materials, shader);
			}
		}
	}
	
	//zmeni farbe na surface
	public static void changeSpecularShaderColor(GameObject obj, Color newColor) {
		// Sets _Color on the first material of every descendant renderer, whatever its shader.
		Transform parentObj = obj.transform;
			
		foreach(Transform child in parentObj) {
			if(child.renderer) {
				child.renderer.material.SetColor("_Color",newColor);
			}
			
			if(child.childCount > 0) {
				changeSpecularShaderColor(child.gameObject,newColor);
			}
		}
	}

	
	
	// prechody v optimalizacii duna- start
	public void changeToMobileDiffuse(GameObject obj, Color _color) {
					// Only renderers using one of the three listed shaders switch to
					// Mobile/Diffuse and take the new colour; all others are left as they are.
					Transform parentObj = obj.transform;
		
		foreach(Transform child in parentObj) {
			
			if(child.renderer) {
				
				if(child.renderer.material.shader.name == "Surface/colored_specular_air_units" || child.renderer.material.shader.name == "Surface/Colored Specular" || child.renderer.material.shader.name == "Diffuse") {
					
					child.renderer.material.shader = Shader.Find("Mobile/Diffuse");
					child.renderer.material.color = _color;					
				}
			}
			if(child.childCount > 0) {
				changeToMobileDiffuse(child.gameObject, _color);
			}
	
		}
	}
	
	public Vector2 getCoinInterval(int count) {
		
		// The scaled count is truncated to an int, then spread by creditsRandomInterval percent
		// each way and divided by coinValue; the upper bound gets 1 added, so its truncated value
		// can still be drawn by the exclusive Random.Range.
		count = (int)getScaledValue(count, PlayerData.coinScaleStart, PlayerData.coinScalePercentage);
		Vector2 interval =  new Vector2( 
				(int)(count*(1-PlayerData.creditsRandomInterval/100)/PlayerData.coinValue),
				(int)(count*(1+PlayerData.creditsRandomInterval/100)/PlayerData.coinValue) +1
		);
		
		return interval;
	}
	//special schili pri stlaceni button special
	public void activateSpecial() {
		
		// deactivateSpecial turns off the colour effect and plus1Design but does not reset
		// energyDecDelay.
		playerScript.energyDecDelay = 1f;
		
		//zapne sa eighties effect na kameru
		camScript.gameObject.GetComponent<ColorCorrectionEffect>().enabled = true;
		plus1Design = true;
		
	}
	
	//rezet efektu na originalny
	public void deactivateSpecial() {
	
		//vypne sa eighites efekr
		camScript.gameObject.GetComponent<ColorCorrectionEffect>().enabled = false;
			
		plus1Design = false;
	}
	
	
	// prechody v optimalizacii duna- koniec
	
	
	public void changeToDiffuse(GameObject obj, Color _color) {
	
			// Unlike changeToMobileDiffuse, only the two specular shaders are switched to Diffuse.
			Transform parentObj = obj.transform;
		
		foreach(Transform child in parentObj) {
			
			if(child.renderer) {
				
				//nastava aj na mobiloch
				if(child.renderer.material.shader.name == "Surface/colored_specular_air_units" || child.renderer.material.shader.name == "Surface/Colored Specular")
				{
					child.renderer.material.shader = Shader.Find("Diffuse");
					child.renderer.material.color = _color;					
				}
			}
			if(child.childCount > 0) {
				changeToDiffuse(child.gameObject, _color);
			}
		}
	}	
	
	public void addExpLight() {
		// In low quality the flash is skipped, but the cap of 2 still applies; updateLight then
		// eases the intensity back to its default.
		if(!camScript.LOW_QUALITY)
			this.sceneLight.intensity += 0.3f;
		
		if(this.sceneLight.intensity > 2f) {
			this.sceneLight.intensity = 2f;
		}
	}
	
	public void addExpLight(float _intensity) {
		if(!camScript.LOW_QUALITY)
			this.sceneLight.intensity += _intensity;
		
		if(this.sceneLight.intensity > 2f) {
			this.sceneLight.intensity = 2f;
		}
	}
	
	//nazvesne zmeni na zapuis a nasledne po case opati intenzitu postupne
	public void blinkLight(float _intensity, Color _color) {
		// Sets the light at once, and updateLight fades it back over the next frames; in low
		// quality nothing changes.
		if(!camScript.LOW_QUALITY) {
			this.sceneLight.intensity = _intensity;
			this.sceneLight.color =  _color;
		}
	}
	
	//nastavi predom danu rychlost 
	public void setSpeed(float _speed) {
		this.targetSpeed = _speed;
	}
	
	
	//vrati nahodneho generovaneho nepriatela
	public GameObject getRandomEnemy()  {
		// The integer Random.Range excludes its upper bound, so any index can be picked; an empty
		// array throws.
		return randomGeneratedEnemies[UnityEngine.Random.Range(0, randomGeneratedEnemies.Length)];
	}
	
	//instatiacia explozii na startu,textury sa nenaconet CLASS ()
	private void preinstantiateExplosions() {
		
		Vector3 explosionInitPos = Vector3.zero;
		
		// Pool sizes are fixed at 20 shot, 15 for each enemy type, 5 debris and 15 fragment
		// explosions; these caps limit how many of each can show at once.
		shotExplosionPool = new GameObject[20];
		explosionScript  = new Explosion[20];
		
		for(int i = 0; i < shotExplosionPool.Length; i++ ) {
			shotExplosionPool[i] = Instantiate(smallExplosion, explosionInitPos, Quaternion.identity) as GameObject;
			explosionScript[i] = shotExplosionPool[i].GetComponent(typeof(HTExplosion)) as Explosion;
			// Shot explosions lose their collider and start inactive, so all 20 are free at once.
			MonoBehaviour.Destroy(shotExplosionPool[i].collider);
			shotExplosionPool[i].SetActive(false);
		}
		
		enemyExplosionPool = new GameObject[15];
		enemyExplosionScript  = new Explosion[15];
		// Enemy and debris explosions are left active after creation, so they count as free only
		// after they become inactive.
		for(int i = 0; i < enemyExplosionPool.Length; i++ ) {
			enemyExplosionPool[i] = Instantiate(enemyExplosion, explosionInitPos, Quaternion.identity) as GameObject;
			enemyExplosionScript[i] = enemyExplosionPool[i].GetComponent(typeof(HTExplosion)) as Explosion;
		}		
		
		enemy2ExplosionPool = new GameObject[15];
		enemy2ExplosionScript  = new Explosion[15];
		for(int i = 0; i < enemy2ExplosionPool.Length; i++ ) {
			enemy2ExplosionPool[i] = Instantiate(enemyExplosion2, explosionInitPos, Quaternion.identity) as GameObject;
			enemy2ExplosionScript[i] = enemy2ExplosionPool[i].GetComponent(typeof(HTExplosion)) as Explosion;
		}
		
		enemy3ExplosionPool = new GameObject[15];
		enemy3ExplosionScript  = new Explosion[15];
		for(int i = 0; i < enemy3ExplosionPool.Length; i++ ) {
			enemy3ExplosionPool[i] = Instantiate(enemyExplosion3, explosionInitPos, Quaternion.identity) as GameObject;
			enemy3ExplosionScript[i] = enemy3ExplosionPool[i].GetComponent(typeof(HTExplosion)) as Explosion;
		}
		
		debrisExplosionPool = new GameObject[5];
		debrisExplosionScript  = new Explosion[5];
		for(int i = 0; i < debrisExplosionPool.Length; i++ ) {
			debrisExplosionPool[i] = Instantiate(debrisExplosion, explosionInitPos, Quaternion.identity) as GameObject;
			debrisExplosionScript[i] = debrisExplosionPool[i].GetComponent(typeof(HTExplosion)) as Explosion;
			// Debris explosions are turned 90 degrees about X.
			debrisExplosionPool[i].transform.rotation = Quaternion.Euler(90,0,0);
		}
		
		fragmentExplosionPool = new GameObject[15];
		fragmentExplosionScript  = new Explosion[15];
		for(int i = 0; i < fragmentExplosionPool.Length; i++ ) {
			fragmentExplosionPool[i] = Instantiate(fragmentExplosion, explosionInitPos, Quaternion.identity) as GameObject;
			fragmentExplosionScript[i] = fragmentExplosionPool[i].GetComponent(typeof(_2DExplosion)) as Explosion;
			fragmentExplosionPool[i].SetActive(false);
		}
		
	}
	
	//z arrau explosionu zisai prvu volnu
	private int getExplosionFromPool(GameObject[] _explosions) {
		// Returns the first inactive slot, or -1 when every slot is in use.
		int freeIndex = -1;
		
		for(int i = 0; i < _explosions.Length; i++) {
			if(!_explosions[i].activeInHierarchy) {
				return i;
			}
		}
		return freeIndex;
	}
	
	// vytvorenie explosi  - SHot (default)a Enemy
	public void addExplosion(Vector3 _pos, float _scale, ExplosionType explosionType) {
		
		GameObject[] _pool;
		Explosion[] _scriptPool = null;
		if(explosionType == ExplosionType.SHOT) {
			_pool = this.shotExplosionPool;
			// Shot explosions have no script array, so _scale has no effect on them.
			_scriptPool = null;
		} else 
		if( explosionType == ExplosionType.ENEMY_01) {
			_pool = this.enemyExplosionPool;
			_scriptPool = this.enemyExplosionScript;
		} else 
		if( explosionType == ExplosionType.ENEMY_02) {
			_pool = this.enemy2ExplosionPool;
			_scriptPool = this.enemy2ExplosionScript;
		} else 
		if( explosionType == ExplosionType.ENEMY_03) {
			_pool = this.enemy3ExplosionPool;
			_scriptPool = this.enemy3ExplosionScript;
		} else 
		if( explosionType == ExplosionType.DEBRIS) {
			_pool = this.debrisExplosionPool;
			_scriptPool = this.debrisExplosionScript;
		} else  
		if( explosionType == ExplosionType.FRAGMENT) {
			_pool = this.fragmentExplosionPool;
			_scriptPool = this.fragmentExplosionScript;
			// A fragment explosion flashes the scene light by 1 even when no pool slot is free.
			addExpLight(1);
		} else {
			// Any other type falls back to the ENEMY_01 pool.
			_pool = this.enemyExplosionPool;
			_scriptPool = this.enemyExplosionScript;
		}
		
		int idx = getExplosionFromPool(_pool);
		
		if(idx != -1) {
			
			// The slot is moved into place before it is activated, so it appears at the new
			// position.
			_pool[idx].transform.position = _pos;
			
			if(_scriptPool != null)
				_scriptPool[idx].setSize(new Vector3(_scale,_scale,_scale));
			
			_pool[idx].SetActive(true);
			
		}else{
			// When the pool is full, the explosion is dropped without an error.
			return;
		}
		return;
	}
	
	public void playExplosionSound() {

	}
	
	public void playFFSound(int id) {
		// id must be a valid index into coinSounds.
		playSound(coinSounds[id]);
	}
	
	public void playCoinSound() {
		for(int i = 0; i < coinSounds.Length; i++) {
			if(coinSounds[i].isPlaying == false) {
				// The first idle coin source plays with its pitch raised by 0.05, so quick pickups
				// rise in pitch; updateSoundsPitch lowers it back toward 1 once the source is idle.
				coinSounds[i].pitch += 0.05f;
				playSound(coinSounds[i]);
				break;
			}
		}
	}
	
	private void updateSoundsPitch() {
		for(int i = 0; i < coinSounds.Length; i++) {
			if(coinSounds[i].isPlaying == false && coinSounds[i].pitch > 1) {
				// Uses scaledDelta, so pitch recovery pauses while game time is frozen; a pitch of
				// 1.2 takes 0.4 seconds at scale 1 and can end slightly below 1.
				coinSounds[i].pitch -= ( scaledDelta * 0.5f );
			}
		}
		
	}

	//time scale
	public void setTimeScale(float _scale) {
		// These setters change only the targets; updateTimeScales eases the real values toward
		// them unless a dialog is open.
		targetTimeScale =  _scale;
	}
	
	public void setGameTimeScale(float _scale) {
		targetGameTimeScale =  _scale;
	}
	
	public void setPlayerTimeScale(float _scale) {
		targetPlayerTimeScale = _scale;
	}
	
	public Transform getNavPoint(int _id) {
		return camScript.getNavPoint(_id);
	}

	public void EndRound() {
		// After game over nothing happens, and IEndRound's own endOfRound check makes repeated
		// calls run the sequence only once.
		if(!this.gameOver) {
			StartCoroutine(IEndRound());
		}
	}

	IEnumerator IEndRound() {
		if(!endOfRound) {
			
			this.setGameTimeScale(1f);
			
			//ak je pauznuta, unpausne sa
			this.paused = false;
			
			endOfRound = true;
			// WaitForSeconds follows Time.timeScale, so these pauses stretch if setTimeScale has
			// slowed the game.
			yield return new WaitForSeconds(1.0f);
			this.setGameTimeScale(0.1f);
			this.setPlayerTimeScale(0.1f);

			yield return new WaitForSeconds(0.5f);
			camScript.EnableMotionBlur(true);
			playerScript.activateTrail(true);
			
			
			// levelEndDialog is indexed by Level, for levels below 20.
			if(X.i.Level < 20 && segmentGenerator.levelEndDialog[X.i.Level] > 0) {
				showDialog(segmentGenerator.levelEndDialog[X.i.Level]);	
			}
			
			yield return new WaitForSeconds(1.0f);
			
			// Polls every 0.1 seconds until any end-of-level dialog is closed.
			while(this.dialog) {
				yield return new WaitForSeconds (0.1f);
			}
			
			this.setGameTimeScale( 0.1f );
			this.setPlayerTimeScale( 0.1f );
			camScript.fieldOfWiev = 63f;
			
			// The later 1.5 targets replace the 0.1 ones, so the scales ease toward 1.5 while the
			// camera flies 20000 units ahead on z.
			this.setGameTimeScale(1.5f);
			this.setPlayerTimeScale(1.5f);
			
			camScript.setDestination(new Vector2(player.transform.position.x, player.transform.position.z + 20000f));
			
			FMOD_playSound("movement/Fly-by",1);
			
			this.musicVolume = 0f;
			this.musicFadeOut = 1.5f;
			
			setSpeed(0);
			
			yield return new WaitForSeconds(1.0f);
			
			X.i.totalKills+=this.enemiesKilled;
			X.i.totalCoins+=this.coinsCollected;
			
			playSound(this.winSound, 1f);
			
			// From here on, playSound and FMOD_playSound stay quiet; playSound(AudioSource) does
			// not check this flag.
			silent = true;
			
			yield return new WaitForSeconds(0.5f);
			
			X.createNormeraResultWindow(this, true, this.coinsCollected, X.i.totalCoins, this.enemiesKilled, X.i.totalKills, structuresDestroyed);
		
			X.i.showStartDialog = true;
			// The level advances and is saved only after the result window is created, and the
			// start-dialog flag is set for the next scene.
			X.i.Level++;
			X.saveData();
			
			yield return new WaitForSeconds(3.0f);
		} 	
	}
	
	public bool isPointInScreen(Vector3 _pos3D) {
		Vector2 screenPos = Camera.main.WorldToScreenPoint(_pos3D);
		
		// The comparisons are strict, so a point exactly on a screen edge counts as outside.
		if(screenPos.x > 0 && screenPos.x < Screen.width && screenPos.y > 0 && screenPos.y < Screen.height) {


			return true;
		}

		return false;
	}
	
	public bool isPointInScreen(Vector2 _pos) {
		
		if(_pos.x > 0 && _pos.x < Screen.width && _pos.y > 0 && _pos.y < Screen.height) {

			return true;
		}

		return false;
	}
	  

	public bool isPointInShootingArea(Vector2 _pos) {

		// Accepts x from minus one screen width to two widths and y from 20% below to 20% above
		// the screen; the player version below stops y at the top edge.
		if(_pos.x > -Screen.width && _pos.x < Screen.width*2 && _pos.y > Screen.height*-0.2f && _pos.y < Screen.height*1.2f) {
			return true;
		}

		return false;
	}
	
	public bool isPointInPlayerShootingArea(Vector2 _pos) {

		if(_pos.x > -Screen.width && _pos.x < Screen.width*2 && _pos.y > Screen.height*-0.2f && _pos.y < Screen.height) {
			return true;
		}

		return false;
	}	
	
	public  void loadScene(string scene) {
		// Resetting the scale keeps the loading coroutine and its animation running at normal
		// speed after slow motion.
		Time.timeScale = 1;
		
		StartCoroutine(loadAsyncScene(scene));
	}
	
	IEnumerator loadAsyncScene(string scene) {

		loading_ixnerix lr = X.showLoading();

		AsyncOperation async = Application.LoadLevelAsync(scene);
		
		Time.timeScale = 1;

		// Animates the loading object once per frame until the new scene has finished loading.
		while (!async.isDone) {

			lr.doAnim();

			yield return null;

		}
	}
	
	public int getId() {
		return enemy_id++;
	}
	
	IEnumerator showStartDialog(float wait) {
		// Does the same start-dialog check as Awake, after a fixed 0.2-second delay.
		yield return new WaitForSeconds(0.2f);
		
		if(X.i.showStartDialog) {
			X.createNormeraStartDialogIfNeeded(this.transform, this);
		}
		
		X.i.showStartDialog = false;
	}
	
	/**
	 *zobrazi sa text dialogu, tento sa automaticky uzavrie, ak sa snazi najst predom n definovany
	 *vrati sa false ak vsetky texty boli vyuzite
	 */ 
	public  bool showDialog(int id) {
		
		// Levels above 19 have no story dialogs and return false at once.
		if(X.i.Level > 19) {
			return false;
		}
		
		try {
			System.Type miType = typeof(DialogManager);
			// For Level 2 and id 3, the name is "STORY_3_3", read by reflection as a static field
			// of DialogManager.
			string nameValStart = "STORY_" + (X.i.Level+1) + "_" + id;
			System.Reflection.FieldInfo field= miType.GetField(nameValStart);
			string text = (string)field.GetValue(null);
			
			X.createNormeraDialog(this.transform, this, text);
			
			return true;
		} catch (System.Exception e) {
			// A missing field makes field null, so GetValue throws; the exception is logged and
			// the method returns false.
			Debug.Log("dialog Exception " + e);
			
			return false;
			}
	}
}
