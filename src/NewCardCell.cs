/*
 * Fills one card cell's UI from its assigned card and rarity. Set tournCard and cardRarity, and
 * have a CollectionsManager instance available, before calling updateCell. That call reads both
 * fields and writes the icon, border, texts and colors in one pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCardCell : MonoBehaviour
{
    [Header("Card Info")] 
    public TournCard tournCard;
    /// <summary>
    /// Selects the border sprite, the bonus multiplier, the text colors and the rarity label in
    /// updateCell.
    /// </summary>
    public int cardRarity; // 0 = common, 1 = uncommon, 2 = rare, 3 = ultra, 4 = legendary

    public RectTransform rectTransform;

    [Header("Cell Contents")]
    public Image iconImage; // The image on the cell
    public Image borderImage;
    public Text amtText;
    public Text bonusText;
    public Text rarityText; 
    public Text titleText;
    public Text descText;
    public Text watermark;

    // private static variables for color values for watermarks
    private static Color colorCommon = new Color(232f/255f, 232f/255f, 232f/255f, 50f/255f); // white
    private static Color colorUncommon = new Color(36f/255f, 222f/255f, 121f/255f, 50f/255f); // green
    private static Color colorRare = new Color(108f/255f, 209f/255f, 252f/255f, 50f/255f);  // light blue
    private static Color colorUltra = new Color(108f/255f, 142f/255f, 223f/255f, 50f/255f);  // dark blue
    private static Color colorLegendary = new Color(2f/255f, 70f/255f, 153f / 255f, 50f / 255f); // deep blue
   
    public void updateCell(){
        // update variables
        iconImage.sprite = tournCard.iconImage;
        // cardRarity is used directly as the index into the border list, so the list order must
        // match the rarity numbering.
        borderImage.sprite = CollectionsManager.Instance.listCardBorders[cardRarity];
        // The amount text is always set to x1, whatever the card.
        amtText.text = "x1";
        // calculate bonus since its not calculated as a string yet
        float bonus = tournCard.bonusAmt;
        if (tournCard.multBonusAmt)
        {
            // The multiplier is rarity plus one: a bonusAmt of 5 on a rare card (2) shows as 15.
            bonus *= (cardRarity + 1);
        }

        // useDataType is passed to float.ToString as a format string.
        bonusText.text = tournCard.usePrefix + bonus.ToString(tournCard.useDataType) + tournCard.useSuffix;
        titleText.text = tournCard.title;
        descText.text = tournCard.desc;
        
        // color time
        if (cardRarity < 4)
        {
            // Ranks below legendary get black text. Legendary and any higher value get white,
            // which contrasts with the deep blue legendary color.
            amtText.color = Color.black;
            bonusText.color = Color.black;
            rarityText.color = Color.black;
        }
        else
        {
            amtText.color = Color.white;
            bonusText.color = Color.white;
            rarityText.color = Color.white;
        }

        // A rarity outside 0 to 4 leaves both the rarity text and the watermark unchanged.
        if (cardRarity == 0){
            rarityText.text = "Common";
            // (232,232,232) white for common
            watermark.text = "Common";
            watermark.color = colorCommon;
        }
        else if (cardRarity == 1){
            rarityText.text = "Uncommon";
            // (36,222,121) green for uncommon  
            watermark.text = "Uncommon";
            watermark.color = colorUncommon;
        }
        else if (cardRarity == 2){
            rarityText.text = "Rare";
            // (108,209,252) light blue for rare
            watermark.text = "Rare";
            watermark.color = colorRare;
        }
        else if (cardRarity == 3){
            rarityText.text = "Ultra-Rare";
            // (108,142,223) dark blue for ultra
            watermark.text = "Ultra-Rare";
            watermark.color = colorUltra;
        }
        else if (cardRarity == 4){
            rarityText.text = "Legendary";
            // (2,70,153) deep blue for legendary
            watermark.text = "Legendary";
            watermark.color = colorLegendary;
        }
    }
}
