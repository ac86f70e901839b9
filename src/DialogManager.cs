/*
 * Builds and runs a scrollable dialog window. createWindow instantiates the prefab, addDialog
 * instantiates one item per line and links it to the item before it, and initData sizes the
 * window, masks and scrollbar and stacks the items from top to bottom. show or showForced then
 * starts the reveal: dialogToShow counts the items already animated, each click advances it, and
 * Update eases the scroll toward the items shown so far while fading the background in. Once every
 * item is shown the close button appears, and closeWindow notifies the delegate and destroys the
 * window. addDialog must run before initData, which reads dialogsData[0].
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DialogManager : MonoBehaviour
{
	/// <summary>
	/// Horizontal offset added to each item's left edge. initData also adds it twice to
	/// ContentLength, so with -4 the scroll length shrinks by 8.
	/// </summary>
	public static float LEFT_TEXT_MARGIN = -4f;
	/// <summary>
	/// Static, so every instance shares it: initData sets it to true and closeWindow sets it to
	/// false.
	/// </summary>
	public static bool isVisible = false;

	/// <summary>
	/// Joins the entries inside the STORY strings.
	/// </summary>
	public static char SEPARATOR = ','; 
	
	/// <summary>
	/// Face tags appended after each entry key in the STORY strings. addDialog picks the speaker
	/// name from the last character of the face string it is given.
	/// </summary>
	public static string FACE_PILOT = "[Character_1]";
	public static string FACE_GENERAL = "[Character_2]";
	public static string FACE_MIDBOSS = "[Character_3]";
	public static string FACE_BOSS = "[Character_4]";
	
		
	/// <summary>
	/// Each STORY string is a SEPARATOR-joined list of entries, each a key followed by a face tag;
	/// STORY_1_1 holds three entries.
	/// </summary>
	public static string STORY_1_1 = "STORY_1_1" + FACE_GENERAL + SEPARATOR + "STORY_1_2" + FACE_PILOT + SEPARATOR + "STORY_1_3" + FACE_MIDBOSS;
	public static string STORY_2_1 = "STORY_2_1" + FACE_GENERAL + SEPARATOR + "STORY_2_2" + FACE_PILOT + SEPARATOR + "STORY_2_3" + FACE_MIDBOSS;
	public static string STORY_3_1 = "STORY_3_1" + FACE_GENERAL + SEPARATOR + "STORY_3_2" + FACE_PILOT + SEPARATOR + "STORY_3_3" + FACE_MIDBOSS;
	public static string STORY_4_1 = "STORY_4_1" + FACE_GENERAL + SEPARATOR + "STORY_4_2" + FACE_PILOT;
	public static string STORY_5_1 = "STORY_5_1" + FACE_PILOT + SEPARATOR + "STORY_5_2" + FACE_GENERAL + SEPARATOR + "STORY_5_3" + FACE_PILOT;
	public static string STORY_6_1 = "STORY_6_1" + FACE_GENERAL + SEPARATOR + "STORY_6_2" + FACE_GENERAL;
	
	public static string STORY_7_1 = "STORY_7_1" + FACE_GENERAL + SEPARATOR + "STORY_7_2" + FACE_PILOT + SEPARATOR + "STORY_7_3" + FACE_MIDBOSS;
	/// <summary>
	/// The field names and the keys they hold differ from here on: STORY_7_2 holds the entries
	/// STORY_7_4 and STORY_7_5.
	/// </summary>
	public static string STORY_7_2 = "STORY_7_4" + FACE_GENERAL + SEPARATOR + "STORY_7_5" + FACE_PILOT;
	
	public static string STORY_8_1 = "STORY_8_1" + FACE_GENERAL + SEPARATOR + "STORY_8_2" + FACE_MIDBOSS;
	public static string STORY_9_1 = "STORY_9_1" + FACE_GENERAL + SEPARATOR + "STORY_9_2" + FACE_PILOT;
	
	public static string STORY_10_1 = "STORY_10_1" + FACE_GENERAL + SEPARATOR + "STORY_10_2" + FACE_BOSS;
	public static string STORY_10_2 = "STORY_10_3" + FACE_BOSS;
	public static string STORY_10_3 = "STORY_10_4" + FACE_BOSS;
	
	public static string STORY_11_1 = "STORY_11_1" + FACE_PILOT + SEPARATOR + "STORY_11_2" + FACE_GENERAL;
	public static string STORY_12_1 = "STORY_12_1" + FACE_GENERAL + SEPARATOR + "STORY_12_2" + FACE_PILOT + SEPARATOR + "STORY_12_3" + FACE_GENERAL;
	public static string STORY_13_1 = "STORY_13_1" + FACE_GENERAL + SEPARATOR + "STORY_13_2" + FACE_PILOT + SEPARATOR + "STORY_13_3" + FACE_MIDBOSS + SEPARATOR + "STORY_13_4" + FACE_PILOT;
	public static string STORY_14_1 = "STORY_14_1" + FACE_GENERAL + SEPARATOR + "STORY_14_2" + FACE_PILOT;
	public static string STORY_15_1 = "STORY_15_1" + FACE_PILOT + SEPARATOR + "STORY_15_2" + FACE_MIDBOSS;
	public static string STORY_16_1 = "STORY_16_1" + FACE_PILOT + SEPARATOR + "STORY_16_2" + FACE_GENERAL;
	public static string STORY_17_1 = "STORY_17_1" + FACE_GENERAL + SEPARATOR + "STORY_17_2" + FACE_PILOT + SEPARATOR + "STORY_17_3" + FACE_MIDBOSS;
	public static string STORY_18_1 = "STORY_18_1" + FACE_GENERAL + SEPARATOR + "STORY_18_2" + FACE_PILOT + SEPARATOR + "STORY_18_3" + FACE_MIDBOSS;
	public static string STORY_19_1 = "STORY_19_1" + FACE_GENERAL + SEPARATOR + "STORY_19_2" + FACE_PILOT;
	
	public static string STORY_20_1 = "STORY_20_1" + FACE_BOSS + SEPARATOR + "STORY_20_2" + FACE_GENERAL + SEPARATOR + "STORY_20_3" + FACE_PILOT;
	public static string STORY_20_2 = "STORY_20_4" + FACE_BOSS;
	public static string STORY_20_3 = "STORY_20_5" + FACE_BOSS;
	public static string STORY_20_4 = "STORY_20_6" + FACE_PILOT;
	
	public enum DialogOrientation
	{
		Left,
		Right
	}
	
	/// <summary>
	/// Index of the next item to reveal, which equals the number already animated. It stays 0 until
	/// doShowFirstDialog sets it to 1.
	/// </summary>
	private int dialogToShow;
	private bool _shouldShowDialog;
	private DialogManagerDelegate theDelegate;
	
	public GameObject scrollContent;
	public GameObject closeButton;
	/// <summary>
	/// Marks the scrollbar geometry as not yet captured. The first initData run replaces it and
	/// fills the cached sb fields, and later runs reuse them.
	/// </summary>
	private float sbTransformPosY = -9999f;

	/// <summary>
	/// Default size; setWindowSize must be called before initData for a new size to take effect.
	/// </summary>
	Vector2 windowSize = new Vector2(500f, 500f);
	
	public tk2dSprite backgroundSprite;
	/// <summary>
	/// Target alpha taken from the sprite in OnEnable; Update fades toward it.
	/// </summary>
	private float bgSpriteAlpha;
	private bool startLerp = true;
	private bool bgColorAnim;
	
	private bool initialized;
	
	/// <summary>
	/// Scrollbar background height, collider height, thumb start Y and bar length, computed only
	/// once.
	/// </summary>
	private float sbBgH;
	private float sbBcH;
	private float sbTsp;
	private float sbBl;

	private float saTpY;
	private float contentTopLeftY;
	private float scrollAreaY;
	private float contentSize;
	
	private tk2dUIScrollableArea scrollAreaScript;
	
	private GameObject backgroundGO;
	
	
	private float scrollContentLength;
	private bool allowLerp;
	private float newScrollPosition;
	
	/// <summary>
	/// One dialog line and its instantiated item. previousItem and nextItem link the entries in the
	/// order addDialog added them.
	/// </summary>
	public class DialogItemData
	{
		public int level;
		public int order;
		public DialogOrientation orientation;
		public string face;
		public string text;
		public DialogItem dialogItem;
		public GameObject dialogItemGO;
		public DialogItemData previousItem;
		public DialogItemData nextItem;
	}
	
	List<DialogItemData> dialogsData = new List<DialogItemData>();
	
	void Start()
	{ 
	}	
	
	// Use this for initialization
	void Awake()
	{
		dialogToShow = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (allowLerp)
		{
			// Eases toward the fraction newScrollPosition/scrollContentLength by a step scaled by
			// frame time times 6; with 300 scrolled of a 600 length the target is 0.5.
			scrollAreaScript.SetScrollPercentWithoutEvent(Mathf.Lerp(scrollAreaScript.Value, (newScrollPosition/scrollContentLength), Time.deltaTime * 6));
		}
		
		if (bgColorAnim)
		{
			// The first frame of the fade starts from fully transparent black.
			if (startLerp)
			{	
				backgroundSprite.color = new Color(0,0,0,0);
				startLerp = false;
			}
			
			backgroundSprite.color = new Color(0,0,0, Mathf.Lerp(backgroundSprite.color.a, bgSpriteAlpha, Time.deltaTime * 8));
			
			// Snaps to the target once within 0.01 and stops the fade. The check is one-sided, so
			// the fade also stops at once if the current alpha is above the target.
			if (bgSpriteAlpha - backgroundSprite.color.a < 0.01f)
			{
				backgroundSprite.color = new Color(0,0,0, bgSpriteAlpha);
				bgColorAnim = false;
			}
		}
	}
	
	public void setWindowSize(Vector2 theSize)
	{		
		windowSize = theSize;
	}
	
	public void setTransparent(bool transparent)
	{
		// Only hides the scrollbar, and false does nothing. It relies on scrollAreaScript, which
		// initData assigns.
		if (transparent)
		{
			scrollAreaScript.scrollBar.gameObject.SetActive(false);
		}
	}
	
	public void initData(string closeButtonText, bool autoHeight)
	{
		isVisible = true;
		
		scrollAreaScript = transform.FindChild("ScrollableArea_Vertical").gameObject.GetComponent<tk2dUIScrollableArea>();
		BoxCollider parentCollider = gameObject.GetComponent<BoxCollider>();
		BoxCollider theCollider = gameObject.GetComponent<BoxCollider>();
		
		// Back button
		GameObject backButtonGO = transform.FindChild("btn_back").gameObject;
		tk2dUIItem backButtonScript = transform.FindChild("btn_back").GetComponent<tk2dUIItem>();
		BoxCollider backButtonCollider = backButtonGO.GetComponent<BoxCollider>();
		GameObject backButtonGraphic = backButtonGO.transform.FindChild("ButtonGraphic").gameObject;
		GameObject textInButton = backButtonGraphic.transform.FindChild("Text").gameObject;
		tk2dTextMesh textInButtonScript = textInButton.GetComponent<tk2dTextMesh>();
		textInButtonScript.text = closeButtonText;
		
		// Children. Used for both scroll content and background.
		GameObject scrollContentGO = scrollAreaScript.gameObject.transform.FindChild("Content").gameObject;
		tk2dUIScrollbar theScrollBar = scrollAreaScript.scrollBar;
		GameObject scrollAreaGO = scrollAreaScript.gameObject;
		GameObject sbGO = null;
		if (theScrollBar != null) {
			sbGO = theScrollBar.gameObject;			
		}
		GameObject topMask = scrollAreaGO.transform.FindChild("Masks/TopMask").gameObject;
		GameObject bottomMask = scrollAreaGO.transform.FindChild("Masks/BottomMask").gameObject;
		
		float pixelsFromBottom;
		float pixelsFromTop;
		float windowTopY;
		float windowBottomY;
		// Resizes the collider and background to windowSize, then returns the border sizes and the
		// window's top and bottom edges.
		setBackground(autoHeight, parentCollider, backButtonGO, backButtonCollider, scrollAreaGO, out pixelsFromBottom, out pixelsFromTop, out windowTopY, out windowBottomY);
		
		backgroundGO.SetActive(false);
		
		// Runs only on the first call; later calls reuse the stored contentTopLeftY and
		// scrollAreaY.
		if (!initialized)
		{			
			contentTopLeftY = scrollContentGO.transform.localPosition.y + parentCollider.size.y/2;
			scrollAreaY = scrollAreaGO.transform.position.y;					

			// Each mask is inset from a window edge by the background's border size, and the
			// collider height becomes the gap between the masks. A 500 window with 40 borders puts
			// the masks at -210 and 210 and gives a height of 420.
			bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, windowBottomY + pixelsFromBottom, bottomMask.transform.localPosition.z);
						
			topMask.transform.localPosition = new Vector3(topMask.transform.localPosition.x, windowTopY - pixelsFromTop, topMask.transform.localPosition.z);
			
			// Texto interior
			parentCollider.size = new Vector3(parentCollider.size.x, Mathf.Abs(bottomMask.transform.localPosition.y - topMask.transform.localPosition.y), parentCollider.size.z);
		}
		
		////////////////////////
		// Add items to scroll 
		////////////////////////		
		
		float totalLength = parentCollider.size.y/2;
		// Items are stacked downward from half the collider height, each placed after subtracting
		// its own height. With a half height of 210 and item heights of 100 and 80, the items sit
		// at 110 and 30.
		totalLength = totalLength - dialogsData[0].dialogItem.getHeight();
		int i = 0;		
		foreach (DialogItemData data in dialogsData)
		{
			data.dialogItemGO.transform.parent = scrollContentGO.transform;
			
			float theWidth = parentCollider.size.x;

			// X is the collider's left edge plus the margin; z of -7 keeps the items in front.
			data.dialogItemGO.transform.localPosition = new Vector3(-theWidth/2 + LEFT_TEXT_MARGIN, totalLength, -7f);

			if ((i + 1) < dialogsData.Count)
			{
				totalLength = totalLength - dialogsData[i+1].dialogItem.getHeight();
			}
			
			i++;
		}
		
		// Scrollcontent
		Vector3 posContent = new Vector3(scrollContentGO.transform.position.x - parentCollider.size.x/2, contentTopLeftY, scrollContentGO.transform.position.z);
		
		
		scrollAreaGO.transform.position = new Vector3(scrollAreaGO.transform.position.x, scrollAreaY, scrollAreaGO.transform.position.z);
		
		contentSize = getContentHeight(parentCollider);
		
		// Total item height plus the close button, minus half the collider height, plus twice the
		// margin. Content of 700, a collider of 420 and a margin of -4 give 700-210-8=482.
		scrollAreaScript.ContentLength = contentSize - (parentCollider.size.y/2) + 2*LEFT_TEXT_MARGIN;
		scrollAreaScript.VisibleAreaLength = (parentCollider.size.y/2);
		
		if (sbGO != null)
		{
			Transform startPos = sbGO.transform.FindChild("ThumbStartPos");
			BoxCollider thumbButtonCollider = startPos.FindChild("ThumbButton").gameObject.GetComponent<BoxCollider>();
			// On the first capture, the thumb starts 70 below half the window height. The bar
			// length is twice that plus half the thumb: a 500 window gives sbTsp 180, and with a
			// 40 thumb sbBl is 380.
			if (sbTransformPosY == -9999f)
			{
				sbTransformPosY = sbGO.transform.position.y;
				sbBgH = windowSize.y;
				sbBcH = sbGO.transform.GetComponent<BoxCollider>().size.y;
				sbTsp = sbBgH/2 - 70f;
				sbBl = Mathf.Abs(sbTsp*2 + thumbButtonCollider.size.y/2);
			}
			sbGO.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(sbGO.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions.x, sbBgH);
			sbGO.transform.GetComponent<BoxCollider>().size = new Vector3(sbGO.transform.GetComponent<BoxCollider>().size.x, sbBcH, sbGO.transform.GetComponent<BoxCollider>().size.z);
			startPos.localPosition = new Vector3(startPos.localPosition.x, sbTsp, startPos.localPosition.z);
				
			if (theScrollBar != null)
			{
				theScrollBar.scrollBarLength = sbBl;
			}
			// Places the scrollbar 5 units right of the collider's right edge.
			sbGO.transform.localPosition = new Vector3(parentCollider.size.x*0.5f + 5f, sbGO.transform.localPosition.y, sbGO.transform.localPosition.z);
		}
		
		changeTextInButton(closeButton, LocalizationManager.i.GetText(LString.CONTINUE));
		// Stays hidden until showNextDialogItem runs out of items.
		closeButton.SetActive(false);
		
		if (!initialized)
		{
			initialized = true;
		}
		
		// Disables the BoxCollider on this object after it has been used for sizing.
		theCollider.enabled = false;
	}
	
	private void changeTextInButton(GameObject go, string txt)
	{
		GameObject textGO = go.transform.FindChild("ButtonGraphic").gameObject.transform.FindChild("Text").gameObject;
		
		// Scale text
		tk2dTextMesh textObj = textGO.GetComponent<tk2dTextMesh>();
		textObj.text = txt;
	}
	
	private void setBackground(bool autoHeight, BoxCollider parentCollider, GameObject backButtonGO, BoxCollider backButtonCollider, GameObject scrollAreaGO, out float pixelsFromBottom, out float pixelsFromTop, out float windowTopY, out float windowBottomY)
	{
		// Backgound
		backgroundGO = scrollAreaGO.transform.FindChild("Background").gameObject;
		tk2dSlicedSprite backgroundSlicedSprite = backgroundGO.GetComponent<tk2dSlicedSprite>();
		
		// The border fractions times the sprite's bounds height give the border sizes in local
		// units.
		pixelsFromBottom = backgroundSlicedSprite.CurrentSprite.GetBounds().size.y * backgroundSlicedSprite.borderBottom;
		pixelsFromTop = backgroundSlicedSprite.CurrentSprite.GetBounds().size.y * backgroundSlicedSprite.borderTop;
		
		parentCollider.size = new Vector3(windowSize.x, windowSize.y, parentCollider.size.z);
		backgroundSlicedSprite.dimensions = windowSize;
		
		float botPix = pixelsFromBottom;
		float topPix = pixelsFromBottom;
		
		// The window edges lie half the background height above and below the centre, and the back
		// button is placed so its bottom touches the lower edge.
		windowTopY = backgroundSlicedSprite.dimensions.y/2;
		windowBottomY = -backgroundSlicedSprite.dimensions.y/2;
		
		// Back button
		backButtonGO.transform.localPosition = new Vector3(backButtonGO.transform.localPosition.x, windowBottomY + backButtonCollider.size.y/2, backButtonGO.transform.localPosition.z);
	}
	
	private float getContentHeight(BoxCollider collider)
	{
		float totalHeight = 0f;
		foreach (DialogItemData data in dialogsData)
		{
			totalHeight = totalHeight + data.dialogItem.getHeight();
		}
		// Sum of all item heights plus the world-space height of the close button's collider
		// bounds.
		return totalHeight + closeButton.collider.bounds.size.y;
	}

	public void closeWindow()
	{
		X.playSound("menu/button", 1f);

		// The delegate is told before the window is destroyed, while this object still exists.
		if (theDelegate != null)
		{
			theDelegate.dialogClosed();
		}
		isVisible = false;
		// Destroying the GameObject also removes the dialog items parented under its scroll
		// content.
		Destroy(gameObject);
	}
	
	public void playSoundDelayed(string sound, float delay)
	{
		StartCoroutine(doPlaySoundDelayed(sound, delay));
	}
	
	private IEnumerator doPlaySoundDelayed(string sound, float delay)
	{
		yield return new WaitForSeconds(delay);
		X.playSound(sound, 1f);
	}
	
	
	public void setDelegate(DialogManagerDelegate _theDelegate)
	{
		theDelegate = _theDelegate;
	}
	
	public static DialogManager createWindow(Transform transformParent)
	{
		GameObject go;
		// Centres the window on the screen, dividing both axes by X.i.ratioW, at z -150.
		go = Instantiate(Resources.Load("prefabs/ui/DialogManager"), new Vector3(Screen.width*0.5f/X.i.ratioW, Screen.height*0.5f/X.i.ratioW, -150f), Quaternion.identity) as GameObject;
		go.transform.parent = transformParent;
	
		DialogManager manager = go.GetComponent<DialogManager>();

		return manager;
	}
	
	public void addDialog(int level, DialogOrientation orientation, string faceImg, string text)
	{
		DialogItemData data = new DialogItemData();
		data.level = level;
		data.orientation = orientation;
		data.face = faceImg;
		data.text = text;

		GameObject dialogItemGO;
		// Spawns at the scroll content position; initData later reparents and positions it.
		dialogItemGO = Instantiate(Resources.Load("prefabs/ui/DialogItem"), new Vector3(scrollContent.transform.position.x, scrollContent.transform.position.y, scrollContent.transform.position.z), Quaternion.identity) as GameObject;
		
		data.dialogItemGO = dialogItemGO;

		DialogItem dialogItem = dialogItemGO.GetComponent<DialogItem>();
		dialogItem.manager = this;
		dialogItem.setFace(faceImg);
		dialogItem.setText(text);
		dialogItem.setData(data);
		
	
		// Matches on the last character of faceImg, so "1" gives the pilot name and "4" the boss
		// name. Any other ending leaves the name unset.
		if (faceImg.EndsWith("1"))
		{
			dialogItem.setName(LocalizationManager.i.GetText(LString.NAME_PILOT));
		}
		else if (faceImg.EndsWith("2"))
		{
			dialogItem.setName(LocalizationManager.i.GetText(LString.NAME_GENERAL));
		}
		else if (faceImg.EndsWith("3"))
		{
			dialogItem.setName(LocalizationManager.i.GetText(LString.NAME_MIDBOSS));
		}
		else if (faceImg.EndsWith("4"))
		{
			dialogItem.setName(LocalizationManager.i.GetText(LString.NAME_BOSS));
		}
		
		data.dialogItem = dialogItem;
		
		// Appending to the tail keeps the previous and next links consistent with the list order.
		if (dialogsData.Count == 0)
		{
			data.previousItem = null;
		}
		else
		{
			data.previousItem = dialogsData[dialogsData.Count-1];
			
			dialogsData[dialogsData.Count-1].nextItem = data;
		}
		
		dialogsData.Add(data);
	}
	
	public void modalClicked()
	{
		// Clicks are ignored until doShowFirstDialog sets dialogToShow to 1, so the first item
		// can't be skipped during its 0.5 s delay.
		if (dialogToShow > 0)
		{
			showNextDialogItem();
		}
	}
	
	public void showNextDialogItem()
	{
		if (canShowNextDialogItem())
		{
			allowLerp = true;
			newScrollPosition = 0f;	

			// The scroll target is the summed height of the items before the one being revealed;
			// revealing index 2 with heights 100 and 80 gives 180.
			for (int i = 0; i < dialogToShow; i++)
			{				
				newScrollPosition += dialogsData[i].dialogItem.getHeight();
			}
			
			// Hides the previous item's continue text before animating the new one.
			if (dialogsData[dialogToShow].previousItem != null)
			{
				dialogsData[dialogToShow].previousItem.dialogItem.hideContinueText();
			}
			playSoundDelayed("menu/Dialogue", 0f);
			// The post-increment advances dialogToShow only after the current item is animated.
			dialogsData[dialogToShow++].dialogItem.animate();
		}
		else
		{
			// With no items left, the close button is shown instead.
			closeButton.SetActive(true);
		}
	}
	
	public void showCloseButton()
	{
		closeButton.SetActive(true);
	}
	
	public void show()
	{
		// Closes at once if no item's level equals X.i.Level+1; showForced skips this check.
		_shouldShowDialog = shouldShowDialog();
		
		if (!_shouldShowDialog)
		{
			closeWindow();
		}
		else
		{
			
			showFirstDialog();
		}
	}
	
	public void showForced()
	{
		showFirstDialog();
	}
	
	public void showFirstDialog()
	{
		// Caches ContentLength as the divisor for the scroll easing in Update, so this must follow
		// initData.
		scrollContentLength = scrollAreaScript.ContentLength;
		StartCoroutine(doShowFirstDialog());
	}
	
	public IEnumerator doShowFirstDialog()
	{
		if (theDelegate != null)
		{
			theDelegate.dialogShown();
		}
		// The delegate is notified first; after 0.5 s the first item animates and the background
		// fade starts.
		yield return new WaitForSeconds(0.5f);
		
		playSoundDelayed("menu/Dialogue", 0f);
		dialogsData[0].dialogItem.animate();
		
		dialogToShow = 1;
		
		bgColorAnim = true;
	}
	
	public bool canShowNextDialogItem()
	{
		if (dialogToShow >= dialogsData.Count)
		{
			// Also stops the scroll easing once every item has been shown.
			allowLerp = false;
			return false;
		}
		
		return true;
	}
	
	void OnEnable()
	{
		// Stores the authored alpha as the fade target and starts the sprite transparent, on every
		// enable.
		bgSpriteAlpha = backgroundSprite.color.a;
		backgroundSprite.color = new Color (0,0,0,0);
	}

	private bool shouldShowDialog()
	{
		foreach (DialogItemData data in dialogsData)
		{
			// Returns true as soon as any item targets the level after X.i.Level.
			if (data.level == X.i.Level+1)
			{
				return true;
			}
		}
		
		return false;
	}

}
