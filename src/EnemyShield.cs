    /*
     * Keeps a shield model under an enemy. OnEnable sizes it by enemy kind, Update pins it to the
     * enemy's X and Z at a fixed height each frame, and it deactivates itself once the enemy is
     * gone or dead. targetEnemy must be set before activation, since OnEnable reads it at once.
     */
    using UnityEngine;
    
    public class EnemyShield : MonoBehaviour
    {    public Enemy targetEnemy;
        /// <summary>
        /// Fixed world heights and scales: normal enemies use the smaller set, and bosses and mini
        /// bosses use the larger one.
        /// </summary>
        private float enemyYPos = 0.1f;
        private float bossYPos  = 1.25f;
        private Vector3 enemyScale   = new Vector3(0.5f, 0.5f, 0.6f);
        private Vector3 bossScale    = new Vector3(0.75f, 0.75f, 1.25f);
        private void OnEnable()
        {
            // Set scale based on if it is a normal or boss/miniboss enemy.
            if (!targetEnemy.isBoss && !targetEnemy.isMiniBoss)
            {
                gameObject.transform.localScale = enemyScale;
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, enemyYPos, targetEnemy.transform.position.z);
            }
            else
            {
                gameObject.transform.localScale = bossScale;
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, bossYPos, targetEnemy.transform.position.z);
            }
        }
        /// <summary>
        /// Clears the target and deactivates, leaving the object ready to be enabled with a new
        /// target.
        /// </summary>
        public void initObject()
        {
            targetEnemy = null;
            gameObject.SetActive(false);
        }
        private void Update()
        {
            if (targetEnemy != null)
            {
                // There is no delay as with the health bar: the shield goes on the frame HP
                // reaches zero.
                if (targetEnemy.currHp <= 0)
                {
                    if (targetEnemy.skillNum == 1)
                    {
                        // We do not initObject if enemyType == Healing && it has not healed yet.
                        if (targetEnemy.skillHasHealedYet)
                        {
                            initObject();
                            return;
                        }
                    }
                    else
                    {
                        initObject();
                        return;
                    }
                }
                
                // Only X and Z follow the enemy; Y stays at the chosen fixed height.
                if (!targetEnemy.isBoss && !targetEnemy.isMiniBoss)
                {
                    gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, enemyYPos, targetEnemy.transform.position.z);
                }
                else
                {
                    gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, bossYPos, targetEnemy.transform.position.z);
                }
            }
            else
            {
                initObject();
            }
        }
    }
