using UnityEngine;
using System.Collections;

/// <summary>
/// The shop's tab carousel. Its buttons lie in a ScrollableAreaWithSnap on the same object, set up
/// through the SwipeButtonListController there (which must start before this); they fly in one after
/// another when the shop opens and out when it closes, the snapped tab last.
/// </summary>
public class InfiniteDraggableButtonsList : MonoBehaviour {

	public tk2dUIItem[] buttons;
	public int itemsSpace = 220;
	/// <summary>
	/// How long each button takes to arrive or leave.
	/// </summary>
	public float buttonAnimationDuration = 0.15f;
	/// <summary>
	/// How far below its place a button waits before it arrives.
	/// </summary>
	public float outOfViewOffsetY = -300;

	public bool animatingArrival;

	private tk2dUIItem snappedItem;

	void Awake() {
		foreach (tk2dUIItem button in buttons) {
			button.transform.localPosition = new Vector3(button.transform.localPosition.x, outOfViewOffsetY, button.transform.localPosition.z);
		}
	}

	void Start() {
		SwipeButtonListController listController = GetComponent<SwipeButtonListController>();
		listController.setController(transform.root.GetComponent<ShopScript>());
		listController.setItemsInScroll(buttons);
		int[] points = new int[buttons.Length];
		for (int i = 0; i < buttons.Length; i++) {
			points[i] = (i - buttons.Length / 2) * itemsSpace;
		}
		listController.setSnapPoints(points);
		listController.setItemsVerticalSpace(itemsSpace);
		listController.setScrollPercentWithoutEvent(0.5f);
	}

	public ScrollableAreaWithSnap getScrollableAreaWithSnap() {
		return GetComponent<ScrollableAreaWithSnap>();
	}

	public void setAnimationsOutWithSnappedItem(tk2dUIItem item) {
		snappedItem = item;
	}

	public void setEnabledSwipe(bool enabled) {
		getScrollableAreaWithSnap().setEnabledSwipe(enabled);
	}

	public void animateArrivalOfButtons() {
		animatingArrival = true;
		moveButtons(0);
		StartCoroutine(endArrival());
	}

	public void animateLeavingOfButtons() {
		moveButtons(outOfViewOffsetY);
	}

	/// <summary>
	/// CustomAnimation runs the phase added last first, so the snapped button, added first, moves last.
	/// </summary>
	private void moveButtons(float y) {
		CustomAnimation animation = new CustomAnimation(buttonAnimationDuration, this);
		if (snappedItem != null) {
			addPhase(animation, snappedItem, y);
		}
		foreach (tk2dUIItem button in buttons) {
			if (button != snappedItem) {
				addPhase(animation, button, y);
			}
		}
		animation.start();
	}

	private void addPhase(CustomAnimation animation, tk2dUIItem button, float y) {
		Vector3 p = button.transform.localPosition;
		animation.addPhase(button.gameObject, new Vector3(p.x, y, p.z));
	}

	private IEnumerator endArrival() {
		yield return new WaitForSeconds(buttonAnimationDuration * buttons.Length);
		animatingArrival = false;
	}
}
