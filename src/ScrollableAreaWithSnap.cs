using UnityEngine;

/// <summary>
/// A horizontal strip of items that snaps to one at a time. A tap on an item or a swipe across the
/// strip snaps to it; the strip has no ends, so a swipe past the last item comes round to the first.
/// The snapped item sits on the middle snap point, and every snap is told to the delegate; the first
/// snap, to the item at the scroll percent, comes on its own once items and delegate are set.
/// </summary>
public class ScrollableAreaWithSnap : MonoBehaviour {

	private SwipeButtonListDelegate snapDelegate;
	private tk2dUIItem[] items;
	private int[] snapPoints;
	private int itemsSpace;

	private int snappedIndex;
	private bool snappedOnce;
	private bool swipeEnabled = true;

	private bool touching;
	private float touchStartX;

	public void setDelegate(SwipeButtonListDelegate theDelegate) {
		snapDelegate = theDelegate;
	}

	public void setSnapPoints(int[] points) {
		snapPoints = points;
	}

	public void setItemsInScroll(tk2dUIItem[] theItems) {
		items = theItems;
		for (int i = 0; i < items.Length; i++) {
			int index = i;
			items[i].OnClick += () => {
				if (swipeEnabled) {
					snapTo(index);
				}
			};
		}
	}

	/// <summary>
	/// The space between items; a swipe must cover a quarter of it to move the strip.
	/// </summary>
	public void setItemsSpace(int space) {
		itemsSpace = space;
	}

	public void setEnabledSwipe(bool enabled) {
		swipeEnabled = enabled;
	}

	/// <summary>
	/// Places the item at that share of the list (0 first, 1 last) on the middle point, telling no one.
	/// </summary>
	public void SetScrollPercentWithoutEvent(float percent) {
		if (items == null) {
			return;
		}
		snappedIndex = Mathf.RoundToInt(Mathf.Clamp01(percent) * (items.Length - 1));
		placeItems();
	}

	/// <summary>
	/// Snaps as a swipe to the left does: the next item comes to the middle.
	/// </summary>
	public void forceLeftSwipe() {
		snapTo(snappedIndex + 1);
	}

	void Update() {
		if (items == null || snapPoints == null || snapDelegate == null) {
			return;
		}
		if (!snappedOnce) {
			snapTo(snappedIndex);
		}

		bool down = Input.touchCount > 0 || Input.GetMouseButton(0);
		Vector2 touchPos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		// The shop's UI is laid out in screen pixels divided by X.i.ratioW.
		Vector3 uiPos = new Vector3(touchPos.x / X.i.ratioW, touchPos.y / X.i.ratioW, 0);
		if (down && !touching) {
			Bounds area = GetComponent<BoxCollider>().bounds;
			touching = swipeEnabled && uiPos.x >= area.min.x && uiPos.x <= area.max.x && uiPos.y >= area.min.y && uiPos.y <= area.max.y;
			touchStartX = uiPos.x;
		} else if (!down && touching) {
			touching = false;
			float swipe = uiPos.x - touchStartX;
			if (Mathf.Abs(swipe) >= itemsSpace / 4f) {
				snapTo(swipe < 0 ? snappedIndex + 1 : snappedIndex - 1);
			}
		}
	}

	private void snapTo(int index) {
		snappedIndex = (index % items.Length + items.Length) % items.Length;
		snappedOnce = true;
		placeItems();
		snapDelegate.listDidSnapToItem(items[snappedIndex]);
	}

	private void placeItems() {
		if (snapPoints == null) {
			return;
		}
		int middle = snapPoints.Length / 2;
		for (int i = 0; i < items.Length; i++) {
			int slot = ((i - snappedIndex + middle) % items.Length + items.Length) % items.Length;
			Vector3 p = items[i].transform.localPosition;
			items[i].transform.localPosition = new Vector3(snapPoints[slot], p.y, p.z);
		}
	}
}
