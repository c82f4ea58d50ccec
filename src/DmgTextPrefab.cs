/*
 * Drives a pooled floating damage label: each time it becomes active it plays one of four
 * animations chosen at random. Half a second later it moves itself back under parentPoolObject and
 * deactivates, ready to be reused.
 */
using UnityEngine;
using System.Timers;

public class DmgTextPrefab : MonoBehaviour {
    public GameObject parentPoolObject;

    private Animator animator;
    private float spawnCounter = 0;
    private bool playAnim = true;

    void Start () {
        animator = transform.GetComponent<Animator>();
	}

    void initObject()
    {
        // Resetting the flag and counter before deactivating lets the next activation start fresh;
        // SetParent with false keeps the local position, rotation and scale values instead of the
        // world ones.
        playAnim = true;
        spawnCounter = 0;
        gameObject.transform.SetParent(parentPoolObject.transform, false);
        gameObject.SetActive(false);
    }

    void Update () {
        if (playAnim == true)
        {
            // The integer overload excludes the maximum, so animIndex is 0 to 3.
            int animIndex = Random.Range(0, 4);
            if (animIndex == 0) { animator.Play("Dmg Text Anim1"); }
            else if (animIndex == 1) { animator.Play("Dmg Text Anim2"); }
            else if (animIndex == 2) { animator.Play("Dmg Text Anim3"); }
            else if (animIndex == 3) { animator.Play("Dmg Text Anim4"); }
            playAnim = false;
        }
        spawnCounter += Time.deltaTime;
        if (spawnCounter >= 0.5f) { initObject(); }
    }
}
