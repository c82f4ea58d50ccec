using UnityEngine;

/// <summary>
/// Boss banner that replays its animation each time it is shown and hides itself after 2.5 seconds.
/// </summary>
public class BossIncomingText : MonoBehaviour
{
    Animator animator;
    float spawnTimer;

    void Start()
    {
        animator = this.transform.GetComponent<Animator>();
    }

    void OnEnable()
    {
        // Each showing counts a full 2.5 seconds, also after other code hid the banner early.
        spawnTimer = 0f;
        // OnEnable can run before Start on first activation, so the Animator is fetched here if it
        // is still missing.
        if (animator == null)
        {
            animator = this.transform.GetComponent<Animator>();
            animator.Play("Main");
        }
        else
        {
            animator.Play("Main");
        }
    }

    void Update()
    {
        spawnTimer += Time.deltaTime;
        if (spawnTimer >= 2.5f)
        {
            // The timer is reset before hiding, so the next showing counts a full 2.5 seconds
            // again.
            spawnTimer = 0f;
            this.gameObject.SetActive(false);
        }
    }
}
