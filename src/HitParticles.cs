/*
 * Deactivates its object one second after activation by adding frame time in Update; initObject
 * zeroes the counter, so the next activation gets a full second again.
 */
using UnityEngine;

public class HitParticles : MonoBehaviour
{
    float spawnCounter = 0f;

    //--------------------------------------------------------------------------
    void Start()
    {

    }

    //--------------------------------------------------------------------------
    void initObject()
    {
        spawnCounter = 0f;
        gameObject.SetActive(false);
    }

    //--------------------------------------------------------------------------
    void Update()
    {
        spawnCounter += Time.deltaTime;
        if (spawnCounter >= 1f)
        {
            initObject();
        }
    }
}
