/*
 * Keeps a marker above an enemy while it is stunned, confused or lightninged. The marker sits at Y
 * 1.5, or at 2.5 for bosses. It deactivates when the enemy dies, none of those flags is set, or
 * the target is null.
 */
using UnityEngine;

public class StunEffectFollower : MonoBehaviour
{
	public Enemy targetEnemy;

	void initObject()
	{
		targetEnemy = null;
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (targetEnemy != null)
		{
			if (targetEnemy.currHp <= 0)
			{
				initObject();
			}
			else
			{
				// The marker stays up while any one of the three flags is true.
				if (!(targetEnemy.isStunned || targetEnemy.isConfused || targetEnemy.isLightninged))
				{
					initObject();
				}
				else if (!targetEnemy.isBoss)
				{
					gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
				}
				else if (targetEnemy.isBoss)
				{
					gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
				}
			}
		}
		else
		{
			initObject();
		}
	}
}
