/*
 * Backs a tower cell in the unlocked list. Clicking it hands the cell's tower to the tower info
 * menu and opens that menu. When the tutorial counter is 2, it also hides two tutorial panels and
 * moves two others under the tutorial parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCellNormal : MonoBehaviour
{
    public Tower thisTower;
    public RectTransform rectTransform;
    public Image icon;
    public Text name;
    public Text rarity;
    public GameObject newTowerStuff;
    public GameObject tierExpStuff;
    public Text tierExpText;

    public void clickedCell()
    {
        // The tower is assigned before activation, so the menu already holds this cell's tower
        // when it becomes active.
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);

        if(DataManager.Instance.onTutNum == 2)
        {
            UIManager.Instance.tutBg.SetActive(false);
            UIManager.Instance.tut25Panel.SetActive(false);

            // With worldPositionStays set to true, SetParent keeps the panels' on-screen placement
            // while moving them under tut25Parent.
            UIManager.Instance.tut25SummaryPanel.SetParent(UIManager.Instance.tut25Parent.transform,true);
            UIManager.Instance.tut25DetailsPanel.SetParent(UIManager.Instance.tut25Parent.transform,true);
        }
    }
}
