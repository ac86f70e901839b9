/*
 * Moves a projectile along its local Y axis at a speed scaled by game time and the width ratio,
 * and deactivates it once its x and y leave the shooting area. Awake measures the sprite collider,
 * fixes a base scale from the width ratio and then destroys the collider. When startScale is set,
 * each enable shrinks the shot to 0.2 and Update grows it back to the base scale.
 */
using UnityEngine;

public class _2Dshot : MonoBehaviour {

    public float speed = 1200;

    [HideInInspector]
    public Transform _transform;

    [HideInInspector]
    public float damage = 70;

    private tk2dSprite _sprite;

    private float width;
    private float height;

    private float scaledDelta;

    private float scale;
    private float defaultScale;

    private GameObject particlesObj;
    private ParticleSystem particles;

    private CommonScript _cmn;

    public bool startScale;

    [HideInInspector]
    public bool active;

	// Use this for initialization
	void Start () {
	
	}

    void Awake() {
        _cmn = CommonScript.Instance;

        _transform = transform;

        _sprite = gameObject.GetComponent<tk2dSprite>();

        // Width and height must be read here, before the collider is destroyed at the end of
        // Awake.
        width = _sprite.collider.bounds.size.x;
        height = _sprite.collider.bounds.size.y;

        // The base scale is the prefab x scale times ratioW times 1.5; for example, x scale 1 and
        // ratioW 2 give 3.
        scale = _transform.localScale.x * CommonScript.Instance.ratioW * 1.5f;
        defaultScale = scale;

        _transform.localScale = new Vector3(scale, scale, _transform.localScale.z);

        Object.Destroy(gameObject.collider);
    }

    void OnEnable() {
        if (startScale) {
            scale = 0.2f;
            _transform.localScale = new Vector3(scale, scale, _transform.localScale.z); 
        }
    }

    void OnDisable() {		
    }
	
	// Update is called once per frame
	void Update () {
        if (scale < defaultScale && startScale) {
            // Growth is 30 units per scaled second, clamped at the base scale; from 0.2 to a base
            // of 3 takes under a tenth of a second.
            scale += 30 * _cmn.scaledDelta;

            if (scale > defaultScale) {
                scale = defaultScale;
            }
            _transform.localScale = new Vector3(scale, scale, _transform.localScale.z); 
        }

        _transform.Translate(0, speed * _cmn.scaledDelta * _cmn.ratioW, 0);

        if (!_cmn.isPointInShootingArea(new Vector2(_transform.position.x, _transform.position.y))) {
            gameObject.SetActive(false);
            active = false;
        }
	}

    public void setDamage(float dmg) {
        // The raw damage is passed through getScaledValue with the player damage scaling
        // constants, so damage never holds dmg unchanged.
        damage = _cmn.getScaledValue(dmg,PlayerData.damageScaleStart,PlayerData.damageScalePercentage);
    }
}
