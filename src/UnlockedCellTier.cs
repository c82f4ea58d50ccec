/*
 * Holds UI references for a tier cell: its rect and main text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCellTier : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text mainText;
}
