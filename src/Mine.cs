/*
 * Pooled mine that spins randomly, arms after a delay and then explodes into a ring of enemy shots
 * unless hits destroy it first. OnEnable resets timers, health and colours so a reused object
 * starts fresh, relying on Awake having already cached the particle child and model materials.
 * Update drives two phases in scaled game time: an inactive countdown, then an active countdown
 * that shows particles and tints them toward endColor. Explosion and destruction both go through
 * the Destroy coroutine, which deactivates the object after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mine : MonoBehaviour, IDamageable<float> {

    public bool active = false;
    private float health, inactiveDuration, activeDuration;
    public float activationTime = 7, explosionTime = 1;
    private CommonScript _cmn;
    private Vector3 rotate;
    private Vector2 screenPos;
    private Transform _transform;

    private GameObject particles;
    public Color startColor, endColor;
    private List<Material> model_materials, model_ilumin_materials;
    private List<Color> model_ilumin_original_colors, model_original_colors;
    private ParticleSystem particleSystem;

    public string mineExplosion;
    public string mineActivation;
    public string mineDestruction;

    /// <summary>
    /// CR_running marks a Destroy coroutine in progress and isRunning a Blink in progress; each
    /// flag keeps its coroutine from being started twice.
    /// </summary>
    private bool CR_running, isRunning;
    private float max_hp = 900;

    void Awake () {
        _cmn = CommonScript.Instance;
        _transform = transform;

        particles = _transform.FindChild("particles").gameObject;
        particleSystem = particles.transform.FindChild("particle").gameObject.GetComponent<ParticleSystem>();
        particleSystem.startColor = startColor;
        particles.SetActive(false);

        //get model parts
        initModelMaterials();
    }

    /// <summary>
    /// Builds colour lists parallel to the material lists, in the same order, so setOriginalColors
    /// can restore each material by index.
    /// </summary>
    private void initModelMaterials () {
        model_materials = CommonScript.getObjectMaterials(gameObject, "Diffuse");
        model_original_colors = new List<Color>();
        model_original_colors.Clear();
        for (int i = 0; i < model_materials.Count; i++) {
            model_original_colors.Add(model_materials[i].color);
        }

        model_ilumin_materials = CommonScript.getObjectMaterials(gameObject, "Particles/Alpha Blended");
        model_ilumin_original_colors = new List<Color>();
        model_ilumin_original_colors.Clear();
        for (int i = 0; i < model_ilumin_materials.Count; i++) {
            model_ilumin_original_colors.Add(model_ilumin_materials[i].GetColor("_TintColor"));
        }
    }

    void Start () {
    }

    void OnEnable () {
        CR_running = false;
        isRunning = false;
        health = max_hp;
        inactiveDuration = 0;
        activeDuration = 0;
        float d = 100;
        // Each axis gets a random spin rate between -100 and 100, applied per scaled second in
        // Update.
        rotate = new Vector3(Random.Range(-d, d), Random.Range(-d, d), Random.Range(-d, d));
        particleSystem.time = 0;
        particleSystem.startColor = startColor;
        particles.SetActive(false);
        // Samples frame 0 of the clip, resetting the pose before the timers restart.
        gameObject.SampleAnimation(animation.clip, 0);
        active = true;
        setOriginalColors();
    }

    void Update () {
        screenPos = Camera.main.WorldToScreenPoint(_transform.position);

        // With the default activationTime of 7, the mine stays inactive for 7 scaled seconds
        // before the sound and animation mark it armed.
        if (inactiveDuration < activationTime) {
            inactiveDuration += _cmn.scaledDelta;
            if (inactiveDuration >= activationTime) {
                _cmn.FMOD_playSound(mineActivation, 1);
                animation.Play();
            }
        }
        else if (activeDuration < explosionTime) {
            activeDuration += _cmn.scaledDelta;

            // Half a scaled second into the active phase the particles switch on; the
            // activeInHierarchy check keeps this from repeating.
            if (activeDuration > 0.5f && !particles.activeInHierarchy) {
                _cmn.FMOD_playSound(mineActivation, 1);
                animation.Play();
                particles.SetActive(true);
            }
            else {
                // Colour follows the fraction of the active phase elapsed; with explosionTime 1
                // and activeDuration 0.25 the tint is a quarter of the way to endColor.
                particleSystem.startColor = Color.Lerp(startColor, endColor, activeDuration / explosionTime);
            }

            if (activeDuration >= explosionTime && !CR_running) {
                StartCoroutine(Destroy(false));
            }
        }
        _transform.Rotate(rotate.x * _cmn.scaledDelta, rotate.y * _cmn.scaledDelta, rotate.z * _cmn.scaledDelta);
    }

    IEnumerator Destroy (bool destroyed) {
        if (destroyed) {
            _cmn.FMOD_playSound(mineDestruction, 1);
        }
        else {
            _cmn.FMOD_playSound(mineExplosion, 1);
        }

        CR_running = true;
        Vector2 screenPos = Camera.main.WorldToScreenPoint(_transform.position);
        CommonScript.Instance.camScript.shakeCam(0.2f, 5);
        CommonScript.Instance.addExplosion(_transform.position, 3000, ExplosionType.ENEMY_03);

        if (!destroyed) {
            // Twelve shots spaced 30 degrees apart, from 0 to 330, form a full ring; a mine
            // destroyed through hit fires none.
            for (int i = 0; i < 12; i++) {
                Pool.Instance.add2DshotFromPool(screenPos, (i * 30), ShotType.ENEMY_RED_DOT);
            }
        }

        yield return new WaitForSeconds(0.1f);

        // Particle time, colour and contents are reset here so the pooled object starts clean when
        // enabled again.
        active = false;
        particleSystem.time = 0;
        particleSystem.startColor = startColor;
        particleSystem.Clear();
        gameObject.SetActive(false);
        CR_running = false;
    }

    private IEnumerator Blink () {
        isRunning = true;
        setBlinkColors();
        yield return new WaitForSeconds(0.1f);

        setOriginalColors();
        isRunning = false;
    }


    public void hit (float dmg) {
        // health starts at 900 in OnEnable; each hit either starts destruction once it reaches
        // zero or flashes the model red for 0.1 seconds.
        health -= dmg;

        if (health <= 0 && !CR_running) {
            StartCoroutine(Destroy(true));
        }
        else {
            if (!isRunning) StartCoroutine(Blink());
        }
    }

    public void stopCollide () {
        gameObject.GetComponent<check2Dcollision>().enabled = false;
    }

    public Vector2 getScreenPos () {
        return screenPos;
    }

    public bool isActive () {
        return active;
    }

    private void setOriginalColors () {
        for (int i = 0; i < model_materials.Count; i++) {
            model_materials[i].SetColor("_Color", model_original_colors[i]);
        }

        for (int i = 0; i < model_ilumin_materials.Count; i++) {
            model_ilumin_materials[i].SetColor("_TintColor", model_ilumin_original_colors[i]);
        }
    }

    private void setBlinkColors () {
        Color c = Color.red;
        for (int i = 0; i < model_materials.Count; i++) {
            model_materials[i].color = c;
        }

        for (int i = 0; i < model_ilumin_materials.Count; i++) {
            model_ilumin_materials[i].SetColor("_TintColor", c);
        }
    }
    public float getCollisionDamage () {
      return PlayerData.generalCollisionDmg;
    }
}
