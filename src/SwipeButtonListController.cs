/*
 * Connects a ScrollableAreaWithSnap on the same object to a ShopScript. Start registers this
 * object as the area's delegate, the setters pass layout data straight to that area, and each snap
 * sends the item's id to the controller. The setters need Start to have run first, because
 * scrollArea is assigned only there.
 */
using UnityEngine;

public class SwipeButtonListController : MonoBehaviour, SwipeButtonListDelegate {


    private ScrollableAreaWithSnap scrollArea;
    private int itemsOffset;

    public ShopScript controller;

	// Use this for initialization
	void Start () {
	
        this.scrollArea = this.GetComponent<ScrollableAreaWithSnap>();

        this.scrollArea.setDelegate(this);
	}

    public void setController(ShopScript theController) {
        this.controller = theController;
    }
    
    public void listDidSnapToItem(tk2dUIItem item) {

        // Does nothing until setController has run. The item's third optional data is cast to
        // string, so any non-string value throws.
        if (this.controller == null || item == null) return;

        string id = (string)item.getOptionalData3();
        this.controller.changeContent(id);
        this.controller.setAnimationsOut(item);

    }

    public void setSnapPoints(int[] points) {

        this.scrollArea.setSnapPoints(points);

    }

    public void setItemsInScroll(tk2dUIItem[] _item) {

        this.scrollArea.setItemsInScroll(_item);

    }

    public void setItemsVerticalSpace(int space) {
        this.scrollArea.setItemsSpace(space);
    }

    public void setScrollPercentWithoutEvent(float percent) {
        this.scrollArea.SetScrollPercentWithoutEvent(percent);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
