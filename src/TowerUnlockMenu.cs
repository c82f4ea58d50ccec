/*
 * Shows the tower unlock shop: two currency trades and six unlock buttons, each with a price, an
 * affordability state and a wave requirement, plus the rarity chances. updatePanel rebuilds
 * everything from GameManager's current resources and the chosen buy amount, and runs on enable,
 * after a trade and after a buy amount change. It also stores a per-button multiplier in fields
 * that clickedButtonUnlock later hands to NewTowersPanel, so updatePanel must have run since the
 * last resource or amount change for the unlock count to match the price shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerUnlockMenu : MonoBehaviour
{

	public Button tradeButton1;
	public Text tradeText1;
	public Text tradeText2;
	public Button tradeButton2;
	public Text tradeText3;
	public Text tradeText4;

	public Button unlockButton1;
	public Text unlockBuyText1;
	public Text costText1;

	public Button unlockButton2;
	public GameObject coverButton2;
	public Text unlockBuyText2;
	public Text costText2;

	public Button unlockButton3;
	public GameObject coverButton3;
	public Text unlockBuyText3;
	public Text costText3;

	public Button unlockButton4;
	public GameObject coverButton4;
	public Text unlockBuyText4;
	public Text costText4;

	public Button unlockButton5;
	public GameObject coverButton5;
	public Text unlockBuyText5;
	public Text costText5;

	public Button unlockButton6;
	public GameObject coverButton6;
	public Text unlockBuyText6;
	public Text costText6;
	public Text costText7;

	[Header("Rarity Texts")]
	public Text rare1Class1;
	public Text rare2Class1;
	public Text rare3Class1;
	public Text rare1Class2;
	public Text rare2Class2;
	public Text rare3Class2;
	public Text rare1Class3;
	public Text rare2Class3;
	public Text rare3Class3;
	public Text rare1Class4;
	public Text rare2Class4;
	public Text rare3Class4;
	public Text rare1Class5;
	public Text rare2Class5;
	public Text rare3Class5;
	public Text rare1Class6;
	public Text rare2Class6;
	public Text rare3Class6;

	[Header("Buy Amount Section")]
	public GameObject newTowersPanel;
	public NewTowersPanel newTowersPanelScript;
	public Transform buyAmtSelBg;
	public Transform buyAmtBut1;
	public Transform buyAmtBut2;
	public Transform buyAmtBut3;
	public Transform buyAmtBut4;
	public Text buyAmtText1;
	public Text buyAmtText2;
	public Text buyAmtText3;
	public Text buyAmtText4;

	/// <summary>
	/// Selected buy amount: 0 is x1, 1 is x5, 2 is x25 and any other value is the largest amount
	/// the player can afford.
	/// </summary>
	int buyAmtNum;

	/// <summary>
	/// Prices for the current buy amount, rebuilt from base values on every updatePanel; cost6_1 is
	/// the bps part and cost6_2 the gem part of button six.
	/// </summary>
	int cost1;
	int cost2;
	int cost3;
	int cost4;
	int cost5;
	int cost6_1;
	int cost6_2;

	/// <summary>
	/// Number of heroes each unlock button grants, as last computed by updatePanel and read by
	/// clickedButtonUnlock.
	/// </summary>
	int useMult1;
	int useMult2;
	int useMult3;
	int useMult4;
	int useMult5;
	int useMult6;


	/// <summary>
	/// Recomputes on every show, so resource changes made while the panel was hidden appear at
	/// once.
	/// </summary>
	void OnEnable ()
	{
		updatePanel();
	}

	public void updatePanel ()
	{
		// check if we can afford the 5 gem trade
		if (GameManager.Instance.resGems >= 5)
		{
			// Disabling the Button component rather than its GameObject keeps the trade visible
			// while it stops taking clicks; the greyed text marks it.
			tradeButton1.enabled = true;
			tradeText1.color = UIManager.colorWhite;
			tradeText2.color = UIManager.colorGreen;
		}
		else
		{
			tradeButton1.enabled = false;
			tradeText1.color = UIManager.colorGreyDark;
			tradeText2.color = UIManager.colorGreyDark;
		}

		// check if we can afford the 8 bps trade
		if (GameManager.Instance.resBps >= 8)
		{
			tradeButton2.enabled = true;
			tradeText3.color = UIManager.colorWhite;
			tradeText4.color = UIManager.colorGreen;
		}
		else
		{
			tradeButton2.enabled = false;
			tradeText3.color = UIManager.colorGreyDark;
			tradeText4.color = UIManager.colorGreyDark;
		}

		// base prices
		cost1 = 10;
		cost2 = 15;
		cost3 = 35;
		cost4 = 60;
		cost5 = 80;
		cost6_1 = 125;
		cost6_2 = 100;

		// use multipliers
		useMult1 = 1;
		useMult2 = 1;
		useMult3 = 1;
		useMult4 = 1;
		useMult5 = 1;
		useMult6 = 1;


		// Fixed amounts scale every price and multiplier by the same factor, e.g. x5 turns cost3
		// from 35 into 175 gems.
		if (buyAmtNum == 0)
		{
			unlockBuyText1.text = "Buy x1";
			unlockBuyText2.text = "Buy x1";
			unlockBuyText3.text = "Buy x1";
			unlockBuyText4.text = "Buy x1";
			unlockBuyText5.text = "Buy x1";
			unlockBuyText6.text = "Buy x1";
		}
		else if (buyAmtNum == 1)
		{
			unlockBuyText1.text = "Buy x5";
			unlockBuyText2.text = "Buy x5";
			unlockBuyText3.text = "Buy x5";
			unlockBuyText4.text = "Buy x5";
			unlockBuyText5.text = "Buy x5";
			unlockBuyText6.text = "Buy x5";

			// adjust price
			cost1 *= 5;
			cost2 *= 5;
			cost3 *= 5;
			cost4 *= 5;
			cost5 *= 5;
			cost6_1 *= 5;
			cost6_2 *= 5;

			// adjust useMult
			useMult1 = 5;
			useMult2 = 5;
			useMult3 = 5;
			useMult4 = 5;
			useMult5 = 5;
			useMult6 = 5;
		}
		else if (buyAmtNum == 2)
		{
			unlockBuyText1.text = "Buy x25";
			unlockBuyText2.text = "Buy x25";
			unlockBuyText3.text = "Buy x25";
			unlockBuyText4.text = "Buy x25";
			unlockBuyText5.text = "Buy x25";
			unlockBuyText6.text = "Buy x25";

			// adjust price
			cost1 *= 25;
			cost2 *= 25;
			cost3 *= 25;
			cost4 *= 25;
			cost5 *= 25;
			cost6_1 *= 25;
			cost6_2 *= 25;

			// adjust useMult
			useMult1 = 25;
			useMult2 = 25;
			useMult3 = 25;
			useMult4 = 25;
			useMult5 = 25;
			useMult6 = 25;
		}
		else
		{
			// adjust useMult
			useMult1 = GameManager.Instance.resBps / 10;
			useMult2 = GameManager.Instance.resBps / 15;
			useMult3 = GameManager.Instance.resGems / 35;
			useMult4 = GameManager.Instance.resBps / 60;
			useMult5 = GameManager.Instance.resGems / 80;

			int _low1 = GameManager.Instance.resBps / 125;
			int _low2 = GameManager.Instance.resGems / 100;

			// Button six takes the smaller quotient so both currencies cover it: resBps 300 and
			// resGems 150 give 2 and 1, so one hero for 125 bps and 100 gems.
			if (_low1 < _low2)
			{
				useMult6 = _low1;
			}
			else
			{
				useMult6 = _low2;
			}

			// A zero quotient is raised to 1 so the button still shows x1 at base price; with
			// resGems 20, 20 / 35 = 0 becomes 1, cost3 stays 35 and the affordability check below
			// greys it out.
			if (useMult1 <= 0)
			{
				useMult1 = 1;
			}
			if (useMult2 <= 0)
			{
				useMult2 = 1;
			}
			if (useMult3 <= 0)
			{
				useMult3 = 1;
			}
			if (useMult4 <= 0)
			{
				useMult4 = 1;
			}
			if (useMult5 <= 0)
			{
				useMult5 = 1;
			}
			if (useMult6 <= 0)
			{
				useMult6 = 1;
			}

			unlockBuyText1.text = "Buy x" + useMult1.ToString();
			unlockBuyText2.text = "Buy x" + useMult2.ToString();
			unlockBuyText3.text = "Buy x" + useMult3.ToString();
			unlockBuyText4.text = "Buy x" + useMult4.ToString();
			unlockBuyText5.text = "Buy x" + useMult5.ToString();
			unlockBuyText6.text = "Buy x" + useMult6.ToString();

			cost1 *= useMult1;
			cost2 *= useMult2;
			cost3 *= useMult3;
			cost4 *= useMult4;
			cost5 *= useMult5;
			cost6_1 *= useMult6;
			cost6_2 *= useMult6;
		}


		// set cost texts
		costText1.text = cost1.ToString();
		costText2.text = cost2.ToString();
		costText3.text = cost3.ToString();
		costText4.text = cost4.ToString();
		costText5.text = cost5.ToString();
		costText6.text = cost6_1.ToString();
		costText7.text = cost6_2.ToString();

		if (GameManager.Instance.resBps >= cost1)
		{
			unlockButton1.enabled = true;
			costText1.color = UIManager.colorGreen;
		}
		else
		{
			unlockButton1.enabled = false;
			costText1.color = UIManager.colorGreyDark;
		}

		// Buttons 2 to 6 unlock at highest waves 20, 60, 120, 200 and 300; below a threshold the
		// button is hidden and its cover shown instead.
		if (GameManager.Instance.statHighestWave >= 20)
		{
			unlockButton2.gameObject.SetActive(true);
			coverButton2.SetActive(false);

			if (GameManager.Instance.resBps >= cost2)
			{
				unlockButton2.enabled = true;
				costText2.color = UIManager.colorGreen;
			}
			else
			{
				unlockButton2.enabled = false;
				costText2.color = UIManager.colorGreyDark;
			}
		}
		else
		{
			unlockButton2.gameObject.SetActive(false);
			coverButton2.SetActive(true);
		}

		if (GameManager.Instance.statHighestWave >= 60)
		{
			unlockButton3.gameObject.SetActive(true);
			coverButton3.SetActive(false);

			if (GameManager.Instance.resGems >= cost3)
			{
				unlockButton3.enabled = true;
				costText3.color = UIManager.colorGreen;
			}
			else
			{
				unlockButton3.enabled = false;
				costText3.color = UIManager.colorGreyDark;
			}
		}
		else
		{
			unlockButton3.gameObject.SetActive(false);
			coverButton3.SetActive(true);
		}

		if (GameManager.Instance.statHighestWave >= 120)
		{
			unlockButton4.gameObject.SetActive(true);
			coverButton4.SetActive(false);

			if (GameManager.Instance.resBps >= cost4)
			{
				unlockButton4.enabled = true;
				costText4.color = UIManager.colorGreen;
			}
			else
			{
				unlockButton4.enabled = false;
				costText4.color = UIManager.colorGreyDark;
			}
		}
		else
		{
			unlockButton4.gameObject.SetActive(false);
			coverButton4.SetActive(true);
		}

		if (GameManager.Instance.statHighestWave >= 200)
		{
			unlockButton5.gameObject.SetActive(true);
			coverButton5.SetActive(false);

			if (GameManager.Instance.resGems >= cost5)
			{
				unlockButton5.enabled = true;
				costText5.color = UIManager.colorGreen;
			}
			else
			{
				unlockButton5.enabled = false;
				costText5.color = UIManager.colorGreyDark;
			}
		}
		else
		{
			unlockButton5.gameObject.SetActive(false);
			coverButton5.SetActive(true);
		}

		if (GameManager.Instance.statHighestWave >= 300)
		{
			unlockButton6.gameObject.SetActive(true);
			coverButton6.SetActive(false);

			// Button six is enabled only when both the bps and the gem price are covered, and both
			// cost texts share one colour.
			if ((GameManager.Instance.resBps >= cost6_1) && (GameManager.Instance.resGems >= cost6_2))
			{
				unlockButton6.enabled = true;
				costText6.color = UIManager.colorGreen;
				costText7.color = UIManager.colorGreen;
			}
			else
			{
				unlockButton6.enabled = false;
				costText6.color = UIManager.colorGreyDark;
				costText7.color = UIManager.colorGreyDark;
			}
		}
		else
		{
			unlockButton6.gameObject.SetActive(false);
			coverButton6.SetActive(true);
		}

		// update the rarity chance texts
		int _rare1 = 10;	// ultrarare
		int _rare2 = 30;	// legendary

		if (GameManager.Instance.iap2xRarerHeroes)
		{
			_rare1 = 20;
			_rare2 = 60;
		}

		_rare1 += GameManager.Instance.auraLvl4;
		_rare1 += GameManager.Instance.cardRarestHero1;
		_rare1 += GameManager.Instance.cardRarestHero2 * 2;
		_rare1 += GameManager.Instance.cardRarestHero3 * 3;
		_rare1 += GameManager.Instance.cardRarestHero4 * 4;
		_rare1 += GameManager.Instance.cardRarestHero5 * 5;
		_rare1 += GameManager.Instance.artLvl9;

		_rare2 += GameManager.Instance.artLvl9;

		// Legendary is cut so the two never exceed 100, e.g. 45 and 60 become 45 and 55, leaving 0
		// for the remainder.
		if (_rare1 + _rare2 > 100)
		{
			_rare2 = 100 - _rare1;
		}

		int _rare3 = 100 - (_rare1 + _rare2);

		if (_rare3 < 0)
		{
			_rare3 = 0;
		}

		// The labels are crossed: the rare1 texts show the remainder _rare3 and the rare3 texts
		// show _rare1. Each value is copied to all six buttons because the chances do not depend
		// on the button; "n0" prints a whole number.
		rare1Class1.text = "(" + _rare3.ToString("n0") + "%)";
		rare1Class2.text = rare1Class1.text;
		rare1Class3.text = rare1Class1.text;
		rare1Class4.text = rare1Class1.text;
		rare1Class5.text = rare1Class1.text;
		rare1Class6.text = rare1Class1.text;

		rare2Class1.text = "(" + _rare2.ToString("n0") + "%)";
		rare2Class2.text = rare2Class1.text;
		rare2Class3.text = rare2Class1.text;
		rare2Class4.text = rare2Class1.text;
		rare2Class5.text = rare2Class1.text;
		rare2Class6.text = rare2Class1.text;

		rare3Class1.text = "(" + _rare1.ToString("n0") + "%)";
		rare3Class2.text = rare3Class1.text;
		rare3Class3.text = rare3Class1.text;
		rare3Class4.text = rare3Class1.text;
		rare3Class5.text = rare3Class1.text;
		rare3Class6.text = rare3Class1.text;
	}

	/// <summary>
	/// Button 0 swaps 5 gems for 7 bps and any other value swaps 8 bps for 4 gems. No balance is
	/// checked here; the affordability gate is the enabled state set by updatePanel. Both the panel
	/// and the resource display are then refreshed.
	/// </summary>
	public void buttonTrade (int _buttonNum)
	{
		if (_buttonNum == 0)
		{
			GameManager.Instance.resGems -= 5;
			GameManager.Instance.resBps += 7;
		}
		else
		{
			GameManager.Instance.resGems += 4;
			GameManager.Instance.resBps -= 8;
		}

		updatePanel();
		UIManager.Instance.updateResourcePanel();
	}

	public void clickedButtonUnlock (int _buttonNum)
	{
		// turn off black background
		if (DataManager.Instance.onTutNum == 2)
		{
			UIManager.Instance.tutBg.SetActive(false);
			UIManager.Instance.tut2Panel.SetActive(false);
			UIManager.Instance.tut2CellBg.SetActive(false);
			UIManager.Instance.tut2UnlockCell.SetParent(UIManager.Instance.tut2UnlockCellParent, true);
		}

		// A button number outside 1 to 6 leaves the multiplier at 0.
		int _useMult = 0;

		if (_buttonNum == 1)
		{
			_useMult = useMult1;
		}
		else if (_buttonNum == 2)
		{
			_useMult = useMult2;
		}
		else if (_buttonNum == 3)
		{
			_useMult = useMult3;
		}
		else if (_buttonNum == 4)
		{
			_useMult = useMult4;
		}
		else if (_buttonNum == 5)
		{
			_useMult = useMult5;
		}
		else if (_buttonNum == 6)
		{
			_useMult = useMult6;
		}

		// The button and hero count are written before the panel is activated, so they are already
		// set when it appears; no resources are taken in this method.
		newTowersPanelScript.buttonNum = _buttonNum;
		newTowersPanelScript.numHeroes = _useMult;
		newTowersPanel.SetActive(true);
	}

	/// <summary>
	/// The amount is stored before updatePanel so prices and multipliers are rebuilt for it;
	/// afterwards the highlight moves onto the chosen button and only that label turns green. A
	/// value above 3 acts as max mode in updatePanel but moves no highlight.
	/// </summary>
	public void clickedBuyAmtButton (int _num)
	{
		buyAmtNum = _num;

		updatePanel();

		if (_num == 0)
		{
			buyAmtSelBg.localPosition = buyAmtBut1.localPosition;

			buyAmtText1.color = UIManager.colorGreen;
			buyAmtText2.color = UIManager.colorWhite;
			buyAmtText3.color = UIManager.colorWhite;
			buyAmtText4.color = UIManager.colorWhite;
		}
		else if (_num == 1)
		{
			buyAmtSelBg.localPosition = buyAmtBut2.localPosition;

			buyAmtText1.color = UIManager.colorWhite;
			buyAmtText2.color = UIManager.colorGreen;
			buyAmtText3.color = UIManager.colorWhite;
			buyAmtText4.color = UIManager.colorWhite;
		}
		else if (_num == 2)
		{
			buyAmtSelBg.localPosition = buyAmtBut3.localPosition;

			buyAmtText1.color = UIManager.colorWhite;
			buyAmtText2.color = UIManager.colorWhite;
			buyAmtText3.color = UIManager.colorGreen;
			buyAmtText4.color = UIManager.colorWhite;
		}
		else if (_num == 3)
		{
			buyAmtSelBg.localPosition = buyAmtBut4.localPosition;

			buyAmtText1.color = UIManager.colorWhite;
			buyAmtText2.color = UIManager.colorWhite;
			buyAmtText3.color = UIManager.colorWhite;
			buyAmtText4.color = UIManager.colorGreen;
		}
	}
}
