/*
 * Keeps a status-effect object at its target enemy's X and Z position and deactivates it once the
 * enemy dies, the target is null, or the watched flag turns false. statusEffect selects the flag:
 * 1 watches isFrosted, 3 watches isBleeding, and 4 watches isFrozen at a higher Y.
 */
using UnityEngine;

public class StatusEffectFollower : MonoBehaviour
{
	public Enemy targetEnemy;
	public int statusEffect;

	/// <summary>
	/// Clears the target before deactivating, so if the object is reactivated without a new target,
	/// its next Update deactivates it again.
	/// </summary>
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
				float yPos = -1f;
				if (statusEffect == 1)
				{
					if (targetEnemy.isFrosted == false)
					{
						initObject();
						return;
					}
				}
				else if (statusEffect == 2)
				{
				}
				else if (statusEffect == 3)
				{
					if (targetEnemy.isBleeding == false)
					{
						initObject();
						return;
					}
				}
				else if (statusEffect == 4)
				{
					yPos = -0.5f;
					if (targetEnemy.isFrozen == false)
					{
						initObject();
						return;
					}
				}

				// Only X and Z track the enemy. Y stays at -1, or -0.5 for case 4.
				gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, yPos, targetEnemy.transform.position.z);
			}
		}
		else
		{
			initObject();
		}
	}
}
