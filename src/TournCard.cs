/*
 * Holds one tournament card's settings; the rewards panel maps cardId to GameManager level fields
 * and stops drawing a rarity once it reaches maxLvl.
 */
using UnityEngine;

public class TournCard : MonoBehaviour
{
    [Header("Card Info")]
    public int cardId;

    [Header("Card Contents")]
    public Sprite iconImage;
    public string title;
    public string desc;
    public int maxLvl;
    public float bonusAmt;
    public bool multBonusAmt;
    public string useDataType;
    public string usePrefix;
    public string useSuffix;
}
