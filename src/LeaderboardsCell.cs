/*
 * Holds the place, name and score text references for one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsCell : MonoBehaviour
{
	public Text placeText, nameText, scoreText;
}
