/*
 * Scrolls the material's _Detail texture offset every frame by speedConstant times each axis rate;
 * Y starts at 0.5.
 */
using UnityEngine;

public class OffsetChange : MonoBehaviour {

	public float speedConstant;
	[Range(0, 0.1f)]
	public float speedRateX, speedRateY;

	private Material mat;
	private float offX, offY;

	private enum Axis {x, y}

	void Start () {
		mat = renderer.material;
		offY = 0.5f;
	}

	void Update () {
		mat.SetTextureOffset("_Detail", new Vector2(offX += (speedConstant*speedRateX), offY += (speedConstant*speedRateY)));
	}
}
