/*
 * Shows nine missions kept in GameManager, three slots each for easy, medium and hard, and lets
 * the player claim any that is finished. Each slot is described by a type number, a current value
 * and a needed value (the m1 to m9 Num, CurrVal and NeedVal fields); updatePanel turns these into
 * icon, title, progress bar and button state whenever the panel is enabled. claimEasy, claimMedium
 * and claimHard pay gems, roll a new type for the claimed slot of their tier, reset its progress,
 * redraw the panel, then raise the completed-missions statistic and call checkMissionCompletion.
 * All tiers share one gem bonus built from the five cardMissionGems levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsPanel : MonoBehaviour {

	/// <summary>
	/// Indexed by mission type minus one, so each list needs an entry for every type from 1 to 7
	/// its tier can roll.
	/// </summary>
	public List<Sprite> easySprites;
	public List<Sprite> mediumSprites;
	public List<Sprite> hardSprites; 

	/// <summary>
	/// Widgets of slot 1, the first easy mission; each later slot has the same eight widgets,
	/// driven by the GameManager fields with its number.
	/// </summary>
	public Image icon1;
	public Text title1;
	public Slider slider1;
	public Image sliderFill1;
	public Text progress1;
	public Button button1;
	public Text buttonText1;
	public GameObject buttonHighlight1;

	public Image icon2;
	public Text title2;
	public Slider slider2;
	public Image sliderFill2;
	public Text progress2;
	public Button button2;
	public Text buttonText2;
	public GameObject buttonHighlight2;

	public Image icon3;
	public Text title3;
	public Slider slider3;
	public Image sliderFill3;
	public Text progress3;
	public Button button3;
	public Text buttonText3;
	public GameObject buttonHighlight3;

	/// <summary>
	/// Slots 4 to 6 hold medium missions and draw on mediumSprites and getMediumTitle.
	/// </summary>
	public Image icon4;
	public Text title4;
	public Slider slider4;
	public Image sliderFill4;
	public Text progress4;
	public Button button4;
	public Text buttonText4;
	public GameObject buttonHighlight4;

	public Image icon5;
	public Text title5;
	public Slider slider5;
	public Image sliderFill5;
	public Text progress5;
	public Button button5;
	public Text buttonText5;
	public GameObject buttonHighlight5;

	public Image icon6;
	public Text title6;
	public Slider slider6;
	public Image sliderFill6;
	public Text progress6;
	public Button button6;
	public Text buttonText6;
	public GameObject buttonHighlight6;

	/// <summary>
	/// Slots 7 to 9 hold hard missions and draw on hardSprites and getHardTitle.
	/// </summary>
	public Image icon7;
	public Text title7;
	public Slider slider7;
	public Image sliderFill7;
	public Text progress7;
	public Button button7;
	public Text buttonText7;
	public GameObject buttonHighlight7;

	public Image icon8;
	public Text title8;
	public Slider slider8;
	public Image sliderFill8;
	public Text progress8;
	public Button button8;
	public Text buttonText8;
	public GameObject buttonHighlight8;

	public Image icon9;
	public Text title9;
	public Slider slider9;
	public Image sliderFill9;
	public Text progress9;
	public Button button9;
	public Text buttonText9;
	public GameObject buttonHighlight9;

	/// <summary>
	/// Redrawn each time the panel becomes active, so progress made while it was hidden appears on
	/// opening.
	/// </summary>
	void OnEnable () {
		updatePanel();
	}

	/// <summary>
	/// Every button shows the same bonusGems added to its tier base. For example card levels
	/// 1,0,2,0,1 give bonusGems = 1 + 0 + 6 + 0 + 5 = 12, so the buttons read 15, 17 and 20.
	/// </summary>
	private void updatePanel() {
		int bonusGems = 0;
		// The same weighted sum is computed here and in each claim method, so changing a weight
		// means editing all four places to keep shown and paid amounts equal.
		bonusGems += GameManager.Instance.cardMissionGems1;
		bonusGems += (GameManager.Instance.cardMissionGems2 * 2);
		bonusGems += (GameManager.Instance.cardMissionGems3 * 3);
		bonusGems += (GameManager.Instance.cardMissionGems4 * 4);
		bonusGems += (GameManager.Instance.cardMissionGems5 * 5);
		
		// Bases are 3 for easy, 5 for medium and 8 for hard slots, the same bases the claim
		// methods add to the bonus when paying.
		buttonText1.text = (3 + bonusGems).ToString();
		buttonText2.text = (3 + bonusGems).ToString();
		buttonText3.text = (3 + bonusGems).ToString();
		buttonText4.text = (5 + bonusGems).ToString();
		buttonText5.text = (5 + bonusGems).ToString();
		buttonText6.text = (5 + bonusGems).ToString();
		buttonText7.text = (8 + bonusGems).ToString();
		buttonText8.text = (8 + bonusGems).ToString();
		buttonText9.text = (8 + bonusGems).ToString();

		// #1
		icon1.sprite = easySprites[GameManager.Instance.m1Num - 1];
		// The type number picks both sprite and title, so the order of easySprites has to follow
		// the order of getEasyTitle.
		title1.text = getEasyTitle(GameManager.Instance.m1Num);
		// The float casts keep the fraction: 150 of 300 kills gives 0.5 instead of the 0 integer
		// division would give.
		slider1.value = (float)GameManager.Instance.m1CurrVal / (float)GameManager.Instance.m1NeedVal;
		// An unfinished mission disables the Button component, greys its text and hides the
		// highlight; reaching or passing the needed value flips all of these and turns the bar
		// yellow.
		if (GameManager.Instance.m1CurrVal < GameManager.Instance.m1NeedVal) {
			sliderFill1.color = UIManager.colorGreenDark;
			button1.enabled = false;
			buttonText1.color = UIManager.colorGreyDark;
			buttonHighlight1.SetActive(false);
		} else {
			sliderFill1.color = UIManager.colorYellow;
			button1.enabled = true;
			buttonText1.color = UIManager.colorGreen;
			buttonHighlight1.SetActive(true);
		}
		// "n0" adds group separators and drops decimals, so 3600 reads "3,600" under an English
		// culture.
		progress1.text = GameManager.Instance.m1CurrVal.ToString("n0") + " / " + GameManager.Instance.m1NeedVal.ToString("n0");

		// #2
		icon2.sprite = easySprites[GameManager.Instance.m2Num - 1];
		title2.text = getEasyTitle(GameManager.Instance.m2Num);
		slider2.value = (float)GameManager.Instance.m2CurrVal / (float)GameManager.Instance.m2NeedVal;
		if (GameManager.Instance.m2CurrVal < GameManager.Instance.m2NeedVal) {
			sliderFill2.color = UIManager.colorGreenDark;
			button2.enabled = false;
			buttonText2.color = UIManager.colorGreyDark;
			buttonHighlight2.SetActive(false);
		} else {
			sliderFill2.color = UIManager.colorYellow;
			button2.enabled = true;
			buttonText2.color = UIManager.colorGreen;
			buttonHighlight2.SetActive(true);
		}
		progress2.text = GameManager.Instance.m2CurrVal.ToString("n0") + " / " + GameManager.Instance.m2NeedVal.ToString("n0");

		// #3
		icon3.sprite = easySprites[GameManager.Instance.m3Num - 1];
		title3.text = getEasyTitle(GameManager.Instance.m3Num);
		slider3.value = (float)GameManager.Instance.m3CurrVal / (float)GameManager.Instance.m3NeedVal;
		if (GameManager.Instance.m3CurrVal < GameManager.Instance.m3NeedVal) {
			sliderFill3.color = UIManager.colorGreenDark;
			button3.enabled = false;
			buttonText3.color = UIManager.colorGreyDark;
			buttonHighlight3.SetActive(false);
		} else {
			sliderFill3.color = UIManager.colorYellow;
			button3.enabled = true;
			buttonText3.color = UIManager.colorGreen;
			buttonHighlight3.SetActive(true);
		}
		progress3.text = GameManager.Instance.m3CurrVal.ToString("n0") + " / " + GameManager.Instance.m3NeedVal.ToString("n0");

		// #4
		icon4.sprite = mediumSprites[GameManager.Instance.m4Num - 1];
		title4.text = getMediumTitle(GameManager.Instance.m4Num);
		// Same per-slot logic as slot 1; only the sprite list and title lookup change with the
		// tier.
		slider4.value = (float)GameManager.Instance.m4CurrVal / (float)GameManager.Instance.m4NeedVal;
		if (GameManager.Instance.m4CurrVal < GameManager.Instance.m4NeedVal) {
			sliderFill4.color = UIManager.colorGreenDark;
			button4.enabled = false;
			buttonText4.color = UIManager.colorGreyDark;
			buttonHighlight4.SetActive(false);
		} else {
			sliderFill4.color = UIManager.colorYellow;
			button4.enabled = true;
			buttonText4.color = UIManager.colorGreen;
			buttonHighlight4.SetActive(true);
		}
		progress4.text = GameManager.Instance.m4CurrVal.ToString("n0") + " / " + GameManager.Instance.m4NeedVal.ToString("n0");

		// #5
		icon5.sprite = mediumSprites[GameManager.Instance.m5Num - 1];
		title5.text = getMediumTitle(GameManager.Instance.m5Num);
		slider5.value = (float)GameManager.Instance.m5CurrVal / (float)GameManager.Instance.m5NeedVal;
		if (GameManager.Instance.m5CurrVal < GameManager.Instance.m5NeedVal) {
			sliderFill5.color = UIManager.colorGreenDark;
			button5.enabled = false;
			buttonText5.color = UIManager.colorGreyDark;
			buttonHighlight5.SetActive(false);
		} else {
			sliderFill5.color = UIManager.colorYellow;
			button5.enabled = true;
			buttonText5.color = UIManager.colorGreen;
			buttonHighlight5.SetActive(true);
		}
		progress5.text = GameManager.Instance.m5CurrVal.ToString("n0") + " / " + GameManager.Instance.m5NeedVal.ToString("n0");

		// #6
		icon6.sprite = mediumSprites[GameManager.Instance.m6Num - 1];
		title6.text = getMediumTitle(GameManager.Instance.m6Num);
		slider6.value = (float)GameManager.Instance.m6CurrVal / (float)GameManager.Instance.m6NeedVal;
		if (GameManager.Instance.m6CurrVal < GameManager.Instance.m6NeedVal) {
			sliderFill6.color = UIManager.colorGreenDark;
			button6.enabled = false;
			buttonText6.color = UIManager.colorGreyDark;
			buttonHighlight6.SetActive(false);
		} else {
			sliderFill6.color = UIManager.colorYellow;
			button6.enabled = true;
			buttonText6.color = UIManager.colorGreen;
			buttonHighlight6.SetActive(true);
		}
		progress6.text = GameManager.Instance.m6CurrVal.ToString("n0") + " / " + GameManager.Instance.m6NeedVal.ToString("n0");

		// #7
		icon7.sprite = hardSprites[GameManager.Instance.m7Num - 1];
		title7.text = getHardTitle(GameManager.Instance.m7Num);
		slider7.value = (float)GameManager.Instance.m7CurrVal / (float)GameManager.Instance.m7NeedVal;
		if (GameManager.Instance.m7CurrVal < GameManager.Instance.m7NeedVal) {
			sliderFill7.color = UIManager.colorGreenDark;
			button7.enabled = false;
			buttonText7.color = UIManager.colorGreyDark;
			buttonHighlight7.SetActive(false);
		} else {
			sliderFill7.color = UIManager.colorYellow;
			button7.enabled = true;
			buttonText7.color = UIManager.colorGreen;
			buttonHighlight7.SetActive(true);
		}
		progress7.text = GameManager.Instance.m7CurrVal.ToString("n0") + " / " + GameManager.Instance.m7NeedVal.ToString("n0");

		// #8
		icon8.sprite = hardSprites[GameManager.Instance.m8Num - 1];
		title8.text = getHardTitle(GameManager.Instance.m8Num);
		slider8.value = (float)GameManager.Instance.m8CurrVal / (float)GameManager.Instance.m8NeedVal;
		if (GameManager.Instance.m8CurrVal < GameManager.Instance.m8NeedVal) {
			sliderFill8.color = UIManager.colorGreenDark;
			button8.enabled = false;
			buttonText8.color = UIManager.colorGreyDark;
			buttonHighlight8.SetActive(false);
		} else {
			sliderFill8.color = UIManager.colorYellow;
			button8.enabled = true;
			buttonText8.color = UIManager.colorGreen;
			buttonHighlight8.SetActive(true);
		}
		progress8.text = GameManager.Instance.m8CurrVal.ToString("n0") + " / " + GameManager.Instance.m8NeedVal.ToString("n0");

		// #9
		icon9.sprite = hardSprites[GameManager.Instance.m9Num - 1];
		title9.text = getHardTitle(GameManager.Instance.m9Num);
		slider9.value = (float)GameManager.Instance.m9CurrVal / (float)GameManager.Instance.m9NeedVal;
		if (GameManager.Instance.m9CurrVal < GameManager.Instance.m9NeedVal) {
			sliderFill9.color = UIManager.colorGreenDark;
			button9.enabled = false;
			buttonText9.color = UIManager.colorGreyDark;
			buttonHighlight9.SetActive(false);
		} else {
			sliderFill9.color = UIManager.colorYellow;
			button9.enabled = true;
			buttonText9.color = UIManager.colorGreen;
			buttonHighlight9.SetActive(true);
		}
		progress9.text = GameManager.Instance.m9CurrVal.ToString("n0") + " / " + GameManager.Instance.m9NeedVal.ToString("n0");
	}

	/// <summary>
	/// Types 1 to 6 have their own titles; 7, like any other value, falls through to the last
	/// return.
	/// </summary>
	private string getEasyTitle(int _num) {
		if (_num == 1) {
			return "Kill enemies";
		} else if (_num == 2) {
			return "Melee hero kills";
		} else if (_num == 3) {
			return "Range hero kills";
		} else if (_num == 4) {
			return "Mage hero kills";
		} else if (_num == 5) {
			return "Kill chest monsters";
		} else if (_num == 6) {
			return "Unlock an uncommon+ hero";
		}

		return "Get orc horde kills";
	}

	/// <summary>
	/// The order here must match mediumSprites and the targets claimMedium sets per type; type 1,
	/// "Play for one hour", gets a target of 3600.
	/// </summary>
	private string getMediumTitle(int _num) {
		if (_num == 1) {
			return "Play for one hour";
		} else if (_num == 2) {
			return "Kill mini bosses";
		} else if (_num == 3) {
			return "Use hero skills";
		} else if (_num == 4) {
			return "Unlock a legendary+ hero";
		} else if (_num == 5) {
			return "Level up heroes";
		} else if (_num == 6) {
			return "Defeat an epic boss";
		}
		
		return "Get a hero's level milestone";
	}

	/// <summary>
	/// The order here must match hardSprites and the targets set in claimHard.
	/// </summary>
	private string getHardTitle(int _num) {
		if (_num == 1) {
			return "Kill enemies with skills";
		} else if (_num == 2) {
			return "Kill bosses";
		} else if (_num == 3) {
			return "Pass next stage milestone";
		} else if (_num == 4) {
			return "Upgrade a hero's tier";
		} else if (_num == 5) {
			return "Use power spells";
		} else if (_num == 6) {
			return "Unlock a celestial+ hero";
		}
		
		return "Upgrade artifacts";
	}

	/// <summary>
	/// _num is the slot within the easy tier, 1 to 3, which maps to GameManager slots m1 to m3.
	/// </summary>
	public void claimEasy(int _num) {
		// award gems
		int bonusGems = 0;
		bonusGems += GameManager.Instance.cardMissionGems1;
		bonusGems += (GameManager.Instance.cardMissionGems2 * 2);
		bonusGems += (GameManager.Instance.cardMissionGems3 * 3);
		bonusGems += (GameManager.Instance.cardMissionGems4 * 4);
		bonusGems += (GameManager.Instance.cardMissionGems5 * 5);
		// Example: card levels 2,1,0,0,0 give a bonus of 2 + 2 = 4, so an easy claim pays 7 gems
		// and adds 7 to statGemsEarned.
		int awardGems = 3 + bonusGems;
		GameManager.Instance.resGems += awardGems;
		UIManager.Instance.updateResourcePanel();
		SoundManager.Instance.playReward();
		GameManager.Instance.statGemsEarned += awardGems;

		// Random.Range with int bounds excludes the upper one, so types run 1 to 7; the loop
		// rerolls any type held by the three easy slots, the claimed one included, so the new
		// mission differs from the old one and its neighbours, leaving four candidates.
		int _mType = UnityEngine.Random.Range(1, 8);
		while(_mType == GameManager.Instance.m1Num || _mType == GameManager.Instance.m2Num || _mType == GameManager.Instance.m3Num) {
			_mType = UnityEngine.Random.Range(1, 8);
		}

		// Target per easy type; for example type 1 needs 750 kills and type 6 a single unlock.
		int _mValue = 0;
		if (_mType == 1) {
			_mValue = 750;
		} else if (_mType == 2) {
			_mValue = 300;
		} else if (_mType == 3) {
			_mValue = 300;
		} else if (_mType == 4) {
			_mValue = 300;
		} else if (_mType == 5) {
			_mValue = 15;
		} else if (_mType == 6) {
			_mValue = 1;
		} else if (_mType == 7) {
			_mValue = 50;
		}

		// Progress restarts at 0, which disables the slot's button until the new target is met; a
		// _num outside 1 to 3 changes no slot, though the gems are already paid.
		if (_num == 1) {
			GameManager.Instance.m1Num = _mType;
			GameManager.Instance.m1CurrVal = 0;
			GameManager.Instance.m1NeedVal = _mValue;
		} else if (_num == 2) {
			GameManager.Instance.m2Num = _mType;
			GameManager.Instance.m2CurrVal = 0;
			GameManager.Instance.m2NeedVal = _mValue;
		} else if (_num == 3) {
			GameManager.Instance.m3Num = _mType;
			GameManager.Instance.m3CurrVal = 0;
			GameManager.Instance.m3NeedVal = _mValue;
		}

		// Redrawn after the slot changes so the new mission replaces the claimed one on screen.
		updatePanel();

		// mission count
		GameManager.Instance.statMissionsCompleted++;
		// Raised before checkMissionCompletion runs, so any reading of statMissionsCompleted there
		// already counts this claim.
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// Same flow as claimEasy for slots m4 to m6 with a base of 5 gems.
	/// </summary>
	public void claimMedium(int _num) {
		// award gems
		int bonusGems = 0;
		bonusGems += GameManager.Instance.cardMissionGems1;
		bonusGems += (GameManager.Instance.cardMissionGems2 * 2);
		bonusGems += (GameManager.Instance.cardMissionGems3 * 3);
		bonusGems += (GameManager.Instance.cardMissionGems4 * 4);
		bonusGems += (GameManager.Instance.cardMissionGems5 * 5);
		int awardGems = 5 + bonusGems;
		GameManager.Instance.resGems += awardGems;
		UIManager.Instance.updateResourcePanel();
		SoundManager.Instance.playReward();
		GameManager.Instance.statGemsEarned += awardGems;

		int _mType = UnityEngine.Random.Range(1, 8);
		// Type 4 is barred until statHighestWave reaches 50; below that, with type 4 not held,
		// only three types remain to roll.
		while((_mType == 4 && GameManager.Instance.statHighestWave < 50) || _mType == GameManager.Instance.m4Num || _mType == GameManager.Instance.m5Num || _mType == GameManager.Instance.m6Num) {
			_mType = UnityEngine.Random.Range(1, 8);
		}

		int _mValue = 0;
		if (_mType == 1) {
			_mValue = 3600;
		} else if (_mType == 2) {
			_mValue = 10;
		} else if (_mType == 3) {
			_mValue = 300;
		} else if (_mType == 4) {
			// next legendary hero
			_mValue = 1;
		} else if (_mType == 5) {
			_mValue = 25;
		} else if (_mType == 6) {
			_mValue = 1;
		} else if (_mType == 7) {
			_mValue = 1;
		}

		if (_num == 1) {
			GameManager.Instance.m4Num = _mType;
			GameManager.Instance.m4CurrVal = 0;
			GameManager.Instance.m4NeedVal = _mValue;
		} else if (_num == 2) {
			GameManager.Instance.m5Num = _mType;
			GameManager.Instance.m5CurrVal = 0;
			GameManager.Instance.m5NeedVal = _mValue;
		} else if (_num == 3) {
			GameManager.Instance.m6Num = _mType;
			GameManager.Instance.m6CurrVal = 0;
			GameManager.Instance.m6NeedVal = _mValue;
		}

		updatePanel();

		// mission count
		GameManager.Instance.statMissionsCompleted++;
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// Same flow for slots m7 to m9 with a base of 8 gems.
	/// </summary>
	public void claimHard(int _num) {
		// award gems
		int bonusGems = 0;
		bonusGems += GameManager.Instance.cardMissionGems1;
		bonusGems += (GameManager.Instance.cardMissionGems2 * 2);
		bonusGems += (GameManager.Instance.cardMissionGems3 * 3);
		bonusGems += (GameManager.Instance.cardMissionGems4 * 4);
		bonusGems += (GameManager.Instance.cardMissionGems5 * 5);
		int awardGems = 8 + bonusGems;
		GameManager.Instance.resGems += awardGems;
		UIManager.Instance.updateResourcePanel();
		SoundManager.Instance.playReward();
		GameManager.Instance.statGemsEarned += awardGems;

		int _mType = UnityEngine.Random.Range(1, 8);
		// Type 6 is barred until statHighestWave reaches 200.
		while((_mType == 6 && GameManager.Instance.statHighestWave < 200) || _mType == GameManager.Instance.m7Num || _mType == GameManager.Instance.m8Num || _mType == GameManager.Instance.m9Num) {
			_mType = UnityEngine.Random.Range(1, 8);
		}

		int _mValue = 0;
		if (_mType == 1) {
			_mValue = 500;
		} else if (_mType == 2) {
			_mValue = 15;
		} else if (_mType == 3) {
			// Next stage milestone
			int difference = GameManager.Instance.statHighestWave % 10;
			// Rounds up to the next multiple of 10 strictly above the highest wave: 37 gives 37 +
			// (10 - 7) = 40, and 40 gives 40 + 10 = 50.
			_mValue = GameManager.Instance.statHighestWave + (10 - difference);

			// At wave 20000 the target is held at 20000 instead of becoming 20010.
			if (GameManager.Instance.statHighestWave == 20000) {
				_mValue = 20000;
			}
		} else if (_mType == 4) {
			// 1 hero update
			_mValue = 1;
		} else if (_mType == 5) {
			_mValue = 25;
		} else if (_mType == 6) {
			// next celestial hero
			_mValue = 1;
		} else if (_mType == 7) {
			// artifact upgrades
			_mValue = 2;
		}

		if (_num == 1) {
			GameManager.Instance.m7Num = _mType;
			GameManager.Instance.m7CurrVal = 0;
			GameManager.Instance.m7NeedVal = _mValue;
		} else if (_num == 2) {
			GameManager.Instance.m8Num = _mType;
			GameManager.Instance.m8CurrVal = 0;
			GameManager.Instance.m8NeedVal = _mValue;
		} else if (_num == 3) {
			GameManager.Instance.m9Num = _mType;
			GameManager.Instance.m9CurrVal = 0;
			GameManager.Instance.m9NeedVal = _mValue;
		}

		updatePanel();

		// mission count
		GameManager.Instance.statMissionsCompleted++;
		GameManager.Instance.checkMissionCompletion();
	}
}
