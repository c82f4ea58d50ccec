/*
 * Shows twelve aura upgrades bought with magic orbs (resOrbs) and applies each purchase to
 * GameManager's auraLvl fields. updatePanel writes the orb balance and every level and effect
 * line. For each aura it then computes and caches the cost. At the level cap it hides the buy
 * button and shows a cover; below the cap it enables the button only when the balance covers the
 * cost. clickedUpgradeButton spends the cached cost for the chosen aura, raises its level and
 * redraws. Other systems read these levels; for example, the artifact caps use auraLvl8.
 */
using UnityEngine;
using UnityEngine.UI;

public class AurasPanel : MonoBehaviour
{
    public Text orbsText;
    /// <summary>
    /// The numbered field groups run in parallel, so aura 7 uses lvl7, desc7, button7, cost7,
    /// costAmt7 and cover7.
    /// </summary>
    public Text lvl1, lvl2, lvl3, lvl4, lvl5, lvl6, lvl7, lvl8, lvl9, lvl10, lvl11, lvl12;
    public Text desc1, desc2, desc3, desc4, desc5, desc6, desc7, desc8, desc9, desc10, desc11, desc12;
    public Button button1, button2, button3, button4, button5, button6, button7, button8, button9, button10, button11, button12;
    public Text cost1, cost2, cost3, cost4, cost5, cost6, cost7, cost8, cost9, cost10, cost11, cost12;
    /// <summary>
    /// Costs from the last updatePanel call. The click handler charges these, so they must be
    /// current before a purchase. OnEnable and the redraw after each purchase keep them current.
    /// </summary>
    int costAmt1, costAmt2, costAmt3, costAmt4, costAmt5, costAmt6, costAmt7, costAmt8, costAmt9, costAmt10, costAmt11, costAmt12;
    public GameObject cover1, cover2, cover3, cover4, cover5, cover6, cover7, cover8, cover9, cover10, cover11, cover12;

    void OnEnable()
    {
        updatePanel();
    }

    /// <summary>
    /// This method is private, so only OnEnable and the click handler redraw this panel.
    /// </summary>
    void updatePanel()
    {
        // resOrbs is formatted with no decimals before convertNumberFormat turns it into the
        // display form.
        orbsText.text = "You have <color=cyan>" + UIManager.Instance.convertNumberFormat(GameManager.Instance.resOrbs.ToString("0")) + "</color> magic orbs.";
        lvl1.text = "Lv. " + GameManager.Instance.auraLvl1.ToString();
        lvl2.text = "Lv. " + GameManager.Instance.auraLvl2.ToString();
        lvl3.text = "Lv. " + GameManager.Instance.auraLvl3.ToString();
        lvl4.text = "Lv. " + GameManager.Instance.auraLvl4.ToString();
        lvl5.text = "Lv. " + GameManager.Instance.auraLvl5.ToString();
        lvl6.text = "Lv. " + GameManager.Instance.auraLvl6.ToString();
        lvl7.text = "Lv. " + GameManager.Instance.auraLvl7.ToString();
        lvl8.text = "Lv. " + GameManager.Instance.auraLvl8.ToString();
        lvl9.text = "Lv. " + GameManager.Instance.auraLvl9.ToString();
        lvl10.text = "Lv. " + GameManager.Instance.auraLvl10.ToString();
        lvl11.text = "Lv. " + GameManager.Instance.auraLvl11.ToString();
        lvl12.text = "Lv. " + GameManager.Instance.auraLvl12.ToString();

        // The effect text shows the total at the current level, clamped up to the level 1 value.
        // Level 0 gives 10 + (-1 × 10) = 0, which is raised to 10, and level 3 gives 30. The other
        // auras below follow the same pattern with their own step.
        int desc = (10 + ((GameManager.Instance.auraLvl1 - 1) * 10));
        if (desc < 10)
            desc = 10;
        desc1.text = "Increase all hero damage by " + desc.ToString("n0") + "%.";
        // Aura 2 steps 2% per level, so level 5 shows 2 + 4 × 2 = 10%.
        desc = 2 + ((GameManager.Instance.auraLvl2 - 1) * 2);
        if (desc < 2)
            desc = 2;
        desc2.text = "Reduce base enemy hp by " + desc.ToString("n0") + "%.";
        desc = 2 + ((GameManager.Instance.auraLvl3 - 1) * 2);
        if (desc < 2)
            desc = 2;
        desc3.text = "Reduce chance that enemy spawns with a shield by " + desc.ToString("n0") + "%.";
        desc = 1 + ((GameManager.Instance.auraLvl4 - 1) * 1);
        if (desc < 1)
            desc = 1;
        desc4.text = "Increase chance to unlock rarest heroes in class by " + desc.ToString("n0") + "%.";
        desc = 2 + ((GameManager.Instance.auraLvl5 - 1) * 2);
        if (desc < 2)
            desc = 2;
        desc5.text = "Reduce epic boss cooldown time by " + desc.ToString("n0") + "%.";
        desc = 2 + ((GameManager.Instance.auraLvl6 - 1) * 2);
        if (desc < 2)
            desc = 2;
        desc6.text = "Increase max boss rush wave by " + desc.ToString("n0") + "%.";
        desc = 1 + ((GameManager.Instance.auraLvl7 - 1) * 1);
        if (desc < 1)
            desc = 1;
        desc7.text = "Increase max level of most research upgrades by " + desc.ToString("n0") + ".";
        desc = 1 + ((GameManager.Instance.auraLvl8 - 1) * 1);
        if (desc < 1)
            desc = 1;
        // The artifacts panel adds aura 8's level directly to the caps of artifacts 5 to 8 and 10.
        desc8.text = "Increase max level of most artifact upgrades by " + desc.ToString("n0") + ".";
        desc = 2 + ((GameManager.Instance.auraLvl9 - 1) * 2);
        if (desc < 2)
            desc = 2;
        desc9.text = "Reduce power spell cooldown times by " + desc.ToString("n0") + "%.";
        desc = 1 + ((GameManager.Instance.auraLvl10 - 1) * 1);
        if (desc < 1)
            desc = 1;
        desc10.text = "Increase tier exp earned for repeat heroes by " + desc.ToString("n0") + ".";
        // Aura 11 has a fixed description because its cap allows only one purchase.
        desc11.text = "Increase base enemy gold drop by 1.";
        desc = 2 + ((GameManager.Instance.auraLvl12 - 1) * 2);
        if (desc < 2)
            desc = 2;
        desc12.text = "Reduce orc horde cooldown time by " + desc.ToString("n0") + "%.";

        // The cost rises linearly with the current level: aura 1 costs 50 at level 0 and 50 + 60 =
        // 110 at level 4.
        costAmt1 = 50 + 15 * GameManager.Instance.auraLvl1;
        cost1.text = costAmt1.ToString();
        // The bound is the level cap. Below it, the button is shown and the cover hidden. At or
        // above it, the whole button object is hidden, so it cannot be clicked, and the cover is
        // shown.
        if (GameManager.Instance.auraLvl1 < 999)
        {
            button1.gameObject.SetActive(true);
            cover1.SetActive(false);
            // Affordability toggles only the Button component, which keeps it visible but
            // unclickable. The cost is drawn in dark grey when unaffordable and in green when
            // affordable.
            if (GameManager.Instance.resOrbs >= costAmt1)
            {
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
        {
            button1.gameObject.SetActive(false);
            cover1.SetActive(true);
        }

        // Aura 2 costs twice aura 1's step (30 per level) but caps at 10, so the last purchase,
        // from level 9, costs 50 + 270 = 320.
        costAmt2 = 50 + 30 * GameManager.Instance.auraLvl2;
        cost2.text = costAmt2.ToString();
        if (GameManager.Instance.auraLvl2 < 10)
        {
            button2.gameObject.SetActive(true);
            cover2.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt2)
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
        {
            button2.gameObject.SetActive(false);
            cover2.SetActive(true);
        }

        costAmt3 = 50 + 15 * GameManager.Instance.auraLvl3;
        cost3.text = costAmt3.ToString();
        if (GameManager.Instance.auraLvl3 < 20)
        {
            button3.gameObject.SetActive(true);
            cover3.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt3)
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
        {
            button3.gameObject.SetActive(false);
            cover3.SetActive(true);
        }

        // Aura 4 has the largest per-level step, 100 + 100 × level, and a cap of 10.
        costAmt4 = 100 + 100 * GameManager.Instance.auraLvl4;
        cost4.text = costAmt4.ToString();
        if (GameManager.Instance.auraLvl4 < 10)
        {
            button4.gameObject.SetActive(true);
            cover4.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt4)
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
        {
            button4.gameObject.SetActive(false);
            cover4.SetActive(true);
        }

        // Auras 5, 6 and 12 share the cost 75 + 25 × level and a cap of 25, so the final purchase,
        // from level 24, costs 675.
        costAmt5 = 75 + 25 * GameManager.Instance.auraLvl5;
        cost5.text = costAmt5.ToString();
        if (GameManager.Instance.auraLvl5 < 25)
        {
            button5.gameObject.SetActive(true);
            cover5.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt5)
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
        {
            button5.gameObject.SetActive(false);
            cover5.SetActive(true);
        }

        costAmt6 = 75 + 25 * GameManager.Instance.auraLvl6;
        cost6.text = costAmt6.ToString();
        if (GameManager.Instance.auraLvl6 < 25)
        {
            button6.gameObject.SetActive(true);
            cover6.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt6)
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
        {
            button6.gameObject.SetActive(false);
            cover6.SetActive(true);
        }

        // Auras 7 and 8 cap at 5, allowing five purchases each; the fifth, from level 4, costs 150
        // + 400 = 550.
        costAmt7 = 150 + 100 * GameManager.Instance.auraLvl7;
        cost7.text = costAmt7.ToString();
        if (GameManager.Instance.auraLvl7 < 5)
        {
            button7.gameObject.SetActive(true);
            cover7.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt7)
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
        {
            button7.gameObject.SetActive(false);
            cover7.SetActive(true);
        }

        costAmt8 = 150 + 100 * GameManager.Instance.auraLvl8;
        cost8.text = costAmt8.ToString();
        if (GameManager.Instance.auraLvl8 < 5)
        {
            button8.gameObject.SetActive(true);
            cover8.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt8)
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
        {
            button8.gameObject.SetActive(false);
            cover8.SetActive(true);
        }

        // Aura 9 costs 50 + 25 per level up to a cap of 10, so the last purchase, from level 9,
        // costs 275.
        costAmt9 = 50 + 25 * GameManager.Instance.auraLvl9;
        cost9.text = costAmt9.ToString();
        if (GameManager.Instance.auraLvl9 < 10)
        {
            button9.gameObject.SetActive(true);
            cover9.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt9)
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
        {
            button9.gameObject.SetActive(false);
            cover9.SetActive(true);
        }

        costAmt10 = 150 + 100 * GameManager.Instance.auraLvl10;
        cost10.text = costAmt10.ToString();
        if (GameManager.Instance.auraLvl10 < 10)
        {
            button10.gameObject.SetActive(true);
            cover10.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt10)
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
        {
            button10.gameObject.SetActive(false);
            cover10.SetActive(true);
        }

        // Aura 11 has a flat price and a cap of 1. One purchase at 25000 orbs hides its button
        // while the level stays at 1 or more.
        costAmt11 = 25000;
        cost11.text = costAmt11.ToString();
        if (GameManager.Instance.auraLvl11 < 1)
        {
            button11.gameObject.SetActive(true);
            cover11.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt11)
            {
                button11.enabled = true;
                cost11.color = UIManager.colorGreen;
            }
            else
            {
                button11.enabled = false;
                cost11.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            button11.gameObject.SetActive(false);
            cover11.SetActive(true);
        }

        costAmt12 = 75 + 25 * GameManager.Instance.auraLvl12;
        cost12.text = costAmt12.ToString();
        if (GameManager.Instance.auraLvl12 < 25)
        {
            button12.gameObject.SetActive(true);
            cover12.SetActive(false);
            if (GameManager.Instance.resOrbs >= costAmt12)
            {
                button12.enabled = true;
                cost12.color = UIManager.colorGreen;
            }
            else
            {
                button12.enabled = false;
                cost12.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            button12.gameObject.SetActive(false);
            cover12.SetActive(true);
        }
    }

    /// <summary>
    /// Called by a button with aura number 1 to 12. It relies on updatePanel having hidden capped
    /// buttons and disabled unaffordable ones. A number outside that range charges 0 and only
    /// redraws.
    /// </summary>
    public void clickedUpgradeButton(int _num)
    {
        int orbCost = 0;
        if (_num == 1)
        {
            orbCost = costAmt1;
            GameManager.Instance.auraLvl1++;
        }
        else if (_num == 2)
        {
            orbCost = costAmt2;
            GameManager.Instance.auraLvl2++;
            // Aura 2 changes base enemy HP, so the wave panel is redrawn immediately, as it is
            // when artifact 5 is bought.
            UIManager.Instance.updateWavePanel();
        }
        else if (_num == 3)
        {
            orbCost = costAmt3;
            GameManager.Instance.auraLvl3++;
        }
        else if (_num == 4)
        {
            orbCost = costAmt4;
            GameManager.Instance.auraLvl4++;
        }
        else if (_num == 5)
        {
            orbCost = costAmt5;
            GameManager.Instance.auraLvl5++;
        }
        else if (_num == 6)
        {
            orbCost = costAmt6;
            GameManager.Instance.auraLvl6++;
        }
        else if (_num == 7)
        {
            orbCost = costAmt7;
            GameManager.Instance.auraLvl7++;
        }
        else if (_num == 8)
        {
            orbCost = costAmt8;
            GameManager.Instance.auraLvl8++;
        }
        else if (_num == 9)
        {
            orbCost = costAmt9;
            GameManager.Instance.auraLvl9++;
        }
        else if (_num == 10)
        {
            orbCost = costAmt10;
            GameManager.Instance.auraLvl10++;
        }
        else if (_num == 11)
        {
            orbCost = costAmt11;
            GameManager.Instance.auraLvl11++;
        }
        else if (_num == 12)
        {
            orbCost = costAmt12;
            GameManager.Instance.auraLvl12++;
        }
        // Charges the price cached before the level rose. The following updatePanel call refreshes
        // the orb balance on this panel and recomputes every cost and cap from the new levels.
        GameManager.Instance.resOrbs -= orbCost;
        updatePanel();
    }
}
