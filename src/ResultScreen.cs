/*
 * Builds and animates the end-of-level result window: a fixed list of five score rows, a win or
 * fail badge, the result title and buttons. createWindow instantiates the prefab, and Awake, which
 * runs during that instantiation, caches the child text meshes and builds objectsToShow. The
 * caller should then call setLevelResult, which picks the badge and records its resting size,
 * before animateBadge. animateBadge puts everything in its enlarged, transparent start state and
 * starts two coroutines. One releases the rows at intervals. The other waits until Update reports
 * that every row has landed, then lets Update animate the badge, shake the camera and flash the
 * overlay. Each button tells the delegate and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultScreen : MonoBehaviour {
    
    /// <summary>
    /// Rate at which Update decays the shake amplitude. Each frame maxShaking keeps (1 - 6 * 0.016)
    /// = 0.904 of itself, so a 20-unit shake falls to 0.1 or below after 53 frames.
    /// </summary>
    private const float shakingSpeed = 6f;
	/// <summary>
	/// Camera that Update moves to produce the shake.
	/// </summary>
	public tk2dCamera resultScreenCam;
	/// <summary>
	/// Each row object must have children named "value", "label" and "icon", because Awake looks
	/// them up by those names.
	/// </summary>
	public GameObject creditsCollected;
	public GameObject creditsCollectedTotal;
	public GameObject enemiestKilled;
	public GameObject enemiestKilledTotal;
	public GameObject structuresDestroyed;
	
	public tk2dTextMesh levelResultTxt;
	public tk2dTextMesh levelNumber;
	
	/// <summary>
	/// Resting scale of the title, captured at the end of Awake before any enlargement; the badge
	/// animation eases back to it and snaps to it at the end.
	/// </summary>
	private Vector3 levelResultTxtDefScale;
	
	public GameObject badgeWinGO;
	public GameObject badgeFailGO;
	
	/// <summary>
	/// Each button needs a "ButtonGraphic/Text" child holding a tk2dTextMesh for
	/// changeTextInButton.
	/// </summary>
	public GameObject btn_continue;
	public GameObject btn_retry;
	public GameObject btn_menu;
	
	private tk2dSlicedSprite badgeWinSprite;
	private tk2dSlicedSprite badgeWinSpriteLightOverlay;
	private tk2dSlicedSprite badgeWinShadow;
	
	private tk2dSlicedSprite badgeFailSprite;
	private tk2dSlicedSprite badgeFailShadow;
	/// <summary>
	/// Shadow alpha as set in the prefab. setLevelResult records it and the badge animation fades
	/// the shadow back to it instead of to 1.
	/// </summary>
	private float currentBadgeShadowDefOpacity;
	
	/// <summary>
	/// Indexes into badgeWin and badgeFail, which Awake fills with the sprite first and the shadow
	/// second.
	/// </summary>
	private int BADGE_SPRITE = 0;
	private int BADGE_SHADOW = 1;
	
	public ParticleSystem smoke;
	public ParticleSystem smoke_ring;
	public GameObject light_rays;
	
	/// <summary>
	/// Start multiplier for the badge dimensions, the title scale and each row's parent scale. For
	/// example, a 100x100 badge begins at 300x300 and eases back down.
	/// </summary>
	private float maxBadgeSize = 3f;
	/// <summary>
	/// The shadow instead starts at a tenth of its size and grows back.
	/// </summary>
	private float minShadowSize = .1f;
	
	/// <summary>
	/// Base lerp speed and the starting arrivingAcceleration. At 0.016 s per frame, 20 * 0.016
	/// closes 32% of the remaining gap each frame. Alpha fades use half of it.
	/// </summary>
	private float badgeEffectSpeed = 20f;
	/// <summary>
	/// Per-frame growth of arrivingAcceleration. Starting from 20, 20 * 1.08^n * 0.016 reaches 1
	/// after 15 frames, and from then on Mathf.Lerp clamps and the position lands on its target.
	/// </summary>
	private float arrivingAccelerationDef = 1.08f;
	/// <summary>
	/// Height added to the badge sprite and the title so they slide down to y = 0.
	/// </summary>
	private float arrivingOffset = 50f;
	
	
	/// <summary>
	/// Resting sizes recorded by setLevelResult before animateBadge enlarges them.
	/// </summary>
	private Vector2 currentBadgeDefaultDimensions;
	private Vector2 currentBadgeShadowDefaultDimensions;
	
	/// <summary>
	/// Points at badgeWin or badgeFail. It stays null until setLevelResult runs, which animateBadge
	/// and the badge branch of Update both depend on.
	/// </summary>
	private List<tk2dSlicedSprite> currentBadge;
	
	private List<tk2dSlicedSprite> badgeWin = new List<tk2dSlicedSprite>();
	private List<tk2dSlicedSprite> badgeFail = new List<tk2dSlicedSprite>();
	
	private tk2dTextMesh val_creditsCollected;
	private tk2dTextMesh val_creditsCollectedTotal;
	private tk2dTextMesh val_enemiestKilled;
	private tk2dTextMesh val_enemiestKilledTotal;
	private tk2dTextMesh val_structuresDestroyed;
	
	private tk2dTextMesh label_creditsCollected;
	private tk2dTextMesh label_creditsCollectedTotal;
	private tk2dTextMesh label_enemiestKilled;
	private tk2dTextMesh label_enemiestKilledTotal;
	private tk2dTextMesh label_structuresDestroyed;
	
	/// <summary>
	/// Set by createWindow. It may be null, so each button handler checks it.
	/// </summary>
	private ResultScreenDelegate theDelegate;
	
	
	private ResultScreenLevelResultTYpe result;
	
	
	/// <summary>
	/// Rows in cascade order. doCascadeAnim releases them in this order, and Update counts the
	/// finished ones.
	/// </summary>
	private List<ResultScreenObj> objectsToShow = new List<ResultScreenObj>();
	
	
	
	
	/// <summary>
	/// Every lookup below requires the named children to exist in the prefab. All values start at 0
	/// and the labels are localized here, so setValue only needs to be called for real results.
	/// </summary>
	void Awake() {
		val_creditsCollected = getValueTextMesh(creditsCollected);
		val_creditsCollectedTotal = getValueTextMesh(creditsCollectedTotal);
		val_enemiestKilled = getValueTextMesh(enemiestKilled);
		val_enemiestKilledTotal = getValueTextMesh(enemiestKilledTotal);
		val_structuresDestroyed = getValueTextMesh(structuresDestroyed);
		
		label_creditsCollected = getLabelTextMesh(creditsCollected);
		label_creditsCollectedTotal = getLabelTextMesh(creditsCollectedTotal);
		label_enemiestKilled = getLabelTextMesh(enemiestKilled);
		label_enemiestKilledTotal = getLabelTextMesh(enemiestKilledTotal);
		label_structuresDestroyed = getLabelTextMesh(structuresDestroyed);
		
		badgeWinSprite = badgeWinGO.transform.FindChild("graphics").GetComponent<tk2dSlicedSprite>();
		badgeWinSpriteLightOverlay = badgeWinGO.transform.FindChild("graphics_overlay").GetComponent<tk2dSlicedSprite>();
		badgeWinShadow = badgeWinGO.transform.FindChild("shadow").GetComponent<tk2dSlicedSprite>();
		
		badgeWin.Add(badgeWinSprite);
		badgeWin.Add(badgeWinShadow);
		
		badgeFailSprite = badgeFailGO.transform.FindChild("graphics").GetComponent<tk2dSlicedSprite>();
		badgeFailShadow = badgeFailGO.transform.FindChild("shadow").GetComponent<tk2dSlicedSprite>();
		
		badgeFail.Add(badgeFailSprite);
		badgeFail.Add(badgeFailShadow);
		
		badgeWinGO.SetActive(false);
		badgeFailGO.SetActive(false);
		
		// The light overlay stays hidden until the badge lands and the flash begins.
		badgeWinSpriteLightOverlay.gameObject.SetActive(false);
		
		setValue(ResultScreenItemType.Credits_Collected, 0);
		setValue(ResultScreenItemType.Credits_Collected_Total, 0);
		setValue(ResultScreenItemType.Enemies_Killed, 0);
		setValue(ResultScreenItemType.Enemies_Killed_Total, 0);
		setValue(ResultScreenItemType.Structures_Destroyed, 0);
		
		setLabelText(ResultScreenItemType.Credits_Collected, LocalizationManager.i.GetText(LString.CREDITS_COLLECTED));
		setLabelText(ResultScreenItemType.Credits_Collected_Total, LocalizationManager.i.GetText(LString.CREDITS_COLLECTED_TOTAL));
		setLabelText(ResultScreenItemType.Enemies_Killed, LocalizationManager.i.GetText(LString.ENEMIES_KILLED));
		setLabelText(ResultScreenItemType.Enemies_Killed_Total, LocalizationManager.i.GetText(LString.ENEMIES_DESTROYED_TOTAL));
		setLabelText(ResultScreenItemType.Structures_Destroyed, LocalizationManager.i.GetText(LString.BUILDINGS_DESTROYED));
		
		startTime = Time.time;
		
		changeTextInButton(btn_continue, LocalizationManager.i.GetText(LString.CONTINUE));
		changeTextInButton(btn_retry, LocalizationManager.i.GetText(LString.RETRY));
		changeTextInButton(btn_menu, LocalizationManager.i.GetText(LString.HANGAR));
		
		// One row object per score line, pairing its parent, icon, label and value.
		ResultScreenObj val_credits = new ResultScreenObj();
		ResultScreenObj structures = new ResultScreenObj();
		ResultScreenObj val_enemies = new ResultScreenObj();
		ResultScreenObj val_credits_total = new ResultScreenObj();
		ResultScreenObj val_enemies_total = new ResultScreenObj();
		
		// An idx of 3 or more selects the second score sound in doCascadeAnim. With these values,
		// the two totals rows get that sound.
		val_credits.idx = 0;
		structures.idx = 1;
		val_enemies.idx = 2;
		val_credits_total.idx = 3;
		val_enemies_total.idx = 4;
		
		val_credits.parent = creditsCollected;
		structures.parent = structuresDestroyed;
		val_enemies.parent = enemiestKilled;
		val_credits_total.parent = creditsCollectedTotal;
		val_enemies_total.parent = enemiestKilledTotal;
		
		val_credits.icon = getIconSprite(creditsCollected);
		structures.icon = getIconSprite(structuresDestroyed);
		val_enemies.icon = getIconSprite(enemiestKilled);
		val_credits_total.icon = getIconSprite(creditsCollectedTotal);
		val_enemies_total.icon = getIconSprite(enemiestKilledTotal);
		
		val_credits.value = val_creditsCollected;
		structures.value = val_structuresDestroyed;
		val_enemies.value = val_enemiestKilled;
		val_credits_total.value = val_creditsCollectedTotal;
		val_enemies_total.value = val_enemiestKilledTotal;
		
		val_credits.label = label_creditsCollected;
		structures.label = label_structuresDestroyed;
		val_enemies.label = label_enemiestKilled;
		val_credits_total.label = label_creditsCollectedTotal;
		val_enemies_total.label = label_enemiestKilledTotal;
		
		// The order of adding is the order in which the rows appear: credits, structures, enemies,
		// then the two totals.
		objectsToShow.Add(val_credits);
		objectsToShow.Add(structures);
		objectsToShow.Add(val_enemies);
		objectsToShow.Add(val_credits_total);
		objectsToShow.Add(val_enemies_total);
		
		
		levelResultTxtDefScale = levelResultTxt.scale;
	}
	
	/// <summary>
	/// Shows the title, badge and buttons for the result, with only Continue on success and only
	/// Retry and Hangar on failure. Call it before animateBadge. If called afterwards, it would
	/// record the enlarged badge size as the resting size.
	/// </summary>
	public void setLevelResult(ResultScreenLevelResultTYpe res) {
		this.result = res;
		
		if (res == ResultScreenLevelResultTYpe.Success) {
			levelResultTxt.text = LocalizationManager.i.GetText(LString.RESULT_SUCCESS);
			currentBadge = badgeWin;
			badgeWinGO.SetActive(true);
			badgeFailGO.SetActive(false);
			
			btn_continue.SetActive(true);
			btn_menu.SetActive(false);
			btn_retry.SetActive(false);
		}
		else {
			levelResultTxt.text = LocalizationManager.i.GetText(LString.RESULT_FAILED);
			currentBadge = badgeFail;
			badgeWinGO.SetActive(false);
			badgeFailGO.SetActive(true);
			
			btn_continue.SetActive(false);
			btn_menu.SetActive(true);
			btn_retry.SetActive(true);
		}
		
		// Copies the current badge and shadow sizes and the shadow alpha, so that Update has fixed
		// targets to ease back to.
		currentBadgeDefaultDimensions = new Vector2(currentBadge[BADGE_SPRITE].dimensions.x, currentBadge[BADGE_SPRITE].dimensions.y);
		currentBadgeShadowDefaultDimensions = new Vector2(currentBadge[BADGE_SHADOW].dimensions.x, currentBadge[BADGE_SHADOW].dimensions.y);
		currentBadgeShadowDefOpacity = currentBadge[BADGE_SHADOW].color.a;
	}
	
	private void changeTextInButton(GameObject go, string txt) {
		GameObject btnGraphics = go.transform.FindChild("ButtonGraphic").gameObject;
		
		GameObject txtGraphics = btnGraphics.transform.FindChild("Text").gameObject;
		tk2dTextMesh tm = txtGraphics.GetComponent<tk2dTextMesh>();
		tm.text = txt;
	}
	
	/// <summary>
	/// Puts the window at the screen centre, with both coordinates divided by X.i.ratioW, at z =
	/// -150. This is the same position createWindow uses.
	/// </summary>
	public void centerWindow() {
		gameObject.transform.position = new Vector3(Screen.width / 2f / X.i.ratioW, Screen.height / 2f / X.i.ratioW, -150);
	}
	
	/// <summary>
	/// Loads and instantiates the ResultScreen prefab. Awake has already run by the time
	/// GetComponent returns, so only the delegate is left to assign.
	/// </summary>
	public static ResultScreen createWindow(ResultScreenDelegate _delegate) {
		GameObject go = Instantiate(Resources.Load("prefabs/ui/ResultScreen"), new Vector3(Screen.width / 2f / X.i.ratioW, Screen.height / 2f / X.i.ratioW, -150f), Quaternion.identity) as GameObject;
		ResultScreen resultScreen = go.GetComponent<ResultScreen>();
		resultScreen.theDelegate = _delegate;
		return resultScreen;
	}
	
	private tk2dTextMesh getValueTextMesh(GameObject obj) {
		return obj.transform.FindChild("value").gameObject.GetComponent<tk2dTextMesh>();
	}
	
	private tk2dTextMesh getLabelTextMesh(GameObject obj) {
		return obj.transform.FindChild("label").gameObject.GetComponent<tk2dTextMesh>();
	}
	
	private tk2dSprite getIconSprite(GameObject obj) {
		return obj.transform.FindChild("icon").gameObject.GetComponent<tk2dSprite>();
	}
	
	
	/// <summary>
	/// Destroying the object also stops its running coroutines, including pending delayed sounds.
	/// </summary>
	private void closeWindow() {
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The click sound and the delegate call happen before the window is destroyed. retryClicked
	/// and menuClicked follow the same order.
	/// </summary>
	public void continueClicked() {
		X.playSound("menu/button", 1f);
		
		if (theDelegate != null) {
			theDelegate.resultScreenContinueClicked();
		}
		
		closeWindow();
	}
	
	public void retryClicked() {
		X.playSound("menu/button", 1f);
		
		if (theDelegate != null) {
			theDelegate.resultScreenRetryClicked();
		}
		
		closeWindow();
	}
	
	public void menuClicked() {
		X.playSound("menu/button", 1f);
		
		if (theDelegate != null) {
			theDelegate.resultScreenMenuClicked();
		}
		
		closeWindow();
	}
	
	
	/// <summary>
	/// The delay runs in a coroutine on this window, so the sound is lost if the window is
	/// destroyed first.
	/// </summary>
	public void playSoundDelayed(string sound, float delay) {
		StartCoroutine(doPlaySoundDelayed(sound, delay));
	}
	
	IEnumerator doPlaySoundDelayed(string sound, float delay) {
		yield return new WaitForSeconds(delay);
		
		X.playSound(sound, 1f);
	}
	
	
	/// <summary>
	/// Produces the localized LEVEL text, a space and the number, for example "&lt;LEVEL&gt; 5".
	/// </summary>
	public void setLevelNumber(int _levelNumber) {
		levelNumber.text = LocalizationManager.i.GetText(LString.LEVEL) + " " + _levelNumber;
	}
	
	/// <summary>
	/// Writes str to the label for the given type. Any other type falls to the default case and is
	/// ignored, as in setValue.
	/// </summary>
	public void setLabelText(ResultScreenItemType type, string str) {
		switch (type)
		{
			case ResultScreenItemType.Credits_Collected:
				label_creditsCollected.text = str;
				break;
			case ResultScreenItemType.Credits_Collected_Total:
				label_creditsCollectedTotal.text = str;
				break;
			case ResultScreenItemType.Enemies_Killed:
				label_enemiestKilled.text = str;
				break;
			case ResultScreenItemType.Enemies_Killed_Total:
				label_enemiestKilledTotal.text = str;
				break;
			case ResultScreenItemType.Structures_Destroyed:
				label_structuresDestroyed.text = str;
				break;
			default:
			break;
		}
	}
	
	/// <summary>
	/// Writes the number as plain decimal text into the value mesh for the given type.
	/// </summary>
	public void setValue(ResultScreenItemType type, int val) {
		switch (type)
		{
			case ResultScreenItemType.Credits_Collected:
				val_creditsCollected.text = ""+val;
				break;
			case ResultScreenItemType.Credits_Collected_Total:
				val_creditsCollectedTotal.text = ""+val;
				break;
			case ResultScreenItemType.Enemies_Killed:
				val_enemiestKilled.text =""+val;
				break;
			case ResultScreenItemType.Enemies_Killed_Total:
				val_enemiestKilledTotal.text = ""+val;
				break;
			case ResultScreenItemType.Structures_Destroyed:
				val_structuresDestroyed.text = ""+val;
				break;
			default:
			break;
		}
	}
	

	/// <summary>
	/// Per-row animation state. The cascade sets animating, and Update clears it and sets
	/// finishedAnimating once the icon is almost opaque.
	/// </summary>
	public class ResultScreenObj {
		
		public GameObject parent;
		
		public int idx = -1;
			
		public tk2dSprite icon;
		public tk2dTextMesh label;
		public tk2dTextMesh value;
		
		public bool animating = false;
		public bool finishedAnimating = false;
		public bool shaking = false;
			
		public float arrivingAcceleration;
	}
	
	/// <summary>
	/// Set by doAnimateBadge once every row has finished, and cleared by Update when the badge
	/// lands.
	/// </summary>
	bool animatingBadge = false;
	float arrivingAcceleration;
	
	bool animateOverlayEffect;
	bool animationOverlayEffectRevealing;
	float overlayEffectAlpha;
	float animVelocity;
	
	float startTime;
	
	bool resultScreenObjectsAnimating;
	
	/// <summary>
	/// Offset applied to the camera last frame. Update removes it before applying a new one, so the
	/// camera never drifts from where it started.
	/// </summary>
	float shakingX;
	float shakingY;
	float maxShaking;
	bool shaking;
	
	/// <summary>
	/// Moves everything to its start state: badge and title enlarged, raised and transparent,
	/// shadow shrunk, rows enlarged and transparent with reset flags. The sizes are multiplied from
	/// their current values, so each call must follow a fresh setLevelResult.
	/// </summary>
	public void animateBadge() {
		arrivingAcceleration = badgeEffectSpeed;
		
		currentBadge[BADGE_SPRITE].dimensions = new Vector2(currentBadge[BADGE_SPRITE].dimensions.x * maxBadgeSize, currentBadge[BADGE_SPRITE].dimensions.y * maxBadgeSize);
		currentBadge[BADGE_SHADOW].dimensions = new Vector2(currentBadge[BADGE_SHADOW].dimensions.x * minShadowSize, currentBadge[BADGE_SHADOW].dimensions.y * minShadowSize);
		
		currentBadge[BADGE_SPRITE].gameObject.transform.localPosition = new Vector3(currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.x, currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.y + arrivingOffset, currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.z);
		
		currentBadge[BADGE_SPRITE].color = new Color(currentBadge[BADGE_SPRITE].color.r, currentBadge[BADGE_SPRITE].color.g, currentBadge[BADGE_SPRITE].color.b, 0);
		currentBadge[BADGE_SHADOW].color = new Color(currentBadge[BADGE_SHADOW].color.r, currentBadge[BADGE_SHADOW].color.g, currentBadge[BADGE_SHADOW].color.b, 0);
		
		
		levelResultTxt.scale = new Vector3(levelResultTxt.scale.x * maxBadgeSize, levelResultTxt.scale.y * maxBadgeSize, levelResultTxt.scale.z);
		levelResultTxt.gameObject.transform.localPosition = new Vector3(levelResultTxt.gameObject.transform.localPosition.x, levelResultTxt.gameObject.transform.localPosition.y + arrivingOffset, levelResultTxt.gameObject.transform.localPosition.z);
		
		levelResultTxt.color = new Color(levelResultTxt.color.r, levelResultTxt.color.g, levelResultTxt.color.b, 0);
		
		foreach (ResultScreenObj obj in objectsToShow) {
			if (obj.icon != null) {
				obj.icon.color = new Color(obj.icon.color.r, obj.icon.color.g, obj.icon.color.b, 0);
			}
			if (obj.label != null) {
				obj.label.color = new Color(obj.label.color.r, obj.label.color.g, obj.label.color.b, 0);
			}
			if (obj.value != null) {
				obj.value.color = new Color(obj.value.color.r, obj.value.color.g, obj.value.color.b, 0);
			}
			
			if (obj.parent != null) {
				obj.parent.transform.localScale = new Vector3(obj.parent.transform.localScale.x * maxBadgeSize, obj.parent.transform.localScale.y * maxBadgeSize, obj.parent.transform.localScale.z);
			}
							
			obj.animating = false;
			obj.shaking = false;
			obj.arrivingAcceleration = badgeEffectSpeed;
			obj.finishedAnimating = false;
		}
		
		// Set before the coroutines start. doAnimateBadge runs its first check immediately, and a
		// false value here would let the badge start before any row.
		resultScreenObjectsAnimating = true;
		
		StartCoroutine(doCascadeAnim());
		StartCoroutine(doAnimateBadge());
	}
	
	/// <summary>
	/// Releases one row every 0.45 s, so the fifth row starts 1.8 s after the first. Each row
	/// queues its hit sound after the shared score delay.
	/// </summary>
	IEnumerator doCascadeAnim() {
		foreach (ResultScreenObj obj in objectsToShow) {
			obj.animating = true;
			
			if (obj.idx >= 3) {
				playSoundDelayed("menu/score-hit-2", SoundsDelays.RESULT_SCREEN_SCORE_DELAY);
			}
			else {
				playSoundDelayed("menu/score-hit", SoundsDelays.RESULT_SCREEN_SCORE_DELAY);
			}
			
			yield return new WaitForSeconds(.45f);
		}
	}
	
	/// <summary>
	/// Polls every 0.01 s until Update finds all rows finished. It then waits 0.5 s, queues the
	/// medal sound and hands the badge animation to Update.
	/// </summary>
	IEnumerator doAnimateBadge() {
		while (resultScreenObjectsAnimating) {
			yield return new WaitForSeconds(.01f);
		}
		
		yield return new WaitForSeconds(.5f);
		
		playSoundDelayed("menu/medal-hit", SoundsDelays.RESULT_SCREEN_SCORE_DELAY);
		animatingBadge = true;
	}
	
	
	void Update () {
		// Escape leaves the result screen for "first_scene" at any point in the animation.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			CommonScript.Instance.loadScene("first_scene");
		}
		
		// The shake, badge and overlay steps use this fixed 0.016 s instead of the real frame
		// time, so their length is counted in frames. The rows use dt.
		const float frameTime = .016f; // 60
		float dt = Time.deltaTime;
		
		// Undoes last frame's offset, decays the amplitude, then applies a new random offset
		// within ±maxShaking.
		if (shaking) {
			resultScreenCam.gameObject.transform.Translate(-shakingX, -shakingY, 0f);
			maxShaking = Mathf.Lerp(maxShaking, 0f, shakingSpeed * frameTime);
			shakingX = Random.Range(-maxShaking, maxShaking);
			shakingY = Random.Range(-maxShaking, maxShaking);
			resultScreenCam.gameObject.transform.Translate(shakingX, shakingY, 0f);
			
			if (maxShaking <= .1f) {
				shaking = false;
			}
		}
		
		// Recounted from zero each frame, so the finished state is recalculated every frame.
		int finishAnimIt = 0;	
		foreach (ResultScreenObj obj in objectsToShow) {
			
			if (obj.animating) {
				
				if (obj.parent != null) {
					// Parent scale eases back to 1 from the enlarged start.
					obj.parent.transform.localScale = Vector3.Lerp(obj.parent.transform.localScale, Vector3.one, badgeEffectSpeed * dt);
				}
				
				if (obj.icon != null) {
					// Icon, value and label slide toward local y = 0 at the row's growing speed.
					obj.icon.gameObject.transform.localPosition = new Vector3(obj.icon.gameObject.transform.localPosition.x, Mathf.Lerp(obj.icon.gameObject.transform.localPosition.y, 0f, obj.arrivingAcceleration * dt), obj.icon.gameObject.transform.localPosition.z);
				}
				
				if (obj.value != null) {
					obj.value.gameObject.transform.localPosition = new Vector3(obj.value.gameObject.transform.localPosition.x, Mathf.Lerp(obj.value.gameObject.transform.localPosition.y, 0f, obj.arrivingAcceleration * dt), obj.value.gameObject.transform.localPosition.z);
				}
				
				if (obj.label != null) {
					obj.label.gameObject.transform.localPosition = new Vector3(obj.label.gameObject.transform.localPosition.x, Mathf.Lerp(obj.label.gameObject.transform.localPosition.y, 0f, obj.arrivingAcceleration * dt), obj.label.gameObject.transform.localPosition.z);
				}
				
				if (obj.icon != null) {
					// Fades use half the base speed. At dt = 0.016 alpha follows 1 - 0.84^n and
					// passes 0.92 after 15 frames.
					obj.icon.color = new Color(obj.icon.color.r, obj.icon.color.g, obj.icon.color.b, Mathf.Lerp(obj.icon.color.a, 1f, (badgeEffectSpeed / 2f) * dt));
				}
				
				if (obj.value != null) {
					obj.value.color = new Color(obj.value.color.r, obj.value.color.g, obj.value.color.b, Mathf.Lerp(obj.value.color.a, 1f, (badgeEffectSpeed / 2f) * dt));
				}
				
				if (obj.label != null) {
					obj.label.color = new Color(obj.label.color.r, obj.label.color.g, obj.label.color.b, Mathf.Lerp(obj.label.color.a, 1f, (badgeEffectSpeed / 2f) * dt));
				}
				
				// Speeds up this row's slide each frame, as for the badge.
				obj.arrivingAcceleration *= arrivingAccelerationDef;
				
				if (obj.icon != null) {
					// Keeps the icon from going below 0 after the clamped lerp.
					if (obj.icon.gameObject.transform.localPosition.y < 0) {
						obj.icon.gameObject.transform.localPosition = new Vector3(obj.icon.gameObject.transform.localPosition.x, 0f, obj.icon.gameObject.transform.localPosition.z);
					}
				}
				
				if (obj.icon != null) {
					// Icon alpha alone decides when a row is done. At that point the scale snaps
					// to 1, a small 4–6 unit shake starts, and the row counts as finished.
					if (obj.icon.color.a > .92f) {
						obj.parent.transform.localScale = Vector3.one;
						obj.icon.color = new Color(obj.icon.color.r, obj.icon.color.g, obj.icon.color.b, 1);
						
						startShake(4f, 6f);
						
						obj.animating = false;
						obj.finishedAnimating = true;
					}
				}
			}
			
			if (obj.finishedAnimating) {
				finishAnimIt++;
			}
		}
		
		// Becomes false only when all five rows are finished, which releases doAnimateBadge.
		if (objectsToShow.Count == finishAnimIt) {
			resultScreenObjectsAnimating = false;
		}
		else {
			resultScreenObjectsAnimating = true;
		}
		
		
		
		
		// Same ease-in as the rows for the title, badge and shadow, using the window-level
		// arrivingAcceleration and the fixed frame time.
		if (animatingBadge) {
			levelResultTxt.scale = Vector3.Lerp(levelResultTxt.scale, levelResultTxtDefScale, badgeEffectSpeed * frameTime);
			
			levelResultTxt.gameObject.transform.localPosition = new Vector3(levelResultTxt.gameObject.transform.localPosition.x, Mathf.Lerp(levelResultTxt.gameObject.transform.localPosition.y, 0f, arrivingAcceleration * frameTime), levelResultTxt.gameObject.transform.localPosition.z);
			levelResultTxt.color = new Color(levelResultTxt.color.r, levelResultTxt.color.g, levelResultTxt.color.b, Mathf.Lerp(levelResultTxt.color.a, 1f, (badgeEffectSpeed / 2f) * frameTime));
			
			currentBadge[BADGE_SPRITE].dimensions  = Vector2.Lerp(currentBadge[BADGE_SPRITE].dimensions, currentBadgeDefaultDimensions, badgeEffectSpeed * frameTime);
			currentBadge[BADGE_SHADOW].dimensions  = Vector2.Lerp(currentBadge[BADGE_SHADOW].dimensions, currentBadgeShadowDefaultDimensions, badgeEffectSpeed * frameTime);
			
			currentBadge[BADGE_SPRITE].gameObject.transform.localPosition = new Vector3(currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.x, Mathf.Lerp(currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.y, 0f, arrivingAcceleration * frameTime), currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.z);
			
			currentBadge[BADGE_SPRITE].color = new Color(currentBadge[BADGE_SPRITE].color.r, currentBadge[BADGE_SPRITE].color.g, currentBadge[BADGE_SPRITE].color.b, Mathf.Lerp(currentBadge[BADGE_SPRITE].color.a, 1f, (badgeEffectSpeed / 2f) * frameTime));
			currentBadge[BADGE_SHADOW].color = new Color(currentBadge[BADGE_SHADOW].color.r, currentBadge[BADGE_SHADOW].color.g, currentBadge[BADGE_SHADOW].color.b, Mathf.Lerp(currentBadge[BADGE_SHADOW].color.a, currentBadgeShadowDefOpacity, (badgeEffectSpeed / 2f) * frameTime));
			
			arrivingAcceleration *= arrivingAccelerationDef;
			
			
			
			if (currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.y < 0) {
				currentBadge[BADGE_SPRITE].gameObject.transform.localPosition = new Vector3(currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.x, 0, currentBadge[BADGE_SPRITE].gameObject.transform.localPosition.z);
			}
			
			// Smoke and smoke ring switch on once the fail badge is a quarter visible. The
			// activeInHierarchy check enables them only once.
			if (result == ResultScreenLevelResultTYpe.Failed) {
				if (currentBadge[BADGE_SPRITE].color.a > .25f) {
					if (!smoke_ring.gameObject.activeInHierarchy) {
						smoke_ring.gameObject.SetActive(true);
						smoke.gameObject.SetActive(true);
					}
				}
			}
			
			// The light rays do the same for the win badge.
			if (result == ResultScreenLevelResultTYpe.Success) {
				if (currentBadge[BADGE_SPRITE].color.a > .25f) {
					if (!light_rays.gameObject.activeInHierarchy) {
						light_rays.SetActive(true);
					}
				}
			}
			
			// The badge has landed: sizes, title scale and alphas snap to their resting values, a
			// 14–20 unit shake starts, and the overlay flash begins.
			if (currentBadge[BADGE_SPRITE].color.a > .92f) {
				levelResultTxt.scale = levelResultTxtDefScale;
				currentBadge[BADGE_SPRITE].dimensions = currentBadgeDefaultDimensions;
				currentBadge[BADGE_SHADOW].dimensions = currentBadgeShadowDefaultDimensions;
				
				levelResultTxt.color = new Color(levelResultTxt.color.r, levelResultTxt.color.g, levelResultTxt.color.b, 1);
				currentBadge[BADGE_SPRITE].color = new Color(currentBadge[BADGE_SPRITE].color.r, currentBadge[BADGE_SPRITE].color.g, currentBadge[BADGE_SPRITE].color.b, 1);
				currentBadge[BADGE_SHADOW].color = new Color(currentBadge[BADGE_SHADOW].color.r, currentBadge[BADGE_SHADOW].color.g, currentBadge[BADGE_SHADOW].color.b, currentBadgeShadowDefOpacity);
				
				animatingBadge = false;
				
				startShake(14f, 20f);
				
				animateOverlayEffect = true;
				animationOverlayEffectRevealing = true;
				badgeWinSpriteLightOverlay.gameObject.SetActive(true);
			}
		}
		
		if (animateOverlayEffect) {
			if (animationOverlayEffectRevealing) {
				// Rises toward 1 with a smooth time of 12 * 0.016 = 0.192 s and snaps to 1 once
				// above 0.98.
				overlayEffectAlpha = Mathf.SmoothDamp(overlayEffectAlpha, 1f, ref animVelocity, 12f * frameTime);
			
				if (overlayEffectAlpha > .98f) {
					animationOverlayEffectRevealing = false;
					overlayEffectAlpha = 1f;
				}
			}
			else {
			
				// Keeps 92% of the alpha each frame, so it falls from 1 below 0.01 after 56
				// frames. The overlay is then hidden.
				overlayEffectAlpha = Mathf.Lerp(overlayEffectAlpha, 0f, 5f * frameTime);
				
				if (overlayEffectAlpha < .01f) {
					animateOverlayEffect = false;
					overlayEffectAlpha = 0f;
					badgeWinSpriteLightOverlay.gameObject.SetActive(false);
				}
			}
			
			badgeWinSpriteLightOverlay.color = new Color(badgeWinSpriteLightOverlay.color.r, badgeWinSpriteLightOverlay.color.g, badgeWinSpriteLightOverlay.color.b, overlayEffectAlpha);
		}
	}
	
	/// <summary>
	/// Picks a random start amplitude in the range. A new call replaces a shake still running.
	/// </summary>
	void startShake(float minIntensity, float maxIntensity) {
		maxShaking = Random.Range(minIntensity, maxIntensity);
		shaking = true;
	}
}
