    /*
     * Fills the epic boss panel each time it opens and spawns the boss when the summon button is
     * clicked. OnEnable shows name, HP and kill count, then sets up the summon button from three
     * checks in order: the connection flag, a highest wave of at least 25, and the cooldown stored
     * as a date string in epicBossNextTime. clickedSummonButton writes the next cooldown end,
     * hides the panel, creates the boss at the start of the current path and saves.
     */
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    
    public class EpicBossPanel : MonoBehaviour
    {    public Text bossName;
        public Slider hpSlider;
        public Text hpText;
        public Text numKilledText;
        public Button summonButton;
        public Text summonButtonText;
        public GameObject notConnectedButton;
        public GameObject notAtReqWaveButton;
        private void OnEnable()
        {
            // Names follow epicBossNum 0–5; any other number leaves the previous text in place.
            if (GameManager.Instance.epicBossNum == 0)
            {
                bossName.text = "Red Dragon";
            }
            else if (GameManager.Instance.epicBossNum == 1)
            {
                bossName.text = "Blue Crystal Keeper";
            }
            else if (GameManager.Instance.epicBossNum == 2)
            {
                bossName.text = "Green Dragon";
            }
            else if (GameManager.Instance.epicBossNum == 3)
            {
                bossName.text = "Red Crystal Keeper";
            }
            else if (GameManager.Instance.epicBossNum == 4)
            {
                bossName.text = "Purple Dragon";
            }
            else if (GameManager.Instance.epicBossNum == 5)
            {
                bossName.text = "Green Crystal Keeper";
            }
            
            // Show boss hp on start of panel.
            double currHp = GameManager.Instance.epicBossHp;
            double maxHp = GameManager.Instance.calcEpicBossMaxHp();
            // The slider gets current over maximum HP, and the text shows both rounded to whole
            // numbers before convertNumberFormat.
            hpSlider.value = (float)(currHp / maxHp);
            hpText.text = UIManager.Instance.convertNumberFormat(currHp.ToString("0")) + " / " + UIManager.Instance.convertNumberFormat(maxHp.ToString("0")) + " HP";

            // Show number of bosses killed on opening panel.
            numKilledText.text = "Epic Bosses killed: " + GameManager.Instance.statEpicBossesKilled;

            // Start Config for Summon Button...
            notConnectedButton.SetActive(false);
            notAtReqWaveButton.SetActive(false);
            
            // Is connected.
            if (LoginManager.Instance.isConnectedPlayfab)
            {
                // Is wave 25+.
                if (GameManager.Instance.statHighestWave >= 25)
                {                
                    // epicBossNextTime is a date string parsed with current culture settings.
                    int secondsRemaining = (int)(Convert.ToDateTime(GameManager.Instance.epicBossNextTime).Subtract(GameManager.Instance.currTime).TotalSeconds);
                    
                    // You have to wait.
                    if (secondsRemaining > 0) 
                    {
                        // Seconds are truncated to an int, and only hours and minutes are shown,
                        // so 5430 s reads 1h 30m. Disabling the Button component blocks clicks
                        // without hiding it.
                        summonButton.enabled = false;
                        summonButtonText.color = UIManager.colorGreyDark;
                        TimeSpan t = TimeSpan.FromSeconds( secondsRemaining );
                        summonButtonText.text = "Wait... " + string.Format("{0:D1}h {1:D1}m", t.Hours, t.Minutes);
                    }
                    else // ready to summon.
                    {
                        summonButton.enabled = true;
                        summonButtonText.color = UIManager.colorYellow;
                        summonButtonText.text = "Summon Boss!";
                    }           
                }
                else
                {
                    notAtReqWaveButton.SetActive(true);
                }
            }
            else
            {
                notConnectedButton.SetActive(true);
            }
        }
        
        public void clickedSummonButton()
        { 
            // The cooldown is 14400 s (4 h) less 2 % per aura level 5, so level 5 gives 14400 ×
            // 0.9 = 12960 s. The float result is truncated to whole seconds.
            int seconds = (int)(14400f * (1f - (GameManager.Instance.auraLvl5 * 0.02f))); // reduced by x% if Aura lvl 5.
				
            // Written with ToString in the form OnEnable parses back, before the save below, so
            // the cooldown is saved too.
            GameManager.Instance.epicBossNextTime = GameManager.Instance.currTime.AddSeconds(seconds).ToString();
            GameManager.Instance.checkTimes();		
            gameObject.SetActive(false);
            
            // The boss prefab is picked by epicBossNum and placed at the first point of
            // listUsePath, so that list must be set and non-empty. The boss waits 3 s before
            // moving.
            Enemy currEnemy = Instantiate(EnemyManager.Instance.listEpicBosses[GameManager.Instance.epicBossNum], EnemyManager.Instance.listUsePath[0].position, Quaternion.identity);
            currEnemy.waitToMoveTimer = 3f;
            EnemyManager.Instance.listCurrEnemies.Add(currEnemy);
            UIManager.Instance.epicBossIncomingPanel.SetActive(true);
            
            // Save game.
            DataManager.Instance.saveData(false);
        }
    }
