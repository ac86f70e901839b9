/*
 * Lays out a scrollable text popup built from tk2d parts. initData sets the close button label and
 * can fit the window height to the text. It then resizes the background sprite and collider,
 * places the close button, masks and scroll bounds, and sets the scroll lengths and scrollbar
 * geometry. Some measurements are taken only on the first initData call and reused after that. The
 * static isVisible flag is set in initData and cleared by closeWindow, which notifies the delegate
 * and destroys the parent object.
 */
using UnityEngine;

public class TextWindow : MonoBehaviour {

    /// <summary>
    /// Padding on each side of the text. It narrows the wrap width by twice its value and adds
    /// twice its value to both the auto height and the content length.
    /// </summary>
    public static float TEXT_MARGIN = 10;
    public interface TextWindowDelegate {
        void windowClosed();
    }

    /// <summary>
    /// Static, so it is shared by every instance and read by WindowsManager.
    /// </summary>
    public static bool isVisible = false;

    /// <summary>
    /// Stays false until the first initData finishes. It guards the one-time capture of the content
    /// origin, the scroll area Y, the mask positions and the scroll collider size.
    /// </summary>
    private bool initialized = false;
    private float sbBgH;
    private float sbBcH;
    private float sbTsp;
    private float sbBl;
    private float saTpY;
    /// <summary>
    /// The value -9999 means the scrollbar values below are not yet captured. The first initData
    /// call that finds a scrollbar fills them in.
    /// </summary>
    private float sbTransformPosY = -9999;

    private Vector2 windowSize = new Vector2(500, 500);
    private string textContent;
    private float contentTopLeftY;
    private float scrollAreaY;
    private float contentSize;


    private TextWindowDelegate _delegate;

	// Use this for initialization
	void Start () {
        
	}

    public void setWindowSize(Vector2 theSize) {
        this.windowSize = theSize;
    }
    
    public void setDelegate(TextWindowDelegate theDelegate) {
        this._delegate = theDelegate;
    }

    /// <summary>
    /// Needs a parent with a BoxCollider and a btn_back child. This object needs a
    /// tk2dUIScrollableArea, a BoxCollider, and Content, Masks and Background children. If
    /// FindChild returns null for a missing child, the next access throws.
    /// </summary>
    public void initData(string text, string closeButtonText, bool autoHeight) {

        isVisible = true;
        this.textContent = text;
        
        tk2dUIScrollableArea scrollArea = this.gameObject.GetComponent<tk2dUIScrollableArea>();

        BoxCollider scrollBoundaries = this.GetComponent<BoxCollider>();
        BoxCollider windowBackgroundBoundaries = this.transform.parent.GetComponent<BoxCollider>();
        GameObject closeButton = this.transform.parent.FindChild("btn_back").gameObject;
        tk2dUIItem closeButtonItem = this.transform.parent.FindChild("btn_back").GetComponent<tk2dUIItem>();

        BoxCollider closeButtonBoundaries = closeButton.GetComponent<BoxCollider>();
        GameObject closeButtonGraphic = closeButton.transform.FindChild("ButtonGraphic").gameObject;

        //inizio nuova modifica che non fa cagare
        tk2dTextMesh textMeshComponent = closeButtonGraphic.transform.FindChild("Text").GetComponent<tk2dTextMesh>();

        textMeshComponent.text = closeButtonText;
        //fine

        GameObject content = this.gameObject.transform.FindChild("Content").gameObject;
        tk2dUIScrollbar scrollBar = scrollArea.scrollBar;
        GameObject scrollingArea = scrollArea.gameObject;
        GameObject scrollbar = null;
        if (scrollBar != null) {
            scrollbar = scrollBar.gameObject;
        }
        GameObject topMask = this.transform.FindChild("Masks/TopMask").gameObject;
        GameObject bottomMask = this.transform.FindChild("Masks/BottomMask").gameObject;

        GameObject background = this.transform.FindChild("Background").gameObject;
        tk2dSlicedSprite bgSlicedSprite = background.GetComponent<tk2dSlicedSprite>();

        //dimensione border
        float borderBottomSize = bgSlicedSprite.CurrentSprite.GetBounds().size.y * bgSlicedSprite.borderBottom;
        // Each border size is the sprite's bounds height multiplied by its fractional border
        // setting.
        float borderTopSize = bgSlicedSprite.CurrentSprite.GetBounds().size.y * bgSlicedSprite.borderTop;

        if (autoHeight) {
            float textHeight = this.getTextHeight(text);
            // Example: with a text height of 120, a margin of 10 and borders of 8 and 8, the
            // window height is 120 + 20 + 16 = 156.
            this.windowSize.y = textHeight + (2 * TEXT_MARGIN) + borderTopSize + borderBottomSize ;

            //modifica per evitare lo scorrere
            if (textHeight < closeButtonBoundaries.size.y) {
                // If the text is shorter than the close button's collider, its height is added a
                // second time. A text height of 30 therefore contributes 60 plus margins and
                // borders.
                this.windowSize.y += textHeight;
            }            
        }

        windowBackgroundBoundaries.size = new Vector3(this.windowSize.x, this.windowSize.y, windowBackgroundBoundaries.size.z);

        bgSlicedSprite.dimensions = this.windowSize;
        float closeButtonOffsetY = borderBottomSize;
        float scrollBottomY = borderBottomSize;

        //inizializzazione posizione
        float topMaskOffsetY = this.windowSize.y / 2;
        // For a window 156 high, the mask offsets are +78 and -78. The close button is centred
        // half its collider height above -78.
        float bottomMaskOffsetY = -this.windowSize.y / 2;

        //let's calibrate close button
        closeButton.transform.localPosition = new Vector3(closeButton.transform.localPosition.x, bottomMaskOffsetY + (closeButtonBoundaries.size.y/2), closeButton.transform.localPosition.z);
            
        // On the first call only: record the content top edge and the scroll area's world Y, set
        // the masks inside the borders, and size the scroll collider to the gap between the masks
        // at full window width.
        if (!initialized) {


            this.contentTopLeftY = content.transform.localPosition.y + scrollBoundaries.size.y / 2;
            this.scrollAreaY = scrollingArea.transform.position.y;

            bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, bottomMaskOffsetY + scrollBottomY, bottomMask.transform.localPosition.z);
            topMask.transform.localPosition = new Vector3(topMask.transform.localPosition.x, topMaskOffsetY - borderTopSize, topMask.transform.localPosition.z);

            scrollBoundaries.size = new Vector3(windowBackgroundBoundaries.size.x, Mathf.Abs(bottomMask.transform.localPosition.y - topMask.transform.localPosition.y), scrollBoundaries.size.z);
        }

        Vector3 p = new Vector3(content.transform.position.x - scrollBoundaries.size.x / 2, this.contentTopLeftY, content.transform.position.z);

        // Resets the scroll area to the world Y recorded on the first call.
        scrollingArea.transform.position = new Vector3(scrollingArea.transform.position.x, this.scrollAreaY, scrollingArea.transform.position.z);

 
        //padding dovuto ai margini del testo
        this.contentSize = this.getContentHeight(scrollBoundaries);
        // Example: with text 300 high and a scroll collider 200 high, the content length is 300 -
        // 100 + 20 = 220 and the visible length is 100.
        scrollArea.ContentLength = this.contentSize - scrollBoundaries.size.y / 2 + (2 * TEXT_MARGIN);
        scrollArea.VisibleAreaLength = scrollBoundaries.size.y / 2;

        if (scrollbar != null) {
            
            Transform thumbStart = scrollbar.transform.FindChild("ThumbStartPos");
            BoxCollider thumbBoundaries = thumbStart.FindChild("ThumbButton").gameObject.GetComponent<BoxCollider>();


            // Values taken from the first layout: the background height is the window height, and
            // the thumb start sits 70 below half of that. The bar length is twice the thumb start
            // plus half the thumb height, so a 156-high window gives a start of 8 and a length of
            // 16 plus half the thumb height.
            if (this.sbTransformPosY == -9999) {
                this.sbTransformPosY = scrollbar.transform.position.y;
                this.sbBgH = this.windowSize.y;
                this.sbBcH = scrollbar.transform.GetComponent<BoxCollider>().size.y;
                this.sbTsp = (this.sbBgH / 2) - 70;
                this.sbBl = Mathf.Abs((this.sbTsp * 2) + (thumbBoundaries.size.y / 2));
            }

            scrollbar.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(scrollbar.transform.FindChild("Background").gameObject.GetComponent<tk2dSlicedSprite>().dimensions.x, this.sbBgH);
            scrollbar.transform.GetComponent<BoxCollider>().size = new Vector3(scrollbar.transform.GetComponent<BoxCollider>().size.x, this.sbBcH, scrollbar.transform.GetComponent<BoxCollider>().size.z);
            thumbStart.localPosition = new Vector3(thumbStart.localPosition.x, this.sbTsp, thumbStart.localPosition.z);

            if (scrollBar != null) {
                scrollBar.scrollBarLength = sbBl;
            }

            // Places the scrollbar 5 units to the right of the scroll collider's right edge.
            scrollbar.transform.localPosition = new Vector3(scrollBoundaries.size.x * 0.5f + 5, scrollbar.transform.localPosition.y, scrollbar.transform.localPosition.z);

        }
        
        if (!initialized) {
            this.initialized = true;
        }

        // Disables the first Collider found on the parent object.
        windowBackgroundBoundaries.GetComponent<Collider>().enabled = false;

    }
    /// <summary>
    /// Writes the stored text into Content/text, places it one margin from the left at half the
    /// collider height, and wraps it at the window width minus both margins. Returns the estimated
    /// height of the wrapped text.
    /// </summary>
    private float getContentHeight(BoxCollider collider) {

        tk2dTextMesh textMesh = this.transform.FindChild("Content/text").GetComponent<tk2dTextMesh>();
        textMesh.text = this.textContent;
    
        textMesh.transform.localPosition = new Vector3(TEXT_MARGIN, 0 + collider.size.y / 2, textMesh.transform.localPosition.z);

        textMesh.wordWrapWidth = (int)(this.windowSize.x - (2 * TEXT_MARGIN));

        Bounds textBox = textMesh.GetEstimatedMeshBoundsForString(this.textContent);

        return textBox.size.y;
    }

    /// <summary>
    /// Measures like getContentHeight but does not move the mesh. initData calls it before
    /// resizing, so the current windowSize.x sets the wrap width.
    /// </summary>
    public float getTextHeight(string theText) {

        tk2dTextMesh textMesh = this.transform.FindChild("Content/text").GetComponent<tk2dTextMesh>();
        textMesh.text = theText;
        
        textMesh.wordWrapWidth = (int)(this.windowSize.x - (2 * TEXT_MARGIN));

        Bounds textBox = textMesh.GetEstimatedMeshBoundsForString(theText);

        return textBox.size.y;
    }
    

    /// <summary>
    /// The delegate is notified before the parent is destroyed. Unity finishes the destroy at the
    /// end of the frame.
    /// </summary>
    public void closeWindow() {
        X.playSound("menu/button", 1f);

        if (this._delegate != null) {
            this._delegate.windowClosed();
        }
        TextWindow.isVisible = false;
        GameObject.Destroy(this.transform.parent.gameObject);
    }

    /// <summary>
    /// For a GameObject or Transform, subtracts both offsets from the world position. For a
    /// BoxCollider, subtracts only half of each offset from the centre. The type check is exact, so
    /// any other type is left unchanged.
    /// </summary>
    public static void setOffset(UnityEngine.Object obj, float _xOffset, float _yOffset) {

        if (obj.GetType() == typeof(GameObject)) {

            GameObject _gameObject = (GameObject)obj;
            _gameObject.transform.position = new Vector3(_gameObject.transform.position.x - _xOffset, _gameObject.transform.position.y - _yOffset, _gameObject.transform.position.z);

        } else if (obj.GetType() == typeof(BoxCollider)) {

            BoxCollider _collider = (BoxCollider)obj;
            _collider.center = new Vector3(_collider.center.x - _xOffset / 2, _collider.center.y - _yOffset / 2, _collider.center.z);

        } else if (obj.GetType() == typeof(Transform)) {

            Transform _transform = (Transform)obj;
            _transform.position = new Vector3(_transform.position.x - _xOffset, _transform.position.y - _yOffset, _transform.position.z);

        }
    }
}
