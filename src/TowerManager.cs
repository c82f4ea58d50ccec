using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that owns the selected placement, the build/upgrade menus and the range circle
/// shown for the selected tower.
/// </summary>
public class TowerManager : MonoBehaviour 
{
 
	public static TowerManager Instance;

	[Header("UI")]
	public GameObject buildTowerMenu;				// menu with all towers, for new placements
	public GameObject infoTowerMenu;				// menu for tower details after clicking existing
	public GameObject upgradeTowerMenu;				// menu for upgrading existing towers
	public GameObject newUnlockedLoadingMenu;			// menu with the new towers that have been unlocked
	public GameObject newTowersPanel;				// menu with tower unlocking, shows for all rarities

	[Header("Tower Placements")]
	public int numActiveTowers;						// used to calculate BPS
	public TowerPlacement activePlacement;			// tower placement clicked on screen
	public Tower activeTower;
	public List<TowerPlacement> listTowerPlacements;
	public List<TowerPlacement> listPlacementsDungeon;			// list of tower placement locations, available and obstructed by terrain
	public List<TowerPlacement> listPlacementsIslands;
	public List<TowerPlacement> listPlacementsTemple;
	public List<TowerPlacement> listPlacementsUndead;
	public List<TowerPlacement> listPlacementsDesert;
	public List<TowerPlacement> listPlacementsChallenge;

	[Header("Towers")]
	public List<Tower> listTowers;			// list of all Towers made, in order: 0-5 common, 6-10 uncommon, 11-15 rare, 16-20 ultrarare, 21-25 legendary, 26-29 mythic, 30-31 celestial, 32-33 god
	public List<Tower> commonTowers;		// holders for towers in a certain group
	public List<Tower> uncommonTowers;
	public List<Tower> rareTowers;
	public List<Tower> ultrarareTowers;
	public List<Tower> legendaryTowers;
	public List<Tower> mythicTowers;
	public List<Tower> celestialTowers;
	public List<Tower> godTowers;

	[Header("Pack Towers")]
	public Tower ranger;		// used for setting up summoning packs
	public Tower assassin;
	public Tower necromancer;
	public Tower warden;
	public Tower godOfPrecision;
	public Tower godOfWar;

	[Header("Exotic Towers")]
	public Tower exoticMelee;		// used for setting up exotic new unlocked panel
	public Tower exoticRange;
	public Tower exoticMage;

	[Header("Enemies")]
	public Enemy focusEnemy;

	[Header("Other")]
	public GameObject towerRangeCircle;

	void Awake ()
	{
		// Set in Awake so other components can reach Instance from their Start; a second
		// TowerManager would replace the first.
		Instance = this;
	}

	public void clickedTowerPlacement (TowerPlacement _placement)
	{
		// we cannot click on a new tower placement during the unlock interaction
		if (DataManager.Instance.onTutNum == 3)
		{
			// During tutorial step 3 only the second dungeon placement advances the tutorial; any
			// other click, or a repeat click on it once selected, is ignored.
			if (_placement == listPlacementsDungeon[1] && activePlacement != _placement)
			{
				UIManager.Instance.tut3Panel.SetActive(false);
				UIManager.Instance.tut3PlacementGlow.SetActive(false);

				DataManager.Instance.onTutNum = 4;
				UIManager.Instance.doTutorial();
			}
			else
			{
				return;
			}
		}

		// Step 5 blocks every placement click, so no menu opens and the selection stays as it is.
		if (DataManager.Instance.onTutNum == 5)
		{
			return;
		}

		// All three menus close first so at most one is open after the click.
		buildTowerMenu.SetActive(false);
		infoTowerMenu.SetActive(false);
		upgradeTowerMenu.SetActive(false);

		Debug.Log("clicked tower placement");

		// Clicking the already selected placement deselects it, which is how menus get toggled
		// closed.
		if (activePlacement == _placement)
		{
			activePlacement = null;
			activeTower = null;
		}
		else
		{
			activePlacement = _placement;
			activeTower = _placement.thisTower;

			if (activeTower == null)
			{
				buildTowerMenu.SetActive(true);
			}
			else
			{
				upgradeTowerMenu.SetActive(true);
			}
		}

		// Every placement is refreshed, not just the clicked one, so the previous selection
		// redraws too.
		for (int i = 0; i < listTowerPlacements.Count; i++)
		{
			listTowerPlacements[i].updatePlacementObject();
		}

		updateRangeCircle();
	}

	public void clickedExitButton ()
	{
		// Reuses the toggle path: passing the active placement deselects it and closes its menus.
		clickedTowerPlacement(Instance.activePlacement);
		UIManager.Instance.mainMenu.SetActive(false);
	}

	public void updateRangeCircle ()
	{
		if (activeTower != null)
		{
			// Range is a radius, so the circle's diameter scale is twice it; a range of 3 gives a
			// scale of 6.
			float _scale = activeTower.getRange(false) * 2;
			// Lifted 0.1 above the tower so the circle is drawn over the ground and does not clip
			// into it.
			towerRangeCircle.transform.position = activeTower.transform.position + new Vector3(0, 0.1f, 0);
			towerRangeCircle.transform.localScale = new Vector3(_scale, _scale, 1);
			towerRangeCircle.SetActive(true);
		}
		else
		{
			towerRangeCircle.SetActive(false);
		}
	}

	public void initEnemyFocusArrow ()
	{
		focusEnemy = null;
		// Reparents the arrow back to the combat UI before hiding it, so it no longer follows a
		// previous target.
		UIManager.Instance.enemyFocusArrow.transform.SetParent(UIManager.Instance.combatUiParent.transform);
		UIManager.Instance.enemyFocusArrow.SetActive(false);
	}
}
