/*
 * Fills the defeat screen each time it is enabled, showing the wave reached, the continue point
 * and the next artifact goal, and on WebGL pricing the continue in gems. It also runs a 45-second
 * auto-restart countdown that Update advances only while GameManager's settingsAutoRestart is on.
 * clickedRestartPanel toggles that setting and redraws the panel, which also restarts the
 * countdown at 45.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefeatPanel : MonoBehaviour
{
    public Text defeatWaveText;
    public Text defeatNextArtifactText;
    public Text defeatHighestWaveText;

    public Text defeatContinueWaveText;
    public GameObject defeatContinueMobileText;
    public GameObject defeatContinueKongText;
    public Text defeatContinueKongText1;
    public Text defeatContinueKongText2;
    public Button defeatContinueButton;

    public Text restartTimeText;
    public Slider restartTimeSlider;
    public GameObject restartActivePanel;
    public GameObject restartInactivePanel;

    private int restartTime;
    private float timer;

    private void OnEnable()
    {
        updatePanel();
    }

    private void updatePanel()
    {
        defeatWaveText.text = GameManager.Instance.onWaveNum.ToString("n0");
        // A new record shows when the highest wave equals the wave before this one: losing on wave
        // 20 with statHighestWave 19 shows "(New highest wave!)".
        if (GameManager.Instance.statHighestWave == GameManager.Instance.onWaveNum - 1) { defeatHighestWaveText.text = "(New highest wave!)"; }
        else { defeatHighestWaveText.text = "(Highest Wave is " + GameManager.Instance.statHighestWave.ToString("n0") + ")"; }

        // Integer halving sends the player back half the waves, rounded down: wave 25 gives
        // wavesBack 12 and a continue at wave 13.
        int wavesBack = GameManager.Instance.onWaveNum / 2;
        int continueWaveNum = GameManager.Instance.onWaveNum - wavesBack;
        defeatContinueWaveText.text = "Wave " + continueWaveNum;

        // An artNextLvl above 250 means no further artifact is left to unlock.
        if (GameManager.Instance.artNextLvl <= 250) { defeatNextArtifactText.text = "Unlock next Artifact at <color=yellow>wave " + GameManager.Instance.artNextLvl + "</color>"; }
        else { defeatNextArtifactText.text = "You have unlocked every Artifact."; }

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // Costs 4 gems per full ten waves of wavesBack, with a minimum of 4. 12 gives 4,
            // and 35 gives 3 * 4 = 12.
            int continueCost = (wavesBack / 10 * 4);
            if (continueCost < 4) { continueCost = 4; }
            defeatContinueMobileText.SetActive(false);
            defeatContinueKongText.SetActive(true);
            defeatContinueKongText2.text = continueCost + ")";

            if (GameManager.Instance.resGems >= continueCost)
            {
                // Turning the Button component off stops it responding to clicks without hiding
                // it, and the texts turn grey to match.
                defeatContinueButton.enabled = true;
                defeatContinueKongText1.color = UIManager.colorGreen;
                defeatContinueKongText2.color = UIManager.colorGreen;
            }
            else
            {
                defeatContinueButton.enabled = false;
                defeatContinueKongText1.color = UIManager.colorGreyDark;
                defeatContinueKongText2.color = UIManager.colorGreyDark;
            }
        }

        // Every call resets the countdown, so toggling auto-restart starts it again from 45.
        restartTime = 45;
        restartTimeText.text = "<color=white>Auto-Restart</color> in <color=yellow>" + restartTime.ToString() + " seconds</color>";
        restartTimeSlider.value = restartTime / 45f;
        if (GameManager.Instance.settingsAutoRestart)
        {
            restartActivePanel.SetActive(true);
            restartInactivePanel.SetActive(false);
        }
        else
        {
            restartActivePanel.SetActive(false);
            restartInactivePanel.SetActive(true);
        }
    }

    public void clickedRestartPanel()
    {
        if (GameManager.Instance.settingsAutoRestart) { GameManager.Instance.settingsAutoRestart = false; }
        else { GameManager.Instance.settingsAutoRestart = true; }
        updatePanel();
    }

    private void Update()
    {
        // Once the count reaches zero the restart has already been requested, so this guard stops
        // it from being requested again.
        if(restartTime <= 0) { return; }
        if (!GameManager.Instance.settingsAutoRestart) { return; }

        timer += Time.deltaTime;
        if (timer >= 1f)
        {
            // Setting timer back to 0 instead of subtracting one second drops the leftover
            // fraction, so each step takes slightly over a second.
            timer = 0;
            restartTime -= 1;
            restartTimeText.text = "<color=white>Auto-Restart</color> in <color=yellow>" + restartTime.ToString() + " seconds</color>";
            // The slider shows the remaining share of 45 seconds: 30 left gives 30 / 45, about
            // 0.67.
            restartTimeSlider.value = restartTime / 45f;
            if (restartTime <= 0)
            {
                UIManager.Instance.buttonDefeatRestart(true);
            }
        }
    }
}
