/*
 * Damageable target that flashes when hit and, once its durability runs out, plays a staggered
 * chain of explosions and then switches itself off. hit starts the flash by swapping shader and
 * colour and setting hitCounter. Update counts that timer down in scaled game time and restores
 * the defaults cached in Start, so Start must run before the first hit.
 */
using UnityEngine;
using System.Collections;

public class LamelScript : MonoBehaviour, IDamageable<float> {

    private Renderer renderer;
    private Color defaultColor;
    private Transform _transform;
    private float hitCounter = 0;
    private Color blinkColor;
    private Shader defaultShader, blinkShader;
	public GameObject smoke;
	public float durability = 100;
	private bool _active;
	
    void Start () {
        renderer = gameObject.renderer;
        defaultColor = renderer.material.color;

        _transform = transform;
        blinkColor = new Color(0.35f, 0.35f, 0.35f, 1);

        defaultShader = gameObject.renderer.material.shader;
        blinkShader = Shader.Find("Self-Illumin/Diffuse");
    }

	void OnDisable () {
		_active = false;
	}

	void OnEnable () {
		_active = true;
	}
	
	public bool isActive () {
		return _active;
	}
	
    void Update () {
        if (hitCounter > 0)
        {
            // Scaled by the game's time scale, so the 0.1 flash lasts longer in real time when the
            // game runs slower.
            hitCounter -= Time.deltaTime*CommonScript.Instance.gameTimeScale;
            if (hitCounter <= 0)
            {
                renderer.material.SetColor("_Color", defaultColor);
                renderer.material.shader = defaultShader;
            }
        }
    }

    public void hit (float dmg) {
		if (durability > 0) {
			// A fixed 2 is removed per hit whatever dmg is, so the starting 100 lasts 50 hits.
			durability -= 2f;
	        hitCounter = 0.1f;
	        renderer.material.shader = blinkShader;
	        renderer.material.SetColor("_Color", blinkColor);
			if (durability <= 0) {
	            Destroy();
			}
		}
    }


    private void Destroy () {
        StartCoroutine("Explode");
    }

    IEnumerator Explode () {
		// Ten explosions, each at a random offset around the object, with a 20 to 59 ms pause (the
		// integer Random.Range excludes 60) and a camera shake after each.
		for(int i = 0; i < 10; i++) {
			smoke.SetActive(true);
		    Vector3 _pos = new Vector3(
		        _transform.position.x + Random.Range(-2300, 500),
		        _transform.position.y + Random.Range(2000, 2500),
		        _transform.position.z + Random.Range(-300, 0));
		    CommonScript.Instance.addExplosion(_pos, 3500, ExplosionType.ENEMY_01);
			yield return new WaitForSeconds(Random.Range(20, 60)/1000f);
			CommonScript.Instance.camScript.shakeCam(0.2f, 5);
		}
		gameObject.SetActive(false);
    }

    public Vector2 getScreenPos () {
        return new Vector2(0, 0);
    }

    public void stopCollide () {
    }

    public float getCollisionDamage () {
      return PlayerData.generalCollisionDmg;
    }
}
