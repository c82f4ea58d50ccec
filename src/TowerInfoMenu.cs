/*
 * Fills a tower detail panel from the Tower in thisTower each time the object is enabled;
 * TowerLoadingNewPanel.clickedContinue sets that field and then activates this menu. Non-exotic
 * towers get the normal panel: rarity label and coloured stars, level, type, a six-line stat
 * block, the active spell with its cooldown, and tier progress. Exotic towers get the exotic panel
 * instead: an active skill plus five passives. Each passive's level is read from a GameManager
 * tree counter chosen by the tower's ID, and the passive is drawn faded while that level is zero.
 * clickExitButton hides the menu and, during tutorial step 2, moves the tutorial on to step 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerInfoMenu : MonoBehaviour
{
    /// <summary>
    /// thisTower has to be assigned before the GameObject is activated, because OnEnable reads it
    /// straight away and has no null check.
    /// </summary>
    [Header("Auto Passed In")]
    public Tower thisTower;

    [Header("Normal Towers")]
    public GameObject normalPanel;
    public Image towerIcon;
    public Text nameText;
    public Text rareText;
    /// <summary>
    /// Every star is hidden first, then entries 0 to rarity-1 are shown. The list must therefore
    /// hold at least as many entries as the highest rarity value that reaches this menu.
    /// </summary>
    public List<Image> starsList;
    public Text levelText;
    public Text typeText;
    public Text statsText;
    public Image spellIcon;
    public Text spellName;
    public Text spellCooldown;
    public Text spellDesc;
    public Text tierLevelText;
    public Text tierBonusText;
    public Text tierNextAmt;
    public Slider tierSlider;

    [Header("Exotic Towers")]
    public GameObject exoticPanel;
    public Image exTowerIcon;
    public Text exNameText;
    public Text exTypeText;
    public Image activeIcon;
    public Text activeName;
    public Text activeCooldown;
    public Text activeDesc;
    public Image passiveIcon1;
    public Text passiveName1;
    public Text passiveLevel1;
    public Text passiveDesc1;
    public Image passiveIcon2;
    public Text passiveName2;
    public Text passiveLevel2;
    public Text passiveDesc2;
    public Image passiveIcon3;
    public Text passiveName3;
    public Text passiveLevel3;
    public Text passiveDesc3;
    public Image passiveIcon4;
    public Text passiveName4;
    public Text passiveLevel4;
    public Text passiveDesc4;
    public Image passiveIcon5;
    public Text passiveName5;
    public Text passiveLevel5;
    public Text passiveDesc5;

    /// <summary>
    /// Runs on every activation, so the panel is rebuilt each time it opens. Values shown do not
    /// change while it stays open, because nothing here refreshes them afterwards.
    /// </summary>
    private void OnEnable()
    {
        // Both panels are toggled explicitly so the panel left visible for a tower of the other
        // kind is hidden.
        if(thisTower.subClass.isExoticTower == false)
        {
            normalPanel.SetActive(true);
            exoticPanel.SetActive(false);

            towerIcon.sprite = thisTower.subClass.towerIcon;
            nameText.text = thisTower.subClass.towerName;
            // Stars are cleared first because the tower shown on a previous opening may have had a
            // higher rarity than this one.
            for (int i = 0; i < starsList.Count; i++)
            {
                starsList[i].gameObject.SetActive(false);
            }
            // col starts at the common colour. A rarity outside 1–8 keeps that colour for the
            // stars and leaves rareText with whatever text and colour it had before.
            Color col = UIManager.colorCommon;
            if (thisTower.subClass.rarity == 1)
            {
                rareText.text = "(Common)";
                rareText.color = UIManager.colorCommon;
                col = UIManager.colorCommon;
            }
            else if (thisTower.subClass.rarity == 2)
            {
                rareText.text = "(Uncommon)";
                rareText.color = UIManager.colorUncommon;
                col = UIManager.colorUncommon;
            }
            else if (thisTower.subClass.rarity == 3)
            {
                rareText.text = "(Rare)";
                rareText.color = UIManager.colorRare;
                col = UIManager.colorRare;
            }
            else if (thisTower.subClass.rarity == 4)
            {
                rareText.text = "(Ultra-Rare)";
                rareText.color = UIManager.colorUltra;
                col = UIManager.colorUltra;
            }
            else if (thisTower.subClass.rarity == 5)
            {
                rareText.text = "(Legendary)";
                rareText.color = UIManager.colorLegendary;
                col = UIManager.colorLegendary;
            }
            else if (thisTower.subClass.rarity == 6)
            {
                rareText.text = "(Mythic)";
                rareText.color = UIManager.colorMythic;
                col = UIManager.colorMythic;
            }
            else if (thisTower.subClass.rarity == 7)
            {
                rareText.text = "(Celestial)";
                rareText.color = UIManager.colorCelestial;
                col = UIManager.colorCelestial;
            }
            else if (thisTower.subClass.rarity == 8)
            {
                // Rarity 8 uses black for both the label and the stars rather than a dedicated
                // rarity colour.
                rareText.text = "(God)";
                rareText.color = UIManager.colorBlack;
                col = UIManager.colorBlack;
            }

            // Example: rarity 3 turns on stars 0, 1 and 2 and tints them with colorRare. Rarity 0
            // or less shows no stars.
            for (int i = 0; i < thisTower.subClass.rarity; i++)
            {
                starsList[i].gameObject.SetActive(true);
                starsList[i].color = col;
            }
            // "n0" gives a whole number with group separators for the current culture, e.g. 12345
            // becomes "12,345" in an English culture.
            levelText.text = "Level " + thisTower.level.ToString("n0");

            // Types 1–3 map to Melee, Range and Mage. Any other value leaves typeText as it was
            // from the last tower shown.
            if (thisTower.subClass.towerType == 1)
            {
                typeText.text = "Melee";
            }
            else if (thisTower.subClass.towerType == 2)
            {
                typeText.text = "Range";
            }
            else if (thisTower.subClass.towerType == 3)
            {
                typeText.text = "Mage";
            }

            // Builds six values, one per line, in this order: damage, DPS, crit chance with a
            // percent sign, attack speed, range and kills. Damage and DPS are first rounded to
            // whole-number strings and then passed through convertNumberFormat. Attack speed and
            // range keep two decimals.
            statsText.text = UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "\n" +
                                UIManager.Instance.convertNumberFormat(thisTower.getDps(true, false, false).ToString("0")) + "\n" +
                                thisTower.getCritChance(true).ToString("n0") + "%\n" +
                                thisTower.getAttSpeed(true).ToString("f2") + "\n" +
                                thisTower.getRange(true).ToString("f2") + "\n" +
                                thisTower.statKills.ToString("n0");

            spellIcon.sprite = thisTower.subClass.activeSprite;
            spellName.text = thisTower.subClass.activeTitle;
            // A cooldown of 999 or more is treated as a marker for a spell that is always on. The
            // time is otherwise concatenated with default float formatting, so fractional seconds
            // may show.
            if (thisTower.getSpellCooldownTime(true) < 999f)
            {
                spellCooldown.text = "(" + thisTower.getSpellCooldownTime(true) + " sec cooldown)";
            }
            else
            {
                spellCooldown.text = "(always active)";
            }
            spellDesc.text = thisTower.subClass.activeDesc;

            tierLevelText.text = "Tier " + thisTower.tierLevel;
            // Each tier above the first adds 25 percent damage to the label. Tier 1 gives 0%, tier
            // 3 gives 50%, and tier 0 or below is clamped to 0%.
            int tierBonusPercent = 25 * (thisTower.tierLevel - 1);
            if (tierBonusPercent < 0)
            {
                tierBonusPercent = 0;
            }
            tierBonusText.text = "+" + tierBonusPercent.ToString("n0") + "% Damage";
            // Progress is measured from the previous tier threshold rather than from zero.
            // Example: lastTierAmt 10, currTierAmt 14 and nextTierAmt 20 give "4 / 10 exp" and a
            // slider value of 0.4.
            tierNextAmt.text = (thisTower.currTierAmt - thisTower.lastTierAmt) + " / " + (thisTower.nextTierAmt - thisTower.lastTierAmt) + " exp";
            tierSlider.value = (float)(thisTower.currTierAmt - thisTower.lastTierAmt) / (float)(thisTower.nextTierAmt - thisTower.lastTierAmt);
        }
        else
        {
            // Exotic towers skip rarity, stars, stats and tier progress entirely and use only the
            // exotic panel.
            normalPanel.SetActive(false);
            exoticPanel.SetActive(true);

            exTowerIcon.sprite = thisTower.subClass.towerIcon;
            exNameText.text = thisTower.subClass.towerName;

            // Same type mapping as the normal panel; any value outside 1–3 leaves exTypeText
            // unchanged.
            if (thisTower.subClass.towerType == 1)
            {
                exTypeText.text = "Melee";
            }
            else if (thisTower.subClass.towerType == 2)
            {
                exTypeText.text = "Range";
            }
            else if (thisTower.subClass.towerType == 3)
            {
                exTypeText.text = "Mage";
            }

            activeIcon.sprite = thisTower.subClass.activeSprite;
            activeName.text = thisTower.subClass.activeTitle;
            // Exotic cooldowns come from getExoticCooldownTime rather than the spell cooldown, and
            // are rounded to whole seconds with "f0".
            activeCooldown.text = "(" + thisTower.getExoticCooldownTime().ToString("f0") + " sec cooldown)";
            activeDesc.text = thisTower.subClass.activeDesc;

            passiveIcon1.sprite = thisTower.subClass.passiveSprite1;
            passiveName1.text = thisTower.subClass.passiveTitle1;
            // unlocked is reused by all five passive blocks and decides whether that block is
            // drawn in full or faded colours. The first four blocks reset it to false before their
            // ID check.
            bool unlocked = false;
            // The tower ID picks which GameManager counter backs each passive: exotic1Tree*,
            // exotic2Tree* or exotic3Tree*. Any ID other than these three leaves the passive's
            // level and description texts untouched and draws it faded.
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel1.text = "Level " + GameManager.Instance.exotic1Tree2;
                // At level 0 the description still shows the first level's amount as a preview.
                // Level 0 shows 10%, level 3 shows 30%.
                int increase = 10 * GameManager.Instance.exotic1Tree2;
                if (increase == 0)
                {
                    increase = 10;
                }
                passiveDesc1.text = "Increase all melee heroes' DPS by " + increase + "%.";
                // A passive counts as unlocked once its tree level is above zero.
                if (GameManager.Instance.exotic1Tree2 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel1.text = "Level " + GameManager.Instance.exotic2Tree2;
                int increase = 10 * GameManager.Instance.exotic2Tree2;
                if (increase == 0)
                {
                    increase = 10;
                }
                passiveDesc1.text = "Increase all range heroes' DPS by " + increase + "%.";
                if (GameManager.Instance.exotic2Tree2 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel1.text = "Level " + GameManager.Instance.exotic3Tree2;
                int increase = 10 * GameManager.Instance.exotic3Tree2;
                if (increase == 0)
                {
                    increase = 10;
                }
                passiveDesc1.text = "Increase all mage heroes' DPS by " + increase + "%.";
                if (GameManager.Instance.exotic3Tree2 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }

            // Unlocked passives use full white, black and dark-green colours. Locked ones use the
            // faded variants of the same three colours so the layout stays the same.
            if (unlocked)
            {
                passiveIcon1.color = UIManager.colorWhite;
                passiveName1.color = UIManager.colorBlack;
                passiveLevel1.color = UIManager.colorGreenDark;
                passiveDesc1.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon1.color = UIManager.colorWhiteFaded;
                passiveName1.color = UIManager.colorBlackFaded;
                passiveLevel1.color = UIManager.colorGreenDarkFaded;
                passiveDesc1.color = UIManager.colorBlackFaded;
            }

            passiveIcon2.sprite = thisTower.subClass.passiveSprite2;
            passiveName2.text = thisTower.subClass.passiveTitle2;
            unlocked = false;
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel2.text = "Level " + GameManager.Instance.exotic1Tree3;
                // The second passive grows by 5 per level for IDs 191 and 291 and by 2 per level
                // for ID 391. As above, a level of 0 previews a single step.
                int increase = 5 * GameManager.Instance.exotic1Tree3;
                if (increase == 0)
                {
                    increase = 5;
                }
                passiveDesc2.text = "Increase all heroes' DPS by " + increase + "%.";
                if (GameManager.Instance.exotic1Tree3 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel2.text = "Level " + GameManager.Instance.exotic2Tree3;
                int increase = 5 * GameManager.Instance.exotic2Tree3;
                if (increase == 0)
                {
                    increase = 5;
                }
                passiveDesc2.text = "Increase all heroes' range by " + increase + "%.";
                if (GameManager.Instance.exotic2Tree3 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel2.text = "Level " + GameManager.Instance.exotic3Tree3;
                int increase = 2 * GameManager.Instance.exotic3Tree3;
                if (increase == 0)
                {
                    increase = 2;
                }
                passiveDesc2.text = "Reduce all heroes' skill cooldown by " + increase + "%.";
                if (GameManager.Instance.exotic3Tree3 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }

            if (unlocked)
            {
                passiveIcon2.color = UIManager.colorWhite;
                passiveName2.color = UIManager.colorBlack;
                passiveLevel2.color = UIManager.colorGreenDark;
                passiveDesc2.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon2.color = UIManager.colorWhiteFaded;
                passiveName2.color = UIManager.colorBlackFaded;
                passiveLevel2.color = UIManager.colorGreenDarkFaded;
                passiveDesc2.color = UIManager.colorBlackFaded;
            }

            passiveIcon3.sprite = thisTower.subClass.passiveSprite3;
            passiveName3.text = thisTower.subClass.passiveTitle3;
            unlocked = false;
            if (thisTower.subClass.towerID == 191)
            {
                // The third passive reads the Tree4 counters.
                passiveLevel3.text = "Level " + GameManager.Instance.exotic1Tree4;
                int increase = 5 * GameManager.Instance.exotic1Tree4;
                if (increase == 0)
                {
                    increase = 5;
                }
                passiveDesc3.text = "Increase all heroes' critical hit damage by " + increase + "%.";
                if (GameManager.Instance.exotic1Tree4 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel3.text = "Level " + GameManager.Instance.exotic2Tree4;
                // For IDs 291 and 391 the third passive uses the raw level as the percent, with
                // level 0 previewed as 1%. ID 191 uses 5 per level.
                int increase = GameManager.Instance.exotic2Tree4;
                if (increase == 0)
                {
                    increase = 1;
                }
                passiveDesc3.text = "Increase chance that an enemy also drops 1 scroll and 1 gem by " + increase + "%.";
                if (GameManager.Instance.exotic2Tree4 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel3.text = "Level " + GameManager.Instance.exotic3Tree4;
                int increase = GameManager.Instance.exotic3Tree4;
                if (increase == 0)
                {
                    increase = 1;
                }
                passiveDesc3.text = "Increase all heroes' critical hit chance by " + increase + "%.";
                if (GameManager.Instance.exotic3Tree4 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }

            if (unlocked)
            {
                passiveIcon3.color = UIManager.colorWhite;
                passiveName3.color = UIManager.colorBlack;
                passiveLevel3.color = UIManager.colorGreenDark;
                passiveDesc3.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon3.color = UIManager.colorWhiteFaded;
                passiveName3.color = UIManager.colorBlackFaded;
                passiveLevel3.color = UIManager.colorGreenDarkFaded;
                passiveDesc3.color = UIManager.colorBlackFaded;
            }

            passiveIcon4.sprite = thisTower.subClass.passiveSprite4;
            passiveName4.text = thisTower.subClass.passiveTitle4;
            unlocked = false;
            if (thisTower.subClass.towerID == 191)
            {
                // The fourth passive shows a cooldown cut in seconds, 10 per level; level 0
                // previews 10 seconds.
                passiveLevel4.text = "Level " + GameManager.Instance.exotic1Tree5;
                int increase = 10 * GameManager.Instance.exotic1Tree5;
                if (increase == 0)
                {
                    increase = 10;
                }
                passiveDesc4.text = "Reduce 'Unleash the Beast' cooldown by " + increase + " secs.";
                if (GameManager.Instance.exotic1Tree5 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel4.text = "Level " + GameManager.Instance.exotic2Tree5;
                int increase = 10 * GameManager.Instance.exotic2Tree5;
                if (increase == 0)
                {
                    increase = 10;
                }
                passiveDesc4.text = "Reduce 'Alchemist' cooldown by " + increase + " secs.";
                if (GameManager.Instance.exotic2Tree5 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel4.text = "Level " + GameManager.Instance.exotic3Tree5;
                int increase = 10 * GameManager.Instance.exotic3Tree5;
                if (increase == 0)
                {
                    increase = 10;
                }
                passiveDesc4.text = "Reduce 'Rejuvenate' cooldown by " + increase + " secs.";
                if (GameManager.Instance.exotic3Tree5 > 0)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }

            if (unlocked)
            {
                passiveIcon4.color = UIManager.colorWhite;
                passiveName4.color = UIManager.colorBlack;
                passiveLevel4.color = UIManager.colorGreenDark;
                passiveDesc4.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon4.color = UIManager.colorWhiteFaded;
                passiveName4.color = UIManager.colorBlackFaded;
                passiveLevel4.color = UIManager.colorGreenDarkFaded;
                passiveDesc4.color = UIManager.colorBlackFaded;
            }

            passiveIcon5.sprite = thisTower.subClass.passiveSprite5;
            passiveName5.text = thisTower.subClass.passiveTitle5;
            // Passive 5 has fixed text; its unlock state comes from its own tree level.
            if (thisTower.subClass.towerID == 191)
            {
                // Passive 5 shows the same description at every level; only the level number and
                // the fade state depend on the Tree6 counter.
                passiveLevel5.text = "Level " + GameManager.Instance.exotic1Tree6;
                passiveDesc5.text = "All melee heroes gain +10% attack speed.";
                unlocked = GameManager.Instance.exotic1Tree6 > 0;
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel5.text = "Level " + GameManager.Instance.exotic2Tree6;
                passiveDesc5.text = "All kills by range heroes drop +1 base gold.";
                unlocked = GameManager.Instance.exotic2Tree6 > 0;
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel5.text = "Level " + GameManager.Instance.exotic3Tree6;
                passiveDesc5.text = "All mage heroes gain a 1% chance to stun the enemy.";
                unlocked = GameManager.Instance.exotic3Tree6 > 0;
            }

            // Same full-versus-faded colouring as the other four passives.
            if (unlocked)
            {
                passiveIcon5.color = UIManager.colorWhite;
                passiveName5.color = UIManager.colorBlack;
                passiveLevel5.color = UIManager.colorGreenDark;
                passiveDesc5.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon5.color = UIManager.colorWhiteFaded;
                passiveName5.color = UIManager.colorBlackFaded;
                passiveLevel5.color = UIManager.colorGreenDarkFaded;
                passiveDesc5.color = UIManager.colorBlackFaded;
            }
        }
    }

    /// <summary>
    /// Called by the exit button. At tutorial step 2 it hides the main menu and the tutorial panel,
    /// sets the step to 3 and starts the next tutorial stage before closing. At any other step it
    /// only closes the menu.
    /// </summary>
    public void clickExitButton()
    {
        if(DataManager.Instance.onTutNum == 2)
        {
            UIManager.Instance.mainMenu.SetActive(false);
            UIManager.Instance.tut25NewTowersPanel.SetActive(false);
            DataManager.Instance.onTutNum = 3;
            UIManager.Instance.doTutorial();
        }

        // Deactivating the object is what lets OnEnable repopulate the panel the next time it is
        // opened.
        gameObject.SetActive(false);
    }
}
