/*
 * Renders one achievement row from GameManager state and pays out its tier rewards. updateCell
 * uses achNum to pick the tier reached, the tracked stat and the next threshold. From these it
 * fills the progress text, slider, seven stars and claim button, and it treats a next threshold of
 * 0 as the final tier. It runs each time the row is enabled and again at the end of clickedButton.
 * That method grants the reward for the cached tier, raises the achievement's level in
 * GameManager, refreshes the resource panel and mission checks, and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchCell : MonoBehaviour
{
    /// <summary>
    /// Selects which achievement this row shows. Only 0 to 13 are handled; any other value leaves
    /// the cached fields unchanged, so the row keeps its previous or default zero values.
    /// </summary>
    public int achNum;
    public Slider progSlider;
    public Image sliderFill, star1, star2, star3, star4, star5, star6, star7;
    public Text progText;
    public GameObject buttonHighlight;
    public Button claimButton;
    public Image claimIcon;
    public Text claimText;
    public GameObject maxCover;
    /// <summary>
    /// updateCell caches these and clickedButton reads them later, so the reward paid matches the
    /// tier shown. useLevel is the tier already claimed, currValue the tracked stat and nextValue
    /// the next threshold, which is 0 once maxed.
    /// </summary>
    private int useLevel, currValue, nextValue;

    private void OnEnable()
    {
        // Rebuilds the row from current GameManager data every time it is shown, since stats can
        // change while it is hidden.
        updateCell();
    }

    private void updateCell()
    {
        // Each achievement maps to its own level field, stat and threshold index. Achievement 4
        // counts bosses and mini bosses together, so 3 bosses plus 5 mini bosses gives 8.
        if (achNum == 0)
        {
            useLevel = GameManager.Instance.achLvl0;
            currValue = GameManager.Instance.statTimePlayed;
            nextValue = GameManager.Instance.getAchNeededValues(0);
        }
        else if (achNum == 1)
        {
            useLevel = GameManager.Instance.achLvl1;
            currValue = GameManager.Instance.statHighestWave;
            nextValue = GameManager.Instance.getAchNeededValues(1);
        }
        else if (achNum == 2)
        {
            useLevel = GameManager.Instance.achLvl2;
            currValue = GameManager.Instance.statMissionsCompleted;
            nextValue = GameManager.Instance.getAchNeededValues(2);
        }
        else if (achNum == 3)
        {
            useLevel = GameManager.Instance.achLvl3;
            currValue = GameManager.Instance.statEnemiesKilled;
            nextValue = GameManager.Instance.getAchNeededValues(3);
        }
        else if (achNum == 4)
        {
            useLevel = GameManager.Instance.achLvl4;
            currValue = GameManager.Instance.statBossesKilled + GameManager.Instance.statMiniBossesKilled;
            nextValue = GameManager.Instance.getAchNeededValues(4);
        }
        else if (achNum == 5)
        {
            useLevel = GameManager.Instance.achLvl5;
            currValue = GameManager.Instance.statChestsKilled;
            nextValue = GameManager.Instance.getAchNeededValues(5);
        }
        else if (achNum == 6)
        {
            useLevel = GameManager.Instance.achLvl6;
            currValue = GameManager.Instance.statEpicBossesKilled;
            nextValue = GameManager.Instance.getAchNeededValues(6);
        }
        else if (achNum == 7)
        {
            useLevel = GameManager.Instance.achLvl7;
            currValue = GameManager.Instance.statOrcHordeKills;
            nextValue = GameManager.Instance.getAchNeededValues(7);
        }
        else if (achNum == 8)
        {
            useLevel = GameManager.Instance.achLvl8;
            currValue = GameManager.Instance.statCritHits;
            nextValue = GameManager.Instance.getAchNeededValues(8);
        }
        else if (achNum == 9)
        {
            useLevel = GameManager.Instance.achLvl9;
            currValue = GameManager.Instance.statHeroSkillsUsed;
            nextValue = GameManager.Instance.getAchNeededValues(9);
        }
        else if (achNum == 10)
        {
            useLevel = GameManager.Instance.achLvl10;
            currValue = GameManager.Instance.statPowerSpellsUsed;
            nextValue = GameManager.Instance.getAchNeededValues(10);
        }
        else if (achNum == 11)
        {
            useLevel = GameManager.Instance.achLvl11;
            currValue = GameManager.Instance.statHeroLevels;
            nextValue = GameManager.Instance.getAchNeededValues(11);
        }
        else if (achNum == 12)
        {
            useLevel = GameManager.Instance.achLvl12;
            currValue = GameManager.Instance.statHeroTiers;
            nextValue = GameManager.Instance.getAchNeededValues(12);
        }
        else if (achNum == 13)
        {
            useLevel = GameManager.Instance.achLvl13;
            currValue = GameManager.Instance.statHeroCollections;
            nextValue = GameManager.Instance.getAchNeededValues(13);
        }

        //PROG TEXT
        if (achNum == 0)
        {
            // Achievement 0 tracks seconds played, so both values are shown as durations.
            // Thresholds of one day (86400 s) or more use days and hours, so 90000 s against
            // 172800 s shows "1d 1h / 2d 0h".
            System.TimeSpan currTime;
            System.TimeSpan nextTime;

            currTime = System.TimeSpan.FromSeconds(currValue);
            nextTime = System.TimeSpan.FromSeconds(nextValue);

            if (nextValue >= 86400)
            {
                progText.text = string.Format("{0:D1}d {1:D1}h / {2:D1}d {3:D1}h", currTime.Days, currTime.Hours, nextTime.Days, nextTime.Hours);
            }
            else
            {
                // Below one day the threshold fits in Hours. The current time uses whole
                // TotalHours so it can pass 24. For example, 5400 s against 7200 s shows "1h 30m /
                // 2h 0m".
                progText.text = string.Format("{0:D1}h {1:D1}m / {2:D1}h {3:D1}m", (int)currTime.TotalHours, currTime.Minutes, nextTime.Hours, nextTime.Minutes);
            }

            // Once maxed there is no target, so the text is replaced with the total alone; 95400 s
            // shows "1d 2h 30m".
            if (nextValue == 0)
            {
                progText.text = string.Format("{0:D1}d {1:D1}h {2:D1}m", currTime.Days, currTime.Hours, currTime.Minutes);
            }
        }
        else
        {
            // Other achievements show plain counts passed through the UI number formatter, and the
            // target is dropped when maxed.
            progText.text = UIManager.Instance.convertNumberFormat(currValue.ToString("0")) + " / " + UIManager.Instance.convertNumberFormat(nextValue.ToString("0"));
            if (nextValue == 0)
            {
                progText.text = UIManager.Instance.convertNumberFormat(currValue.ToString("0"));
            }
        }

        //SLIDER VALUE
        if (nextValue > 0)
        {
            float currVal;
            // The fill is the progress ratio clamped to 1, so 30 of 40 gives 0.75 and 50 of 40
            // gives 1. The enclosing nextValue > 0 check also avoids dividing by zero.
            currVal = (float)currValue / (float)nextValue;
            if (currVal >= 1)
            {
                currVal = 1;
            }
            progSlider.value = currVal;
        }
        else
        {
            // A maxed achievement shows a full bar.
            progSlider.value = 1;
        }

        //STARS
        if (useLevel >= 1)
        {
            // Star k is lit yellow when useLevel is at least k and greyed otherwise, so tier 3
            // lights stars 1 to 3 and tier 7 lights all seven.
            star1.sprite = UIManager.Instance.starSpriteYellow;
            star1.color = UIManager.colorWhite;
        }
        else
        {
            star1.sprite = UIManager.Instance.starSpriteGrey;
            star1.color = UIManager.colorGreyDarkFaded;
        }
        if (useLevel >= 2)
        {
            star2.sprite = UIManager.Instance.starSpriteYellow;
            star2.color = UIManager.colorWhite;
        }
        else
        {
            star2.sprite = UIManager.Instance.starSpriteGrey;
            star2.color = UIManager.colorGreyDarkFaded;
        }
        if (useLevel >= 3)
        {
            star3.sprite = UIManager.Instance.starSpriteYellow;
            star3.color = UIManager.colorWhite;
        }
        else
        {
            star3.sprite = UIManager.Instance.starSpriteGrey;
            star3.color = UIManager.colorGreyDarkFaded;
        }
        if (useLevel >= 4)
        {
            star4.sprite = UIManager.Instance.starSpriteYellow;
            star4.color = UIManager.colorWhite;
        }
        else
        {
            star4.sprite = UIManager.Instance.starSpriteGrey;
            star4.color = UIManager.colorGreyDarkFaded;
        }
        if (useLevel >= 5)
        {
            star5.sprite = UIManager.Instance.starSpriteYellow;
            star5.color = UIManager.colorWhite;
        }
        else
        {
            star5.sprite = UIManager.Instance.starSpriteGrey;
            star5.color = UIManager.colorGreyDarkFaded;
        }
        if (useLevel >= 6)
        {
            star6.sprite = UIManager.Instance.starSpriteYellow;
            star6.color = UIManager.colorWhite;
        }
        else
        {
            star6.sprite = UIManager.Instance.starSpriteGrey;
            star6.color = UIManager.colorGreyDarkFaded;
        }
        if (useLevel >= 7)
        {
            star7.sprite = UIManager.Instance.starSpriteYellow;
            star7.color = UIManager.colorWhite;
        }
        else
        {
            star7.sprite = UIManager.Instance.starSpriteGrey;
            star7.color = UIManager.colorGreyDarkFaded;
        }

        //BUTTON AND HIGHLIGHT
        if (nextValue == 0)
        {
            // Maxed: the max cover is shown, the highlight is turned off and the bar is drawn dark
            // green.
            maxCover.SetActive(true);
            buttonHighlight.SetActive(false);
            sliderFill.color = UIManager.colorGreenDark;
        }
        else
        {
            // The reward for claiming the next tier alternates bp and gems: 5, 10, 30, 50, 100,
            // 150 and 250 for tiers 0 to 6. These amounts must stay in step with clickedButton. A
            // tier outside 0 to 6 leaves the amount at 0 and the icon as it was.
            int useReward;
            useReward = 0;

            if (useLevel == 0)
            {
                useReward = 5;
                claimIcon.sprite = UIManager.Instance.bpSprite;
            }
            else if (useLevel == 1)
            {
                useReward = 10;
                claimIcon.sprite = UIManager.Instance.gemSprite;
            }
            else if (useLevel == 2)
            {
                useReward = 30;
                claimIcon.sprite = UIManager.Instance.bpSprite;
            }
            else if (useLevel == 3)
            {
                useReward = 50;
                claimIcon.sprite = UIManager.Instance.gemSprite;
            }
            else if (useLevel == 4)
            {
                useReward = 100;
                claimIcon.sprite = UIManager.Instance.bpSprite;
            }
            else if (useLevel == 5)
            {
                useReward = 150;
                claimIcon.sprite = UIManager.Instance.gemSprite;
            }
            else if (useLevel == 6)
            {
                useReward = 250;
                claimIcon.sprite = UIManager.Instance.bpSprite;
            }

            claimText.text = useReward.ToString();

            // The claim opens once the stat reaches the threshold, for example 40 of 40. Disabling
            // the Button component is what stops clicks while the stat falls short.
            if (currValue >= nextValue)
            {
                claimText.color = UIManager.colorGreen;
                claimButton.enabled = true;
                buttonHighlight.SetActive(true);
                sliderFill.color = UIManager.colorYellow;
            }
            else
            {
                claimText.color = UIManager.colorGreyDark;
                claimButton.enabled = false;
                buttonHighlight.SetActive(false);
                sliderFill.color = UIManager.colorGreenDark;
            }
        }
    }

    /// <summary>
    /// Pays the reward for the cached useLevel, then raises the level. The threshold check is left
    /// to updateCell, which enables the button only when currValue &gt;= nextValue.
    /// </summary>
    public void clickedButton()
    {
        SoundManager.Instance.playReward();

        // The amounts mirror the table shown in updateCell, so a tier-2 claim adds 30 bp and a
        // tier-3 claim adds 50 gems.
        if (useLevel == 0)
        {
            GameManager.Instance.resBps += 5;
        }
        else if (useLevel == 1)
        {
            GameManager.Instance.resGems += 10;
        }
        else if (useLevel == 2)
        {
            GameManager.Instance.resBps += 30;
        }
        else if (useLevel == 3)
        {
            GameManager.Instance.resGems += 50;
        }
        else if (useLevel == 4)
        {
            GameManager.Instance.resBps += 100;
        }
        else if (useLevel == 5)
        {
            GameManager.Instance.resGems += 150;
        }
        else if (useLevel == 6)
        {
            GameManager.Instance.resBps += 250;
        }

        // Raises the tier of this row's achievement so the following updateCell lights one more
        // star and offers the next reward in the table.
        if (achNum == 0)
        {
            GameManager.Instance.achLvl0 += 1;
        }
        else if (achNum == 1)
        {
            GameManager.Instance.achLvl1 += 1;
        }
        else if (achNum == 2)
        {
            GameManager.Instance.achLvl2 += 1;
        }
        else if (achNum == 3)
        {
            GameManager.Instance.achLvl3 += 1;
        }
        else if (achNum == 4)
        {
            GameManager.Instance.achLvl4 += 1;
        }
        else if (achNum == 5)
        {
            GameManager.Instance.achLvl5 += 1;
        }
        else if (achNum == 6)
        {
            GameManager.Instance.achLvl6 += 1;
        }
        else if (achNum == 7)
        {
            GameManager.Instance.achLvl7 += 1;
        }
        else if (achNum == 8)
        {
            GameManager.Instance.achLvl8 += 1;
        }
        else if (achNum == 9)
        {
            GameManager.Instance.achLvl9 += 1;
        }
        else if (achNum == 10)
        {
            GameManager.Instance.achLvl10 += 1;
        }
        else if (achNum == 11)
        {
            GameManager.Instance.achLvl11 += 1;
        }
        else if (achNum == 12)
        {
            GameManager.Instance.achLvl12 += 1;
        }
        else if (achNum == 13)
        {
            GameManager.Instance.achLvl13 += 1;
        }

        // Refreshes the resource counts on screen and lets GameManager check missions before the
        // row is redrawn at the raised level.
        UIManager.Instance.updateResourcePanel();
        GameManager.Instance.checkMissionCompletion();
        updateCell();
    }
}
