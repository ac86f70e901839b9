/*
 * Scrolls the "_NoiseTex" offset of each listed mesh's material by animationSpeed per second. Once
 * destroy is set, it also fades the material alpha and restores the edge width that Start had
 * zeroed, so the dissolve edge only shows during destruction.
 */
using UnityEngine;

public class animateDissolveShader : MonoBehaviour {

    public Vector2 animationSpeed;
    public GameObject[] mesh;

    public bool destroy = false;
    public float destroyTime = 1;
    private float destroyDuration = 0;

	private float dissolveAlpha = 1;
	private float edgeWidth;
    private Material[] material;
    private Color dissolveColor;

    private float xOffset;
    private float yOffset;

	// Use this for initialization
	void Start () {
        material = new Material[mesh.Length];

        for (int i = 0;i < mesh.Length; ++i) {
            material[i] = mesh[i].renderer.material;
	    	// Edge width and colour are overwritten on each pass, so the values from the last mesh
	    	// are the ones later applied to every material.
	    	edgeWidth =  material[i].GetFloat ("_EdgeWidth");
            dissolveColor = material[i].color;
			material[i].SetFloat ("_EdgeWidth",0);
        }
	}
	
	// Update is called once per frame
	void Update () {
        xOffset += animationSpeed.x * Time.deltaTime;
        yOffset += animationSpeed.y * Time.deltaTime;

        if (destroy) {
            destroyDuration += Time.deltaTime;
            // Alpha falls linearly from 1 after destroy is set; with destroyTime 2 it is 0.75
            // after half a second and 0 after two seconds.
            dissolveColor = new Color(dissolveColor.r, dissolveColor.g, dissolveColor.b, 1 - (destroyDuration / destroyTime));
        }


		for (int i = 0;i < mesh.Length; ++i) {
        	material[i].SetTextureOffset("_NoiseTex", new Vector2(xOffset, yOffset));

            if (destroy) {
                material[i].color = dissolveColor;
				material[i].SetFloat ("_EdgeWidth",edgeWidth);
            }
        }
	}
}
