/*
 * Shows the panel for the tower held in TowerManager.Instance.activeTower, with one of two
 * layouts: a normal-tower layout (stars, level, stats, upgrade or milestone purchase, remove
 * buttons) or an exotic-tower layout (active spell timer and five passive slots). OnEnable
 * captures the tower and calls updateMenu, which rebuilds every label, colour and button state
 * from the tower and GameManager values. The button handlers spend gold, change the tower, then
 * call updateMenu again so prices and affordability match the new state. Update re-runs updateMenu
 * whenever gold differs from the amount last seen, and refreshes the exotic spell timer text every
 * frame. activeTower must be set before the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerUpgradeMenu : MonoBehaviour {

    [Header("Normal Towers")]
    public GameObject upgradeMenu;
    public GameObject milestoneMenu;
    /// <summary>
    /// One star object per rarity value from 1 to 8; updateMenu hides them all and then shows only
    /// the one matching subClass.rarity.
    /// </summary>
    public GameObject stars1;
    public GameObject stars2;
    public GameObject stars3;
    public GameObject stars4;
    public GameObject stars5;
    public GameObject stars6;
    public GameObject stars7;
    public GameObject stars8;

    public Text nameText;
    public Text levelText;

    public Image towerIcon;
    public Text dmgText;
    public Text speedText;

    public Image spellIcon;
    public Text spellText;

    /// <summary>
    /// Two remove buttons with their labels; updateMenu always gives both the same enabled state,
    /// text and colour.
    /// </summary>
    public Button moveTowerButton;
    public Text moveTowerText;
    public Button moveTowerButton2;
    public Text moveTowerText2;

    /// <summary>
    /// Shown for normal towers and hidden for exotic ones.
    /// </summary>
    public GameObject buttonHighlight; //ONLY FOR TUT

    public Button upgradeButton;
    public Text upgTitleText;
    public Text upgDpsText;
    public Text upgCostText;

    public Button milestoneButton;
    public Text mileTitleText;
    public Text mileDpsText;
    public Text mileCostText;

    [Header("Exotic Towers")]
    public Image exoticIcon;
    public Text exoticNameText;
    public GameObject exoticMenu;
    public GameObject exoticRarityImage;

    public Image exoticActiveIcon;
    public Text exoticActiveTitle;
    public Text exoticActiveTime;

    public Image exoticPassiveIcon1;
    public Image exoticPassiveIcon2;
    public Image exoticPassiveIcon3;
    public Image exoticPassiveIcon4;
    public Image exoticPassiveIcon5;

    public Text exoticPassiveTitle1;
    public Text exoticPassiveTitle2;
    public Text exoticPassiveTitle3;
    public Text exoticPassiveTitle4;
    public Text exoticPassiveTitle5;

    //LOCAL
    Tower thisTower;
    /// <summary>
    /// Gold total seen at the last normal-tower refresh; Update compares it with the current gold
    /// to decide whether prices need re-colouring.
    /// </summary>
    int savedGold = 0;
    /// <summary>
    /// Discounted upgrade price worked out by updateMenu and charged by buttonUpgrade, so the
    /// amount charged is the amount last shown.
    /// </summary>
    int useLevelCost = 0;

    /// <summary>
    /// Runs each time the panel is shown, so selecting another tower and reopening the panel
    /// rebinds it to the new tower.
    /// </summary>
    private void OnEnable()
    {
        thisTower = TowerManager.Instance.activeTower;

        updateMenu();
    }

    /// <summary>
    /// Picks a layout from subClass.isExoticTower, hides the other layout's objects, then fills the
    /// chosen one. The normal branch also works out upgrade and milestone prices and remembers the
    /// gold total.
    /// </summary>
    void updateMenu()
    {
        //1 normal, exotic 191, 291, 391
        if(thisTower.subClass.isExoticTower == false)
        {
            exoticNameText.gameObject.SetActive(false);
            exoticMenu.SetActive(false);
            exoticRarityImage.SetActive(false);

            //NORMAL TOWERS ONLY PANEL
            nameText.gameObject.SetActive(true);
            levelText.gameObject.SetActive(true);
            buttonHighlight.SetActive(true);

            // Level-ups stop at each milestone: when level equals nextLevelMilestone (for example
            // 25 and 25) only the milestone purchase is offered, until buttonLevelMilestone raises
            // the target to 50.
            if (thisTower.level != thisTower.nextLevelMilestone)
            {
                upgradeMenu.SetActive(true);
                milestoneMenu.SetActive(false);
            }
            else
            {

                upgradeMenu.SetActive(false);
                milestoneMenu.SetActive(true);
            }

            //Reset All Star Icons First
            stars1.SetActive(false);
            stars2.SetActive(false);
            stars3.SetActive(false);
            stars4.SetActive(false);
            stars5.SetActive(false);
            stars6.SetActive(false);
            stars7.SetActive(false);
            stars8.SetActive(false);

            if (thisTower.subClass.rarity == 1) stars1.SetActive(true);
            else if (thisTower.subClass.rarity == 2) stars2.SetActive(true);
            else if (thisTower.subClass.rarity == 3) stars3.SetActive(true);
            else if (thisTower.subClass.rarity == 4) stars4.SetActive(true);
            else if (thisTower.subClass.rarity == 5) stars5.SetActive(true);
            else if (thisTower.subClass.rarity == 6) stars6.SetActive(true);
            else if (thisTower.subClass.rarity == 7) stars7.SetActive(true);
            else if (thisTower.subClass.rarity == 8) stars8.SetActive(true);

            nameText.text = thisTower.subClass.towerName;
            levelText.text = "Lv. " + thisTower.level;
            towerIcon.sprite = thisTower.subClass.towerIcon;
            // Values are rounded to whole numbers with the "0" format before convertNumberFormat
            // gets them as strings.
            dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>"
                + "\nDPS: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDps(true, false, false).ToString("0")) + "</color>";

            // Any speed value not listed leaves the label as "Speed: " with an empty coloured
            // part.
            string useSpeedText = "";
            if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast) useSpeedText = "Very Fast";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast) useSpeedText = "Fast";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Average) useSpeedText = "Average";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow) useSpeedText = "Slow";
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow) useSpeedText = "Very Slow";
            speedText.text = "Speed: <color=blue>" + useSpeedText + "</color>";

            spellIcon.sprite = thisTower.subClass.activeSprite;
            spellText.text = thisTower.subClass.activeTitle;

            // Three states for the remove buttons: enabled when more than one tower is placed and
            // none was removed this wave; otherwise disabled, with text saying why. buttonRemove
            // checks the same two conditions again.
            if (TowerManager.Instance.numActiveTowers > 1)
            {
                if (GameManager.Instance.movedTower == false)
                {
                    moveTowerButton.enabled = true;
                    moveTowerText.text = "Remove\nTower";
                    moveTowerText.color = Color.red;

                    moveTowerButton2.enabled = true;
                    moveTowerText2.text = "Remove\nTower";
                    moveTowerText2.color = Color.red;
                }
                else
                {
                    moveTowerButton.enabled = false;
                    moveTowerText.text = "One Remove\nPer Wave";
                    moveTowerText.color = UIManager.colorGreyDark;

                    moveTowerButton2.enabled = false;
                    moveTowerText2.text = "One Remove\nPer Wave";
                    moveTowerText2.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                moveTowerButton.enabled = false;
                moveTowerText.text = "Only Active\nTower";
                moveTowerText.color = UIManager.colorGreyDark;

                moveTowerButton2.enabled = false;
                moveTowerText2.text = "Only Active\nTower";
                moveTowerText2.color = UIManager.colorGreyDark;
            }

            //UPGRADE
            double upgRealDps = thisTower.getDps(true, true, false) - thisTower.getDps(true, false, false);
            upgDpsText.text = "+" + UIManager.Instance.convertNumberFormat(upgRealDps.ToString("0")) + " DPS";

            // Each point of generalTree5 takes 2% off levelCost, and the int cast drops any
            // fraction: with 3 points the factor is 0.94, so a levelCost of 100 gives about 94.
            float percReduction = 1 - (GameManager.Instance.generalTree5 * 0.02f);
            useLevelCost = (int)(thisTower.levelCost * percReduction);
            upgCostText.text = UIManager.Instance.convertNumberFormat(useLevelCost.ToString("0"));

            // The button is disabled and greyed when gold is short; buttonUpgrade itself does not
            // check gold, so it relies on this.
            if (GameManager.Instance.resGold >= useLevelCost)
            {
                upgradeButton.enabled = true;
                upgTitleText.color = Color.white;
                upgDpsText.color = Color.red;
                upgCostText.color = UIManager.colorGreen;
            }
            else
            {
                upgradeButton.enabled = false;
                upgTitleText.color = UIManager.colorGreyLight;
                upgDpsText.color = UIManager.colorGreyDark;
                upgCostText.color = UIManager.colorGreyDark;
            }

            //MILESTONE
            double mileRealDps = thisTower.getDps(true, false, true) - thisTower.getDps(true, false, false);
            mileDpsText.text = "+" + UIManager.Instance.convertNumberFormat(mileRealDps.ToString("0")) + " DPS";

            // Milestones cost five times the undiscounted levelCost (levelCost 40 gives 200);
            // buttonLevelMilestone charges the same formula.
            int mileCost = 5 * thisTower.levelCost;
            mileCostText.text = UIManager.Instance.convertNumberFormat(mileCost.ToString("0"));

            if (GameManager.Instance.resGold >= mileCost)
            {
                milestoneButton.enabled = true;
                mileTitleText.color = Color.white;
                mileDpsText.color = Color.red;
                mileCostText.color = UIManager.colorGreen;
            }
            else
            {
                milestoneButton.enabled = false;
                mileTitleText.color = UIManager.colorGreyLight;
                mileDpsText.color = UIManager.colorGreyDark;
                mileCostText.color = UIManager.colorGreyDark;
            }


            // Remembered so Update can tell when gold has changed and call updateMenu again.
            savedGold = GameManager.Instance.resGold;
        }
        else
        {
            //EXOTIC
            nameText.gameObject.SetActive(false);
            levelText.gameObject.SetActive(false);
            upgradeMenu.SetActive(false);
            milestoneMenu.SetActive(false);
            //Reset All Star Icons First
            stars1.SetActive(false);
            stars2.SetActive(false);
            stars3.SetActive(false);
            stars4.SetActive(false);
            stars5.SetActive(false);
            stars6.SetActive(false);
            stars7.SetActive(false);
            stars8.SetActive(false);
            buttonHighlight.SetActive(false);

            exoticNameText.gameObject.SetActive(true);
            exoticMenu.SetActive(true);
            exoticRarityImage.SetActive(true);

            exoticNameText.text = thisTower.subClass.towerName;
            exoticIcon.sprite = thisTower.subClass.towerIcon;

            exoticActiveIcon.sprite = thisTower.subClass.activeSprite;
            exoticActiveTitle.text = thisTower.subClass.activeTitle;

            // The spell text shows the active time left while the spell runs, otherwise the
            // cooldown left, both rounded to whole numbers with "f0". Update repeats this every
            // frame.
            if (thisTower.spellActiveTimer > 0)
            {
                exoticActiveTime.color = UIManager.colorGreenDark;
                exoticActiveTime.text = "Active: " + thisTower.spellActiveTimer.ToString("f0");
            }
            else //On Cooldown
            {
                exoticActiveTime.color = UIManager.colorGreyVeryDark;
                exoticActiveTime.text = "Cooldown: " + thisTower.spellCooldownTimer.ToString("f0");
            }

            // All five passive slots are filled from the subclass; only their colours depend on
            // which exotic tower this is.
            exoticPassiveIcon1.sprite = thisTower.subClass.passiveSprite1;
            exoticPassiveIcon2.sprite = thisTower.subClass.passiveSprite2;
            exoticPassiveIcon3.sprite = thisTower.subClass.passiveSprite3;
            exoticPassiveIcon4.sprite = thisTower.subClass.passiveSprite4;
            exoticPassiveIcon5.sprite = thisTower.subClass.passiveSprite5;

            exoticPassiveTitle1.text = thisTower.subClass.passiveTitle1;
            exoticPassiveTitle2.text = thisTower.subClass.passiveTitle2;
            exoticPassiveTitle3.text = thisTower.subClass.passiveTitle3;
            exoticPassiveTitle4.text = thisTower.subClass.passiveTitle4;
            exoticPassiveTitle5.text = thisTower.subClass.passiveTitle5;

            //E1
            if (thisTower.subClass.towerID == 191)
            {
                //greyed based if level is zero
                if(GameManager.Instance.exotic1Tree2 > 0)
                {
                    exoticPassiveIcon1.color = UIManager.colorWhite;
                    exoticPassiveTitle1.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon1.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle1.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic1Tree3 > 0)
                {
                    exoticPassiveIcon2.color = UIManager.colorWhite;
                    exoticPassiveTitle2.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon2.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle2.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic1Tree4 > 0)
                {
                    exoticPassiveIcon3.color = UIManager.colorWhite;
                    exoticPassiveTitle3.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon3.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle3.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic1Tree5 > 0)
                {
                    exoticPassiveIcon4.color = UIManager.colorWhite;
                    exoticPassiveTitle4.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon4.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle4.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic1Tree6 > 0)
                {
                    exoticPassiveIcon5.color = UIManager.colorWhite;
                    exoticPassiveTitle5.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon5.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle5.color = UIManager.colorBlackFaded;
                }
            }
            //E2
            else if (thisTower.subClass.towerID == 291)
            {
                //greyed based if level is zero
                if (GameManager.Instance.exotic2Tree2 > 0)
                {
                    exoticPassiveIcon1.color = UIManager.colorWhite;
                    exoticPassiveTitle1.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon1.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle1.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic2Tree3 > 0)
                {
                    exoticPassiveIcon2.color = UIManager.colorWhite;
                    exoticPassiveTitle2.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon2.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle2.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic2Tree4 > 0)
                {
                    exoticPassiveIcon3.color = UIManager.colorWhite;
                    exoticPassiveTitle3.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon3.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle3.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic2Tree5 > 0)
                {
                    exoticPassiveIcon4.color = UIManager.colorWhite;
                    exoticPassiveTitle4.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon4.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle4.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic2Tree6 > 0)
                {
                    exoticPassiveIcon5.color = UIManager.colorWhite;
                    exoticPassiveTitle5.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon5.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle5.color = UIManager.colorBlackFaded;
                }
            }
            //E3
            else if (thisTower.subClass.towerID == 391)
            {
                //greyed based if level is zero
                if (GameManager.Instance.exotic3Tree2 > 0)
                {
                    exoticPassiveIcon1.color = UIManager.colorWhite;
                    exoticPassiveTitle1.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon1.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle1.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic3Tree3 > 0)
                {
                    exoticPassiveIcon2.color = UIManager.colorWhite;
                    exoticPassiveTitle2.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon2.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle2.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic3Tree4 > 0)
                {
                    exoticPassiveIcon3.color = UIManager.colorWhite;
                    exoticPassiveTitle3.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon3.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle3.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic3Tree5 > 0)
                {
                    exoticPassiveIcon4.color = UIManager.colorWhite;
                    exoticPassiveTitle4.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon4.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle4.color = UIManager.colorBlackFaded;
                }
                //greyed based if level is zero
                if (GameManager.Instance.exotic3Tree6 > 0)
                {
                    exoticPassiveIcon5.color = UIManager.colorWhite;
                    exoticPassiveTitle5.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon5.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle5.color = UIManager.colorBlackFaded;
                }
            }
        }
    }

    /// <summary>
    /// Ignored while onTutNum is below 99. The tower is handed to TowerInfoMenu before its object
    /// is activated, so the info menu already holds it when it becomes active.
    /// </summary>
    public void buttonInfo()
    {
        if (DataManager.Instance.onTutNum < 99) return;

        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

    /// <summary>
    /// Assumes the button could only be clicked when resGold was at least useLevelCost, as set by
    /// updateMenu.
    /// </summary>
    public void buttonUpgrade()
    {
        //LOCAL GOLD
        GameManager.Instance.resGold -= useLevelCost;
        UIManager.Instance.updateResourcePanel();

        //TOWER LEVEL
        thisTower.level += 1;
        thisTower.baseDps += 8;
        thisTower.levelCost += 5 + (5 * (thisTower.nextLevelMilestone / 25 - 1));
        GameManager.Instance.statHeroLevels += 1;

        //CHECK MISSION
        GameManager.Instance.checkMissionCompletion();

        //FRONT END
        updateMenu();
        // The pool may have no free particle, in which case the effect is skipped.
        GameObject useParticle = UIManager.Instance.getPoolObject(UIManager.Instance.particlesLevelUp);
        if (useParticle != null)
        {
            useParticle.transform.position = thisTower.transform.position;
            useParticle.SetActive(true);
        }

        //CHECK MISSIONS
        if (GameManager.Instance.m4Num == 5)
        {
            GameManager.Instance.m4CurrVal += 1;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m5Num == 5)
        {
            GameManager.Instance.m5CurrVal += 1;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m6Num == 5)
        {
            GameManager.Instance.m6CurrVal += 1;
            GameManager.Instance.checkMissionCompletion();
        }

        //TUT STUFF
        if(DataManager.Instance.onTutNum == 5)
        {
            DataManager.Instance.onTutNum = 6;
            UIManager.Instance.doTutorial();
        }
    }

    /// <summary>
    /// Charges the same 5 times levelCost that updateMenu showed, again relying on the disabled
    /// button to prevent overspending. Raising nextLevelMilestone by 25 makes level and target
    /// differ, so updateMenu shows the upgrade panel again. milestonesBonus compounds, so two
    /// milestones give 1.1 × 1.1 = 1.21 times the starting value.
    /// </summary>
    public void buttonLevelMilestone()
    {
        //LOCAL GOLD
        GameManager.Instance.resGold -= 5 * thisTower.levelCost;
        UIManager.Instance.updateResourcePanel();

        thisTower.nextLevelMilestone += 25;
        thisTower.milestonesBonus *= 1.1f;
        GameManager.Instance.statLevelMilestones += 1;

        //FRONT END
        updateMenu();
        // Same level-up particle as buttonUpgrade, skipped when the pool has none free.
        GameObject useParticle = UIManager.Instance.getPoolObject(UIManager.Instance.particlesLevelUp);
        if (useParticle != null)
        {
            useParticle.transform.position = thisTower.transform.position;
            useParticle.SetActive(true);
        }

        //CHECK MISSIONS
        if (GameManager.Instance.m4Num == 7)
        {
            GameManager.Instance.m4CurrVal += 1;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m5Num == 7)
        {
            GameManager.Instance.m5CurrVal += 1;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m6Num == 7)
        {
            GameManager.Instance.m6CurrVal += 1;
            GameManager.Instance.checkMissionCompletion();
        }
    }

    /// <summary>
    /// Removes the selected tower from the map. Blocked during the tutorial, and by the remove
    /// buttons' rule: not the only placed tower, and once per wave.
    /// </summary>
    public void buttonRemove()
    {
        if(DataManager.Instance.onTutNum < 99) return;
        if(TowerManager.Instance.numActiveTowers <= 1 || GameManager.Instance.movedTower) return;

        //EXOTIC ONLY
        if(thisTower.subClass.isExoticTower == true)
        {
            thisTower.spellActiveTimer = 0f;
            thisTower.spellCooldownTimer = thisTower.getExoticCooldownTime();
        }

        //BACK END
        if(UIManager.Instance.isPlayingChallengeMap == false) TowerManager.Instance.activeTower.onPlaceNum = 0;
        else TowerManager.Instance.activeTower.onPlaceNumChallenge = 0;
        // The tower object is kept rather than destroyed; its place number for the current mode
        // was cleared just above.
        TowerManager.Instance.activeTower.transform.position = new Vector3(0, 65, 0); //Just send it up above the map
        // The placement's link is cleared and refreshed before activePlacement is nulled, because
        // that reference is needed to reach it. Closing the menu comes after activeTower is
        // cleared.
        TowerManager.Instance.numActiveTowers -= 1;
        TowerManager.Instance.activePlacement.thisTower = null;
        TowerManager.Instance.activePlacement.updatePlacementObject();
        TowerManager.Instance.activePlacement = null;
        TowerManager.Instance.activeTower = null;
        TowerManager.Instance.upgradeTowerMenu.SetActive(false);

        //UPDATE PLACEMENTS
        for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
        {
            TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
        }

        // The range circle is updated after activeTower is cleared. After this, outside challenge
        // maps movedTower is set, which disables the remove buttons until it is reset elsewhere;
        // challenge maps allow repeated removals.
        TowerManager.Instance.updateRangeCircle();

        //ONE TIME PER WAVE RULE
        if (UIManager.Instance.isPlayingChallengeMap == false) GameManager.Instance.movedTower = true;
    }

    /// <summary>
    /// Runs every frame while the panel is open.
    /// </summary>
    private void Update()
    {
        //CHECK GOLD
        if (savedGold != GameManager.Instance.resGold)
            updateMenu();

        //EXOTIC UPDATES
        if (thisTower.subClass.towerID == 191 || thisTower.subClass.towerID == 291 || thisTower.subClass.towerID == 391)
        {
            //IF SPELL IS ACTIVE
            if (thisTower.spellActiveTimer > 0)
            {
                // Only towers with the three exotic IDs get per-frame timer text, using the same
                // wording and colours as updateMenu.
                exoticActiveTime.color = UIManager.colorGreenDark;
                exoticActiveTime.text = "Active: " + thisTower.spellActiveTimer.ToString("f0");
            }
            else //On Cooldown
            {
                exoticActiveTime.color = UIManager.colorGreyVeryDark;
                exoticActiveTime.text = "Cooldown: " + thisTower.spellCooldownTimer.ToString("f0");
            }
        }

    }
}
