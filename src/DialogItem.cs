/*
 * Lays out and animates one dialog bubble. setData picks the left or right side, mirrors the name
 * and face for the right side, and parents the content under that side's animator. setText and
 * setName size their sliced backgrounds to the estimated text bounds, and animate plays the entry
 * animation. A coroutine then waits for the animation to finish and shows either the tap hint or,
 * for the last item, the manager's close button. wasShown tracks whether the hint has already been
 * handled, and getHeight reports the space the bubble takes.
 */
using UnityEngine;
using System.Collections;

public class DialogItem : MonoBehaviour {
	
	public static float VERTICAL_OFFSET = 40;
	
	public tk2dSprite faceImg;
	public tk2dTextMesh text;
	public tk2dSlicedSprite textBg;
	public tk2dTextMesh continueText;
	
	public GameObject content;
	public GameObject face;
	
	public tk2dSlicedSprite nameBg;
	
	public Animator fromLeftAnimation;
	public Animator fromRightAnimation;
	
	public tk2dTextMesh name;
	
	private DialogManager.DialogItemData data;
	public DialogManager manager;
	
	private Bounds estimatedBoundsForString; 
	
	private bool wasShown = false;

	
	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void setText (string _text) {
		text.text = _text;
		estimatedBoundsForString = text.GetEstimatedMeshBoundsForString (_text);
		
		// Overriding the dimensions of the sprite, so it should be as high and wide
		// as the text mesh itself.

		float bottomPadding = textBg.CurrentSprite.GetBounds().size.y * textBg.borderBottom;
		// The top offset pads the text mesh, so it actually has a little bit of padding from the bottom of the panel.
		float topOffset = 15;

		// The height is the text height plus 15 above and 15 below plus the bottom border. For
		// example, text 60 high with a bottom border of 10 gives 60 + 30 + 10 = 100.
		textBg.dimensions = new Vector2(textBg.dimensions.x, estimatedBoundsForString.size.y + topOffset*2 + bottomPadding);
		
		
		// The hint is reset and hidden only when the previous text was not yet shown. wasShown
		// then goes back to false for the new text.
		if (!wasShown) {
			continueText.text = LocalizationManager.i.GetText(LString.TAP);
			continueText.gameObject.SetActive (false);
		}
		
		wasShown = false;

	}
	
	public void setName(string _name) {
		name.text = _name;

		// Used for offseting the name in narative on the correct side
		float padLeft = nameBg.CurrentSprite.GetBounds().size.x * nameBg.borderLeft;
		float padRight = nameBg.CurrentSprite.GetBounds().size.x * nameBg.borderRight;
		
		float width = name.GetEstimatedMeshBoundsForString(name.text).size.x;
		
		// The width is the name width plus 20 plus both borders. The name is then placed 20 past
		// the border on the side given by data's orientation, so setData must run first.
		nameBg.dimensions = new Vector2(width + 20 + padLeft + padRight, nameBg.dimensions.y);

		if (data.orientation == DialogManager.DialogOrientation.Left) {
			name.transform.position = new Vector3(nameBg.transform.position.x + width*0.5f + padLeft + 20, name.transform.position.y, name.transform.position.z);
		}
		else {
			name.transform.position = new Vector3(nameBg.transform.position.x - width*0.5f - padRight - 20, name.transform.position.y, name.transform.position.z);
		}
	}
	
	public void setData(DialogManager.DialogItemData _data) {
		data = _data;

		if( data.orientation == DialogManager.DialogOrientation.Left) {
			content.transform.parent = fromLeftAnimation.gameObject.transform;
			// The animator object stays inactive until animate turns it on, so the entry animation
			// does not start by itself.
			fromLeftAnimation.gameObject.SetActive(false);
		} else {
				name.transform.localScale = new Vector3(-1, name.transform.localScale.y, name.transform.localScale.z);
				face.transform.localScale = new Vector3(-1, face.transform.localScale.y, face.transform.localScale.z);
				// The text is moved left by the face collider width, less 10, so it sits beside
				// the mirrored face.
				text.transform.localPosition = new Vector3(text.transform.localPosition.x - faceImg.gameObject.GetComponent<BoxCollider>().bounds.size.x + 10, text.transform.localPosition.y, text.transform.localPosition.z);
			
				content.transform.parent = fromRightAnimation.gameObject.transform;
				fromRightAnimation.gameObject.SetActive(false);

		}
	}
	
	public void animate() {
		
		if(data.orientation == DialogManager.DialogOrientation.Left) {
			fromLeftAnimation.gameObject.SetActive(true);
			StartCoroutine(checkForAnimationEnd(fromLeftAnimation.gameObject));
		} else {
			fromRightAnimation.gameObject.SetActive(true);
			StartCoroutine(checkForAnimationEnd(fromRightAnimation.gameObject));
		}

	}
	
	IEnumerator checkForAnimationEnd(GameObject animationParentObject) { 
		// Polls every 0.1 s until layer 0 has played through once, then waits another half second.
		while(animationParentObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		
		if (data.nextItem == null) {
			if (manager != null) {
				manager.showCloseButton();
			}
		} else if(!wasShown) {
			continueText.gameObject.SetActive (true);	
		}

		wasShown = true;
	}
	
	public void hideContinueText() {
		continueText.gameObject.SetActive (false);
		wasShown = true;
	}

	public bool wasDialogShown() {
		return wasShown;
	}

	public void setFace(string spriteName) {
		faceImg.SetSprite(spriteName);
	}
	
	public float getHeight() {
		float textHeight = 0;

		// Returns the taller of the background (plus 45) and the face collider, plus
		// VERTICAL_OFFSET. For example, a background of 100 over a face of 80 gives 145 + 40 =
		// 185.
		if (textBg.dimensions.y > faceImg.gameObject.GetComponent<BoxCollider> ().size.y) {
			textHeight = textBg.dimensions.y + 45;
		} else {
			textHeight = faceImg.gameObject.GetComponent<BoxCollider> ().size.y;
		}

		return textHeight + VERTICAL_OFFSET;
	}
}
