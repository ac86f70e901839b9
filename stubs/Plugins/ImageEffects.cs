// Stand-ins for the engine's standard image effects: switches and amounts only, nothing is drawn.
using UnityEngine;

public class Blur : MonoBehaviour {}
public class GrayscaleEffect : MonoBehaviour {
	public float effectAmount;
}
public class ColorCorrectionEffect : MonoBehaviour {}
