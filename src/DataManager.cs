/*
 * Keeps one persistent DataManager that turns the whole game state into a single save string and
 * back. saveData gathers GameManagerData and one string per tower from GameManager and
 * TowerManager, serializes this object's public fields with JsonUtility, compresses the ASCII
 * bytes with CLZF2 and base64-encodes them. It writes the result to PlayerPrefs and, when
 * connected, to PlayFab user data under "UserData". loadData reverses those steps, reading from
 * PlayFab on WebGL or from PlayerPrefs elsewhere, and overwrites the fields; loadScene then picks
 * the scene from onTutNum while AsynchronousLoad drives LoginManager's loading bar. Update
 * autosaves once the game reports loaded, and waitSaveTimer limits unforced saves to one per
 * waitLimitTime seconds.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so every caller reaches the same
    /// object across scene loads.
    /// </summary>
    public static DataManager Instance;
    /// <summary>
    /// Tutorial progress, saved in the JSON with the other public fields. A value of 0 sends
    /// loading to IntroScene, and saving stays off while it is below 99.
    /// </summary>
    public int onTutNum;

    /// <summary>
    /// Public string fields are what JsonUtility.ToJson writes, so each blob rides inside the save;
    /// a renamed field no longer matches the key in saves already written.
    /// </summary>
    public string GameManagerData;
    /// <summary>
    /// Tower0Data through Tower50Data hold the saveData strings of listTowers[0] to listTowers[50],
    /// one field per index, filled in saveData.
    /// </summary>
    public string Tower0Data;
    public string Tower1Data;
    public string Tower2Data;
    public string Tower3Data;
    public string Tower4Data;
    public string Tower5Data;
    public string Tower6Data;
    public string Tower7Data;
    public string Tower8Data;
    public string Tower9Data;
    public string Tower10Data;
    public string Tower11Data;
    public string Tower12Data;
    public string Tower13Data;
    public string Tower14Data;
    public string Tower15Data;
    public string Tower16Data;
    public string Tower17Data;
    public string Tower18Data;
    public string Tower19Data;
    public string Tower20Data;
    public string Tower21Data;
    public string Tower22Data;
    public string Tower23Data;
    public string Tower24Data;
    public string Tower25Data;
    public string Tower26Data;
    public string Tower27Data;
    public string Tower28Data;
    public string Tower29Data;
    public string Tower30Data;
    public string Tower31Data;
    public string Tower32Data;
    public string Tower33Data;
    public string Tower34Data;
    public string Tower35Data;
    public string Tower36Data;
    public string Tower37Data;
    public string Tower38Data;
    public string Tower39Data;
    public string Tower40Data;
    public string Tower41Data;
    public string Tower42Data;
    public string Tower43Data;
    public string Tower44Data;
    public string Tower45Data;
    public string Tower46Data;
    public string Tower47Data;
    public string Tower48Data;
    public string Tower49Data;
    public string Tower50Data;
    /// <summary>
    /// Private fields are skipped by JsonUtility, so these timers start at zero each session
    /// instead of being saved.
    /// </summary>
    private float waitSaveTimer = 0f;
    private float forceSaveTimer = 0f;
    /// <summary>
    /// Seconds that must pass between unforced saves, and also the autosave interval used in
    /// Update.
    /// </summary>
    private float waitLimitTime = 30f;

    /// <summary>
    /// Public fields would otherwise go into the save JSON; NonSerialized keeps this counter out of
    /// it.
    /// </summary>
    [NonSerialized]
    public float lastReconnectAttempt = 30f;

    void Awake()
    {
        if (Instance == null) { Instance = this; }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Only the surviving instance reaches this point and is kept alive across scene loads.
        DontDestroyOnLoad(gameObject);
        gameObject.name = "Data Manager";

        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        lastReconnectAttempt = 30; //keeping this consistent - just without needing the timer
    }

    public void loadData()
    {
        // Starts LoginManager's loading bar; loadScene and AsynchronousLoad carry it on from 0.25
        // to 1.
        LoginManager.Instance.loadingSlider.value = 0.15f;
        LoginManager.Instance.loadingText.text = "Retrieving user data ...";

        // WebGL reads only the server copy and other platforms read only PlayerPrefs, although
        // saveData writes the local copy on every platform.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            String userData = "";
            // Keys = null requests all of the player's data keys; the loop then keeps only the
            // value stored under "UserData".
            PlayFabClientAPI.GetUserData(new GetUserDataRequest()
            {
                PlayFabId = LoginManager.Instance.playFabID,
                Keys = null
            }, result =>
            {
                Debug.Log("loaded data (server)");
                foreach (var eachData in result.Data)
                {
                    if (eachData.Key == "UserData") { userData = eachData.Value.Value; }
                }
                string decodeUserData = "";
                // With no stored save decodeUserData stays empty and decompression is skipped.
                if (userData != "")
                {
                    // Undoes saveData's encoding in reverse order: base64 to bytes, CLZF2
                    // decompress, then ASCII bytes to JSON text.
                    byte[] uncompressedBytes = CLZF2.Decompress(Convert.FromBase64String(userData));
                    decodeUserData = Encoding.ASCII.GetString(uncompressedBytes);
                }
                // Overwrites the fields named in the JSON, so onTutNum and the tower strings are
                // in place before loadScene reads onTutNum.
                JsonUtility.FromJsonOverwrite(decodeUserData, this);
                loadScene();
            }, error => {
                Debug.Log("failed load (server)");
                // On failure loadScene is not called, so loading stops here with the panel shown.
                LoginManager.Instance.playfabPanel.SetActive(true);
            });
        }
        else
        {
            string data = PlayerPrefs.GetString("UserData", "");
            Debug.Log("loaded data (local)");
            string decodeUserData = "";
            if (data != "")
            {
                byte[] uncompressedBytes = CLZF2.Decompress(Convert.FromBase64String(data));
                decodeUserData = Encoding.ASCII.GetString(uncompressedBytes);
            }
            JsonUtility.FromJsonOverwrite(decodeUserData, this);
            loadScene();
        }
    }

    public void loadScene()
    {
        LoginManager.Instance.loadingSlider.value = 0.25f;
        LoginManager.Instance.loadingText.text = "Loading game ...";
        // onTutNum 0 starts IntroScene; any other value, including the 99 and up that enables
        // saving, goes to GameScene.
        if (onTutNum == 0) { StartCoroutine(AsynchronousLoad("IntroScene")); }
        else { StartCoroutine(AsynchronousLoad("GameScene")); }
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        // Waits one frame so the text set in loadScene can show before loading begins.
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // With activation held back, Unity stops progress at 0.9, so the scene does not switch
        // until the check below releases it.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // Maps 0 to 0.9 onto 0 to 1 and then onto the last three quarters of the bar: progress
            // 0.45 gives 0.5 and a slider value of 0.25 + 0.375 = 0.625.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            LoginManager.Instance.loadingSlider.value = 0.25f + (progress * 0.75f);

            if (ao.progress == 0.9f)
            {
                LoginManager.Instance.loadingSlider.value = 1f;
                LoginManager.Instance.loadingText.text = "Starting Scene ...";
                // Once activation is allowed the scene switches, isDone becomes true and the loop
                // ends.
                ao.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    public void saveData(bool forceSave)
    {
        if (onTutNum < 99) { return; } //block saving until after beginning tutorial

        // Unforced calls within 30 seconds of the last save are dropped, while forced calls, the
        // autosave included, always go through. Example: at waitSaveTimer 12 an unforced call logs
        // a wait of 18.00s.
        if (waitSaveTimer < waitLimitTime)
        {
            if (forceSave == false) {
                Debug.Log("saving too often. waiting " + (waitLimitTime - waitSaveTimer).ToString("f2") + "s.");
                return;
            }
        }

        // Each call gathers fresh strings from GameManager and the first 51 towers; listTowers
        // must hold at least 51 entries or indexing throws before anything is stored.
        GameManagerData = GameManager.Instance.saveData();
        Tower0Data = TowerManager.Instance.listTowers[0].saveData();
        Tower1Data = TowerManager.Instance.listTowers[1].saveData();
        Tower2Data = TowerManager.Instance.listTowers[2].saveData();
        Tower3Data = TowerManager.Instance.listTowers[3].saveData();
        Tower4Data = TowerManager.Instance.listTowers[4].saveData();
        Tower5Data = TowerManager.Instance.listTowers[5].saveData();
        Tower6Data = TowerManager.Instance.listTowers[6].saveData();
        Tower7Data = TowerManager.Instance.listTowers[7].saveData();
        Tower8Data = TowerManager.Instance.listTowers[8].saveData();
        Tower9Data = TowerManager.Instance.listTowers[9].saveData();
        Tower10Data = TowerManager.Instance.listTowers[10].saveData();
        Tower11Data = TowerManager.Instance.listTowers[11].saveData();
        Tower12Data = TowerManager.Instance.listTowers[12].saveData();
        Tower13Data = TowerManager.Instance.listTowers[13].saveData();
        Tower14Data = TowerManager.Instance.listTowers[14].saveData();
        Tower15Data = TowerManager.Instance.listTowers[15].saveData();
        Tower16Data = TowerManager.Instance.listTowers[16].saveData();
        Tower17Data = TowerManager.Instance.listTowers[17].saveData();
        Tower18Data = TowerManager.Instance.listTowers[18].saveData();
        Tower19Data = TowerManager.Instance.listTowers[19].saveData();
        Tower20Data = TowerManager.Instance.listTowers[20].saveData();
        Tower21Data = TowerManager.Instance.listTowers[21].saveData();
        Tower22Data = TowerManager.Instance.listTowers[22].saveData();
        Tower23Data = TowerManager.Instance.listTowers[23].saveData();
        Tower24Data = TowerManager.Instance.listTowers[24].saveData();
        Tower25Data = TowerManager.Instance.listTowers[25].saveData();
        Tower26Data = TowerManager.Instance.listTowers[26].saveData();
        Tower27Data = TowerManager.Instance.listTowers[27].saveData();
        Tower28Data = TowerManager.Instance.listTowers[28].saveData();
        Tower29Data = TowerManager.Instance.listTowers[29].saveData();
        Tower30Data = TowerManager.Instance.listTowers[30].saveData();
        Tower31Data = TowerManager.Instance.listTowers[31].saveData();
        Tower32Data = TowerManager.Instance.listTowers[32].saveData();
        Tower33Data = TowerManager.Instance.listTowers[33].saveData();
        Tower34Data = TowerManager.Instance.listTowers[34].saveData();
        Tower35Data = TowerManager.Instance.listTowers[35].saveData();
        Tower36Data = TowerManager.Instance.listTowers[36].saveData();
        Tower37Data = TowerManager.Instance.listTowers[37].saveData();
        Tower38Data = TowerManager.Instance.listTowers[38].saveData();
        Tower39Data = TowerManager.Instance.listTowers[39].saveData();
        Tower40Data = TowerManager.Instance.listTowers[40].saveData();
        Tower41Data = TowerManager.Instance.listTowers[41].saveData();
        Tower42Data = TowerManager.Instance.listTowers[42].saveData();
        Tower43Data = TowerManager.Instance.listTowers[43].saveData();
        Tower44Data = TowerManager.Instance.listTowers[44].saveData();
        Tower45Data = TowerManager.Instance.listTowers[45].saveData();
        Tower46Data = TowerManager.Instance.listTowers[46].saveData();
        Tower47Data = TowerManager.Instance.listTowers[47].saveData();
        Tower48Data = TowerManager.Instance.listTowers[48].saveData();
        Tower49Data = TowerManager.Instance.listTowers[49].saveData();
        Tower50Data = TowerManager.Instance.listTowers[50].saveData();

        // Serializes the whole component, including the strings just gathered and onTutNum;
        // loadData expects exactly this ASCII, CLZF2 and base64 chain.
        string data = JsonUtility.ToJson(this);
        string encodedSave = Convert.ToBase64String(CLZF2.Compress(Encoding.ASCII.GetBytes(data)));

        // The "n0" format adds group separators and no decimals, so 1234567 gold reads "1,234,567"
        // under an English culture.
        string resourceString = "Gold: " + GameManager.Instance.resGold.ToString("n0") + " // BPs: " + GameManager.Instance.resBps.ToString("n0") + " // Gems: " + GameManager.Instance.resGems.ToString("n0");

        // The save string and plain stat values go to the server as public user data in one
        // request; without a connection this save skips the server and only starts a new login.
        if (LoginManager.Instance.isConnectedPlayfab == true)
        {
            //playfab save / hardcoded to make it work for Kongregate
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest()
            {
                Permission = UserDataPermission.Public,
                Data = new Dictionary<string, string>() {
                    {"UserData", encodedSave},
                    {"HighestWave", GameManager.Instance.statHighestWave.ToString("0")},
                    {"TimePlayed", GameManager.Instance.statTimePlayed.ToString("0")},
                    {"MoneySpent", GameManager.Instance.statMoneySpent.ToString("0")},
                    {"Resources", resourceString},
                    {"AutoBanned", GameManager.Instance.isAutoBanned.ToString()}
                }
            },
            result => {
                Debug.Log("saved data (server)");
            }, error => {
                Debug.Log("failed save (server) / code = " + error.Error);
                Debug.Log(error);
                // Only expired or invalid sessions clear the connected flag and log in again;
                // other errors are just logged, and the server copy stays as it was until a later
                // save.
                if (error.Error == PlayFabErrorCode.AuthTokenExpired || error.Error == PlayFabErrorCode.NotAuthenticated || error.Error == PlayFabErrorCode.InvalidSessionTicket)
                {
                    LoginManager.Instance.isConnectedPlayfab = false;
                    LoginManager.Instance.loginToPlayFab();
                }
            });
        }
        else { LoginManager.Instance.loginToPlayFab(); }

        //local save
        Debug.Log("saved data (local)");
        // The local copy is written on every save that passes the checks above, whether or not the
        // server call was made or succeeded.
        PlayerPrefs.SetString("UserData", encodedSave);
        PlayerPrefs.Save();

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            if (LoginManager.Instance.PlayerLoggedIntoKongregate == true)
            {
                // These totals are passed to the hosting page through ExternalCall only on WebGL
                // and only when LoginManager reports a login there.
                Application.ExternalCall("kongregate.stats.submit", "Highest Wave", GameManager.Instance.statHighestWave);
                Application.ExternalCall("kongregate.stats.submit", "Total Waves", GameManager.Instance.statTotalWaves);
                Application.ExternalCall("kongregate.stats.submit", "Enemies Killed", GameManager.Instance.statEnemiesKilled);
                Application.ExternalCall("kongregate.stats.submit", "Epic Bosses Killed", GameManager.Instance.statEpicBossesKilled);
            }
        }

        Debug.Log("last save was " + waitSaveTimer.ToString("f2") + "s ago");
        // Resetting here restarts both the unforced-save limit and the autosave countdown.
        waitSaveTimer = 0;
    }

    private void Update()
    {
        // Nothing counts until SceneLoadManager reports the game loaded, so no autosave can fire
        // during login or scene loading.
        if(SceneLoadManager.Instance == null) { return; }
        if (SceneLoadManager.Instance.gameIsLoaded == false) { return; }

        waitSaveTimer += Time.deltaTime;
        forceSaveTimer += Time.deltaTime;

        // saveData(true) resets waitSaveTimer, giving one save every 30 seconds; while onTutNum is
        // below 99 saveData returns before resetting it, so this call repeats every frame until
        // then.
        if (waitSaveTimer >= waitLimitTime) { saveData(true); } //autosave happens if it is longer than however many seconds

        // Grows by frame time from its start of 30 with no cap or reset here.
        lastReconnectAttempt += Time.deltaTime;
    }

    public void updatePlayfabDisplayName(string _name)
    {
        // Only logs the outcome; nothing else changes whether the call succeeds or fails.
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = _name
        }, result => { Debug.Log("successfully updated display name"); }, error => { Debug.Log("failed to update display name"); });
    }
}
