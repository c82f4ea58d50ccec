    /*
     * Keeps a particle effect 0.1 units above a tower while its spell is active, moving it every
     * frame and deactivating it once spellActiveTimer reaches zero. thisTower must be set before
     * the effect is enabled.
     */
    using UnityEngine;
    
    public class ExoticSpellParticles : MonoBehaviour
    {    public Tower thisTower;
        private void OnEnable()
        {
            gameObject.transform.position = thisTower.transform.position + new Vector3(0f, 0.1f, 0f);
        }
        private void initObject()
        {
            gameObject.SetActive(false);
        }
        private void Update()
        {
            gameObject.transform.position = thisTower.transform.position + new Vector3(0f, 0.1f, 0f);
            if (thisTower.spellActiveTimer <= 0f)
            {
                initObject();
            }
        }
    }
