/*
 * Fills a panel of eight rows every time it is enabled. Each row shows a level and a damage bonus,
 * both read from one of eight GameManager counters, plus progress for one TowerManager rarity
 * list. Progress finds the lowest tierLevel in that list and counts the towers strictly above it.
 * The count is shown as text out of a fixed 6 and as a slider fraction. The eight rarity blocks
 * repeat the same steps and differ only in the list and the row widgets they use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewHeroesPanel : MonoBehaviour
{
    /// <summary>
    /// Widgets are numbered by row: row 1 goes with heroColl1 and commonTowers, and so on up to row
    /// 8 with heroColl8 and godTowers.
    /// </summary>
    public Text levelText1;
    public Text levelText2;
    public Text levelText3;
    public Text levelText4;
    public Text levelText5;
    public Text levelText6;
    public Text levelText7;
    public Text levelText8;

    /// <summary>
    /// Damage labels; the per-level multiplier rises by 5 from row 1 to row 7, and row 8 uses 75.
    /// </summary>
    public Text dmgText1;
    public Text dmgText2;
    public Text dmgText3;
    public Text dmgText4;
    public Text dmgText5;
    public Text dmgText6;
    public Text dmgText7;
    public Text dmgText8;

    public Text progressText1;
    public Text progressText2;
    public Text progressText3;
    public Text progressText4;
    public Text progressText5;
    public Text progressText6;
    public Text progressText7;
    public Text progressText8;

    /// <summary>
    /// Each slider is set to the progress count divided by 6.
    /// </summary>
    public Slider slider1;
    public Slider slider2;
    public Slider slider3;
    public Slider slider4;
    public Slider slider5;
    public Slider slider6;
    public Slider slider7;
    public Slider slider8;

    /// <summary>
    /// The panel refreshes on every activation, so it reflects the managers' state at the moment it
    /// is opened.
    /// </summary>
    private void OnEnable()
    {
        updatePanel();
    }

    private void updatePanel()
    {
        // Concatenation turns the counter into text; for example, heroColl1 = 3 gives "Level 3".
        levelText1.text = "Level " + GameManager.Instance.heroColl1;
		levelText2.text = "Level " + GameManager.Instance.heroColl2;
		levelText3.text = "Level " + GameManager.Instance.heroColl3;
		levelText4.text = "Level " + GameManager.Instance.heroColl4;
		levelText5.text = "Level " + GameManager.Instance.heroColl5;
		levelText6.text = "Level " + GameManager.Instance.heroColl6;
		levelText7.text = "Level " + GameManager.Instance.heroColl7;
		levelText8.text = "Level " + GameManager.Instance.heroColl8;
		
		// The bonus is level times the row multiplier: heroColl3 = 2 gives "+30% Dmg", and
		// heroColl8 = 2 gives "+150% Dmg".
		dmgText1.text = "+" + (5 * GameManager.Instance.heroColl1) + "% Dmg";
		dmgText2.text = "+" + (10 * GameManager.Instance.heroColl2) + "% Dmg";
		dmgText3.text = "+" + (15 * GameManager.Instance.heroColl3) + "% Dmg";
		dmgText4.text = "+" + (20 * GameManager.Instance.heroColl4) + "% Dmg";
		dmgText5.text = "+" + (25 * GameManager.Instance.heroColl5) + "% Dmg";
		dmgText6.text = "+" + (30 * GameManager.Instance.heroColl6) + "% Dmg";
		dmgText7.text = "+" + (35 * GameManager.Instance.heroColl7) + "% Dmg";
		dmgText8.text = "+" + (75 * GameManager.Instance.heroColl8) + "% Dmg";
		
        int lowestLevel;

        int progDisplay;
		
//COMMON----
        lowestLevel = 999;

        // Row 1, commonTowers. Starting from 999, the first tower's tierLevel becomes the minimum.
        // With an empty list the minimum stays 999 and the text reads "0 / 6 at Tier 1000".
        for (int i = 0; i < TowerManager.Instance.commonTowers.Count; i++)
        {
            if(TowerManager.Instance.commonTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.commonTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        // Only towers strictly above the minimum are counted. For tiers {1,1,2,2,2,1}, the lowest
        // is 1 and the count is 3. If all towers share one tier, the count is 0.
        for (int i = 0; i < TowerManager.Instance.commonTowers.Count; i++)
        {
            if(TowerManager.Instance.commonTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        // A lowest tier of 0 is reported as an unlock count. Otherwise the label names lowestLevel
        // + 1; for example, a lowest tier of 1 with a count of 3 gives "3 / 6 at Tier 2".
        if(lowestLevel == 0)
        {
            // The denominator is a literal 6, not the list's Count, so a list of any size still
            // reads out of 6.
            progressText1.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText1.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        // 6.0f forces float division: integer 3/6 would give 0, while 3/6.0f gives 0.5.
        slider1.value = (progDisplay/6.0f);
//UC----
        lowestLevel = 999;

        // Row 2, uncommonTowers, follows the same steps. For tiers {0,0,1,0,1,0}, the lowest is 0
        // and the count is 2, giving "2 / 6 Unlocked" and a slider of about 0.33.
        for (int i = 0; i < TowerManager.Instance.uncommonTowers.Count; i++)
        {
            if(TowerManager.Instance.uncommonTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.uncommonTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.uncommonTowers.Count; i++)
        {
            if(TowerManager.Instance.uncommonTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText2.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText2.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        slider2.value = (progDisplay/6.0f);
//RARE-----
        lowestLevel = 999;

        // Row 3, rareTowers. For tiers {2,3,3,3,2,3}, the lowest is 2 and the count is 4, giving
        // "4 / 6 at Tier 3" and a slider of about 0.67.
        for (int i = 0; i < TowerManager.Instance.rareTowers.Count; i++)
        {
            if(TowerManager.Instance.rareTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.rareTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.rareTowers.Count; i++)
        {
            if(TowerManager.Instance.rareTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText3.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText3.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        slider3.value = (progDisplay/6.0f);
//U-R--
        lowestLevel = 999;

        // Row 4, ultrarareTowers. If every tower sits at tier 1, none is above the minimum, giving
        // "0 / 6 at Tier 2" and an empty slider.
        for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
        {
            if(TowerManager.Instance.ultrarareTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.ultrarareTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
        {
            if(TowerManager.Instance.ultrarareTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText4.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText4.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        slider4.value = (progDisplay/6.0f);
//LEG------
        lowestLevel = 999;

        // Row 5, legendaryTowers, uses the same minimum-then-count pass, writing to progressText5
        // and slider5.
        for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
        {
            if(TowerManager.Instance.legendaryTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.legendaryTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
        {
            // The comparison is strict, so towers tied at the minimum never add to the count.
            if(TowerManager.Instance.legendaryTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText5.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText5.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        slider5.value = (progDisplay/6.0f);
//MYTH-----
        lowestLevel = 999;

        // Row 6, mythicTowers. Once the last tower at the minimum rises, the minimum moves up and
        // the count restarts from the towers above the new minimum.
        for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
        {
            if(TowerManager.Instance.mythicTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.mythicTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
        {
            if(TowerManager.Instance.mythicTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText6.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText6.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        slider6.value = (progDisplay/6.0f);
//CELES----
        lowestLevel = 999;

        // Row 7, celestialTowers, uses the same steps, writing to progressText7 and slider7.
        for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
        {
            if(TowerManager.Instance.celestialTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.celestialTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
        {
            if(TowerManager.Instance.celestialTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText7.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText7.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        slider7.value = (progDisplay/6.0f);
//GODLY----
        lowestLevel = 999;

        // Row 8, godTowers, is the last block.
        for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
        {
            if(TowerManager.Instance.godTowers[i].tierLevel < lowestLevel)
            {
                lowestLevel = TowerManager.Instance.godTowers[i].tierLevel;
            }
        }

        progDisplay = 0;

        for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
        {
            if(TowerManager.Instance.godTowers[i].tierLevel > lowestLevel)
            {
                progDisplay++;
            }
        }

        if(lowestLevel == 0)
        {
            progressText8.text = progDisplay + " / " + 6 + " Unlocked";
        }
        else
        {
            progressText8.text = progDisplay + " / " + 6 + " at Tier " + (lowestLevel + 1);
        }

        // At least one tower always sits at the minimum and is never counted. With six towers the
        // count therefore peaks at 5, and the slider at 5/6, before the minimum rises.
        slider8.value = (progDisplay/6.0f);
    }
}
