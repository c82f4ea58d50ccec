/*
 * Shows a spinning marker over an enemy while that enemy carries a gold-lust multiplier. OnEnable
 * and Update place it at the enemy's x and z: 1.5 units up for ordinary enemies and 2.5 for boss
 * kinds. Update hides it through initObject once the target is missing, has no HP left or has its
 * goldLustMark back at 1.
 */
using UnityEngine;

public class GoldLustMark : MonoBehaviour
{
    public Enemy targetEnemy;

    //--------------------------------------------------------------------------
    void OnEnable()
    {
        // targetEnemy must be assigned before activation, since it is read here without a null
        // check.
        if (targetEnemy.isBoss == false && targetEnemy.isMiniBoss == false &&
             targetEnemy.isEpicBoss == false)
        {
            gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
        }
        else
        {
            gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
        }
    }

    //--------------------------------------------------------------------------
    void initObject()
    {
        targetEnemy = null;
        gameObject.SetActive(false);
    }

    //--------------------------------------------------------------------------
    void Update()
    {
        if (targetEnemy != null)
        {
            if (targetEnemy.currHp <= 0) // that means goldLust is expired so destroy
            {
                initObject();
                return;
            }
            else
            {
                if (targetEnemy.goldLustMark == 1)
                {
                    initObject();
                    return;
                }

                if (targetEnemy.isBoss == false && targetEnemy.isMiniBoss == false &&
                    targetEnemy.isEpicBoss == false)
                {
                    gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
                }
                else
                {
                    gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
                }

                // Spins 180 degrees per second around world up, whatever the enemy's own rotation.
                gameObject.transform.Rotate((Vector3.up * Time.deltaTime) * 180, Space.World);
            }
        }
        else
        {
            initObject();
        }
    }
}
