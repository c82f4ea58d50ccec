/*
 * Plays the particle system on each enable, then deactivates the object after hideAfterTime
 * seconds, zeroing the timer for reuse.
 */
using UnityEngine;

public class ParticlesPlayThenHide : MonoBehaviour {

	//PUBLIC
	public ParticleSystem particleSystem;
	public float hideAfterTime;


	//PRIVATE
	private float spawnCounter;


	void OnEnable()
	{
		particleSystem.Play();

	}

	void initObject()
	{
		spawnCounter = 0;
		this.gameObject.SetActive(false);

	}

	void Update()
	{
		spawnCounter += Time.deltaTime;
		if(spawnCounter >= hideAfterTime)
		{
			initObject();
		}

	}
}
