using UnityEngine;

public class galaxy : MonoBehaviour
{
    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Turns 2 degrees per second about the z axis, independent of frame rate.
        transform.Rotate(0, 0, 2 * Time.deltaTime);
	}
}
