    /*
     * Pins a UI element 0.5 units above an enemy on screen. It hides 0.75 s after the enemy dies,
     * or at once if the enemy reference is gone. thisEnemy must be set before enabling, since
     * OnEnable places the element straight away.
     */
    using UnityEngine;
    
    public class EnemyUiFollower : MonoBehaviour
    {    public Enemy thisEnemy;
        /// <summary>
        /// May be assigned in the inspector; OnEnable looks it up only when it is unassigned.
        /// </summary>
        public RectTransform _rectTransform;
        private float waitToHideTimer;
        private void initObject()
        {
            thisEnemy = null;
            waitToHideTimer = 0f;
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 0.5f, 0f));
        }
        private void Update()
        {
            if (thisEnemy == null)
            {
                initObject();
                return;
            }
            // For skillNum 1 the 0.75 s countdown starts only after the enemy has healed; until
            // then the element keeps following.
            if (thisEnemy.currHp <= 0)
            {
                if (thisEnemy.skillNum == 1)
                {
                    // We do not initObject if enemyType == Healing && it has not healed yet.
                    if (thisEnemy.skillHasHealedYet)
                    {
                        waitToHideTimer += Time.deltaTime;
                        if (waitToHideTimer >= 0.75f)
                        {
                            initObject();
                            return;
                        }
                    }
                }
                else
                {
                    waitToHideTimer += Time.deltaTime;
                    if (waitToHideTimer >= 0.75f)
                    {
                        initObject();
                        return;
                    }
                }
            }
            
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 0.5f, 0f));
        }
    }
