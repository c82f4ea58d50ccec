/*
 * When enabled, this panel resets its result table and summary counters, then plays a loading
 * animation that steps through the sprite list chosen by buttonNum. Invoke drives the animation
 * every 0.1 s while the icon grows and a white background fades in. After the last sprite,
 * doSummaryPanel performs numHeroes draws through getNewTower. Each draw rolls a rarity pool,
 * deducts currency, either unlocks the tower or adds tier experience, checks collections and
 * missions, and appends rows to a scrolling table. Finally it writes the totals, hides the loading
 * panel, saves, and opens a tutorial overlay on tutorial step 2.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class NewTowersPanel : MonoBehaviour
{

	//PUBLIC
	[Header("Passed In")]
	public int buttonNum;
	/// <summary>
	/// Number of draws doSummaryPanel performs, each one a separate call to getNewTower.
	/// </summary>
	public int numHeroes;

	[Header("Loading Panel")]
	public GameObject loadingPanel;
	public Image loadingIcon;
	public RectTransform loadingIconRT;
	public Image whiteBg;
	/// <summary>
	/// Assigned by doLoadingPanel to one of the six lists below; updateImage walks it by index, so
	/// the chosen list must not be empty.
	/// </summary>
	public List<Sprite> useListSprites;
	public List<Sprite> listSprites1;
	public List<Sprite> listSprites2;
	public List<Sprite> listSprites3;
	public List<Sprite> listSprites4;
	public List<Sprite> listSprites5;
	public List<Sprite> listSprites6;

	[Header("Main Panel")]
	public Text summaryHeroesBoughtText;
	public Text summaryTierExpText;
	public Text summaryTierLevelsText;
	public Text summaryCollectionsText;
	/// <summary>
	/// Pooled result rows indexed by numCells, one per draw; only the first 100 are ever used, so
	/// the list needs that many entries when 100 or more draws happen.
	/// </summary>
	public List<UnlockedCellNormal> listNormalCells;
	/// <summary>
	/// Pooled tier-up rows; getNewTower takes the first inactive one, so the count limits how many
	/// tier-ups can be listed.
	/// </summary>
	public List<UnlockedCellTier> listTierCells;
	/// <summary>
	/// Pooled collection rows, reused the same way as the tier rows.
	/// </summary>
	public List<UnlockedCellCollection> listCollCells;
	/// <summary>
	/// Both this and detailsPanel grow by 80 for every row shown, starting from the heights set in
	/// OnEnable.
	/// </summary>
	public RectTransform tableContent;
	public RectTransform detailsPanel;
	/// <summary>
	/// Shown once 100 normal rows are in use; later draws still count toward the totals but add no
	/// rows.
	/// </summary>
	public GameObject maxCellsText;

	[Header("Unlock Panel")]
	public TowerUnlockMenu towerUnlockMenuScript;

	//PRIVATE
	private int onImageNum;

	/// <summary>
	/// These four totals are built up across the draws of one opening and written to the summary
	/// texts afterwards.
	/// </summary>
	private int summaryHeroesBought;
	private int summaryTierExp;
	private int summaryTierLevels;
	private int summaryCollections;
	/// <summary>
	/// Y position for the next row: it starts at -35 and drops by 80 for each row of any kind, so
	/// rows stack downward.
	/// </summary>
	private float useYPos;
	/// <summary>
	/// Counts normal rows only; tier and collection rows do not advance it, so the 100-row cap
	/// ignores them.
	/// </summary>
	private int numCells;


	void OnEnable()
	{
		// Hides every pooled row so each opening starts with an empty table; rows are later
		// re-shown by activation.
		for(int i = 0; i < listNormalCells.Count; ++i) { listNormalCells[i].gameObject.SetActive(false); }
		for(int i = 0; i < listTierCells.Count; ++i) { listTierCells[i].gameObject.SetActive(false); }
		for(int i = 0; i < listCollCells.Count; ++i) { listCollCells[i].gameObject.SetActive(false); }
		// Base heights before any rows; each added row then adds 80 to both panels.
		tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, 365f);
		detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, 45f);
		useYPos = -35f;
		numCells = 0;
		maxCellsText.SetActive(false);

		summaryHeroesBought = 0;
		summaryTierExp = 0;
		summaryTierLevels = 0;
		summaryCollections = 0;

		// The icon scale is reset because updateImage grows it by 0.05 per frame and would
		// otherwise keep growing from the last opening.
		loadingIconRT.localScale = new Vector3(1f, 1f, 1f);
		whiteBg.gameObject.SetActive(false);
		// Alpha starts at 0 so the CrossFadeAlpha in updateImage fades in from transparent; the
		// object itself stays inactive until the first tick.
		whiteBg.canvasRenderer.SetAlpha(0f);

		doLoadingPanel();
	}

	void doLoadingPanel()
	{
		onImageNum = 0;

		// Only 1 to 5 are tested; every other value, including 0 or 7, falls through to
		// listSprites6.
		if(buttonNum == 1)
		{
			useListSprites = listSprites1;
		}else if(buttonNum == 2)
		{
			useListSprites = listSprites2;
		}else if(buttonNum == 3)
		{
			useListSprites = listSprites3;
		}else if(buttonNum == 4)
		{
			useListSprites = listSprites4;
		}else if(buttonNum == 5)
		{
			useListSprites = listSprites5;
		}else //it's 6
		{
			useListSprites = listSprites6;
		}
			
		// The first sprite is shown immediately, and the first updateImage tick shows index 0
		// again before advancing.
		loadingIcon.sprite = useListSprites[0];
		loadingPanel.SetActive(true);

		// The first frame change comes after a 1 second pause; later ticks come every 0.1 s.
		Invoke("updateImage", 1f);
	}

	void updateImage()	
	{
		// whiteBg is only inactive on the first tick of an opening, so the 1.8 s fade starts once
		// per run.
		if(!whiteBg.gameObject.activeSelf)
		{
			whiteBg.gameObject.SetActive(true);
			whiteBg.CrossFadeAlpha(1f, 1.8f, false);
		}

		// Each tick shows sprite onImageNum, grows the icon by 0.05 per axis and schedules the
		// next tick. For 10 sprites, ticks at 1.0 to 1.9 s show indices 0 to 9 and leave the scale
		// at 1.5. The tick at 2.0 s finds onImageNum equal to Count and moves on to the summary.
		if(onImageNum < useListSprites.Count)
		{
			loadingIconRT.localScale = new Vector3(
				loadingIconRT.localScale.x + 0.05f, 
				loadingIconRT.localScale.y + 0.05f, 
				loadingIconRT.localScale.z + 0.05f);

			loadingIcon.sprite = useListSprites[onImageNum];
			onImageNum++;
			Invoke("updateImage", 0.1f);

		}else
		{
			doSummaryPanel();
		}
	}

	void doSummaryPanel()
	{

		// All draws run before the unlock menu and resource panel refresh, so those refreshes
		// reflect every draw at once.
		for(int i = 0; i < numHeroes; ++i)
		{
			getNewTower(buttonNum);
		}
		SoundManager.Instance.playReward();
		towerUnlockMenuScript.updatePanel();
		UIManager.Instance.updateResourcePanel();

		// "n0" formats with group separators and no decimals, using the current culture.
		summaryHeroesBoughtText.text = summaryHeroesBought.ToString("n0");
		summaryTierExpText.text = summaryTierExp.ToString("n0");
		summaryTierLevelsText.text = summaryTierLevels.ToString("n0");
		summaryCollectionsText.text = summaryCollections.ToString("n0");

		loadingPanel.SetActive(false);
		whiteBg.gameObject.SetActive(false);
		// The save happens after all draws and cost deductions, so one opening is saved as a
		// whole.
		DataManager.Instance.saveData(true);

		// On tutorial step 2, the summary and details panels are moved under the tutorial parent
		// with worldPositionStays true, so they keep their on-screen position while the tutorial
		// overlay is shown.
		if(DataManager.Instance.onTutNum == 2)
		{
			UIManager.Instance.tutBg.SetActive(true);
			UIManager.Instance.tut25Panel.SetActive(true);
			UIManager.Instance.tut25SummaryPanel.SetParent(UIManager.Instance.tutParentForMovingThings.transform, true);
			UIManager.Instance.tut25DetailsPanel.SetParent(UIManager.Instance.tutParentForMovingThings.transform, true);
		}

	}

	/// <summary>
	/// Performs one draw for the given button. It picks a tower by rarity roll, charges that
	/// button's cost, advances missions, grants either an unlock or tier experience, checks for a
	/// completed collection, updates the opening's totals and adds display rows.
	/// </summary>
	void getNewTower(int _buttonNum)
	{
		List<Tower> useTowers = new List<Tower>();
		Tower newTower = null;
		bool doTierLevel;
		bool doNewTower;
		bool doCollection;
		UnlockedCellNormal newCell;


		//FIND THE TOWER
		if(_buttonNum == 1) //COMMON
		{
			// Counts unlocked towers across the three pools this button can draw from; the count
			// decides below whether duplicates are accepted.
			int numAlreadyUnlocked = 0;
			for(int i = 0; i < TowerManager.Instance.commonTowers.Count; ++i)
			{
				if(TowerManager.Instance.commonTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.uncommonTowers.Count; ++i)
			{
				if(TowerManager.Instance.uncommonTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.rareTowers.Count; ++i)
			{
				if(TowerManager.Instance.rareTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}

			bool foundTower = false;
			while(!foundTower)
			{
				// randNum is the percent chance of the top pool and randNum2 is the width of the
				// middle band. With no bonuses, rand 0 to 9 gives rare, 10 to 39 uncommon and 40
				// to 99 common. With iap2xRarerHeroes the bands are 0 to 19, 20 to 79 and 80 to
				// 99. If randNum plus randNum2 reaches 100, the bottom pool can no longer be
				// picked.
				int randNum = 10;
				int randNum2 = 30;
				if(GameManager.Instance.iap2xRarerHeroes)
				{
					randNum = 20;
					randNum2 = 60;
				}
				// cardRarestHero1 to cardRarestHero5 are weighted 1 to 5, while artLvl9 widens
				// both bands; each point shifts one percent of the roll upward.
				randNum += GameManager.Instance.auraLvl4;
				randNum += GameManager.Instance.cardRarestHero1;
				randNum += (GameManager.Instance.cardRarestHero2 * 2);
				randNum += (GameManager.Instance.cardRarestHero3 * 3);
				randNum += (GameManager.Instance.cardRarestHero4 * 4);
				randNum += (GameManager.Instance.cardRarestHero5 * 5);
				randNum += GameManager.Instance.artLvl9;
				randNum2 += GameManager.Instance.artLvl9;
				int rand = Random.Range(0, 100);
				if(rand < randNum) //show a rare tower
				{
					useTowers = TowerManager.Instance.rareTowers;
				}else if(rand < randNum + randNum2) //show an uncommon tower
				{
					useTowers = TowerManager.Instance.uncommonTowers;
				}else
				{
					useTowers = TowerManager.Instance.commonTowers;
				}

				// Random.Range with int arguments excludes the upper bound, so any index of the
				// chosen pool can come up; the pool must not be empty.
				newTower = useTowers[Random.Range(0, useTowers.Count)];

				// While fewer than 4 of these towers are unlocked, the loop redraws until a locked
				// tower comes up, so early draws always unlock something new. From 4 unlocked on,
				// any result, including a duplicate, is accepted. The thresholds for buttons 2 to
				// 6 are 3, 3, 2, 2 and 1.
				if(numAlreadyUnlocked >= 4) 
				{
					foundTower = true;
				}else if(newTower.isUnlocked == true)
				{
					foundTower = false;
				}else
				{
					foundTower = true;
				}
			}
			// The tutorial forces the first common tower regardless of the roll, and the cost
			// below is still charged.
			if(DataManager.Instance.onTutNum == 2)
			{
				newTower = TowerManager.Instance.commonTowers[0];
			}
			// Each draw deducts its own cost: 10, 15 and 60 resBps for buttons 1, 2 and 4; 35 and
			// 80 resGems for buttons 3 and 5; and both currencies for button 6. The balance is not
			// checked in this method.
			GameManager.Instance.resBps -= 10;

		}else if(_buttonNum == 2) //UNCOMMON
		{
			int numAlreadyUnlocked = 0;
			for(int i = 0; i < TowerManager.Instance.uncommonTowers.Count; ++i)
			{
				if(TowerManager.Instance.uncommonTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.rareTowers.Count; ++i)
			{
				if(TowerManager.Instance.rareTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; ++i)
			{
				if(TowerManager.Instance.ultrarareTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}

			bool foundTower = false;
			while(!foundTower)
			{
				int randNum = 10;
				int randNum2 = 30;
				if(GameManager.Instance.iap2xRarerHeroes)
				{
					randNum = 20;
					randNum2 = 60;
				}

				randNum += GameManager.Instance.auraLvl4;
				randNum += GameManager.Instance.cardRarestHero1;
				randNum += (GameManager.Instance.cardRarestHero2 * 2);
				randNum += (GameManager.Instance.cardRarestHero3 * 3);
				randNum += (GameManager.Instance.cardRarestHero4 * 4);
				randNum += (GameManager.Instance.cardRarestHero5 * 5);
				randNum += GameManager.Instance.artLvl9;
				randNum2 += GameManager.Instance.artLvl9;
				int rand = Random.Range(0, 100);
				// The same roll scheme is used with every pool shifted up one rarity step, so the
				// top band now means ultra-rare.
				if(rand < randNum) //show a ultra-rare tower
				{
					useTowers = TowerManager.Instance.ultrarareTowers;
				}else if(rand < randNum + randNum2) //show an rare tower
				{
					useTowers = TowerManager.Instance.rareTowers;
				}else
				{
					useTowers = TowerManager.Instance.uncommonTowers;
				}

				newTower = useTowers[Random.Range(0, useTowers.Count)];

				if(numAlreadyUnlocked >= 3) 
				{
					foundTower = true;
				}else if(newTower.isUnlocked == true)
				{
					foundTower = false;
				}else
				{
					foundTower = true;
				}
			}
			GameManager.Instance.resBps -= 15;

		}else if(_buttonNum == 3) //RARE
		{
			int numAlreadyUnlocked = 0;
			for(int i = 0; i < TowerManager.Instance.rareTowers.Count; ++i)
			{
				if(TowerManager.Instance.rareTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; ++i)
			{
				if(TowerManager.Instance.ultrarareTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.legendaryTowers.Count; ++i)
			{
				if(TowerManager.Instance.legendaryTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}

			bool foundTower = false;
			while(!foundTower)
			{
				int randNum = 10;
				int randNum2 = 30;
				if(GameManager.Instance.iap2xRarerHeroes)
				{
					randNum = 20;
					randNum2 = 60;
				}

				randNum += GameManager.Instance.auraLvl4;
				randNum += GameManager.Instance.cardRarestHero1;
				randNum += (GameManager.Instance.cardRarestHero2 * 2);
				randNum += (GameManager.Instance.cardRarestHero3 * 3);
				randNum += (GameManager.Instance.cardRarestHero4 * 4);
				randNum += (GameManager.Instance.cardRarestHero5 * 5);
				randNum += GameManager.Instance.artLvl9;
				randNum2 += GameManager.Instance.artLvl9;
				int rand = Random.Range(0, 100);
				if(rand < randNum) //show a legendary tower
				{
					useTowers = TowerManager.Instance.legendaryTowers;
				}else if(rand < randNum + randNum2) //show an ultra-rare tower
				{
					useTowers = TowerManager.Instance.ultrarareTowers;
				}else
				{
					useTowers = TowerManager.Instance.rareTowers;
				}

				newTower = useTowers[Random.Range(0, useTowers.Count)];

				if(numAlreadyUnlocked >= 3) 
				{
					foundTower = true;
				}else if(newTower.isUnlocked == true)
				{
					foundTower = false;
				}else
				{
					foundTower = true;
				}
			}
			GameManager.Instance.resGems -= 35;

		}else if(_buttonNum == 4) //ULTRA-RARE
		{
			int numAlreadyUnlocked = 0;
			for(int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; ++i)
			{
				if(TowerManager.Instance.ultrarareTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.legendaryTowers.Count; ++i)
			{
				if(TowerManager.Instance.legendaryTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.mythicTowers.Count; ++i)
			{
				if(TowerManager.Instance.mythicTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}

			bool foundTower = false;
			while(!foundTower)
			{
				int randNum = 10;
				int randNum2 = 30;
				if(GameManager.Instance.iap2xRarerHeroes)
				{
					randNum = 20;
					randNum2 = 60;
				}

				randNum += GameManager.Instance.auraLvl4;
				randNum += GameManager.Instance.cardRarestHero1;
				randNum += (GameManager.Instance.cardRarestHero2 * 2);
				randNum += (GameManager.Instance.cardRarestHero3 * 3);
				randNum += (GameManager.Instance.cardRarestHero4 * 4);
				randNum += (GameManager.Instance.cardRarestHero5 * 5);
				randNum += GameManager.Instance.artLvl9;
				randNum2 += GameManager.Instance.artLvl9;
				int rand = Random.Range(0, 100);
				if(rand < randNum) //show a mythic tower
				{
					useTowers = TowerManager.Instance.mythicTowers;
				}else if(rand < randNum + randNum2) //show a legendary tower
				{
					useTowers = TowerManager.Instance.legendaryTowers;
				}else
				{
					useTowers = TowerManager.Instance.ultrarareTowers;
				}

				newTower = useTowers[Random.Range(0, useTowers.Count)];

				if(numAlreadyUnlocked >= 2) 
				{
					foundTower = true;
				}else if(newTower.isUnlocked == true)
				{
					foundTower = false;
				}else
				{
					foundTower = true;
				}
			}
			GameManager.Instance.resBps -= 60;

		}else if(_buttonNum == 5) //LEGENDARY
		{
			int numAlreadyUnlocked = 0;
			for(int i = 0; i < TowerManager.Instance.legendaryTowers.Count; ++i)
			{
				if(TowerManager.Instance.legendaryTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.mythicTowers.Count; ++i)
			{
				if(TowerManager.Instance.mythicTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.celestialTowers.Count; ++i)
			{
				if(TowerManager.Instance.celestialTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}

			bool foundTower = false;
			while(!foundTower)
			{
				int randNum = 10;
				int randNum2 = 30;
				if(GameManager.Instance.iap2xRarerHeroes)
				{
					randNum = 20;
					randNum2 = 60;
				}

				randNum += GameManager.Instance.auraLvl4;
				randNum += GameManager.Instance.cardRarestHero1;
				randNum += (GameManager.Instance.cardRarestHero2 * 2);
				randNum += (GameManager.Instance.cardRarestHero3 * 3);
				randNum += (GameManager.Instance.cardRarestHero4 * 4);
				randNum += (GameManager.Instance.cardRarestHero5 * 5);
				randNum += GameManager.Instance.artLvl9;
				randNum2 += GameManager.Instance.artLvl9;
				int rand = Random.Range(0, 100);
				if(rand < randNum) //show a celestial tower
				{
					useTowers = TowerManager.Instance.celestialTowers;
				}else if(rand < randNum + randNum2) //show a mythic tower
				{
					useTowers = TowerManager.Instance.mythicTowers;
				}else
				{
					useTowers = TowerManager.Instance.legendaryTowers;
				}

				newTower = useTowers[Random.Range(0, useTowers.Count)];

				if(numAlreadyUnlocked >= 2) 
				{
					foundTower = true;
				}else if(newTower.isUnlocked == true)
				{
					foundTower = false;
				}else
				{
					foundTower = true;
				}
			}
			GameManager.Instance.resGems -= 80;

		}else if(_buttonNum == 6) //MYTHIC
		{
			int numAlreadyUnlocked = 0;
			for(int i = 0; i < TowerManager.Instance.mythicTowers.Count; ++i)
			{
				if(TowerManager.Instance.mythicTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.celestialTowers.Count; ++i)
			{
				if(TowerManager.Instance.celestialTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}
			for(int i = 0; i < TowerManager.Instance.godTowers.Count; ++i)
			{
				if(TowerManager.Instance.godTowers[i].isUnlocked)
				{
					numAlreadyUnlocked++;
				}
			}

			bool foundTower = false;
			while(!foundTower)
			{
				int randNum = 10;
				int randNum2 = 30;
				if(GameManager.Instance.iap2xRarerHeroes)
				{
					randNum = 20;
					randNum2 = 60;
				}

				randNum += GameManager.Instance.auraLvl4;
				randNum += GameManager.Instance.cardRarestHero1;
				randNum += (GameManager.Instance.cardRarestHero2 * 2);
				randNum += (GameManager.Instance.cardRarestHero3 * 3);
				randNum += (GameManager.Instance.cardRarestHero4 * 4);
				randNum += (GameManager.Instance.cardRarestHero5 * 5);
				randNum += GameManager.Instance.artLvl9;
				randNum2 += GameManager.Instance.artLvl9;
				int rand = Random.Range(0, 100);
				if(rand < randNum) //show a god tower
				{
					useTowers = TowerManager.Instance.godTowers;
				}else if(rand < randNum + randNum2) //show a celestial tower
				{
					useTowers = TowerManager.Instance.celestialTowers;
				}else
				{
					useTowers = TowerManager.Instance.mythicTowers;
				}

				newTower = useTowers[Random.Range(0, useTowers.Count)];

				if(numAlreadyUnlocked >= 1) 
				{
					foundTower = true;
				}else if(newTower.isUnlocked == true)
				{
					foundTower = false;
				}else
				{
					foundTower = true;
				}
			}
			GameManager.Instance.resGems -= 100;
			GameManager.Instance.resBps -= 125;
		}

		//CHECK MISSIONS
		if(newTower.subClass.rarity >= 2)
		{
			if(GameManager.Instance.m1Num == 6)
			{
				GameManager.Instance.m1CurrVal++;
				GameManager.Instance.checkMissionCompletion();

			}else if(GameManager.Instance.m2Num == 6)
			{
				GameManager.Instance.m2CurrVal++;
				GameManager.Instance.checkMissionCompletion();

			}else if(GameManager.Instance.m3Num == 6)
			{
				GameManager.Instance.m3CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}

		}

		if(newTower.subClass.rarity >= 5)
		{
			if(GameManager.Instance.m4Num == 4)
			{
				GameManager.Instance.m4CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}else if(GameManager.Instance.m5Num == 4)
			{
				GameManager.Instance.m5CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}else if(GameManager.Instance.m6Num == 4)
			{
				GameManager.Instance.m6CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}

		}

		if(newTower.subClass.rarity >= 7)
		{
			if(GameManager.Instance.m7Num == 6)
			{
				GameManager.Instance.m7CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}else if(GameManager.Instance.m8Num == 6)
			{
				GameManager.Instance.m8CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}else if(GameManager.Instance.m9Num == 6)
			{
				GameManager.Instance.m9CurrVal++;
				GameManager.Instance.checkMissionCompletion();
			}

		}

		//NOW GET TIER EXP
		doTierLevel = false;
		doNewTower = false;
		doCollection = false;
		// Tier experience per duplicate is 5 plus aura and card bonuses; it is added only when the
		// tower was already unlocked.
		int tierBonus = 5;
		tierBonus += GameManager.Instance.auraLvl10;
		tierBonus += GameManager.Instance.cardTierExp1;
		tierBonus += GameManager.Instance.cardTierExp2;
		tierBonus += GameManager.Instance.cardTierExp3;
		tierBonus += GameManager.Instance.cardTierExp4;
		tierBonus += GameManager.Instance.cardTierExp5;
		if(newTower.isUnlocked)
		{
			newTower.currTierAmt += tierBonus;
			// At most one tier level is gained per draw, and currTierAmt is cumulative, not reset.
			// For example, at tier 1 with next 10 and current 8, a bonus of 5 gives 13. That
			// reaches tier 2, sets last to 10 and next to 10 + 5 × 2 = 20.
			if(newTower.currTierAmt >= newTower.nextTierAmt)
			{
				doTierLevel = true;
				newTower.tierLevel += 1;
				newTower.lastTierAmt = newTower.nextTierAmt;
				newTower.nextTierAmt += (5 * newTower.tierLevel);
				// These tier-up mission increments are picked up by the checkMissionCompletion
				// call after the stats are updated.
				if(GameManager.Instance.m7Num == 4)
				{
					GameManager.Instance.m7CurrVal++;
				}else if(GameManager.Instance.m8Num == 4)
				{
					GameManager.Instance.m8CurrVal++;
				}else if(GameManager.Instance.m9Num == 4)
				{
					GameManager.Instance.m9CurrVal++;
				}
				GameManager.Instance.statHeroTiers++;
			}

		}else
		{
			// A new unlock starts at tier 1 and earns no tier experience this draw.
			doNewTower = true;
			newTower.isUnlocked = true;
			newTower.tierLevel = 1;

			GameManager.Instance.statHeroesUnlocked++;
		}

		//DO COLLECTION
		if(doNewTower || doTierLevel)
		{
			// A collection completes when the changed tower's tier equals the lowest tier in its
			// rarity pool, which starts from 999 and is lowered by a scan. With commons at tiers
			// 3, 3 and 2, the tier-2 tower reaching 3 makes the minimum 3 and counts a collection.
			// With tiers 3, 2 and 2, it does not.
			int levelToCheck = 999;
			if(newTower.subClass.rarity == 1)
			{
				for(int i = 0; i < TowerManager.Instance.commonTowers.Count; ++i)
				{
					if(TowerManager.Instance.commonTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.commonTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl1++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}else if(newTower.subClass.rarity == 2)
			{
				for(int i = 0; i < TowerManager.Instance.uncommonTowers.Count; ++i)
				{
					if(TowerManager.Instance.uncommonTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.uncommonTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl2++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}else if(newTower.subClass.rarity == 3)
			{
				for(int i = 0; i < TowerManager.Instance.rareTowers.Count; ++i)
				{
					if(TowerManager.Instance.rareTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.rareTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl3++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}else if(newTower.subClass.rarity == 4)
			{
				for(int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; ++i)
				{
					if(TowerManager.Instance.ultrarareTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.ultrarareTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl4++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}
			}else if(newTower.subClass.rarity == 5)
			{

				for(int i = 0; i < TowerManager.Instance.legendaryTowers.Count; ++i)
				{
					if(TowerManager.Instance.legendaryTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.legendaryTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl5++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}else if(newTower.subClass.rarity == 6)
			{
				for(int i = 0; i < TowerManager.Instance.mythicTowers.Count; ++i)
				{
					if(TowerManager.Instance.mythicTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.mythicTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl6++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}else if(newTower.subClass.rarity == 7)
			{
				for(int i = 0; i < TowerManager.Instance.celestialTowers.Count; ++i)
				{
					if(TowerManager.Instance.celestialTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.celestialTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl7++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}else if(newTower.subClass.rarity == 8)
			{
				for(int i = 0; i < TowerManager.Instance.godTowers.Count; ++i)
				{
					if(TowerManager.Instance.godTowers[i].tierLevel < levelToCheck)
					{
						levelToCheck = TowerManager.Instance.godTowers[i].tierLevel;
					}
				}
				if(levelToCheck == newTower.tierLevel)
				{
					GameManager.Instance.heroColl8++;
					GameManager.Instance.statHeroCollections += 1;
					doCollection = true;
				}

			}
		}


		//STATS
		summaryHeroesBought++;
		if(!doNewTower)
		{
			summaryTierExp += tierBonus;
		}
		if(doTierLevel)
		{
			summaryTierLevels++;
		}
		if(doCollection)
		{
			summaryCollections++;
		}
		// Runs after all counters for this draw are updated, which covers the tier-up increments
		// that had no check of their own.
		GameManager.Instance.checkMissionCompletion();

		//ADD NEW CELLS
		if(numCells >= 100)
		{
			maxCellsText.SetActive(true);
			return;
		}else
		{
			newCell = listNormalCells[numCells];
			newCell.thisTower = newTower;
			newCell.icon.sprite = newTower.subClass.towerIcon;
			newCell.name.text = newTower.subClass.towerName;

			// Maps rarity 1 to 8 to a label and colour; God uses colorBlack.
			if(newTower.subClass.rarity == 1)
			{
				newCell.rarity.text = "(Common)";
				newCell.rarity.color = UIManager.colorCommon;
			}else if(newTower.subClass.rarity == 2)
			{
				newCell.rarity.text = "(Uncommon)";
				newCell.rarity.color = UIManager.colorUncommon;
			}else if(newTower.subClass.rarity == 3)
			{
				newCell.rarity.text = "(Rare)";
				newCell.rarity.color = UIManager.colorRare;
			}else if(newTower.subClass.rarity == 4)
			{
				newCell.rarity.text = "(Ultra-Rare)";
				newCell.rarity.color = UIManager.colorUltra;
			}else if(newTower.subClass.rarity == 5)
			{
				newCell.rarity.text = "(Legendary)";
				newCell.rarity.color = UIManager.colorLegendary;
			}else if(newTower.subClass.rarity == 6)
			{
				newCell.rarity.text = "(Mythic)";
				newCell.rarity.color = UIManager.colorMythic;
			}else if(newTower.subClass.rarity == 7)
			{
				newCell.rarity.text = "(Celestial)";
				newCell.rarity.color = UIManager.colorCelestial;
			}else if(newTower.subClass.rarity == 8)
			{
				newCell.rarity.text = "(God)";
				newCell.rarity.color = UIManager.colorBlack;
			}

			// New unlocks show the unlock block, and duplicates show the experience block with the
			// bonus amount.
			if(doNewTower)
			{
				newCell.newTowerStuff.SetActive(true);
				newCell.tierExpStuff.SetActive(false);
			}else
			{
				newCell.newTowerStuff.SetActive(false);
				newCell.tierExpStuff.SetActive(true);
				newCell.tierExpText.text = "+" + tierBonus + " Tier EXP";
			}

			// The row sits at useYPos, then both panels grow by 80 and useYPos moves down 80. For
			// example, the first row sits at -35 and the next at -115.
			newCell.rectTransform.anchoredPosition = new Vector2(0, useYPos);
			newCell.gameObject.SetActive(true);
			tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, tableContent.sizeDelta.y + (80));
			detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, detailsPanel.sizeDelta.y + (80));
			useYPos -= 80f;

			//DO TIER LEVEL
			if(doTierLevel)
			{
				// Takes the first inactive pooled tier row; if every one is active, no tier row is
				// shown and the layout does not grow.
				UnlockedCellTier tierCell = null;
				for(int i = 0; i < listTierCells.Count; ++i)
				{
					if(!listTierCells[i].gameObject.activeSelf)
					{
						tierCell = listTierCells[i];
						break;
					}

				}
				if(tierCell != null)
				{
					tierCell.mainText.text = newTower.subClass.towerName + " reached <color=blue>Tier Level " + newTower.tierLevel + "</color>!";
					tierCell.rectTransform.anchoredPosition = new Vector2(0, useYPos);
					tierCell.gameObject.SetActive(true);
					tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, tableContent.sizeDelta.y + (80));
					detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, detailsPanel.sizeDelta.y + (80));
					useYPos -= 80f;
				}
			}

			//DO COLLECTION
			if(doCollection)
			{
				UnlockedCellCollection collCell = null;
				for(int i = 0; i < listCollCells.Count; ++i)
				{
					if(!listCollCells[i].gameObject.activeSelf)
					{
						collCell = listCollCells[i];
						break;
					}

				}
				if(collCell != null)
				{
					// These labels only describe the collection reward in the row text; no damage
					// value is applied here.
					string rarityType = "";
					string dmg = "";
					if(newTower.subClass.rarity == 1)
					{
						rarityType = "Common";
						dmg = "+5 Dmg";
					}else if(newTower.subClass.rarity == 2)
					{
						rarityType = "Uncommon";
						dmg = "+10 Dmg";
					}else if(newTower.subClass.rarity == 3)
					{
						rarityType = "Rare";
						dmg = "+15 Dmg";
					}else if(newTower.subClass.rarity == 4)
					{
						rarityType = "Ultra-Rare";
						dmg = "+20 Dmg";
					}else if(newTower.subClass.rarity == 5)
					{
						rarityType = "Legendary";
						dmg = "+25 Dmg";
					}else if(newTower.subClass.rarity == 6)
					{
						rarityType = "Mythic";
						dmg = "+30 Dmg";
					}else if(newTower.subClass.rarity == 7)
					{
						rarityType = "Celestial";
						dmg = "+35 Dmg";
					}else if(newTower.subClass.rarity == 8)
					{
						rarityType = "God";
						dmg = "+75 Dmg";
					}

					collCell.mainText.text = "Completed a <color=blue>" + rarityType + " collection</color>!";
					collCell.dmgText.text = dmg;
					collCell.rectTransform.anchoredPosition = new Vector2(0, useYPos);
					collCell.gameObject.SetActive(true);
					tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, tableContent.sizeDelta.y + (80));
					detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, detailsPanel.sizeDelta.y + (80));
					useYPos -= 80f;
				}
			}

			// Incremented only after the normal row is placed, so it indexes the next free entry
			// in listNormalCells.
			numCells++;
		}

	}
}
