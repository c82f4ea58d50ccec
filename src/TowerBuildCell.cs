/*
 * A build-menu cell for one hero tower. Start fills in the fixed name, icon, speed and spell info
 * once. OnEnable refreshes the lock state, level, damage and whether the build button or the
 * active cover shows, using the slot field that matches the current map type. clickedCell opens
 * the info menu. clickedBuild places the tower on TowerManager's active placement, starts its
 * spell cooldown, swaps to the upgrade menu, plays effects and advances the tutorial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TowerBuildCell : MonoBehaviour {

  [Header ("Manually Set")]
  public Tower thisTower;

  [Header ("Link These")]
  public GameObject lockedPanel;
  public GameObject unlockedPanel;
  public Text nameText;
  public Text lvlText;
  public Image towerIcon;
  public Text dmgText;
  public Text speedText;
  public Image spellIcon;
  public Text spellText;
  public GameObject buildButton;
  public GameObject activeCover;

  void Start () {
    towerIcon.sprite = thisTower.subClass.towerIcon;
    nameText.text = thisTower.subClass.towerName;
    if (!thisTower.subClass.isExoticTower) {
      string speedName = "";
      if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast) {
        speedName = "Very Fast";
      } else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast) {
        speedName = "Fast";
      } else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Average) {
        speedName = "Average";
      } else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow) {
        speedName = "Slow";
      } else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow) {
        speedName = "Very Slow";
      }
      // Exotic towers leave the speed text as it is.
      speedText.text = "Speed: <color=blue>" + speedName + "</color>";
    }
    spellIcon.sprite = thisTower.subClass.activeSprite;
    spellText.text = thisTower.subClass.activeTitle;
  }

  void OnEnable () {
    // Set Lock/Unlocked
    if (!thisTower.isUnlocked) {
      lockedPanel.SetActive (true);
      unlockedPanel.SetActive (false);
      towerIcon.color = UIManager.colorBlack;
      return;
    } else {
      lockedPanel.SetActive (false);
      unlockedPanel.SetActive (true);
      towerIcon.color = UIManager.colorWhite;

      // Set Unlocked Info
      if (!thisTower.subClass.isExoticTower) {
        lvlText.text = "Lv. " + thisTower.level.ToString ("n0");
        // Passing true skips the timed boosts, so the card shows damage without temporary effects,
        // and ToString("0") rounds it to a whole number before formatting.
        dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg (true).ToString ("0")) + "</color>";
      }

      // Uses the same main-map or challenge-map choice as Tower.Update, so the cell matches the
      // tower's placement state.
      if (!UIManager.Instance.isPlayingChallengeMap && !UIManager.Instance.isLoadingChallengeMap) {
        if (thisTower.onPlaceNum == 0) {
          buildButton.SetActive (true);
          activeCover.SetActive (false);
        } else {
          buildButton.SetActive (false);
          activeCover.SetActive (true);
        }
      } else {
        if (thisTower.onPlaceNumChallenge == 0) {
          buildButton.SetActive (true);
          activeCover.SetActive (false);
        } else {
          buildButton.SetActive (false);
          activeCover.SetActive (true);
        }
      }

    }

  }

  public void clickedCell () {
    // Skip if Tower is Locked
    if (!thisTower.isUnlocked) {
      return;
    }

    // Skip if Still in the Tutorial
    if (DataManager.Instance.onTutNum < 99) {
      return;
    }

    TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu> ().thisTower = thisTower;
    TowerManager.Instance.infoTowerMenu.SetActive (true);
  }

  public void clickedBuild () {
    // Set Tower Position
    thisTower.gameObject.transform.position = TowerManager.Instance.activePlacement.gameObject.transform.position;
    if (!UIManager.Instance.isPlayingChallengeMap && !UIManager.Instance.isLoadingChallengeMap) {
      // loadData later treats this stored number as onPlaceNum - 1 when indexing
      // listTowerPlacements.
      thisTower.onPlaceNum = TowerManager.Instance.activePlacement.placeNum;
    } else {
      thisTower.onPlaceNumChallenge = TowerManager.Instance.activePlacement.placeNum;
    }
    TowerManager.Instance.activePlacement.thisTower = thisTower;
    TowerManager.Instance.activePlacement.updatePlacementObject ();
    TowerManager.Instance.activeTower = thisTower;
    TowerManager.Instance.numActiveTowers++;

    // Set Initial Spell
    if (!thisTower.subClass.isExoticTower) {
      // The cooldown starts full, so a new tower waits one whole cooldown before its first cast.
      thisTower.spellCooldownTimer = thisTower.getSpellCooldownTime (false);
    } else {
      thisTower.spellCooldownTimer = thisTower.getExoticCooldownTime ();
    }

    // Change Menu Panels
    TowerManager.Instance.buildTowerMenu.SetActive (false);
    TowerManager.Instance.upgradeTowerMenu.SetActive (true);

    // Reset Range Circle
    TowerManager.Instance.updateRangeCircle ();

    // Effects
    GameObject newFx = GameObject.Instantiate (UIManager.Instance.particlesBuiltTower);
    newFx.transform.position = thisTower.transform.position;
    newFx.transform.SetParent (UIManager.Instance.combatObjectsParent.transform);
    // The effect object is destroyed after 2 seconds.
    Destroy (newFx, 2);
    SoundManager.Instance.playSwordDraw ();

    // Tutorial
    if (DataManager.Instance.onTutNum == 4) {
      DataManager.Instance.onTutNum = 5;
      UIManager.Instance.doTutorial ();
    }
  }

}
