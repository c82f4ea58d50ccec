/*
 * Plays a short frame-by-frame sprite animation and then reveals which tower was obtained, either
 * as a new unlock or as a repeat that grants tier exp. OnEnable resets all sub-panels and picks a
 * sprite list by useListNum. It then schedules updateImage, which advances one frame per Invoke
 * every 0.1 s and fills the result panel once the list is used up. Update counts time since
 * activation, and clickedContinue uses that time to decide between opening TowerInfoMenu for the
 * same tower and, in tutorial state 99 or above, skipping straight to the reveal. thisTower,
 * useListNum, alreadyUnlocked and gotTier must be set before activation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerLoadingNewPanel : MonoBehaviour
{
    [Header("Auto Passed In")]
    public Tower thisTower;
    public int useListNum;
    public bool alreadyUnlocked;
    public bool gotTier;

    [Header("Loading Panel Stuff")]
    public GameObject loadingPanel;
    public Image loadingIcon;
    public GameObject donePanel;
    public Image towerIcon;
    public Text towerName;
    public GameObject towerRarity1;
    public GameObject towerRarity2;
    public GameObject towerRarity3;
    public GameObject towerRarity4;
    public GameObject towerRarity5;
    public GameObject towerRarity6;
    public GameObject towerRarity7;
    public GameObject towerRarity8;
    public GameObject newTowerPanel;
    public GameObject repeatTowerPanel;
    public GameObject gotExpPanel;
    public GameObject gotTierPanel;

    public Text tierText;
    public Text expText;

    public Text equipNextAmt;
    public Slider equipSlider;

    [Header("Sprites")]
    public List<Sprite> useListSprites;
    public List<Sprite> listSprites1;
    public List<Sprite> listSprites2;
    public List<Sprite> listSprites3;
    public List<Sprite> listSprites4;
    public List<Sprite> listSprites5;
    public List<Sprite> listSprites6;

    /// <summary>
    /// onImageNum is the index of the next frame to show. timeCounter is the number of seconds
    /// since the panel was enabled. timeToContinue is the minimum time before Continue takes
    /// effect.
    /// </summary>
    int onImageNum = 0;
    float timeCounter = 0f;
    float timeToContinue = 0f;

    /// <summary>
    /// Guards the reveal so it runs only once per activation, e.g. when a skip click calls
    /// updateImage directly while an Invoke is still pending.
    /// </summary>
    public bool doneImages = false;

    private void OnEnable()
    {
        timeCounter = 0f;
        onImageNum = 0;
        doneImages = false;

        // The panel object is reused, so every result sub-panel and rarity badge is hidden again
        // before the animation starts.
        loadingPanel.SetActive(true);
        donePanel.SetActive(false);
        towerRarity1.SetActive(false);
        towerRarity2.SetActive(false);
        towerRarity3.SetActive(false);
        towerRarity4.SetActive(false);
        towerRarity5.SetActive(false);
        towerRarity6.SetActive(false);
        towerRarity7.SetActive(false);
        towerRarity8.SetActive(false);
        newTowerPanel.SetActive(false);
        repeatTowerPanel.SetActive(false);
        gotExpPanel.SetActive(false);
        gotTierPanel.SetActive(false);

        // Values 1–5 pick the matching list; anything else, including 0, falls back to list 6.
        if(useListNum == 1)
        {
            useListSprites = listSprites1;
        }
        else if(useListNum == 2)
        {
            useListSprites = listSprites2;
        }
        else if (useListNum == 3)
        {
            useListSprites = listSprites3;
        }
        else if (useListNum == 4)
        {
            useListSprites = listSprites4;
        }
        else if (useListNum == 5)
        {
            useListSprites = listSprites5;
        }
        else
        {
            useListSprites = listSprites6;
        }

        // The first frame is visible during the initial one-second delay. The chosen list must be
        // non-empty here.
        loadingIcon.sprite = useListSprites[0];
        // Example: 20 sprites give 2 + 2.0 = 4 s before Continue works. The reveal itself happens
        // at about 1 + 20 × 0.1 = 3 s.
        timeToContinue = 2f + (useListSprites.Count * 0.1f);

        Invoke("updateImage", 1f);
    }

    void updateImage()
    {
        // The first call shows frame 0 again, then each call moves on one frame until the index
        // reaches Count.
        if (onImageNum < useListSprites.Count)
        {
            //update
            loadingIcon.sprite = useListSprites[onImageNum];
            onImageNum++;
            Invoke("updateImage", 0.1f);
        }
        else
        {
            //done
            if (doneImages)
            {
                return;
            }

            doneImages = true;
            loadingPanel.SetActive(false);
            donePanel.SetActive(true);
            SoundManager.Instance.playSpawn();

            towerIcon.sprite = thisTower.subClass.towerIcon;
            towerName.text = thisTower.subClass.towerName;
            if (thisTower.subClass.rarity == 1)
            {
                towerRarity1.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 2)
            {
                towerRarity2.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 3)
            {
                towerRarity3.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 4)
            {
                towerRarity4.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 5)
            {
                towerRarity5.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 6)
            {
                towerRarity6.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 7)
            {
                towerRarity7.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 8)
            {
                towerRarity8.SetActive(true);
            }

            if (alreadyUnlocked)
            {
                // The repeat exp is 5 plus the aura and card-tier bonuses. It is computed only for
                // the label here; this method does not add it to the tower.
                int howMuchExpFromThis = 5;
                howMuchExpFromThis += GameManager.Instance.auraLvl10;
                howMuchExpFromThis += GameManager.Instance.cardTierExp1;
                howMuchExpFromThis += GameManager.Instance.cardTierExp2;
                howMuchExpFromThis += GameManager.Instance.cardTierExp3;
                howMuchExpFromThis += GameManager.Instance.cardTierExp4;
                howMuchExpFromThis += GameManager.Instance.cardTierExp5;
                tierText.text = "Tier " + thisTower.tierLevel;
                expText.text = "+" + howMuchExpFromThis + " exp";

                repeatTowerPanel.SetActive(true);
                // A repeat that reached a new tier shows the tier panel. Otherwise the exp
                // progress is shown relative to the last tier threshold, the same way as in
                // TowerInfoMenu.
                if (gotTier)
                {
                    gotTierPanel.SetActive(true);
                }
                else
                {
                    gotExpPanel.SetActive(true);
                    equipNextAmt.text = (thisTower.currTierAmt - thisTower.lastTierAmt) + " / " + (thisTower.nextTierAmt - thisTower.lastTierAmt) + " exp";
                    equipSlider.value = (float)(thisTower.currTierAmt - thisTower.lastTierAmt) / (float)(thisTower.nextTierAmt - thisTower.lastTierAmt);
                }
            }
            else
            {
                newTowerPanel.SetActive(true);
            }
        }
    }

    public void clickedContinue()
    {
        if (timeCounter >= timeToContinue)
        {
            timeCounter = 0;
            // thisTower is assigned before SetActive because TowerInfoMenu reads it in OnEnable
            // during that call.
            TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
            TowerManager.Instance.infoTowerMenu.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            // The skip only works in tutorial state 99 or above. Setting onImageNum to Count makes
            // updateImage take the reveal branch now. Raising timeCounter to 5 lets the next click
            // continue whenever timeToContinue is at most 5, which means lists of up to 30
            // sprites.
            if (DataManager.Instance.onTutNum >= 99)
            {
                onImageNum = useListSprites.Count;
                timeCounter = 5f;
                updateImage();
            }
        }
    }

    /// <summary>
    /// Counts only while the panel is active, and restarts from zero on each OnEnable.
    /// </summary>
    private void Update()
    {
        timeCounter += Time.deltaTime;
    }
}
