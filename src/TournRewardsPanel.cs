/*
 * Grants tournament reward cards when the panel is enabled. It shows the passed-in place, bracket
 * and per-rarity counts. For each counted draw it picks a random card from CollectionsManager's
 * list that is still below maxLvl at that rarity, raises that card's level counter on GameManager
 * and adds a cell to a scrolling table. The draw methods share the yPos cursor and the five lvl
 * fields, which getCardLevels loads for one card just before each maxLvl check. After all draws
 * the claim flag is set and data is saved; the exit button destroys the cells and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournRewardsPanel : MonoBehaviour
{
    [Header("Passed in Values")]
    public int placeNum;
    public int bracketNum;
    /// <summary>
    /// Each rarity count is both the number shown in its label and the number of draw attempts for
    /// that rarity, and every count adds 150 to the table height.
    /// </summary>
    public int commonNum;
    public int uncommonNum;
    public int rareNum;
    public int ultraNum;
    public int legendaryNum;

    [Header("Overview Fields")]
    public Text placeText;
    public Text bracketText;
    public Text commonText;
    public Text uncommonText;
    public Text rareText;
    public Text ultraText;
    public Text legendaryText;

    [Header("Table Contents")]
    public RectTransform tableContent;
    /// <summary>
    /// Every new cell is reparented under this transform, and its anchoredPosition is set relative
    /// to it.
    /// </summary>
    public Transform cellsParent;
    /// <summary>
    /// Prefab cloned once per successful draw; it must carry a RectTransform and a NewCardCell
    /// component, since both are fetched with GetComponent and used without a null check.
    /// </summary>
    public GameObject newCardCell;
    /// <summary>
    /// Every spawned cell is recorded here so clickedExitButton can destroy them all.
    /// </summary>
    public List<GameObject> listCells;
    /// <summary>
    /// Vertical cursor for the next cell's anchoredPosition, reset to -30 by updatePanel and
    /// lowered by 150 after each cell of any rarity.
    /// </summary>
    private float yPos;

    /// <summary>
    /// Scratch levels for one card, one per rarity, written by getCardLevels and read right after
    /// by a draw method; they only ever describe the last card loaded.
    /// </summary>
    private int lvlCommon;
    private int lvlUncommon;
    private int lvlRare;
    private int lvlUltra;
    private int lvlLegendary;

    /// <summary>
    /// Runs on every activation, so each time the panel is shown it draws, grants and saves a fresh
    /// set of rewards from the current passed-in counts.
    /// </summary>
    private void OnEnable()
    {
        updatePanel();
    }

    private void updatePanel()
    {
        SoundManager.Instance.playReward();

        // Labels show the raw counts even if some draws later find no candidate and add no cell.
        placeText.text = placeNum.ToString();
        bracketText.text = bracketNum.ToString();
        commonText.text = commonNum.ToString();
        uncommonText.text = uncommonNum.ToString();
        rareText.text = rareNum.ToString();
        ultraText.text = ultraNum.ToString();
        legendaryText.text = legendaryNum.ToString();

        // Base height before any cells. The final height adds 150 per counted draw, for example 1
        // legendary and 2 common give 460 + 150 * 3 = 910.
        float contentSize = 460;
        // Set to the base first so the table starts from 460 even if a previous showing left it
        // taller.
        tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, contentSize);

        // First cell sits at y -30, the next at -180, then -330, each one row of 150 below the
        // last.
        yPos = -30;

        // Each call to a draw method adds one cell and one level, so the loop counts equal the
        // numbers shown in the rarity labels, unless every card is at maxLvl for that rarity; then
        // the call adds nothing. A count of zero or less draws nothing for that rarity.
        for(int i = 0; i < legendaryNum; i++)
        {
            // Legendary draws go first, so with the shared yPos cursor legendary cells sit at the
            // top of the table and common ones, drawn last, at the bottom.
            getLegendaryCard();
        }

        for (int i = 0; i < ultraNum; i++)
        {
            // Each draw rescans the card list, so a card raised to maxLvl by an earlier draw of
            // this rarity is no longer a candidate for later draws.
            getUltraCard();
        }

        for (int i = 0; i < rareNum; i++)
        {
            getRareCard();
        }

        for (int i = 0; i < uncommonNum; i++)
        {
            getUncommonCard();
        }

        for (int i = 0; i < commonNum; i++)
        {
            getCommonCard();
        }
        
        // Uses the counts rather than the number of cells actually added, so draws that returned
        // early still add 150 each to the height.
        contentSize = contentSize + (150 *(commonNum + uncommonNum + rareNum + ultraNum + legendaryNum));
        tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, contentSize);

        // Set only after every draw has raised its level, and saveData is called last, once both
        // the level increases and the claim flag are in place.
        GameManager.Instance.tournClaimedReward = true;
        GameManager.Instance.checkTimes();
        DataManager.Instance.saveData(true);


    }

    /// <summary>
    /// Draws one random legendary card: candidates are cards whose legendary level is still below
    /// maxLvl, one is picked uniformly, its legendary level is raised and a cell showing it is
    /// added at yPos.
    /// </summary>
    public void getLegendaryCard()
    {
        // Rebuilt on every call because card levels change between draws.
        List<TournCard> legendaryCards = new List<TournCard>();

        for (int i = 0; i < CollectionsManager.Instance.listCards.Count; i++)
        {
            TournCard currTournCard = CollectionsManager.Instance.listCards[i];

            // Loads all five level fields for this card into the shared lvl fields, and only
            // lvlLegendary is read here. A cardId outside 0 to 21 loads nothing, so the check then
            // reads whatever the previous card left.
            getCardLevels(currTournCard);

            // Strictly below maxLvl: with maxLvl 5, a card at level 4 is a candidate and at level
            // 5 is not; a maxLvl of 0 or less never qualifies.
            if(lvlLegendary < currTournCard.maxLvl)
            {
                legendaryCards.Add(currTournCard);
            }
        }

        // With every card already at maxLvl for this rarity there is nothing to draw.
        if (legendaryCards.Count == 0) return;

        // Random.Range with int arguments excludes the upper bound, so with 3 candidates the index
        // is 0, 1 or 2.
        int selectedNum = Random.Range(0, legendaryCards.Count);

        TournCard newTournCard = legendaryCards[selectedNum];
        // The level rises before the cell is built; rarity codes run from 0 for common to 4 for
        // legendary.
        increaseCardLevels(newTournCard, 4);

        // Created at the origin and only then reparented under cellsParent.
        GameObject newCell = Instantiate(newCardCell, new Vector3(0, 0, 0), Quaternion.identity);
        // Assigning transform.parent keeps the world transform, so the local scale and position
        // are set afterwards to fit the parent.
        newCell.transform.parent = cellsParent;
        // Reset to 1 because keeping world scale under a scaled parent can leave a different local
        // scale.
        newCell.transform.localScale = new Vector3(1, 1, 1);
        listCells.Add(newCell);
        // Placed at the current cursor, then the cursor moves down one 150-unit row for the next
        // cell of any rarity.
        newCell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yPos);
        yPos = yPos - 150;
        // Fetched after positioning; a prefab without NewCardCell yields null here and the next
        // assignment throws.
        NewCardCell cardCell = newCell.GetComponent<NewCardCell>();

        // Card and rarity code are set before updateCell so the call sees this draw's values.
        cardCell.tournCard = newTournCard;
        cardCell.cardRarity = 4;
        cardCell.updateCell();
    }

    /// <summary>
    /// Same steps as getLegendaryCard, using lvlUltra and rarity code 3.
    /// </summary>
    public void getUltraCard()
    {
        List<TournCard> ultraCards = new List<TournCard>();

        for (int i = 0; i < CollectionsManager.Instance.listCards.Count; i++)
        {
            TournCard currTournCard = CollectionsManager.Instance.listCards[i];
            
            
            getCardLevels(currTournCard);

            // Same strict maxLvl test, applied to the ultra level loaded for this card.
            if(lvlUltra < currTournCard.maxLvl)
            {
                ultraCards.Add(currTournCard);
            }
        }

        // Returning here matters: Random.Range(0, 0) returns 0, and indexing the empty list with
        // it would throw.
        if (ultraCards.Count == 0) return;
        int selectedNum = Random.Range(0, ultraCards.Count);

        TournCard newTournCard = ultraCards[selectedNum];
        increaseCardLevels(newTournCard, 3);

        GameObject newCell = Instantiate(newCardCell, new Vector3(0, 0, 0), Quaternion.identity);
        newCell.transform.parent = cellsParent;
        newCell.transform.localScale = new Vector3(1, 1, 1);
        listCells.Add(newCell);
        newCell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yPos);
        yPos = yPos - 150;
        NewCardCell cardCell = newCell.GetComponent<NewCardCell>();

        cardCell.tournCard = newTournCard;
        cardCell.cardRarity = 3;
        cardCell.updateCell();
    }

    /// <summary>
    /// Same steps as getLegendaryCard, using lvlRare and rarity code 2.
    /// </summary>
    public void getRareCard()
    {
        List<TournCard> rareCards = new List<TournCard>();

        for (int i = 0; i < CollectionsManager.Instance.listCards.Count; i++)
        {
            TournCard currTournCard = CollectionsManager.Instance.listCards[i];
            getCardLevels(currTournCard);

            if(lvlRare < currTournCard.maxLvl)
            {
                rareCards.Add(currTournCard);
            }
        }

        if (rareCards.Count == 0) return;
        int selectedNum = Random.Range(0, rareCards.Count);

        TournCard newTournCard = rareCards[selectedNum];
        // Raises only the rare level for this card; its other rarity levels stay as they were.
        increaseCardLevels(newTournCard, 2);

        GameObject newCell = Instantiate(newCardCell, new Vector3(0, 0, 0), Quaternion.identity);
        newCell.transform.parent = cellsParent;
        newCell.transform.localScale = new Vector3(1, 1, 1);
        listCells.Add(newCell);
        newCell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yPos);
        yPos = yPos - 150;
        NewCardCell cardCell = newCell.GetComponent<NewCardCell>();

        cardCell.tournCard = newTournCard;
        cardCell.cardRarity = 2;
        cardCell.updateCell();
    }

    /// <summary>
    /// Same steps as getLegendaryCard, using lvlUncommon and rarity code 1.
    /// </summary>
    public void getUncommonCard()
    {
        List<TournCard> uncommonCards = new List<TournCard>();

        for (int i = 0; i < CollectionsManager.Instance.listCards.Count; i++)
        {
            TournCard currTournCard = CollectionsManager.Instance.listCards[i];
            getCardLevels(currTournCard);

            if(lvlUncommon < currTournCard.maxLvl)
            {
                uncommonCards.Add(currTournCard);
            }
        }

        if (uncommonCards.Count == 0) return;
        int selectedNum = Random.Range(0, uncommonCards.Count);

        TournCard newTournCard = uncommonCards[selectedNum];
        increaseCardLevels(newTournCard, 1);


        GameObject newCell = Instantiate(newCardCell, new Vector3(0, 0, 0), Quaternion.identity);
        newCell.transform.parent = cellsParent;
        newCell.transform.localScale = new Vector3(1, 1, 1);
        listCells.Add(newCell);
        newCell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yPos);
        // Shares the same cursor as the other draw methods, so uncommon cells continue directly
        // below any rare ones.
        yPos = yPos - 150;
        NewCardCell cardCell = newCell.GetComponent<NewCardCell>();

        cardCell.tournCard = newTournCard;
        cardCell.cardRarity = 1;
        cardCell.updateCell();
    }

    /// <summary>
    /// Same steps as getLegendaryCard, using lvlCommon and rarity code 0; drawn last in
    /// updatePanel, so its cells land lowest.
    /// </summary>
    public void getCommonCard()
    {
        List<TournCard> commonCards = new List<TournCard>();

        for (int i = 0; i < CollectionsManager.Instance.listCards.Count; i++)
        {
            TournCard currTournCard = CollectionsManager.Instance.listCards[i];
            getCardLevels(currTournCard);

            if(lvlCommon < currTournCard.maxLvl)
            {
                commonCards.Add(currTournCard);
            }
        }
        if (commonCards.Count == 0) return;
        int selectedNum = Random.Range(0, commonCards.Count);

        TournCard newTournCard = commonCards[selectedNum];
        increaseCardLevels(newTournCard, 0);

        GameObject newCell = Instantiate(newCardCell, new Vector3(0, 0, 0), Quaternion.identity);
        newCell.transform.parent = cellsParent;
        newCell.transform.localScale = new Vector3(1, 1, 1);
        // Added to listCells like every other rarity's cells, so the exit button removes them too.
        listCells.Add(newCell);
        newCell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yPos);
        yPos = yPos - 150;

        NewCardCell cardCell = newCell.GetComponent<NewCardCell>();

        cardCell.tournCard = newTournCard;
        cardCell.cardRarity = 0;
        cardCell.updateCell();
    }

    /// <summary>
    /// Copies one card's five per-rarity levels from GameManager into lvlCommon through
    /// lvlLegendary, choosing the GameManager field group by cardId. Ids 0 to 21 are handled; any
    /// other id leaves all five fields unchanged.
    /// </summary>
    public void getCardLevels(TournCard tournCard)
    {
        //damage
        if(tournCard.cardId == 0)
        {
            // Field suffix n maps to rarity code n - 1, matching increaseCardLevels, so cardId 0
            // at common reads cardAllDmg1.
            lvlCommon = GameManager.Instance.cardAllDmg1;
            lvlUncommon = GameManager.Instance.cardAllDmg2;
            lvlRare = GameManager.Instance.cardAllDmg3;
            lvlUltra = GameManager.Instance.cardAllDmg4;
            lvlLegendary = GameManager.Instance.cardAllDmg5;
        }
        else if (tournCard.cardId == 1)
        {
            lvlCommon = GameManager.Instance.cardMeleeDmg1;
            lvlUncommon = GameManager.Instance.cardMeleeDmg2;
            lvlRare = GameManager.Instance.cardMeleeDmg3;
            lvlUltra = GameManager.Instance.cardMeleeDmg4;
            lvlLegendary = GameManager.Instance.cardMeleeDmg5;
        }
        else if(tournCard.cardId == 2)
        {
            lvlCommon =  GameManager.Instance.cardRangeDmg1;
            lvlUncommon = GameManager.Instance.cardRangeDmg2;
            lvlRare =  GameManager.Instance.cardRangeDmg3;
            lvlUltra =  GameManager.Instance.cardRangeDmg4;
            lvlLegendary = GameManager.Instance.cardRangeDmg5;
        }
        else if(tournCard.cardId == 3)
        {
            lvlCommon =  GameManager.Instance.cardMageDmg1;
            lvlUncommon =  GameManager.Instance.cardMageDmg2;
            lvlRare =  GameManager.Instance.cardMageDmg3;
            lvlUltra =  GameManager.Instance.cardMageDmg4;
            lvlLegendary =  GameManager.Instance.cardMageDmg5;
        }
        else if (tournCard.cardId == 4)
        {
            lvlCommon =  GameManager.Instance.cardCritChance1;
            lvlUncommon =  GameManager.Instance.cardCritChance2;
            lvlRare =  GameManager.Instance.cardCritChance3;
            lvlUltra =  GameManager.Instance.cardCritChance4;
            lvlLegendary =  GameManager.Instance.cardCritChance5;
        }

        //gold
        else if (tournCard.cardId == 5)
        {
            // The id-to-field pairs here must match those in increaseCardLevels, or a card would
            // be checked against one field and raised in another.
            lvlCommon =  GameManager.Instance.card3xGold1;
            lvlUncommon =  GameManager.Instance.card3xGold2;
            lvlRare =  GameManager.Instance.card3xGold3;
            lvlUltra =  GameManager.Instance.card3xGold4;
            lvlLegendary =  GameManager.Instance.card3xGold5;
        }
        else if (tournCard.cardId == 6)
        {
            lvlCommon =  GameManager.Instance.cardOfflineGold1;
            lvlUncommon =  GameManager.Instance.cardOfflineGold2;
            lvlRare =  GameManager.Instance.cardOfflineGold3;
            lvlUltra =  GameManager.Instance.cardOfflineGold4;
            lvlLegendary =  GameManager.Instance.cardOfflineGold5;
        }
        else if(tournCard.cardId == 7)
        {
            lvlCommon =  GameManager.Instance.cardHordeGold1;
            lvlUncommon =  GameManager.Instance.cardHordeGold2;
            lvlRare =  GameManager.Instance.cardHordeGold3;
            lvlUltra =  GameManager.Instance.cardHordeGold4;
            lvlLegendary =  GameManager.Instance.cardHordeGold5;
        }
        else if (tournCard.cardId == 8)
        {
            lvlCommon =  GameManager.Instance.cardBossGold1;
            lvlUncommon =  GameManager.Instance.cardBossGold2;
            lvlRare =  GameManager.Instance.cardBossGold3;
            lvlUltra =  GameManager.Instance.cardBossGold4;
            lvlLegendary =  GameManager.Instance.cardBossGold5;
        }
        else if (tournCard.cardId == 9)
        {
            lvlCommon =  GameManager.Instance.cardBossScrolls1;
            lvlUncommon =  GameManager.Instance.cardBossScrolls2;
            lvlRare =  GameManager.Instance.cardBossScrolls3;
            lvlUltra =  GameManager.Instance.cardBossScrolls4;
            lvlLegendary =  GameManager.Instance.cardBossScrolls5;
        }
        else if (tournCard.cardId == 10)
        {
            lvlCommon =  GameManager.Instance.cardBossGems1;
            lvlUncommon =  GameManager.Instance.cardBossGems2;
            lvlRare =  GameManager.Instance.cardBossGems3;
            lvlUltra =  GameManager.Instance.cardBossGems4;
            lvlLegendary =  GameManager.Instance.cardBossGems5;
        }
        else if(tournCard.cardId == 11)
        {
            lvlCommon =  GameManager.Instance.cardWaveScrolls1;
            lvlUncommon =  GameManager.Instance.cardWaveScrolls2;
            lvlRare =  GameManager.Instance.cardWaveScrolls3;
            lvlUltra =  GameManager.Instance.cardWaveScrolls4;
            lvlLegendary =  GameManager.Instance.cardWaveScrolls5;
        }
        else if(tournCard.cardId == 12)
        {
            lvlCommon =  GameManager.Instance.cardMissionGems1;
            lvlUncommon =  GameManager.Instance.cardMissionGems2;
            lvlRare =  GameManager.Instance.cardMissionGems3;
            lvlUltra =  GameManager.Instance.cardMissionGems4;
            lvlLegendary =  GameManager.Instance.cardMissionGems5;

        }
        else if(tournCard.cardId == 13)
        {
            lvlCommon =  GameManager.Instance.cardChallengeHp1;
            lvlUncommon =  GameManager.Instance.cardChallengeHp2;
            lvlRare =  GameManager.Instance.cardChallengeHp3;
            lvlUltra =  GameManager.Instance.cardChallengeHp4;
            lvlLegendary =  GameManager.Instance.cardChallengeHp5;
        }
        else if(tournCard.cardId == 14)
        {
            lvlCommon =  GameManager.Instance.cardChallengeOrbs1;
            lvlUncommon =  GameManager.Instance.cardChallengeOrbs2;
            lvlRare =  GameManager.Instance.cardChallengeOrbs3;
            lvlUltra =  GameManager.Instance.cardChallengeOrbs4;
            lvlLegendary =  GameManager.Instance.cardChallengeOrbs5;
        }
        else if(tournCard.cardId == 15)
        {
            lvlCommon = GameManager.Instance.cardBossRushWave1;
            lvlUncommon = GameManager.Instance.cardBossRushWave2;
            lvlRare = GameManager.Instance.cardBossRushWave3;
            lvlUltra = GameManager.Instance.cardBossRushWave4;
            lvlLegendary = GameManager.Instance.cardBossRushWave5;
        }
        else if(tournCard.cardId == 16)
        {
            lvlCommon = GameManager.Instance.cardRarestHero1;
            lvlUncommon = GameManager.Instance.cardRarestHero2;
            lvlRare = GameManager.Instance.cardRarestHero3;
            lvlUltra = GameManager.Instance.cardRarestHero4;
            lvlLegendary = GameManager.Instance.cardRarestHero5;
        }


        else if(tournCard.cardId == 17)
        {
            lvlCommon = GameManager.Instance.cardTierExp1;
            lvlUncommon = GameManager.Instance.cardTierExp2;
            lvlRare = GameManager.Instance.cardTierExp3;
            lvlUltra = GameManager.Instance.cardTierExp4;
            lvlLegendary = GameManager.Instance.cardTierExp5;
        }
        else if(tournCard.cardId == 18)
        {
            lvlCommon = GameManager.Instance.cardCritDmg1;
            lvlUncommon = GameManager.Instance.cardCritDmg2;
            lvlRare = GameManager.Instance.cardCritDmg3;
            lvlUltra = GameManager.Instance.cardCritDmg4;
            lvlLegendary = GameManager.Instance.cardCritDmg5;
        }
        else if(tournCard.cardId == 19)
        {
            lvlCommon = GameManager.Instance.cardBaseGold1;
            lvlUncommon = GameManager.Instance.cardBaseGold2;
            lvlRare = GameManager.Instance.cardBaseGold3;
            lvlUltra = GameManager.Instance.cardBaseGold4;
            lvlLegendary = GameManager.Instance.cardBaseGold5;
        }
        else if(tournCard.cardId == 20)
        {
            lvlCommon = GameManager.Instance.cardRange1;
            lvlUncommon = GameManager.Instance.cardRange2;
            lvlRare = GameManager.Instance.cardRange3;
            lvlUltra = GameManager.Instance.cardRange4;
            lvlLegendary = GameManager.Instance.cardRange5;
        }
        else if(tournCard.cardId == 21)
        {
            lvlCommon = GameManager.Instance.cardEpicBossRes1;
            lvlUncommon = GameManager.Instance.cardEpicBossRes2;
            lvlRare = GameManager.Instance.cardEpicBossRes3;
            lvlUltra = GameManager.Instance.cardEpicBossRes4;
            lvlLegendary = GameManager.Instance.cardEpicBossRes5;
        }
    }

    //id starts at 0
    //rarity starts at 0
    public void increaseCardLevels(TournCard tournCard, int rarity)
    {
        //common
        if(rarity == 0)
        {
            //damage
            if (tournCard.cardId == 0)
            {
                // Adds one to the single GameManager field chosen by rarity and cardId: rarity r
                // selects suffix r + 1, so rarity 2 with cardId 5 raises card3xGold3. No maxLvl
                // check is made here; the draw methods only pass cards already below maxLvl. A
                // rarity outside 0 to 4 or an id outside 0 to 21 changes nothing.
                GameManager.Instance.cardAllDmg1 = GameManager.Instance.cardAllDmg1 + 1;
            }
            else if (tournCard.cardId == 1)
            {
                GameManager.Instance.cardMeleeDmg1 = GameManager.Instance.cardMeleeDmg1 + 1;
            }
            else if(tournCard.cardId == 2)
            {
                GameManager.Instance.cardRangeDmg1 = GameManager.Instance.cardRangeDmg1 + 1;
            }
            else if(tournCard.cardId == 3)
            {
                GameManager.Instance.cardMageDmg1 = GameManager.Instance.cardMageDmg1 + 1;
            }
            else if (tournCard.cardId == 4)
            {
                GameManager.Instance.cardCritChance1 = GameManager.Instance.cardCritChance1 + 1;
            }

            //gold
            else if (tournCard.cardId == 5)
            {
                GameManager.Instance.card3xGold1 = GameManager.Instance.card3xGold1 + 1;
            }
            else if (tournCard.cardId == 6)
            {
                GameManager.Instance.cardOfflineGold1 = GameManager.Instance.cardOfflineGold1 + 1;
            }
            else if(tournCard.cardId == 7)
            {
                GameManager.Instance.cardHordeGold1 = GameManager.Instance.cardHordeGold1 + 1;
            }
            else if (tournCard.cardId == 8)
            {
                GameManager.Instance.cardBossGold1 = GameManager.Instance.cardBossGold1 + 1;
            }
            else if (tournCard.cardId == 9)
            {
                GameManager.Instance.cardBossScrolls1 = GameManager.Instance.cardBossScrolls1 + 1;
            }
            else if (tournCard.cardId == 10)
            {
                GameManager.Instance.cardBossGems1 = GameManager.Instance.cardBossGems1 + 1;
            }
            else if(tournCard.cardId == 11)
            {
                GameManager.Instance.cardWaveScrolls1 = GameManager.Instance.cardWaveScrolls1 + 1;
            }
            else if(tournCard.cardId == 12)
            {
                GameManager.Instance.cardMissionGems1 = GameManager.Instance.cardMissionGems1 + 1;
            }
            else if(tournCard.cardId == 13)
            {
                GameManager.Instance.cardChallengeHp1 = GameManager.Instance.cardChallengeHp1 + 1;
            }
            else if(tournCard.cardId == 14)
            {
                GameManager.Instance.cardChallengeOrbs1 = GameManager.Instance.cardChallengeOrbs1 + 1;
            }
            else if(tournCard.cardId == 15)
            {
                GameManager.Instance.cardBossRushWave1 = GameManager.Instance.cardBossRushWave1 + 1;
            }
            else if(tournCard.cardId == 16)
            {
                GameManager.Instance.cardRarestHero1 = GameManager.Instance.cardRarestHero1 + 1;
            }
            else if(tournCard.cardId == 17)
            {
                GameManager.Instance.cardTierExp1 = GameManager.Instance.cardTierExp1 + 1;
            }
            else if(tournCard.cardId == 18)
            {
                GameManager.Instance.cardCritDmg1 = GameManager.Instance.cardCritDmg1 + 1;
            }
            else if(tournCard.cardId == 19)
            {
                GameManager.Instance.cardBaseGold1 = GameManager.Instance.cardBaseGold1 + 1;
            }
            else if(tournCard.cardId == 20)
            {
                GameManager.Instance.cardRange1 = GameManager.Instance.cardRange1 + 1;
            }
            else if(tournCard.cardId == 21)
            {
                // Id 21 is the last handled in each rarity block, the same range getCardLevels
                // covers.
                GameManager.Instance.cardEpicBossRes1 = GameManager.Instance.cardEpicBossRes1 + 1;
            }
        }
        else if(rarity == 1)
        {
            //damage
            if (tournCard.cardId == 0)
            {
                // Rarity 1 raises the suffix 2 fields, the same ones getCardLevels loads into
                // lvlUncommon.
                GameManager.Instance.cardAllDmg2 = GameManager.Instance.cardAllDmg2 + 1;
            }
            else if (tournCard.cardId == 1)
            {
                GameManager.Instance.cardMeleeDmg2 = GameManager.Instance.cardMeleeDmg2 + 1;
            }
            else if(tournCard.cardId == 2)
            {
                GameManager.Instance.cardRangeDmg2 = GameManager.Instance.cardRangeDmg2 + 1;
            }
            else if(tournCard.cardId == 3)
            {
                GameManager.Instance.cardMageDmg2 = GameManager.Instance.cardMageDmg2 + 1;
            }
            else if (tournCard.cardId == 4)
            {
                GameManager.Instance.cardCritChance2 = GameManager.Instance.cardCritChance2 + 1;
            }

            //gold
            else if (tournCard.cardId == 5)
            {
                GameManager.Instance.card3xGold2 = GameManager.Instance.card3xGold2 + 1;
            }
            else if (tournCard.cardId == 6)
            {
                GameManager.Instance.cardOfflineGold2 = GameManager.Instance.cardOfflineGold2 + 1;
            }
            else if(tournCard.cardId == 7)
            {
                GameManager.Instance.cardHordeGold2 = GameManager.Instance.cardHordeGold2 + 1;
            }
            else if (tournCard.cardId == 8)
            {
                GameManager.Instance.cardBossGold2 = GameManager.Instance.cardBossGold2 + 1;
            }
            else if (tournCard.cardId == 9)
            {
                GameManager.Instance.cardBossScrolls2 = GameManager.Instance.cardBossScrolls2 + 1;
            }
            else if (tournCard.cardId == 10)
            {
                GameManager.Instance.cardBossGems2 = GameManager.Instance.cardBossGems2 + 1;
            }
            else if(tournCard.cardId == 11)
            {
                GameManager.Instance.cardWaveScrolls2 = GameManager.Instance.cardWaveScrolls2 + 1;
            }
            else if(tournCard.cardId == 12)
            {
                GameManager.Instance.cardMissionGems2 = GameManager.Instance.cardMissionGems2 + 1;
            }
            else if(tournCard.cardId == 13)
            {
                GameManager.Instance.cardChallengeHp2 = GameManager.Instance.cardChallengeHp2 + 1;
            }
            else if(tournCard.cardId == 14)
            {
                GameManager.Instance.cardChallengeOrbs2 = GameManager.Instance.cardChallengeOrbs2 + 1;
            }
            else if(tournCard.cardId == 15)
            {
                GameManager.Instance.cardBossRushWave2 = GameManager.Instance.cardBossRushWave2 + 1;
            }
            else if(tournCard.cardId == 16)
            {
                GameManager.Instance.cardRarestHero2 = GameManager.Instance.cardRarestHero2 + 1;
            }
            else if(tournCard.cardId == 17)
            {
                GameManager.Instance.cardTierExp2 = GameManager.Instance.cardTierExp2 + 1;
            }
            else if(tournCard.cardId == 18)
            {
                GameManager.Instance.cardCritDmg2 = GameManager.Instance.cardCritDmg2 + 1;
            }
            else if(tournCard.cardId == 19)
            {
                GameManager.Instance.cardBaseGold2 = GameManager.Instance.cardBaseGold2 + 1;
            }
            else if(tournCard.cardId == 20)
            {
                GameManager.Instance.cardRange2 = GameManager.Instance.cardRange2 + 1;
            }
            else if(tournCard.cardId == 21)
            {
                GameManager.Instance.cardEpicBossRes2 = GameManager.Instance.cardEpicBossRes2 + 1;
            }
        }
        else if(rarity == 2)
        {
            //damage
            if (tournCard.cardId == 0)
            {
                // Rarity 2 raises the suffix 3 fields, read back as lvlRare.
                GameManager.Instance.cardAllDmg3 = GameManager.Instance.cardAllDmg3 + 1;
            }
            else if (tournCard.cardId == 1)
            {
                GameManager.Instance.cardMeleeDmg3 = GameManager.Instance.cardMeleeDmg3 + 1;
            }
            else if(tournCard.cardId == 2)
            {
                GameManager.Instance.cardRangeDmg3 = GameManager.Instance.cardRangeDmg3 + 1;
            }
            else if(tournCard.cardId == 3)
            {
                GameManager.Instance.cardMageDmg3 = GameManager.Instance.cardMageDmg3 + 1;
            }
            else if (tournCard.cardId == 4)
            {
                GameManager.Instance.cardCritChance3 = GameManager.Instance.cardCritChance3 + 1;
            }

            //gold
            else if (tournCard.cardId == 5)
            {
                GameManager.Instance.card3xGold3 = GameManager.Instance.card3xGold3 + 1;
            }
            else if (tournCard.cardId == 6)
            {
                GameManager.Instance.cardOfflineGold3 = GameManager.Instance.cardOfflineGold3 + 1;
            }
            else if(tournCard.cardId == 7)
            {
                GameManager.Instance.cardHordeGold3 = GameManager.Instance.cardHordeGold3 + 1;
            }
            else if (tournCard.cardId == 8)
            {
                GameManager.Instance.cardBossGold3 = GameManager.Instance.cardBossGold3 + 1;
            }
            else if (tournCard.cardId == 9)
            {
                GameManager.Instance.cardBossScrolls3 = GameManager.Instance.cardBossScrolls3 + 1;
            }
            else if (tournCard.cardId == 10)
            {
                GameManager.Instance.cardBossGems3 = GameManager.Instance.cardBossGems3 + 1;
            }
            else if(tournCard.cardId == 11)
            {
                GameManager.Instance.cardWaveScrolls3 = GameManager.Instance.cardWaveScrolls3 + 1;
            }
            else if(tournCard.cardId == 12)
            {
                GameManager.Instance.cardMissionGems3 = GameManager.Instance.cardMissionGems3 + 1;
            }
            else if(tournCard.cardId == 13)
            {
                GameManager.Instance.cardChallengeHp3 = GameManager.Instance.cardChallengeHp3 + 1;
            }
            else if(tournCard.cardId == 14)
            {
                GameManager.Instance.cardChallengeOrbs3 = GameManager.Instance.cardChallengeOrbs3 + 1;
            }
            else if(tournCard.cardId == 15)
            {
                GameManager.Instance.cardBossRushWave3 = GameManager.Instance.cardBossRushWave3 + 1;
            }
            else if(tournCard.cardId == 16)
            {
                GameManager.Instance.cardRarestHero3 = GameManager.Instance.cardRarestHero3 + 1;
            }
            else if(tournCard.cardId == 17)
            {
                GameManager.Instance.cardTierExp3 = GameManager.Instance.cardTierExp3 + 1;
            }
            else if(tournCard.cardId == 18)
            {
                GameManager.Instance.cardCritDmg3 = GameManager.Instance.cardCritDmg3 + 1;
            }
            else if(tournCard.cardId == 19)
            {
                GameManager.Instance.cardBaseGold3 = GameManager.Instance.cardBaseGold3 + 1;
            }
            else if(tournCard.cardId == 20)
            {
                GameManager.Instance.cardRange3 = GameManager.Instance.cardRange3 + 1;
            }
            else if(tournCard.cardId == 21)
            {
                GameManager.Instance.cardEpicBossRes3 = GameManager.Instance.cardEpicBossRes3 + 1;
            }
        }
        else if(rarity == 3)
        {
            //damage
            if (tournCard.cardId == 0)
            {
                // Rarity 3 raises the suffix 4 fields, read back as lvlUltra.
                GameManager.Instance.cardAllDmg4 = GameManager.Instance.cardAllDmg4 + 1;
            }
            else if (tournCard.cardId == 1)
            {
                GameManager.Instance.cardMeleeDmg4 = GameManager.Instance.cardMeleeDmg4 + 1;
            }
            else if(tournCard.cardId == 2)
            {
                GameManager.Instance.cardRangeDmg4 = GameManager.Instance.cardRangeDmg4 + 1;
            }
            else if(tournCard.cardId == 3)
            {
                GameManager.Instance.cardMageDmg4 = GameManager.Instance.cardMageDmg4 + 1;
            }
            else if (tournCard.cardId == 4)
            {
                GameManager.Instance.cardCritChance4 = GameManager.Instance.cardCritChance4 + 1;
            }

            //gold
            else if (tournCard.cardId == 5)
            {
                GameManager.Instance.card3xGold4 = GameManager.Instance.card3xGold4 + 1;
            }
            else if (tournCard.cardId == 6)
            {
                GameManager.Instance.cardOfflineGold4 = GameManager.Instance.cardOfflineGold4 + 1;
            }
            else if(tournCard.cardId == 7)
            {
                GameManager.Instance.cardHordeGold4 = GameManager.Instance.cardHordeGold4 + 1;
            }
            else if (tournCard.cardId == 8)
            {
                GameManager.Instance.cardBossGold4 = GameManager.Instance.cardBossGold4 + 1;
            }
            else if (tournCard.cardId == 9)
            {
                GameManager.Instance.cardBossScrolls4 = GameManager.Instance.cardBossScrolls4 + 1;
            }
            else if (tournCard.cardId == 10)
            {
                GameManager.Instance.cardBossGems4 = GameManager.Instance.cardBossGems4 + 1;
            }
            else if(tournCard.cardId == 11)
            {
                GameManager.Instance.cardWaveScrolls4 = GameManager.Instance.cardWaveScrolls4 + 1;
            }
            else if(tournCard.cardId == 12)
            {
                GameManager.Instance.cardMissionGems4 = GameManager.Instance.cardMissionGems4 + 1;
            }
            else if(tournCard.cardId == 13)
            {
                GameManager.Instance.cardChallengeHp4 = GameManager.Instance.cardChallengeHp4 + 1;
            }
            else if(tournCard.cardId == 14)
            {
                GameManager.Instance.cardChallengeOrbs4 = GameManager.Instance.cardChallengeOrbs4 + 1;
            }
            else if(tournCard.cardId == 15)
            {
                GameManager.Instance.cardBossRushWave4 = GameManager.Instance.cardBossRushWave4 + 1;
            }
            else if(tournCard.cardId == 16)
            {
                GameManager.Instance.cardRarestHero4 = GameManager.Instance.cardRarestHero4 + 1;
            }
            else if(tournCard.cardId == 17)
            {
                GameManager.Instance.cardTierExp4 = GameManager.Instance.cardTierExp4 + 1;
            }
            else if(tournCard.cardId == 18)
            {
                GameManager.Instance.cardCritDmg4 = GameManager.Instance.cardCritDmg4 + 1;
            }
            else if(tournCard.cardId == 19)
            {
                GameManager.Instance.cardBaseGold4 = GameManager.Instance.cardBaseGold4 + 1;
            }
            else if(tournCard.cardId == 20)
            {
                GameManager.Instance.cardRange4 = GameManager.Instance.cardRange4 + 1;
            }
            else if(tournCard.cardId == 21)
            {
                GameManager.Instance.cardEpicBossRes4 = GameManager.Instance.cardEpicBossRes4 + 1;
            }
        }
        else if(rarity == 4)
        {
            //damage
            if (tournCard.cardId == 0)
            {
                // Rarity 4 raises the suffix 5 fields, read back as lvlLegendary.
                GameManager.Instance.cardAllDmg5 = GameManager.Instance.cardAllDmg5 + 1;
            }
            else if (tournCard.cardId == 1)
            {
                GameManager.Instance.cardMeleeDmg5 = GameManager.Instance.cardMeleeDmg5 + 1;
            }
            else if(tournCard.cardId == 2)
            {
                GameManager.Instance.cardRangeDmg5 = GameManager.Instance.cardRangeDmg5 + 1;
            }
            else if(tournCard.cardId == 3)
            {
                GameManager.Instance.cardMageDmg5 = GameManager.Instance.cardMageDmg5 + 1;
            }
            else if (tournCard.cardId == 4)
            {
                GameManager.Instance.cardCritChance5 = GameManager.Instance.cardCritChance5 + 1;
            }

            //gold
            else if (tournCard.cardId == 5)
            {
                GameManager.Instance.card3xGold5 = GameManager.Instance.card3xGold5 + 1;
            }
            else if (tournCard.cardId == 6)
            {
                GameManager.Instance.cardOfflineGold5 = GameManager.Instance.cardOfflineGold5 + 1;
            }
            else if(tournCard.cardId == 7)
            {
                GameManager.Instance.cardHordeGold5 = GameManager.Instance.cardHordeGold5 + 1;
            }
            else if (tournCard.cardId == 8)
            {
                GameManager.Instance.cardBossGold5 = GameManager.Instance.cardBossGold5 + 1;
            }
            else if (tournCard.cardId == 9)
            {
                GameManager.Instance.cardBossScrolls5 = GameManager.Instance.cardBossScrolls5 + 1;
            }
            else if (tournCard.cardId == 10)
            {
                GameManager.Instance.cardBossGems5 = GameManager.Instance.cardBossGems5 + 1;
            }
            else if(tournCard.cardId == 11)
            {
                GameManager.Instance.cardWaveScrolls5 = GameManager.Instance.cardWaveScrolls5 + 1;
            }
            else if(tournCard.cardId == 12)
            {
                GameManager.Instance.cardMissionGems5 = GameManager.Instance.cardMissionGems5 + 1;
            }
            else if(tournCard.cardId == 13)
            {
                GameManager.Instance.cardChallengeHp5 = GameManager.Instance.cardChallengeHp5 + 1;
            }
            else if(tournCard.cardId == 14)
            {
                GameManager.Instance.cardChallengeOrbs5 = GameManager.Instance.cardChallengeOrbs5 + 1;
            }
            else if(tournCard.cardId == 15)
            {
                GameManager.Instance.cardBossRushWave5 = GameManager.Instance.cardBossRushWave5 + 1;
            }
            else if(tournCard.cardId == 16)
            {
                GameManager.Instance.cardRarestHero5 = GameManager.Instance.cardRarestHero5 + 1;
            }
            else if(tournCard.cardId == 17)
            {
                GameManager.Instance.cardTierExp5 = GameManager.Instance.cardTierExp5 + 1;
            }
            else if(tournCard.cardId == 18)
            {
                GameManager.Instance.cardCritDmg5 = GameManager.Instance.cardCritDmg5 + 1;
            }
            else if(tournCard.cardId == 19)
            {
                GameManager.Instance.cardBaseGold5 = GameManager.Instance.cardBaseGold5 + 1;
            }
            else if(tournCard.cardId == 20)
            {
                GameManager.Instance.cardRange5 = GameManager.Instance.cardRange5 + 1;
            }
            else if(tournCard.cardId == 21)
            {
                GameManager.Instance.cardEpicBossRes5 = GameManager.Instance.cardEpicBossRes5 + 1;
            }
        }

        
    }

    /// <summary>
    /// Destroys every spawned cell and hides both this panel and UIManager's tournament panel; the
    /// card levels and save made by updatePanel stay in place.
    /// </summary>
    public void clickedExitButton()
    {
        // Walks from the end, and Destroy is deferred to the end of the frame, so the list stays
        // intact while looping.
        for(int i = listCells.Count - 1; i >= 0; i--)
        {
            Destroy(listCells[i].gameObject);
        }
        // Emptied, so the exit after a later claim does not reach these destroyed cells again.
        listCells.Clear();
        // With this object deactivated, the next SetActive(true) runs OnEnable again, giving
        // another full draw and save.
        UIManager.Instance.tournPanel.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
