/*
 * Draws a stat bar split into OVERALL_LEVELS segments. The "full" child grows toward the current
 * value's share of the current segment, the "up" child previews a change, and "text_rank" shows
 * the segment number. initBars finds these children by name, and each public setter calls it
 * lazily, so the setters work even before Start. setCurrentValue should come first: it sets
 * overallLevel and fullBarToLerp, which the upgrade setters read. When the segment changes, a
 * circular effect plays, then the rank icons shake while the highlighted icon fades in and back
 * out.
 */
using UnityEngine;
using System.Collections;

public class OverallUpgradeBar : MonoBehaviour {
	/// <summary>
	/// Public and static, so changing it alters the segment count for every bar and for every width
	/// computed after the change.
	/// </summary>
	public static int OVERALL_LEVELS = 15;
	
	private float maxWidth;
	public OverallStatType type;
	private tk2dSlicedSprite fullBar;
	private tk2dSlicedSprite upgradeBar;
	private tk2dTextMesh levelText;
	private tk2dSprite rankIconHighlighted;
	private tk2dSprite rankIcon;
	
	/// <summary>
	/// Set only by the current-value branch of getDividedWidthValue, and then read by the upgrade
	/// branch.
	/// </summary>
	private int overallLevel;
	
	Vector3 fullBarToLerp = Vector3.zero;
	Vector3 upgradeBarToLerp = Vector3.zero;
	private tk2dCamera mainUICam;
	
	private bool animateProgressEffect;
	private bool animationProgressEffectRevealing;
	private float progressEfectAlpha;
	/// <summary>
	/// Sentinel meaning no level has been recorded yet, so the first computed level is stored
	/// without playing the level-up animation.
	/// </summary>
	private int lastLevel = -9999;
	
	/// <summary>
	/// aboveZ is the more negative of the two depths. The reversed red bar uses aboveZ, while the
	/// normal gain bar sits at underZ.
	/// </summary>
	private static float aboveZ = -0.04f;
	private static float underZ = -0.02f;
	
	private Color goodValue;
	private Color badValue;
	
	private bool isReverseValue;
	
	private float animVelocity;
	private int forceAlphaEffectCounter;
	
	private bool showDebug;
	
	private float shakingX;
	private float shakingY;
	
	private const float shakingSpeed = 4f;
	
	private float maxShaking;
	
	private bool shaking;
	
	private float shakeIntensity;
	
	// Use this for initialization
	void Start () {
		
		if (fullBar == null){
			initBars();
		}	
		
		goodValue = new Color(0f, 255/255f, 55/255f);
		badValue = new Color(255/255f, 0f, 0);
		
		// Zeroes the full bar's width so the Update lerp grows it from nothing toward
		// fullBarToLerp, even if setCurrentValue already ran before Start.
		fullBar.dimensions = new Vector2(0f, fullBar.dimensions.y);
		upgradeBar.color = goodValue;
		
		mainUICam = GameObject.Find("tk2dCamera_main").GetComponent<tk2dCamera>();
	}
	
	
	private void initBars()
	{
		int cc = this.transform.childCount;
		for (int i = 0; i < cc; i++) 
		{
			Transform child = this.transform.GetChild(i);
			if (child.name.Equals(@"bg"))
			{
				// Four units narrower than the background sprite, so the bars stay inside its
				// border.
				maxWidth = child.GetComponent<tk2dSlicedSprite>().dimensions.x - 4;
			}
			else if (child.name.Equals(@"full"))
			{
				fullBar = child.GetComponent<tk2dSlicedSprite>();
			}			
			else if (child.name.Equals(@"up"))
			{
				upgradeBar = child.GetComponent<tk2dSlicedSprite>();
			}
			else if (child.name.Equals(@"text_rank"))
			{
				levelText = child.GetComponent<tk2dTextMesh>();
			}else if (child.name.Equals(@"icon_rank_highlighted"))
			{
				rankIconHighlighted = child.GetComponent<tk2dSprite>();
				// The highlighted icon starts fully transparent. Only the progress animation in
				// Update raises its alpha.
				rankIconHighlighted.color = new Color(rankIconHighlighted.color.r, rankIconHighlighted.color.g, rankIconHighlighted.color.b, 0);
			}else if (child.name.Equals(@"icon_rank"))
			{
				rankIcon = child.GetComponent<tk2dSprite>();
			}
		}	
	}
	
	
	public void setLevel(int level)
	{
		levelText.text = "" + level;
	}
	
	public void setCurrentValue(int value)
	{
		if (fullBar == null){
			initBars();
		}
		
		// Passing false selects the branch that recomputes overallLevel and the rank text. The
		// result only sets a lerp target, and Update moves the full bar toward it.
		fullBarToLerp = new Vector2(getBarWidth(value, X.maxStatsSum[(int)type], maxWidth, false), fullBar.dimensions.y);
	}
	
	public void setUpgradeValue(int value)
	{
		if (fullBar == null){
			initBars();
		}
		isReverseValue = false;
		// A plain upgrade always draws in the gain colour at the full bar's left edge and depth
		// underZ, undoing any earlier reversed state.
		upgradeBar.transform.localPosition = new Vector3(fullBar.transform.localPosition.x, upgradeBar.transform.localPosition.y, underZ);
		upgradeBar.color = goodValue;
		upgradeBar.dimensions = new Vector2(getBarWidth(value, X.maxStatsSum[(int)type], maxWidth, true), upgradeBar.dimensions.y);
	}
	
	public void setReverseUpgradeValue ( int value ){
		
		if (fullBar == null){
			initBars();
		}
		
		
		float barWidth = getBarWidth(value, X.maxStatsSum[(int)type], maxWidth, true);
		// A negative width means the value falls below the current one. The bar is then anchored
		// at the target right end of the full bar (its x plus the target width), drawn red at
		// aboveZ, and marked reversed so Update pulses it more faintly.
		if (barWidth < 0){
			
			upgradeBar.transform.localPosition = new Vector3(fullBar.transform.localPosition.x+fullBarToLerp.x, upgradeBar.transform.localPosition.y, aboveZ);
			upgradeBar.color = badValue;
			
			isReverseValue = true;
		}else{
		
			upgradeBar.transform.localPosition = new Vector3(fullBar.transform.localPosition.x, upgradeBar.transform.localPosition.y, underZ);
			upgradeBar.color = goodValue;
			
			isReverseValue = false;
		}
		
		upgradeBar.dimensions = new Vector2(barWidth, upgradeBar.dimensions.y);
	}
	
	
	public void resetUpgradeValue ( ){
		if (fullBar == null){
			initBars();
		}
		
		isReverseValue = false;
		// Back under the full bar in the gain colour, matching its width, the upgrade bar shows no
		// difference.
		upgradeBar.transform.localPosition = new Vector3(fullBar.transform.localPosition.x, upgradeBar.transform.localPosition.y, underZ);
		upgradeBar.color = goodValue;
		upgradeBar.dimensions = new Vector2(fullBar.dimensions.x, upgradeBar.dimensions.y);
	}
	
	public float getBarWidth(float value, float maxValue, float maxWidth, bool isUpgradeBar)
	{
		// Scales the value to a width over one maxWidth, then getDividedWidthValue multiplies it
		// by OVERALL_LEVELS to spread it across all segments.
		return( getDividedWidthValue(value/maxValue*maxWidth, isUpgradeBar));
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isReverseValue){
			
			// Reversed bars pulse at the shared ShopScript alpha. Other bars get the same pulse
			// raised by 0.5.
			upgradeBar.color = new Color(upgradeBar.color.r, upgradeBar.color.g, upgradeBar.color.b, ShopScript.PULSING_VALUE);
		
		}else{
			upgradeBar.color = new Color(upgradeBar.color.r, upgradeBar.color.g, upgradeBar.color.b, ShopScript.PULSING_VALUE+0.5f);
		
		}
		
		// fullBarToLerp stays zero only until the first setCurrentValue call, so this check holds
		// the bar still until a target exists. Each frame closes the fraction Time.deltaTime of
		// the remaining gap.
		if (fullBarToLerp!=Vector3.zero){
			fullBar.dimensions = Vector2.Lerp(fullBar.dimensions, fullBarToLerp, Time.deltaTime*1);
		}
		
		
		
		if (shaking){
			// Undoes last frame's random offset before applying a new one, so the icons jitter
			// around their rest position instead of drifting.
			rankIconHighlighted.transform.Translate(-shakingX, -shakingY, 0 );
			rankIcon.transform.Translate(-shakingX, -shakingY, 0 );
			
			
			// The jitter range shrinks toward zero each frame, and shaking stops once it is at
			// most 0.1.
			maxShaking = Mathf.Lerp(maxShaking, 0, shakingSpeed*Time.deltaTime);
			
			shakingX = Random.Range((-maxShaking), (maxShaking));
			shakingY = Random.Range(-maxShaking, maxShaking);
			
			rankIconHighlighted.transform.Translate(shakingX, shakingY, 0 );
			rankIcon.transform.Translate(shakingX, shakingY, 0 );
			
			if (maxShaking <= 0.1f){
				
				shaking = false;
				
			}
			
		}
		
		if (animateProgressEffect){
			
			
			if (animationProgressEffectRevealing){
				
				// Fade-in phase. Once alpha passes 0.98 it is pinned to 1 and counted, and after
				// 21 such frames the fade-out phase begins.
				progressEfectAlpha = Mathf.SmoothDamp(progressEfectAlpha, 1f, ref animVelocity, shakingSpeed*Time.deltaTime);
				
				if (progressEfectAlpha > 0.98f){
					
					
					
					progressEfectAlpha = 1f;
					forceAlphaEffectCounter ++;
					if (forceAlphaEffectCounter > 20){
						animationProgressEffectRevealing = false;
						forceAlphaEffectCounter = 0;
					}
					
				}
				
				
			}else{
				// Fade-out phase: alpha eases toward zero and is snapped to 0 below 0.1, which
				// ends the effect.
				progressEfectAlpha = Mathf.Lerp(progressEfectAlpha, 0f, 3f*Time.deltaTime);
				
				if (progressEfectAlpha < 0.1f){
					
					animateProgressEffect = false;
					progressEfectAlpha = 0f;
				}
				
				
			}
			
			rankIconHighlighted.color = new Color(rankIconHighlighted.color.r, rankIconHighlighted.color.g, rankIconHighlighted.color.b, progressEfectAlpha);
		}
		
		
		
	}
	
	private float getDividedWidthValue(float barWidth, bool isUpgradeBar){
		
		
		float barToShow, unit;
		if (isUpgradeBar){
			
			
			
			
			// Upgrade branch, worked example with maxWidth 200, a current value of 50 and a
			// maximum of 100 (overallLevel 7). A value of 52 gives 104 × 15 = 1560, minus 7 × 200,
			// so the bar is 160 wide. A value of 55 gives 1650, which is above 1600, so the bar is
			// capped at the full 200. Negative results keep no level offset and are only limited
			// to the full bar's target width.
			barToShow = barWidth*OVERALL_LEVELS;
			
			unit = maxWidth/OVERALL_LEVELS;
			
			if (barToShow > maxWidth*(overallLevel+1)){
			
				barToShow = maxWidth;
			
			}else if (barToShow < 0){
				
				if (Mathf.Abs(barToShow) > fullBarToLerp.x){
					
					barToShow = -fullBarToLerp.x;
					
				}
				
			}else{
				barToShow = barToShow-(overallLevel)*maxWidth;
			}
			
		}else{
			
			
			// Current branch with the same numbers: a width of 100 × 15 = 1500 gives overallLevel
			// 7 and 100 left over, so the bar shows half of segment 8.
			barToShow = barWidth*OVERALL_LEVELS;
			overallLevel = (int) (barToShow/maxWidth);
			
			
			barToShow = (barToShow-(overallLevel*maxWidth));
			
			
			
			
			
			// From the last segment onward the bar is drawn full and the rank is pinned to
			// OVERALL_LEVELS. lastLevel is not updated here.
			if (overallLevel >= OVERALL_LEVELS){
				
				
				barToShow = maxWidth;
				
				setLevel(OVERALL_LEVELS);
				
				
			}else{
				
				if (lastLevel == -9999){
					lastLevel = overallLevel+1;
				}
				
				// A level change plays the animation only when no shake is already running, so
				// rapid changes do not stack effects.
				if (lastLevel != (overallLevel+1) && !shaking){
					StartCoroutine(doStartLevelAnimation());
				}
				
				
				setLevel(overallLevel+1);
				
				lastLevel = overallLevel+1;
				
			}
			
			
			if (barToShow < 0){
				
				barToShow = 0;
				
			}
			
		}
		
		if (showDebug && type == OverallStatType.Weight){
			Debug.Log("barWidth: "+barWidth);
			Debug.Log("newBarWidth: "+barToShow);
			Debug.Log("maxWidth: "+maxWidth);
			Debug.Log("fullBarToLerp.x: "+fullBarToLerp.x);
			Debug.Log("maxWidth: "+maxWidth);
			
		}
		
		return barToShow;
	}
	
	
	private GameObject createCircularEffect(Vector3 position, Vector3 theSize){
		
		GameObject effect =  Instantiate(Resources.Load("prefabs/shop/expanding_circle_effect"), position, Quaternion.identity) as GameObject;
		
		HTExplosion_UI uiEffect = effect.GetComponent<HTExplosion_UI>();
		
		uiEffect.mainCam = mainUICam;
		
		uiEffect.size = theSize;
		
		return effect;
	}
	
	private IEnumerator doStartLevelAnimation(){
		
		
		GameObject circularEffect = createCircularEffect(rankIcon.gameObject.transform.position, new Vector3(400, 400, 1f));
		
		// Polls every 0.1 seconds until the spawned effect goes inactive, then starts the shake
		// and the highlight fade.
		while(circularEffect.activeInHierarchy){
			yield return new WaitForSeconds(0.1f);
		}
		
		startLevelAnimation();
		
	}
	
	private void startLevelAnimation(){
	
		animateProgressEffect = true;
		animationProgressEffectRevealing = true;
		startShake(3f, 4f);
		rankIconHighlighted.color = new Color(rankIconHighlighted.color.r, rankIconHighlighted.color.g, rankIconHighlighted.color.b, 0f);
		progressEfectAlpha = 0;
	}
	
	private void startShake(float minIntensity, float _shakeIntensity){
		// The starting jitter range is a random value between the two arguments; with (3, 4) it
		// lies between 3 and 4.
		maxShaking = Random.Range((minIntensity), (_shakeIntensity));
		
		shakeIntensity = _shakeIntensity;

		shaking = true;
	}
}
