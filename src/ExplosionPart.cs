/*
 * Explosion fragment: on start it gets one random impulse, sideways and upward, and after 4
 * seconds it destroys its children and then itself.
 */
using UnityEngine;

public class ExplosionPart : MonoBehaviour
{
	private float life;
	
	void Start()
	{
		float speed = 500;
		// X and Z are 500 to 750 times a factor from -1 to 1; Y is 500 to 999.
		transform.GetComponent<Rigidbody>().AddRelativeForce(Random.Range(speed, speed + speed / 2) * Random.Range(-1f, 1f), 500 + Random.Range(0, 500), Random.Range(speed, speed + speed / 2) * Random.Range(-1f, 1f), ForceMode.Impulse);
	}

	void Update()
	{
		//particle slow
		transform.particleSystem.startSpeed = -1000;
		life+=Time.deltaTime;
		if (life > 4)
		{
			Destroy();
		}
	}

	void Destroy()
	{
		//delete children meshes and trails
		foreach (Transform t in transform)
		{
			Destroy(t.gameObject);
		}
		Destroy(gameObject);		
		Destroy(this);
	}
}
