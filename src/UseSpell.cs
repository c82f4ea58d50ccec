/*
 * Plays a particle effect each time the object is enabled, then deactivates the object once two
 * seconds of frame time have passed, resetting the counter for the next use.
 */
using UnityEngine;

public class UseSpell : MonoBehaviour
{
    public ParticleSystem particleSystem;

    private float spawnCounter;

    private void OnEnable()
    {
        particleSystem.Play();
    }

    private void initObject()
    {
        spawnCounter = 0f;

        this.gameObject.SetActive(false);
    }

    private void Update()
    {
        spawnCounter += Time.deltaTime;

        if(spawnCounter >= 2f)
        {
            initObject();
        }
    }
}
