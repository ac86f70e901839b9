/*
 * Light that loses 10% of its intensity every frame and can be boosted through addIntensity.
 */
using UnityEngine;

public class ExplosionsLight : MonoBehaviour
{
	private Transform _transform;
	private Light _light;

	void Start()
	{
		_transform = transform;
		_light = gameObject.light;
	} 
	
	void Update()
	{
		_light.intensity *= 0.9f;	
	}
	
	public void addIntensity(float _add)
	{
		_light.intensity += _add;
	}
}
