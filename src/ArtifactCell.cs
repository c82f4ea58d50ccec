/*
 * Shows whether one of ten artifacts is owned when its cell is enabled. artNum, from 1 to 10,
 * picks the matching artLvl field in GameManager. A level above 0 shows the icon in white with the
 * unlocked panel; otherwise the icon is tinted black and the locked panel is shown. The state is
 * read only in OnEnable, so a cell that stays active while an artifact unlocks keeps its old look
 * until it is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactCell : MonoBehaviour
{
    /// <summary>
    /// One-based index, 1 to 10, matched to artLvl1 to artLvl10; any other value leaves the cell
    /// untouched.
    /// </summary>
    public int artNum;
    /// <summary>
    /// Tinted white to show the sprite unchanged, or black so that only its shape shows.
    /// </summary>
    public Image icon;
    /// <summary>
    /// For a handled artNum, exactly one of these two panels is active after OnEnable.
    /// </summary>
    public GameObject unlockedPanel, lockedPanel;

    private void OnEnable()
    {
        // Each branch applies the same rule to its own level field: a level above 0 counts as
        // unlocked and anything else as locked.
        if (artNum == 1)
        {
            if (GameManager.Instance.artLvl1 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                // Both panels are set in every branch, so a re-enabled cell never keeps the panel
                // from its other state.
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 2)
        {
            if (GameManager.Instance.artLvl2 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 3)
        {
            if (GameManager.Instance.artLvl3 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 4)
        {
            if (GameManager.Instance.artLvl4 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 5)
        {
            // artNum 5 reads artLvl5, the artifact whose unlock the loading panel follows with a
            // wave panel refresh.
            if (GameManager.Instance.artLvl5 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 6)
        {
            if (GameManager.Instance.artLvl6 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 7)
        {
            if (GameManager.Instance.artLvl7 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 8)
        {
            if (GameManager.Instance.artLvl8 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 9)
        {
            if (GameManager.Instance.artLvl9 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 10)
        {
            // The last handled artifact; artLvl10 matches the tenth entry that the loading panel
            // can unlock.
            if (GameManager.Instance.artLvl10 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
    }
}
