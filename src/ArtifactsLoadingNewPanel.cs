/*
 * Unlocks a random artifact and plays a reveal for it. OnEnable collects every artifact at level
 * 0, raises a random one to 1, increases artNextLvl, asks the UI to check for new artifacts and
 * saves. It then starts an Invoke chain in updateImage that steps through the loading sprites and
 * finally shows the artifact's icon, name and description. clickedContinue closes the panel only
 * after the time counted in Update passes timeToContinue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsLoadingNewPanel : MonoBehaviour
{
    public GameObject loadingPanel, donePanel;
    public Image loadingIcon, artIcon;
    public Text artName, artDesc;
    public List<Sprite> useListSprites, artSprites;
    public List<string> artNames, artDescs;
    /// <summary>
    /// pickedArt is a zero-based index into artSprites, artNames and artDescs; adding one gives its
    /// artLvl field.
    /// </summary>
    private int pickedArt, onImageNum;
    private float timeCounter, timeToContinue;

    private void OnEnable()
    {
        List<int> lockedArts = new List<int>();

        if (GameManager.Instance.artLvl1 == 0)
        {
            lockedArts.Add(0);
        }
        if (GameManager.Instance.artLvl2 == 0)
        {
            lockedArts.Add(1);
        }
        if (GameManager.Instance.artLvl3 == 0)
        {
            lockedArts.Add(2);
        }
        if (GameManager.Instance.artLvl4 == 0)
        {
            lockedArts.Add(3);
        }
        if (GameManager.Instance.artLvl5 == 0)
        {
            lockedArts.Add(4);
        }
        if (GameManager.Instance.artLvl6 == 0)
        {
            lockedArts.Add(5);
        }
        if (GameManager.Instance.artLvl7 == 0)
        {
            lockedArts.Add(6);
        }
        if (GameManager.Instance.artLvl8 == 0)
        {
            lockedArts.Add(7);
        }
        if (GameManager.Instance.artLvl9 == 0)
        {
            lockedArts.Add(8);
        }
        if (GameManager.Instance.artLvl10 == 0)
        {
            lockedArts.Add(9);
        }

        // Needs at least one locked artifact: with none, Random.Range(0, 0) returns 0 and indexing
        // the empty list throws. The int overload excludes its upper bound, so every locked entry
        // has an equal chance.
        pickedArt = lockedArts[Random.Range(0, lockedArts.Count)];
        if (pickedArt == 0)
        {
            GameManager.Instance.artLvl1 += 1;
        }
        else if (pickedArt == 1)
        {
            GameManager.Instance.artLvl2 += 1;
        }
        else if (pickedArt == 2)
        {
            GameManager.Instance.artLvl3 += 1;
        }
        else if (pickedArt == 3)
        {
            GameManager.Instance.artLvl4 += 1;
        }
        else if (pickedArt == 4)
        {
            GameManager.Instance.artLvl5 += 1;
            UIManager.Instance.updateWavePanel();
        }
        else if (pickedArt == 5)
        {
            GameManager.Instance.artLvl6 += 1;
        }
        else if (pickedArt == 6)
        {
            GameManager.Instance.artLvl7 += 1;
        }
        else if (pickedArt == 7)
        {
            GameManager.Instance.artLvl8 += 1;
        }
        else if (pickedArt == 8)
        {
            GameManager.Instance.artLvl9 += 1;
        }
        else if (pickedArt == 9)
        {
            GameManager.Instance.artLvl10 += 1;
        }

        // The count still includes the artifact just unlocked, so the step of 30 applies when at
        // most six were locked before this pick, meaning four or more were already owned.
        if (lockedArts.Count <= 6)
        {
            GameManager.Instance.artNextLvl += 30;
        }
        else
        {
            GameManager.Instance.artNextLvl += 20;
        }

        UIManager.Instance.checkForNewArtifact();
        DataManager.Instance.saveData(true);

        timeCounter = 0;
        onImageNum = 0;
        loadingPanel.SetActive(true);
        donePanel.SetActive(false);
        loadingIcon.sprite = useListSprites[0];

        // Leaves about one second after the reveal. The first updateImage fires at 1 s and each
        // sprite takes 0.1 s, so with 10 sprites the reveal comes at 2.0 s and continue is
        // accepted from 3.0 s.
        timeToContinue = 2f + (useListSprites.Count * 0.1f);

        Invoke("updateImage", 1);
    }

    private void updateImage()
    {
        if (onImageNum < useListSprites.Count)
        {
            loadingIcon.sprite = useListSprites[onImageNum];
            onImageNum++;
            // Reschedules until every sprite has been shown once; the call after the last sprite
            // switches to the done panel.
            Invoke("updateImage", 0.1f);
        }
        else
        {
            loadingPanel.SetActive(false);
            donePanel.SetActive(true);
            SoundManager.Instance.playSpawn();

            artIcon.sprite = artSprites[pickedArt];
            artName.text = artNames[pickedArt];
            artDesc.text = artDescs[pickedArt];
        }
    }

    public void clickedContinue()
    {
        if (timeCounter < timeToContinue)
        {
            return;
        }

        gameObject.SetActive(false);
    }

    private void Update()
    {
        timeCounter += Time.deltaTime;
    }
}
