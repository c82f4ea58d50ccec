/*
 * Shows six PlayFab leaderboards in one panel, with one tab per statistic. Opening the panel or
 * clicking a tab calls updatePanel. It either starts a new fetch of all six boards when
 * UIManager's shared timer has reached 60, shows the loading or not-connected panel while a fetch
 * is pending or has failed, or draws the selected board's stored rows into the cells.
 * updateLeaderboards fills four parallel lists per board from chained asynchronous requests and
 * sets one loaded flag per board. Update polls those flags and redraws once all six are in, as
 * long as the loading panel is still up.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;

public class LeaderboardsPanel : MonoBehaviour {

	/// <summary>
	/// These three panels are switched on and off by OnEnable, updatePanel, updateLeaderboards and
	/// loadFailed to show the board, the not-connected state or the loading state.
	/// </summary>
	public GameObject leaderboardsPanel;
	public GameObject notConnectedPanel;
	public GameObject loadingPanel;
	/// <summary>
	/// Both texts are written only inside the Highest Wave board's first callback.
	/// </summary>
	public Text seasonText;
	public Text endSeasonText;

	/// <summary>
	/// Index of the selected tab, 0 to 5, in the order Highest Wave, Total Waves, Enemies Killed,
	/// Challenge Map, Epic Boss, Orc Horde. It starts at 0, so Highest Wave is drawn until a tab is
	/// clicked.
	/// </summary>
	int onLeaderboard;
	/// <summary>
	/// Tab labels, each set green or white by clickedButton.
	/// </summary>
	public Text buttonHighestWaveText;
	public Text buttonTotalWavesText;
	public Text buttonEnemiesKilledText;
	public Text buttonChallengeMapText;
	public Text buttonEpicBossText;
	public Text buttonOrcHordeText;

	/// <summary>
	/// Moved by clickedButton to sit behind the selected tab button, 2 local units above that
	/// button's position.
	/// </summary>
	public GameObject selectedBg;
	public GameObject buttonHighestWave;
	public GameObject buttonTotalWaves;
	public GameObject buttonEnemiesKilled;
	public GameObject buttonChallengeMap;
	public GameObject buttonEpicBoss;
	public GameObject buttonOrcHorde;

	/// <summary>
	/// Filled in order from index 0, one cell per stored row of the selected board, so the list
	/// needs as many cells as the longest board has rows (25 plus up to 9).
	/// </summary>
	public List<LeaderboardsCell> listCells;
	/// <summary>
	/// Moved onto the player's own row: the first for a rank of 25 or better, the second for a rank
	/// below that.
	/// </summary>
	public GameObject highlightCellTop25;
	public GameObject highlightCellNearYou;

	/// <summary>
	/// Each board has four parallel lists: shown rank (1-based), shown name, PlayFab id and stat
	/// value. Every callback appends to all four together, so index i in each list describes the
	/// same row, and updatePanel indexes the other three with the Pos list's count.
	/// </summary>
	List<int> listHighestWavePos = new List<int>();
	List<string> listHighestWaveName = new List<string>();
	List<string> listHighestWaveId = new List<string>();
	List<int> listHighestWaveVal = new List<int>();
	List<int> listTotalWavesPos = new List<int>();
	List<string> listTotalWavesName = new List<string>();
	List<string> listTotalWavesId = new List<string>();
	List<int> listTotalWavesVal = new List<int>();
	List<int> listEnemiesKilledPos = new List<int>();
	List<string> listEnemiesKilledName = new List<string>();
	List<string> listEnemiesKilledId = new List<string>();
	List<int> listEnemiesKilledVal = new List<int>();
	List<int> listChallengeMapPos = new List<int>();
	List<string> listChallengeMapName = new List<string>();
	List<string> listChallengeMapId = new List<string>();
	List<int> listChallengeMapVal = new List<int>();
	List<int> listEpicBossPos = new List<int>();
	List<string> listEpicBossName = new List<string>();
	List<string> listEpicBossId = new List<string>();
	List<int> listEpicBossVal = new List<int>();
	List<int> listOrcHordePos = new List<int>();
	List<string> listOrcHordeName = new List<string>();
	List<string> listOrcHordeId = new List<string>();
	List<int> listOrcHordeVal = new List<int>();

	/// <summary>
	/// One flag per board, set only at the end of that board's second request, and boardsLoaded
	/// needs all six. hasLoadFailed records that any request failed since the current fetch
	/// started.
	/// </summary>
	bool loadedHighestWave, loadedTotalWaves, loadedEnemiesKilled, loadedChallengeMap, loadedEpicBoss, loadedOrcHorde;
	bool hasLoadFailed;
	/// <summary>
	/// Set when the player's id appears anywhere in the first 29 entries of a board, not only in
	/// the top 25. This choice decides which follow-up request that board makes.
	/// </summary>
	bool inTop25HighestWave, inTop25TotalWaves, inTop25EnemiesKilled, inTop25ChallengeMap, inTop25EpicBoss, inTop25OrcHorde;

	/// <summary>
	/// All three panels are hidden first so nothing left visible from the last time the panel was
	/// open stays up. Without a PlayFab connection no fetch is tried.
	/// </summary>
	void OnEnable() {
		leaderboardsPanel.SetActive(false);
		notConnectedPanel.SetActive(false);
		loadingPanel.SetActive(false);
		if (LoginManager.Instance.isConnectedPlayfab) {
			updatePanel();
		} else {
			notConnectedPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Takes a tab index. Each of the six blocks either turns its tab green and moves selectedBg
	/// behind it, or turns it white, so for 0 to 5 one tab is green and for any other value none
	/// is. The redraw at the end starts a new fetch instead when the timer has reached 60.
	/// </summary>
	public void clickedButton(int _num) {
		//set graphics on top
		onLeaderboard = _num;
		if (onLeaderboard == 0) {
			selectedBg.transform.localPosition = new Vector2(buttonHighestWave.transform.localPosition.x, buttonHighestWave.transform.localPosition.y+2);
			buttonHighestWaveText.color = UIManager.colorGreen;
		} else {
			buttonHighestWaveText.color = UIManager.colorWhite;
		}
		if (onLeaderboard == 1) {
			selectedBg.transform.localPosition = new Vector2(buttonTotalWaves.transform.localPosition.x, buttonTotalWaves.transform.localPosition.y+2);
			buttonTotalWavesText.color = UIManager.colorGreen;
		} else {
			buttonTotalWavesText.color = UIManager.colorWhite;
		}
		if (onLeaderboard == 2) {
			selectedBg.transform.localPosition = new Vector2(buttonEnemiesKilled.transform.localPosition.x, buttonEnemiesKilled.transform.localPosition.y+2);
			buttonEnemiesKilledText.color = UIManager.colorGreen;
		} else {
			buttonEnemiesKilledText.color = UIManager.colorWhite;
		}
		if (onLeaderboard == 3) {
			selectedBg.transform.localPosition = new Vector2(buttonChallengeMap.transform.localPosition.x, buttonChallengeMap.transform.localPosition.y+2);
			buttonChallengeMapText.color = UIManager.colorGreen;
		} else {
			buttonChallengeMapText.color = UIManager.colorWhite;
		}
		if (onLeaderboard == 4) {
			selectedBg.transform.localPosition = new Vector2(buttonEpicBoss.transform.localPosition.x, buttonEpicBoss.transform.localPosition.y+2);
			buttonEpicBossText.color = UIManager.colorGreen;
		} else {
			buttonEpicBossText.color = UIManager.colorWhite;
		}
		if (onLeaderboard == 5) {
			selectedBg.transform.localPosition = new Vector2(buttonOrcHorde.transform.localPosition.x, buttonOrcHorde.transform.localPosition.y+2);
			buttonOrcHordeText.color = UIManager.colorGreen;
		} else {
			buttonOrcHordeText.color = UIManager.colorWhite;
		}

		updatePanel();
	}

	/// <summary>
	/// Three cases by priority. A timer of 60 or more starts a new fetch even if all boards are
	/// loaded. Otherwise, boards still pending show the loading or not-connected panel. Otherwise
	/// the selected board is drawn. For example, a tab click while the timer is below 60 after a
	/// finished fetch redraws from the stored lists without any request.
	/// </summary>
	void updatePanel() {
		if (UIManager.Instance.updateLeaderboardTimer >= 60f) {
			updateLeaderboards();
		} else if (!boardsLoaded()) {
			// The fetch is still running, so the loading panel stays up until Update draws the six
			// boards. After a failed request the not-connected panel shows instead.
			if (hasLoadFailed) {
				notConnectedPanel.SetActive(true);
			} else {
				loadingPanel.SetActive(true);
			}
		} else {
			// Every cell is blanked and both highlights hidden first, so no row or highlight of the
			// board shown before stays.
			foreach (LeaderboardsCell cell in listCells) {
				cell.placeText.text = "";
				cell.nameText.text = "";
				cell.scoreText.text = "";
			}
			highlightCellTop25.SetActive(false);
			highlightCellNearYou.SetActive(false);
			// Only the selected board's rows are written, and cells past its row count stay blank
			// from the loop above. With onLeaderboard outside 0 to 5, no row is written and the
			// panel is still shown empty.
			if (onLeaderboard == 0) {
				for (int i=0; i < listHighestWavePos.Count; i++) {
					updateTableCell(listCells[i], listHighestWavePos[i], listHighestWaveName[i], listHighestWaveId[i], listHighestWaveVal[i]);
				}
			} else if (onLeaderboard == 1) {
				for (int i=0; i < listTotalWavesPos.Count; i++) {
					updateTableCell(listCells[i], listTotalWavesPos[i], listTotalWavesName[i], listTotalWavesId[i], listTotalWavesVal[i]);
				}
			} else if (onLeaderboard == 2) {
				for (int i=0; i < listEnemiesKilledPos.Count; i++) {
					updateTableCell(listCells[i], listEnemiesKilledPos[i], listEnemiesKilledName[i], listEnemiesKilledId[i], listEnemiesKilledVal[i]);
				}
			} else if (onLeaderboard == 3) {
				for (int i=0; i < listChallengeMapPos.Count; i++) {
					updateTableCell(listCells[i], listChallengeMapPos[i], listChallengeMapName[i], listChallengeMapId[i], listChallengeMapVal[i]);
				}
			} else if (onLeaderboard == 4) {
				for (int i=0; i < listEpicBossPos.Count; i++) {
					updateTableCell(listCells[i], listEpicBossPos[i], listEpicBossName[i], listEpicBossId[i], listEpicBossVal[i]);
				}
			} else if (onLeaderboard == 5) {
				for (int i=0; i < listOrcHordePos.Count; i++) {
					updateTableCell(listCells[i], listOrcHordePos[i], listOrcHordeName[i], listOrcHordeId[i], listOrcHordeVal[i]);
				}
			}

			// Shown only after the cells are written. Turning the loading panel off here also
			// stops Update from calling updatePanel again.
			leaderboardsPanel.SetActive(true);
			notConnectedPanel.SetActive(false);
			loadingPanel.SetActive(false);
		}
	}

	/// <summary>
	/// The timer is reset to 0 at the start, so any updatePanel call before it reaches 60 waits for
	/// this fetch instead of starting another. Flags and lists are cleared before the six requests
	/// go out, because every callback only appends. The six first requests run at once and their
	/// callbacks may arrive in any order.
	/// </summary>
	void updateLeaderboards() {
		leaderboardsPanel.SetActive(false);
		notConnectedPanel.SetActive(false);
		loadingPanel.SetActive(true);
		UIManager.Instance.updateLeaderboardTimer = 0f;

		loadedHighestWave = false;
		loadedTotalWaves = false;
		loadedEnemiesKilled = false;
		loadedChallengeMap = false;
		loadedEpicBoss = false;
		loadedOrcHorde = false;
		hasLoadFailed = false;

		inTop25HighestWave = false;
		inTop25TotalWaves = false;
		inTop25EnemiesKilled = false;
		inTop25ChallengeMap = false;
		inTop25EpicBoss = false;
		inTop25OrcHorde = false;

		listHighestWavePos.Clear();
		listHighestWaveName.Clear();
		listHighestWaveId.Clear();
		listHighestWaveVal.Clear();
		listTotalWavesPos.Clear();
		listTotalWavesName.Clear();
		listTotalWavesId.Clear();
		listTotalWavesVal.Clear();
		listEnemiesKilledPos.Clear();
		listEnemiesKilledName.Clear();
		listEnemiesKilledId.Clear();
		listEnemiesKilledVal.Clear();
		listChallengeMapPos.Clear();
		listChallengeMapName.Clear();
		listChallengeMapId.Clear();
		listChallengeMapVal.Clear();
		listEpicBossPos.Clear();
		listEpicBossName.Clear();
		listEpicBossId.Clear();
		listEpicBossVal.Clear();
		listOrcHordePos.Clear();
		listOrcHordeName.Clear();
		listOrcHordeId.Clear();
		listOrcHordeVal.Clear();

		highlightCellTop25.SetActive(false);
		highlightCellNearYou.SetActive(false);

		//get high wave leaderboards
		PlayFabClientAPI.GetLeaderboard(
			new GetLeaderboardRequest {
				StatisticName = "Highest Wave",
				StartPosition = 0,
				MaxResultsCount = 29
			},
			result => {
				//set the season number and days left in season
				seasonText.text = "Season "+result.Version.ToString();
				// Days left in the current month of GameManager's currTime. For a 30-day month on
				// day 12, 30 - 12 gives "Ends in 18 days", and on the last day of the month it
				// reads 0. The season number is the Version returned with the leaderboard.
				int days = System.DateTime.DaysInMonth(GameManager.Instance.currTime.Year, GameManager.Instance.currTime.Month);
				endSeasonText.text = "Ends in "+(days - GameManager.Instance.currTime.Day).ToString()+" days";
				// PlayFab positions are zero-based. Position < 25 keeps ranks 1 to 25 and stores
				// Position+1 as the shown rank. Entries at positions 25 to 28 aren't stored but
				// still count for the player check below.
				foreach (PlayerLeaderboardEntry player in result.Leaderboard){
					//save the top 25 positions
					if (player.Position < 25) {
						listHighestWavePos.Add(player.Position+1);
						// A row without a display name shows the PlayFab id as its name. The id
						// list gets the id either way, so updateTableCell can still match the
						// player's row.
						if (player.DisplayName != null) {
							listHighestWaveName.Add(player.DisplayName);
						} else {
							listHighestWaveName.Add(player.PlayFabId);
						}
						listHighestWaveId.Add(player.PlayFabId);
						listHighestWaveVal.Add(player.StatValue);
					}
					//if you were in the top25 then save that info
					if (player.PlayFabId == LoginManager.Instance.playFabID) {
						// Also reached for a player at positions 25 to 28 (ranks 26 to 29), who
						// then gets the follow-up from position 25 rather than the around-player
						// request. For example, a player ranked 27 sees ranks 26 to 34 below the
						// top 25.
						inTop25HighestWave = true;
					}
				}
				// The follow-up is sent only from inside this success callback and appends after
				// the top-25 rows. A board's lists therefore hold its top 25 first, then up to 9
				// more rows.
				if (!inTop25HighestWave) {
					//if you weren't in the top25 then get the 4 above and below you
					PlayFabClientAPI.GetLeaderboardAroundPlayer(
						new GetLeaderboardAroundPlayerRequest {
							PlayFabId = LoginManager.Instance.playFabID,
							StatisticName = "Highest Wave",
							MaxResultsCount = 9
						},
						result2 => {
							// Reached only when the player isn't among the first 29 entries. If
							// the player's own row comes back, its rank is 30 or more, so
							// updateTableCell gives it the near-you highlight.
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listHighestWavePos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listHighestWaveName.Add(player.DisplayName);
								} else {
									listHighestWaveName.Add(player.PlayFabId);
								}
								listHighestWaveId.Add(player.PlayFabId);
								listHighestWaveVal.Add(player.StatValue);
							}

							// Set only when the second request succeeds. If either request fails,
							// this flag stays false and boardsLoaded can't turn true until the
							// next fetch.
							loadedHighestWave = true;
						},
						error2 => {
							loadFailed();
						});
				} else {
					//if you were in the top25 then get the spots right after the top 25
					PlayFabClientAPI.GetLeaderboard(
						new GetLeaderboardRequest {
							StatisticName = "Highest Wave",
							StartPosition = 25,
							MaxResultsCount = 9
						},
						result2 => {
							// Rows from position 25 onward, appended as ranks 26 to 34 when that
							// many exist.
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listHighestWavePos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listHighestWaveName.Add(player.DisplayName);
								} else {
									listHighestWaveName.Add(player.PlayFabId);
								}
								listHighestWaveId.Add(player.PlayFabId);
								listHighestWaveVal.Add(player.StatValue);
							}
							loadedHighestWave = true;
						},
						error2 => {
							loadFailed();
						});
				}

			},
			error => {
				// A failed first request never sends the follow-up, so this board stays unloaded.
				loadFailed();
			});

		//get total waves leaderboards
		PlayFabClientAPI.GetLeaderboard(
			new GetLeaderboardRequest {
				StatisticName = "Total Waves",
				StartPosition = 0,
				MaxResultsCount = 29
			},
			result => {
				// Same steps as the Highest Wave board, for the "Total Waves" statistic, except
				// that the season texts aren't touched.
				foreach (PlayerLeaderboardEntry player in result.Leaderboard){
					if (player.Position < 25) {
						listTotalWavesPos.Add(player.Position+1);
						if (player.DisplayName != null) {
							listTotalWavesName.Add(player.DisplayName);
						} else {
							listTotalWavesName.Add(player.PlayFabId);
						}
						listTotalWavesId.Add(player.PlayFabId);
						listTotalWavesVal.Add(player.StatValue);
					}
					if (player.PlayFabId == LoginManager.Instance.playFabID) {
						inTop25TotalWaves = true;
					}
				}
				if (!inTop25TotalWaves) {
					//if you weren't in the top25 then get the 4 above and below you
					PlayFabClientAPI.GetLeaderboardAroundPlayer(
						new GetLeaderboardAroundPlayerRequest {
							PlayFabId = LoginManager.Instance.playFabID,
							StatisticName = "Total Waves",
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listTotalWavesPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listTotalWavesName.Add(player.DisplayName);
								} else {
									listTotalWavesName.Add(player.PlayFabId);
								}
								listTotalWavesId.Add(player.PlayFabId);
								listTotalWavesVal.Add(player.StatValue);
							}

							// Set only after the around-player rows are appended, the same as the
							// other five boards.
							loadedTotalWaves = true;
						},
						error2 => {
							loadFailed();
						});
				} else {
					//if you were in the top25 then get the spots right after the top 25
					PlayFabClientAPI.GetLeaderboard(
						new GetLeaderboardRequest {
							StatisticName = "Total Waves",
							StartPosition = 25,
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listTotalWavesPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listTotalWavesName.Add(player.DisplayName);
								} else {
									listTotalWavesName.Add(player.PlayFabId);
								}
								listTotalWavesId.Add(player.PlayFabId);
								listTotalWavesVal.Add(player.StatValue);
							}

							loadedTotalWaves = true;
						},
						error2 => {
							loadFailed();
						});
				}
			},
			error => {
				loadFailed();
			});

		//get enemies Killed leaderboards
		PlayFabClientAPI.GetLeaderboard(
			new GetLeaderboardRequest {
				StatisticName = "Enemies Killed",
				StartPosition = 0,
				MaxResultsCount = 29
			},
			result => {
				// Same two-step fetch for the "Enemies Killed" statistic, writing into the Enemies
				// Killed lists and flags.
				foreach (PlayerLeaderboardEntry player in result.Leaderboard){

					if (player.Position < 25) {
						listEnemiesKilledPos.Add(player.Position+1);
						if (player.DisplayName != null) {
							listEnemiesKilledName.Add(player.DisplayName);
						} else {
							listEnemiesKilledName.Add(player.PlayFabId);
						}
						listEnemiesKilledId.Add(player.PlayFabId);
						listEnemiesKilledVal.Add(player.StatValue);
					}
					if (player.PlayFabId == LoginManager.Instance.playFabID) {
						inTop25EnemiesKilled = true;
					}
				}
				if (!inTop25EnemiesKilled) {
					//if you weren't in the top25 then get the 4 above and below you
					PlayFabClientAPI.GetLeaderboardAroundPlayer(
						new GetLeaderboardAroundPlayerRequest {
							PlayFabId = LoginManager.Instance.playFabID,
							StatisticName = "Enemies Killed",
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listEnemiesKilledPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listEnemiesKilledName.Add(player.DisplayName);
								} else {
									listEnemiesKilledName.Add(player.PlayFabId);
								}
								listEnemiesKilledId.Add(player.PlayFabId);
								listEnemiesKilledVal.Add(player.StatValue);
							}

							loadedEnemiesKilled = true;
						},
						error2 => {
							loadFailed();
						});
				} else {
					//if you were in the top25 then get the spots right after the top 25
					PlayFabClientAPI.GetLeaderboard(
						new GetLeaderboardRequest {
							StatisticName = "Enemies Killed",
							StartPosition = 25,
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listEnemiesKilledPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listEnemiesKilledName.Add(player.DisplayName);
								} else {
									listEnemiesKilledName.Add(player.PlayFabId);
								}
								listEnemiesKilledId.Add(player.PlayFabId);
								listEnemiesKilledVal.Add(player.StatValue);
							}

							loadedEnemiesKilled = true;
						},
						error2 => {
							loadFailed();
						});
				}

			},
			error => {
				loadFailed();
			});

		//get Challenge Map leaderboards
		PlayFabClientAPI.GetLeaderboard(
			new GetLeaderboardRequest {
				StatisticName = "Challenge Map Kills",
				StartPosition = 0,
				MaxResultsCount = 29
			},
			result => {
				// Tab 3 reads the "Challenge Map Kills" statistic and follows the same two-step
				// fetch.
				foreach (PlayerLeaderboardEntry player in result.Leaderboard){

					if (player.Position < 25) {
						listChallengeMapPos.Add(player.Position+1);
						if (player.DisplayName != null) {
							listChallengeMapName.Add(player.DisplayName);
						} else {
							listChallengeMapName.Add(player.PlayFabId);
						}
						listChallengeMapId.Add(player.PlayFabId);
						listChallengeMapVal.Add(player.StatValue);
					}
					if (player.PlayFabId == LoginManager.Instance.playFabID) {
						inTop25ChallengeMap = true;
					}
				}
				if (!inTop25ChallengeMap) {
					//if you weren't in the top25 then get the 4 above and below you
					PlayFabClientAPI.GetLeaderboardAroundPlayer(
						new GetLeaderboardAroundPlayerRequest {
							PlayFabId = LoginManager.Instance.playFabID,
							StatisticName = "Challenge Map Kills",
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listChallengeMapPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listChallengeMapName.Add(player.DisplayName);
								} else {
									listChallengeMapName.Add(player.PlayFabId);
								}
								listChallengeMapId.Add(player.PlayFabId);
								listChallengeMapVal.Add(player.StatValue);
							}

							loadedChallengeMap = true;
						},
						error2 => {
							loadFailed();
						});
				} else {
					//if you were in the top25 then get the spots right after the top 25
					PlayFabClientAPI.GetLeaderboard(
						new GetLeaderboardRequest {
							StatisticName = "Challenge Map Kills",
							StartPosition = 25,
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listChallengeMapPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listChallengeMapName.Add(player.DisplayName);
								} else {
									listChallengeMapName.Add(player.PlayFabId);
								}
								listChallengeMapId.Add(player.PlayFabId);
								listChallengeMapVal.Add(player.StatValue);
							}

							loadedChallengeMap = true;
						},
						error2 => {
							loadFailed();
						});
				}

			},
			error => {
				loadFailed();
			});

		//get Epic Boss leaderboards
		PlayFabClientAPI.GetLeaderboard(
			new GetLeaderboardRequest {
				StatisticName = "Epic Boss Kills",
				StartPosition = 0,
				MaxResultsCount = 29
			},
			result => {
				// Tab 4 reads "Epic Boss Kills" the same way.
				foreach (PlayerLeaderboardEntry player in result.Leaderboard){

					if (player.Position < 25) {
						listEpicBossPos.Add(player.Position+1);
						if (player.DisplayName != null) {
							listEpicBossName.Add(player.DisplayName);
						} else {
							listEpicBossName.Add(player.PlayFabId);
						}
						listEpicBossId.Add(player.PlayFabId);
						listEpicBossVal.Add(player.StatValue);
					}
					if (player.PlayFabId == LoginManager.Instance.playFabID) {
						inTop25EpicBoss = true;
					}
				}
				if (!inTop25EpicBoss) {
					//if you weren't in the top25 then get the 4 above and below you
					PlayFabClientAPI.GetLeaderboardAroundPlayer(
						new GetLeaderboardAroundPlayerRequest {
							PlayFabId = LoginManager.Instance.playFabID,
							StatisticName = "Epic Boss Kills",
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listEpicBossPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listEpicBossName.Add(player.DisplayName);
								} else {
									listEpicBossName.Add(player.PlayFabId);
								}
								listEpicBossId.Add(player.PlayFabId);
								listEpicBossVal.Add(player.StatValue);
							}

							loadedEpicBoss = true;
						},
						error2 => {
							loadFailed();
						});
				} else {
					//if you were in the top25 then get the spots right after the top 25
					PlayFabClientAPI.GetLeaderboard(
						new GetLeaderboardRequest {
							StatisticName = "Epic Boss Kills",
							StartPosition = 25,
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listEpicBossPos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listEpicBossName.Add(player.DisplayName);
								} else {
									listEpicBossName.Add(player.PlayFabId);
								}
								listEpicBossId.Add(player.PlayFabId);
								listEpicBossVal.Add(player.StatValue);
							}

							loadedEpicBoss = true;
						},
						error2 => {
							loadFailed();
						});
				}

			},
			error => {
				loadFailed();
			});

		//get Orc Horde leaderboards
		PlayFabClientAPI.GetLeaderboard(
			new GetLeaderboardRequest {
				StatisticName = "Orc Horde Kills",
				StartPosition = 0,
				MaxResultsCount = 29
			},
			result => {
				// Tab 5 reads "Orc Horde Kills" the same way.
				foreach (PlayerLeaderboardEntry player in result.Leaderboard){

					if (player.Position < 25) {
						listOrcHordePos.Add(player.Position+1);
						if (player.DisplayName != null) {
							listOrcHordeName.Add(player.DisplayName);
						} else {
							listOrcHordeName.Add(player.PlayFabId);
						}
						listOrcHordeId.Add(player.PlayFabId);
						listOrcHordeVal.Add(player.StatValue);
					}
					if (player.PlayFabId == LoginManager.Instance.playFabID) {
						inTop25OrcHorde = true;
					}
				}
				if (!inTop25OrcHorde) {
					//if you weren't in the top25 then get the 4 above and below you
					PlayFabClientAPI.GetLeaderboardAroundPlayer(
						new GetLeaderboardAroundPlayerRequest {
							PlayFabId = LoginManager.Instance.playFabID,
							StatisticName = "Orc Horde Kills",
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listOrcHordePos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listOrcHordeName.Add(player.DisplayName);
								} else {
									listOrcHordeName.Add(player.PlayFabId);
								}
								listOrcHordeId.Add(player.PlayFabId);
								listOrcHordeVal.Add(player.StatValue);
							}

							loadedOrcHorde = true;
						},
						error2 => {
							loadFailed();
						});
				} else {
					//if you were in the top25 then get the spots right after the top 25
					PlayFabClientAPI.GetLeaderboard(
						new GetLeaderboardRequest {
							StatisticName = "Orc Horde Kills",
							StartPosition = 25,
							MaxResultsCount = 9
						},
						result2 => {
							foreach (PlayerLeaderboardEntry player in result2.Leaderboard){
								listOrcHordePos.Add(player.Position+1);
								if (player.DisplayName != null) {
									listOrcHordeName.Add(player.DisplayName);
								} else {
									listOrcHordeName.Add(player.PlayFabId);
								}
								listOrcHordeId.Add(player.PlayFabId);
								listOrcHordeVal.Add(player.StatValue);
							}

							// Once this and the other five flags are set, Update's next frame
							// draws the selected board, as long as the loading panel is still
							// visible.
							loadedOrcHorde = true;
						},
						error2 => {
							loadFailed();
						});
				}

			},
			error => {
				loadFailed();
			});

	}

	/// <summary>
	/// True only when every board has finished both of its requests. One failed or pending board
	/// keeps the panel in the loading or not-connected state.
	/// </summary>
	bool boardsLoaded() {
		return loadedHighestWave && loadedTotalWaves && loadedEnemiesKilled && loadedChallengeMap && loadedEpicBoss && loadedOrcHorde;
	}

	/// <summary>
	/// A failed request shows the not-connected panel instead of the loading panel, until the
	/// one-minute timer lets an opening or tab click fetch again.
	/// </summary>
	void loadFailed() {
		// Other boards' callbacks keep running after this and may still set their own flags. The
		// failed board's flag never gets set, though, so the not-connected panel stays up until a
		// new fetch.
		hasLoadFailed = true;
		loadingPanel.SetActive(false);
		notConnectedPanel.SetActive(true);
	}

	/// <summary>
	/// Writes one row. Format "0" prints the rank as a plain integer, and "n0" groups thousands
	/// with no decimals, so 12345 shows as "12,345" in an English culture. Rows of other players
	/// leave both highlights as they are.
	/// </summary>
	void updateTableCell(LeaderboardsCell _cell, int _place, string _name, string _id, int _score) {
		_cell.placeText.text = _place.ToString("0");
		_cell.nameText.text = _name;
		_cell.scoreText.text = _score.ToString("n0");
		if (_id == LoginManager.Instance.playFabID) {
			// Rank 25 or better moves the top-25 highlight onto this cell and hides the other one.
			// A lower rank does the opposite.
			if (_place <= 25) {
				highlightCellTop25.SetActive(true);
				highlightCellNearYou.SetActive(false);
				highlightCellTop25.transform.localPosition = _cell.transform.localPosition;
			} else {
				highlightCellTop25.SetActive(false);
				highlightCellNearYou.SetActive(true);
				highlightCellNearYou.transform.localPosition = _cell.transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Polls every frame. While any board is pending, nothing happens. When all six are in and the
	/// loading panel is still visible, updatePanel draws the selected board. If a failure has
	/// already swapped the loading panel for the not-connected one, nothing is drawn here.
	/// </summary>
	void Update () {
		if (boardsLoaded()) {
			if (loadingPanel.activeSelf) {
				updatePanel();
			}
		}
	}
}
