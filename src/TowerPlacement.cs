using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One slot on the map where a tower can be built; shows a flag when empty and a class-coloured
/// circle when built.
/// </summary>
public class TowerPlacement : MonoBehaviour 
{
	
	[Header("Set These")]
	public int placeNum;

	[Header("Link These")]
	public GameObject flag;
	public GameObject circle;
	public Tower thisTower;
	public MeshRenderer circleRenderer;

	void Start ()
	{
		updatePlacementObject();
	}

	public void updatePlacementObject ()
	{
		// this tower slot is not built
		if (thisTower == null)
		{
			// Empty slots always show the locked material regardless of tower type.
			flag.SetActive(true);
			circleRenderer.material = UIManager.Instance.matPlacementLocked;
			return;
		}
		
		// built placement slot
		flag.SetActive(false);

		// melee
		if (thisTower.subClass.towerType == 1)
		{
			circleRenderer.material = UIManager.Instance.matPlacementUnlockedMelee;
		}
		// ranged
		else if (thisTower.subClass.towerType == 2)
		{
			circleRenderer.material = UIManager.Instance.matPlacementUnlockedRange;
		}
		// mage
		else if (thisTower.subClass.towerType == 3)
		{
			circleRenderer.material = UIManager.Instance.matPlacementUnlockedMage;
		}
	}

	void OnMouseUpAsButton ()
	{
		// Construct a ray from the current mouse coordinates
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// Create a variable to store information about what was hit by the ray.
		RaycastHit hit;

		// The raycast result is not compared with this slot; it only requires that something was
		// hit.
		if (Physics.Raycast(ray, out hit))
		{
			// Make sure it's not blocked by UI
			if (!IsPointerOverUIObject())
			{
				TowerManager.Instance.clickedTowerPlacement(this);
			}
		}
	}


	/// <summary>
	/// True when any UI element under the pointer receives the event system raycast, so taps
	/// through menus do not select slots.
	/// </summary>
	private bool IsPointerOverUIObject() 
	{
		// Creates a new pointer event based on the current system/mouse position
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

		// Create a list to hold all the result objects hit by the ray
		List<RaycastResult> results = new List<RaycastResult>();

		// Raycast it then check if the thing we hit is a UI element or not.
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}
}
