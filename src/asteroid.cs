/*
 * Sets up an asteroid whose size is its parent's x scale. That scale sets its collision damage and
 * a 2D collision box of 40 units per unit of scale. It also turns on screen shake above scale 1
 * and raises health above scale 1. Each enable recenters it under its parent and sets reduced
 * damage on the corpse's children. Update deactivates the parent once the asteroid passes z
 * -10000, and setValues drives the parent's MotionScript along negative z.
 */
using UnityEngine;

public class asteroid : MonoBehaviour {

    private Transform _transform;
    private Rigidbody _rigidbody;

    public DestructablePart destructablePart;
    public check2Dcollision check2Dcollision;

    public MotionScript motionScript;

    private Transform corpse;

	// Use this for initialization
	void Awake () {
        _transform = transform;
        _rigidbody = gameObject.rigidbody;
        // The spin is random within plus or minus 1 radian per second on each axis and is set only
        // once, in Awake, so it persists across reuse.
        setRandomRotation(1);

        motionScript = _transform.parent.gameObject.GetComponent<MotionScript>();

        destructablePart = gameObject.GetComponent<DestructablePart>();
        check2Dcollision = gameObject.GetComponent<check2Dcollision>();

        destructablePart.setCollisionDamage(PlayerData.asteroidCollisionDmg * _transform.parent.localScale.x);
        // For example, a parent scale of 2 gives 80 by 80 collision bounds.
        check2Dcollision.colliderBounds = new Vector2(40.0f * _transform.parent.localScale.x, 40.0f * _transform.parent.localScale.x);

        corpse = _transform.FindChild("corpse");
    }
	
    void OnEnable () {
        _transform.localPosition = Vector3.zero;
        destructablePart.setCollisionDamage(PlayerData.asteroidCollisionDmg * _transform.parent.localScale.x);

        // Scale exactly 1 counts as small, so only asteroids scaled above 1 shake the screen.
        if (_transform.parent.localScale.x <= 1) {
            destructablePart.screenShake = false;
        }
        else {
            destructablePart.screenShake = true;
        }

        if (_transform.parent.localScale.x > 1) {
            // Health is the part's base health times five times the scale, on every enable; for
            // example, at scale 2 it is 10 times the base.
            destructablePart.health = destructablePart.max_hp * (_transform.parent.localScale.x * 5);
        }

        // Each corpse child except the one named "particle" must carry a DestructablePart, since
        // the result is used without a null check.
        foreach (Transform child in corpse) {
            if (!child.name.Equals("particle")) {
                DestructablePart pt = child.gameObject.GetComponent<DestructablePart>();
                // Corpse pieces deal a third of the base collision damage times the scale; at
                // scale 3 that equals the base damage.
                pt.setCollisionDamage((PlayerData.asteroidCollisionDmg / 3) * (_transform.parent.localScale.x));
                pt.screenShake = false;
            }
        }
    }
    
    void Update () {
        if (_transform.position.z < -10000) {
            _transform.parent.gameObject.SetActive(false);
        }
    }

    public void setValues(float speed) {
        // Speed is given in thousands and sent along negative z; for example, 2 gives a z speed of
        // -2000.
        motionScript.speed.z = -speed * 1000;
    }

    private void setRandomRotation(float value) {
        _rigidbody.angularVelocity = new Vector3(Random.Range(-value, value), Random.Range(-value, value), Random.Range(-value, value));
    }
}
