/*
 * Holds UI references for a collection cell: its rect, main text and damage text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCellCollection : MonoBehaviour
{
    public RectTransform rectTransform;

    public Text mainText;
    public Text dmgText;
}
