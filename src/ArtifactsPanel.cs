/*
 * Shows ten upgradeable artifacts, each with a level, effect text, cost and buy button, and spends
 * GameManager's resBps when one is bought. updatePanel reads each artLvl field from GameManager
 * and derives a cost and an effect value from it. It caches the cost in a private field and
 * enables the button only when the player can pay and the level is under that artifact's cap.
 * clickedUpgradeButton, called by the buttons with the artifact number, charges the cached cost,
 * raises the level and redraws the panel so the next cost and cap check are current. A purchase
 * can also advance a mission counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsPanel : MonoBehaviour
{
    public Text nextArtText;
    /// <summary>
    /// The numbered field groups run in parallel with the artifact of the same number, so artifact
    /// 3 uses level3, desc3, button3, cost3, cover3 and artCost3.
    /// </summary>
    public Text level1, level2, level3, level4, level5, level6, level7, level8, level9, level10;
    public Text desc1, desc2, desc3, desc4, desc5, desc6, desc7, desc8, desc9, desc10;
    public Button button1, button2, button3, button4, button5, button6, button7, button8, button9, button10;
    public Text cost1, cost2, cost3, cost4, cost5, cost6, cost7, cost8, cost9, cost10;
    /// <summary>
    /// A cover is shown over an artifact once its level reaches the cap, in place of the usual
    /// affordability check.
    /// </summary>
    public GameObject cover1, cover2, cover3, cover4, cover5, cover6, cover7, cover8, cover9, cover10;
    /// <summary>
    /// Costs computed by the last updatePanel call. clickedUpgradeButton charges these cached
    /// values, so they must be filled before the first click, which OnEnable provides.
    /// </summary>
    int artCost1, artCost2, artCost3, artCost4, artCost5, artCost6, artCost7, artCost8, artCost9, artCost10;

    /// <summary>
    /// Refreshes each time the panel is shown, so levels and balances changed elsewhere are
    /// reflected before any button is used.
    /// </summary>
    void OnEnable()
    {
        updatePanel();
    }

    public void updatePanel()
    {
        // Read once, so every affordability check below compares against this same snapshot of
        // resBps.
        int curOrbs = GameManager.Instance.resBps;
        // A value above 250 means every artifact is unlocked; 250 itself still shows the wave
        // prompt.
        if (GameManager.Instance.artNextLvl <= 250)
            nextArtText.text = "Unlock next Artifact at <color=yellow>wave " + GameManager.Instance.artNextLvl + "</color>.";
        else
            nextArtText.text = "You have unlocked every Artifact.";

        int artTotal1 = GameManager.Instance.artLvl1;
        // The cost grows by 3 per level from a base of 17, so level 4 costs 17 + 12 = 29.
        // Artifacts 6 and 10 start at 27 instead.
        artCost1 = 17 + (3 * artTotal1);
        level1.text = "Lv. " + artTotal1;
        // The text shows the current total rather than the next step, so level 3 reads 6%.
        desc1.text = "Increase all hero damage by " + (2 * artTotal1) + "%.";
        cost1.text = artCost1.ToString();
        // 9999 is the level cap for artifacts 1 to 4; at the cap only the cover is switched on.
        if (artTotal1 < 9999)
        {
            cover1.SetActive(false);
            if (curOrbs >= artCost1)
            {
                // With the Button component disabled, its onClick does not fire, so a purchase can
                // only start from a button that passed this check.
                button1.enabled = true;
                cost1.color = UIManager.colorGreen;
            }
            else
            {
                button1.enabled = false;
                cost1.color = UIManager.colorGreyDark;
            }
        }
        else
            cover1.SetActive(true);

        int artTotal2 = GameManager.Instance.artLvl2;
        artCost2 = 17 + (3 * artTotal2);
        level2.text = "Lv. " + artTotal2;
        desc2.text = "Increase all melee hero damage by " + (6 * artTotal2) + "%.";
        cost2.text = artCost2.ToString();
        if (artTotal2 < 9999)
        {
            cover2.SetActive(false);
            if (curOrbs >= artCost2)
            {
                button2.enabled = true;
                cost2.color = UIManager.colorGreen;
            }
            else
            {
                button2.enabled = false;
                cost2.color = UIManager.colorGreyDark;
            }
        }
        else
            cover2.SetActive(true);

        int artTotal3 = GameManager.Instance.artLvl3;
        artCost3 = 17 + (3 * artTotal3);
        level3.text = "Lv. " + artTotal3;
        desc3.text = "Increase all range hero damage by " + (6 * artTotal3) + "%.";
        cost3.text = artCost3.ToString();
        if (artTotal3 < 9999)
        {
            cover3.SetActive(false);
            if (curOrbs >= artCost3)
            {
                button3.enabled = true;
                cost3.color = UIManager.colorGreen;
            }
            else
            {
                button3.enabled = false;
                cost3.color = UIManager.colorGreyDark;
            }
        }
        else
            cover3.SetActive(true);

        int artTotal4 = GameManager.Instance.artLvl4;
        artCost4 = 17 + (3 * artTotal4);
        level4.text = "Lv. " + artTotal4;
        desc4.text = "Increase all mage hero damage by " + (6 * artTotal4) + "%.";
        cost4.text = artCost4.ToString();
        if (artTotal4 < 9999)
        {
            cover4.SetActive(false);
            if (curOrbs >= artCost4)
            {
                button4.enabled = true;
                cost4.color = UIManager.colorGreen;
            }
            else
            {
                button4.enabled = false;
                cost4.color = UIManager.colorGreyDark;
            }
        }
        else
            cover4.SetActive(true);

        int artTotal5 = GameManager.Instance.artLvl5;
        artCost5 = 17 + (3 * artTotal5);
        level5.text = "Lv. " + artTotal5;
        desc5.text = "Reduce all enemy's base HP by " + (2 * artTotal5) + "%.";
        cost5.text = artCost5.ToString();
        // Artifacts 5 to 8 and 10 have caps raised by auraLvl8. With base 20 and auraLvl8 = 2, the
        // check is level < 22, so the last purchase takes the level to 22.
        if (artTotal5 < 20+GameManager.Instance.auraLvl8)
        {
            cover5.SetActive(false);
            if (curOrbs >= artCost5)
            {
                button5.enabled = true;
                cost5.color = UIManager.colorGreen;
            }
            else
            {
                button5.enabled = false;
                cost5.color = UIManager.colorGreyDark;
            }
        }
        else
            cover5.SetActive(true);

        int artTotal6 = GameManager.Instance.artLvl6;
        // Crit chance starts at a cost of 27 rather than 17 and shows one percent per level.
        artCost6 = 27 + (3 * artTotal6);
        level6.text = "Lv. " + artTotal6;
        desc6.text = "Increase all hero crit chance by " + (artTotal6) + "%.";
        cost6.text = artCost6.ToString();
        if (artTotal6 < 10 + GameManager.Instance.auraLvl8)
        {
            cover6.SetActive(false);
            if (curOrbs >= artCost6)
            {
                button6.enabled = true;
                cost6.color = UIManager.colorGreen;
            }
            else
            {
                button6.enabled = false;
                cost6.color = UIManager.colorGreyDark;
            }
        }
        else
            cover6.SetActive(true);

        int artTotal7 = GameManager.Instance.artLvl7;
        artCost7 = 17 + (3 * artTotal7);
        level7.text = "Lv. " + artTotal7;
        desc7.text = "Increase all hero crit damage by " + (5 * artTotal7) + "%.";
        cost7.text = artCost7.ToString();
        if (artTotal7 < 15 + GameManager.Instance.auraLvl8)
        {
            cover7.SetActive(false);
            if (curOrbs >= artCost7)
            {
                button7.enabled = true;
                cost7.color = UIManager.colorGreen;
            }
            else
            {
                button7.enabled = false;
                cost7.color = UIManager.colorGreyDark;
            }
        }
        else
            cover7.SetActive(true);

        int artTotal8 = GameManager.Instance.artLvl8;
        artCost8 = 17 + (3 * artTotal8);
        level8.text = "Lv. " + artTotal8;
        desc8.text = "Increase chance of enemy dropping 2x gold by " + (2*artTotal8) + "%.";
        cost8.text = artCost8.ToString();
        if (artTotal8 < 25 + GameManager.Instance.auraLvl8)
        {
            cover8.SetActive(false);
            if (curOrbs >= artCost8)
            {
                button8.enabled = true;
                cost8.color = UIManager.colorGreen;
            }
            else
            {
                button8.enabled = false;
                cost8.color = UIManager.colorGreyDark;
            }
        }
        else
            cover8.SetActive(true);

        int artTotal9 = GameManager.Instance.artLvl9;
        // Artifact 9 has the steepest cost, 45 + 5 per level (level 2 costs 55), and a fixed cap
        // of 10 that auraLvl8 does not raise.
        artCost9 = 45 + (5 * artTotal9);
        level9.text = "Lv. " + artTotal9;
        desc9.text = "Increase chance of unlocking rarer heroes by " + artTotal9 + "%.";
        cost9.text = artCost9.ToString();
        if (artTotal9 < 10)
        {
            cover9.SetActive(false);
            if (curOrbs >= artCost9)
            {
                button9.enabled = true;
                cost9.color = UIManager.colorGreen;
            }
            else
            {
                button9.enabled = false;
                cost9.color = UIManager.colorGreyDark;
            }
        }
        else
            cover9.SetActive(true);

        int artTotal10 = GameManager.Instance.artLvl10;
        artCost10 = 27 + (3 * artTotal10);
        level10.text = "Lv. " + artTotal10;
        desc10.text = "Increase chance for a hero's skill to instantly refresh by " + artTotal10 + "%.";
        cost10.text = artCost10.ToString();
        if (artTotal10 < 10 + GameManager.Instance.auraLvl8)
        {
            cover10.SetActive(false);
            if (curOrbs >= artCost10)
            {
                button10.enabled = true;
                cost10.color = UIManager.colorGreen;
            }
            else
            {
                button10.enabled = false;
                cost10.color = UIManager.colorGreyDark;
            }
        }
        else
            cover10.SetActive(true);
    }

    /// <summary>
    /// Called by a button with artifact number 1 to 10. It relies on updatePanel having disabled
    /// buttons the player cannot pay for. A number outside that range charges 0 but still refreshes
    /// the panel and may advance a mission.
    /// </summary>
    public void clickedUpgradeButton(int _artNum)
    {
        int artCost = 0;
        if (_artNum == 1)
        {
            artCost = artCost1;
            GameManager.Instance.artLvl1 += 1;
        }
        else if (_artNum == 2)
        {
            artCost = artCost2;
            GameManager.Instance.artLvl2 += 1;
        }
        else if (_artNum == 3)
        {
            artCost = artCost3;
            GameManager.Instance.artLvl3 += 1;
        }
        else if (_artNum == 4)
        {
            artCost = artCost4;
            GameManager.Instance.artLvl4 += 1;
        }
        else if (_artNum == 5)
        {
            artCost = artCost5;
            GameManager.Instance.artLvl5 += 1;
            // Artifact 5 changes enemy base HP, so the wave panel is redrawn right away; buying
            // aura 2 in the auras panel does the same.
            UIManager.Instance.updateWavePanel();
        }
        else if (_artNum == 6)
        {
            artCost = artCost6;
            GameManager.Instance.artLvl6 += 1;
        }
        else if (_artNum == 7)
        {
            artCost = artCost7;
            GameManager.Instance.artLvl7 += 1;
        }
        else if (_artNum == 8)
        {
            artCost = artCost8;
            GameManager.Instance.artLvl8 += 1;
        }
        else if (_artNum == 9)
        {
            artCost = artCost9;
            GameManager.Instance.artLvl9 += 1;
        }
        else if (_artNum == 10)
        {
            artCost = artCost10;
            GameManager.Instance.artLvl10 += 1;
        }
        // The charge uses the cost cached before the level rose, so the player pays the price that
        // was shown at click time.
        GameManager.Instance.resBps -= artCost;
        UIManager.Instance.updateResourcePanel();
        // Redraws after spending so the next cost, the level text and every button's affordability
        // reflect the lower balance.
        updatePanel();
        // Only the first of the three mission slots whose Num equals 7 advances per purchase, and
        // completion is checked right after.
        if (GameManager.Instance.m7Num == 7)
        {
            GameManager.Instance.m7CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m8Num == 7)
        {
            GameManager.Instance.m8CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m9Num == 7)
        {
            GameManager.Instance.m9CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
    }
}
