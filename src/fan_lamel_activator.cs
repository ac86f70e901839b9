/*
 * Each frame, switches the child "2D_collider" on while the x rotation is within 30 degrees of
 * zero and off otherwise, playing the audio once per switch-on.
 */
using UnityEngine;

public class fan_lamel_activator : MonoBehaviour {
	Transform _transform;
	GameObject _2Dcollider;
	
	Vector3 euler;
	float soundRange = 10000;

	// Use this for initialization
	void Start () {
	
	}
	
	void Awake ()
	{
		_transform = transform;	
		_2Dcollider = _transform.FindChild("2D_collider").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		euler = _transform.eulerAngles;
		if(euler.x>=330 && euler.x<=360 || euler.x>=0 && euler.x<=30)
		{
			if(!_2Dcollider.activeInHierarchy)
			{
				float dist = Mathf.Abs(CommonScript.Instance.camScript.transform.position.z - _transform.position.z);
				if(dist>soundRange){
					dist = soundRange;
				}
				// Volume fades linearly with the z gap to the camera, clamped at soundRange: a gap
				// of 2500 gives 0.75, and 10000 or more gives 0.
				gameObject.audio.volume = (soundRange - dist) / soundRange;
				gameObject.audio.Play();
				_2Dcollider.SetActive(true);
			}
		}else
		{
			if(_2Dcollider.activeInHierarchy){
				_2Dcollider.SetActive(false);
			}
		}
	}
}
