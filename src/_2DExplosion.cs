/*
 * Keeps a 2D explosion alive for three units of scaled game time. Each enable reactivates its
 * children, detaches it from its parent and moves it to the screen point of its old world position
 * at a fixed depth. Update then deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class _2DExplosion : MonoBehaviour, Explosion {

    private float lifeTime;
    private List<GameObject> childrens;

    [HideInInspector]
    public Vector3 size = Vector3.one;

    private float z = 40;

	// Use this for initialization
    void Awake() {
        // Children are collected once, and Awake runs before the first OnEnable, so only children
        // present at Awake are reactivated on reuse.
        childrens = new List<GameObject>();
        childrens.Clear();

        foreach (Transform child in transform) {
            childrens.Add(child.gameObject);
        }
    }

    void Start() {
    }

    void OnEnable() {
        for (int i = 0;i < childrens.Count;++i) {
            childrens[i].SetActive(true);
        }
        lifeTime = 0;

        // The object is detached before it is repositioned, so the screen-based position is set
        // without a parent's transform applied.
        transform.parent = null;
        Vector2 position = Camera.main.WorldToScreenPoint(transform.position);
        transform.position = new Vector3(position.x - CommonScript.Instance.fake3DmoveX, position.y + CommonScript.Instance.fake3DmoveY, z);
    }
	
	
	// Update is called once per frame
    void Update() {
        lifeTime += CommonScript.Instance.scaledDelta;

        if (lifeTime > 3) { gameObject.SetActive(false); }
    }

    public void setSize(Vector3 _size) { size = _size;  }
    public Vector3 getSize() { return size; }
}
