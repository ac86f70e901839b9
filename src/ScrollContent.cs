/*
 * Fills a tk2d scrollable area with one shop_list_item prefab per InventoryItem and stacks the
 * items vertically. The items and the total content height are stored in static dictionaries keyed
 * by container name. On an instance's first call, it also shifts the masks, the shadow and the
 * work-area collider by yOffset. Because the dictionaries are static and filled with Add, reusing
 * a container name throws unless resetData runs first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollContent : MonoBehaviour {
	
	
	
	float yOffset;
	
	/// <summary>
	/// Per-instance flag, so the layout shifts and the captured top edge are applied once and
	/// shared by later containers on this component.
	/// </summary>
	bool initialized;
	
	
	float contentTopLeftY;
	
	
	public static float SHOP_SCROLL_AREA_TOP_MARGIN = 20;
	public static float SHOP_SCROLL_AREA_BOTTOM_MARGIN = 15;
	
	public static float SHOP_ITEM_V_OFFSET = 20.0f;
	
	public static Dictionary<string, List<GameObject>> shopListItems = new Dictionary<string, List<GameObject>>();	
	
	public static Dictionary<string, float> contentSizes = new Dictionary<string, float>();
	
	private float scrollAreaY;
	
	
	void Start () {
	}
	
	public static void resetData(){
		
		shopListItems = new Dictionary< string, List<GameObject>>();
		contentSizes = new Dictionary<string, float>();
	}
	
	public  void initData(InventoryItem[] items, ShopScript fromScript, string nameOfContainer){
		tk2dUIScrollableArea scrollArea = base.gameObject.GetComponent<tk2dUIScrollableArea>();
		GameObject container = scrollArea.gameObject.transform.FindChild(nameOfContainer).gameObject;
		
		
		List<GameObject> objs = new List<GameObject>();
		for (int i = 0; i < items.Length; i++){
			
			GameObject v = Instantiate(Resources.Load("prefabs/shop/shop_list_item"),
				new Vector3(container.transform.position.x, container.transform.position.y, container.transform.position.z), Quaternion.identity) as GameObject;
				
			
			
			ShopListItem it = v.GetComponent<ShopListItem>();
			it.setItemData(items[i], fromScript);
			objs.Add(v);
			
		}
	
		shopListItems.Add(nameOfContainer, objs);
		
		
		tk2dUIScrollbar scrollBar = scrollArea.scrollBar;
		
		GameObject scrollAreaGameObject = scrollArea.gameObject;
		GameObject scrollBarObject = scrollBar.gameObject;
				
		// The gap between the design height and the screen height scaled by ratioW; every layout
		// shift below uses this value.
		yOffset = X.i.BASE_HEIGHT-Screen.height/(X.i.ratioW);
		

		
		GameObject TopMask = GameObject.Find("TopMask");
		GameObject BottomMask = GameObject.Find("BottomMask");
		GameObject tableShadow = GameObject.Find("table_top_shadow");
		tk2dUIMask maskArea = BottomMask.GetComponent<tk2dUIMask>();
		
		BoxCollider workAreaCollider = base.gameObject.GetComponent<BoxCollider>();
		
		if (!initialized){
			contentTopLeftY = container.transform.position.y-yOffset+(workAreaCollider.size.y/2);
		}
		
		
		Vector3 contentTopLeft = new Vector3(
		container.transform.position.x - workAreaCollider.size.x/2,
		
		contentTopLeftY,
		container.transform.position.z);
		
		if (!initialized){
			
			scrollAreaY = scrollAreaGameObject.transform.position.y;
			
			// setOffset subtracts its arguments, so -yOffset moves the bottom mask up by yOffset
			// and +yOffset moves the shadow down.
			setOffset(BottomMask, 0f, -yOffset);
			setOffset(tableShadow, 0f, yOffset);
			
			
			// The collider shrinks by yOffset while its centre rises by half that amount, so its
			// top edge stays put and its bottom edge rises by the full yOffset.
			setRelativeSize(workAreaCollider, 0f, -yOffset);
			setOffset(workAreaCollider, 0f, -yOffset);
			
			
		}
		
		
		// Repositioned from the stored original y on every call, so repeated calls do not add the
		// offset twice.
		scrollAreaGameObject.transform.position = new Vector3(scrollAreaGameObject.transform.position.x, scrollAreaY-yOffset, scrollAreaGameObject.transform.position.z);
		
		
		
		float contentSize = 0;
		
		
		for (int i = 0; i < items.Length; i++)
		{
			GameObject shopItem = objs[i];
			Vector3 itemPosition = new Vector3(contentTopLeft.x+30, contentTopLeft.y, contentTopLeft.z);
			
			float height = shopItem.GetComponent<BoxCollider>().size.y;
			float width = shopItem.GetComponent<BoxCollider>().size.x;
			if (i == 0){
				itemPosition.y -= SHOP_SCROLL_AREA_TOP_MARGIN;
				contentSize += SHOP_SCROLL_AREA_TOP_MARGIN+height;
			}else{
				// Example with items 80 high: item 0 sits 20 below the top, item 1 sits 120 below
				// and item 2 sits 220 below. contentSize becomes 100 + 100 + 100 + 15 = 315.
				itemPosition.y -= (height+SHOP_ITEM_V_OFFSET)*i+SHOP_SCROLL_AREA_TOP_MARGIN;
				contentSize += height+SHOP_ITEM_V_OFFSET;
			}
			shopItem.transform.position = itemPosition;
			shopItem.transform.parent = container.transform;
			
		}
		
		contentSize += SHOP_SCROLL_AREA_BOTTOM_MARGIN;
		
		contentSizes.Add(nameOfContainer, contentSize);
		
		initialized = true;
	}
	
	public List<GameObject> getShopListItems(string containerName){
		// Throws KeyNotFoundException for a container name that initData never added.
		return shopListItems[containerName];
	}
	
	
	public static void setOffset(Object obj, float _xOffset, float _yOffset){
	
		// Matches the exact runtime type, so subclasses and other types pass through unchanged. A
		// collider's centre moves by half the offset, which pairs with setRelativeSize to keep one
		// edge fixed.
		if (obj.GetType() == typeof(GameObject)){
			GameObject gObj = (GameObject)obj;
			gObj.transform.position = new Vector3( gObj.transform.position.x-_xOffset, gObj.transform.position.y-_yOffset, gObj.transform.position.z);
		}else if (obj.GetType() == typeof(BoxCollider)){
			BoxCollider bObj = (BoxCollider)obj;
			bObj.center = new Vector3( bObj.center.x-(_xOffset/2), bObj.center.y-(_yOffset/2), bObj.center.z);
		}else if (obj.GetType() == typeof(Transform)){
			Transform tObj = (Transform)obj;
			tObj.position = new Vector3( tObj.position.x-_xOffset, tObj.position.y-_yOffset, tObj.position.z);
		}
	
	}
	
	public static void setRelativeSize(BoxCollider obj, float _xValue, float _yValue){
		obj.size = new Vector3(obj.size.x+_xValue, obj.size.y+_yValue, obj.size.z);		
	}
	
	public static void setRelativeSize(tk2dSlicedSprite obj, float _xValue, float _yValue){
		obj.dimensions = new Vector2(obj.dimensions.x+_xValue, obj.dimensions.y+_yValue);		
	}
	
	
	
	void Update () {
	}
}
