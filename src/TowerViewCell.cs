/*
 * Shows one tower from a collection view, with the Tower assigned in the inspector. Start fills
 * the details that do not change (icon, name, spell, and the speed label for normal towers).
 * OnEnable redraws the locked or unlocked state and, for normal towers, the level, damage and
 * tier, each time the cell is shown. clickedCell opens the shared info menu, but only for unlocked
 * towers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerViewCell : MonoBehaviour {

    [Header("Manually Set")]
    public Tower thisTower;

    [Header("Link These")]
    public GameObject lockedPanel;
    public GameObject unlockedPanel;
    public Text nameText;
    public Text lvlText;
    public Image towerIcon;
    public Text dmgText;
    public Text speedText;
    public Image spellIcon;
    public Text spellText;
    public Text tierText;

    private void Start()
    {
        towerIcon.sprite = thisTower.subClass.towerIcon;
        nameText.text = thisTower.subClass.towerName;

        //will be the same for regular towers but not exotics (save a little extra text on load).
        if (thisTower.subClass.isExoticTower == false)
        {
            string useSpeedText = "";
            if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast) useSpeedText = "Very Fast";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast) useSpeedText = "Fast";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Average) useSpeedText = "Average";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow) useSpeedText = "Slow";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow) useSpeedText = "Very Slow";
            speedText.text = "Speed: <color=blue>" + useSpeedText + "</color>";
        }

        spellIcon.sprite = thisTower.subClass.activeSprite;
        spellText.text = thisTower.subClass.activeTitle;
    }

    void OnEnable()
	{
        //show locked or sprite
        if (thisTower.isUnlocked == false)
        {
            lockedPanel.SetActive(true);
            unlockedPanel.SetActive(false);
            towerIcon.color = UIManager.colorBlack;
        }
        else
        {
            lockedPanel.SetActive(false);
            unlockedPanel.SetActive(true);
            towerIcon.color = UIManager.colorWhite;

            if (thisTower.subClass.isExoticTower == false)
            {
                // "n0" adds thousands separators to the level; exotic towers skip level, damage
                // and tier.
                lvlText.text = "Lv. " + thisTower.level.ToString("n0");
                dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>";
                tierText.text = "Tier " + thisTower.tierLevel;
            }
        }
	}

    /// <summary>
    /// Passes the tower to TowerInfoMenu before activating it, as TowerUpgradeMenu.buttonInfo does.
    /// </summary>
    public void clickedCell()
    {
        //check if unlocked
        if (thisTower.isUnlocked == false) return;

        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

}
