/*
 * Plays the animator's "Main" state on enable and deactivates after hideTime seconds, resetting
 * the timer for the next activation.
 */
using UnityEngine;

public class PlayMainAnimThenHide : MonoBehaviour {

	//PUBLIC
	public Animator animator;
	public float hideTime;

	//PRIVATE
	private float spawnTimer;


	void OnEnable()
	{
		animator.Play("Main");
	}


	void Update()
	{
		spawnTimer += Time.deltaTime;
		if(spawnTimer >= hideTime)
		{
			spawnTimer = 0;
			this.gameObject.SetActive(false);
		}
	}
}
