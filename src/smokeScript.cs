/*
 * Matches this object's particle playback speed to the shared game time scale every frame.
 */
using UnityEngine;

public class smokeScript : MonoBehaviour 
{
    private Transform model;
    private ParticleSystem partSystem;
    
    private void Start() 
	{ 
        partSystem = gameObject.particleSystem;
    }    

    private void Update()
    {
        // Read every frame, so a changed time scale takes effect on the next frame.
        partSystem.playbackSpeed = CommonScript.Instance.gameTimeScale;
    }
}
