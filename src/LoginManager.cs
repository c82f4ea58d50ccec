/*
 * Logs the player into PlayFab through one persistent object, picking the route by platform:
 * Android device id, Kongregate on WebGL, or a fixed email login elsewhere. On WebGL the page
 * calls back into this object by GameObject name, first OnKongregateAPILoaded and then
 * OnKongregateUserInfo, and only a non-guest user goes on to the PlayFab request. Either PlayFab
 * outcome lands in OnLoginSuccess or OnLoginFailure, which record the connection state and call
 * DataManager.loadData unless GameScene is active.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoginManager : MonoBehaviour {

	/// <summary>
	/// The first instance to wake keeps this slot; any later copy destroys itself in Awake.
	/// </summary>
	public static LoginManager Instance;

	public string AuthToken, KongregateUserId = "0", KongregateUsername;
	/// <summary>
	/// PlayerLoggedIntoKongregate becomes true only for a non-guest user; after that,
	/// loginToPlayFab skips loading the Kongregate API and logs in straight from the stored id and
	/// token.
	/// </summary>
	public bool APIInitialized, PlayerLoggedIntoKongregate;

	private const string GUEST_KONGREGATE_ID = "0";
	private const string GUEST_KONGREGATE_USERNAME = "Guest";

	public string playFabID = "no";

	// Playfab
	public bool isConnectedPlayfab;
	public bool newAccount;

	public GameObject kongGuestPanel;

	public GameObject playfabPanel;

	public Slider loadingSlider;
	public Text loadingText;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		// The page's JavaScript addresses this exact GameObject name through initAPI and
		// SendMessage, so renaming it cuts off the Kongregate callbacks.
		this.gameObject.name = "Login Manager";
	}

	void Start () {
		loginToPlayFab();
	}

	public void loginToPlayFab() {
		Debug.Log("logging into playfab...");

		// Prevents clicking load screen to often attempting to reconnect
		if (DataManager.Instance.lastReconnectAttempt < 30f) {
			Debug.Log("attempting to connect to server too often... waiting " + (30f - DataManager.Instance.lastReconnectAttempt).ToString("f2") + "s");
		} else {
			DataManager.Instance.lastReconnectAttempt = 0f;

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Debug.Log("connecting to server via iphone device id");
			} else if (Application.platform == RuntimePlatform.Android) {

				Debug.Log("connecting to server via android device id");
				// Gets android devie id
				AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

				AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
				AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
				string deviceId = secure.CallStatic<string>("getString", contentResolver, "android_id");

				PlayFabSettings.TitleId = "YOUR_MOBILE_TITLE_ID";
				var request = new LoginWithAndroidDeviceIDRequest() {
					TitleId = "YOUR_MOBILE_TITLE_ID",
					AndroidDeviceId = deviceId,
					CreateAccount = true
				};
				PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailure);

			} else if (Application.platform == RuntimePlatform.WebGLPlayer) {

				Debug.Log("initializing kong api");
				if (!PlayerLoggedIntoKongregate) {
					// Only asks the page to load the API; the login continues when the page calls
					// OnKongregateAPILoaded.
					Application.ExternalEval(@"
					if(typeof(kongregateUnitySupport) != 'undefined'){
		        		kongregateUnitySupport.initAPI('Login Manager', 'OnKongregateAPILoaded');
		      		}else{
						console.log('kongregateUnitySupport undefined');
					}");
				} else {
					PlayFabSettings.TitleId = "YOUR_WEB_TITLE_ID";
					PlayFabClientAPI.LoginWithKongregate(new LoginWithKongregateRequest {
						TitleId = "YOUR_WEB_TITLE_ID",
						KongregateId = KongregateUserId,
						AuthTicket = AuthToken,
						CreateAccount = true
					}, OnLoginSuccess, OnLoginFailure);
				}

			} else {

				Debug.Log("connecting to server via custom test email");
				// custom email
				PlayFabSettings.TitleId = "YOUR_MOBILE_TITLE_ID";
				var requestTest = new LoginWithEmailAddressRequest() {
					TitleId = "YOUR_MOBILE_TITLE_ID",
					Email = "editor@mail.example",
					Password = "YOUR_TEST_PASSWORD"
				};
				PlayFabClientAPI.LoginWithEmailAddress(requestTest, OnLoginSuccess, OnLoginFailure);

			}
		}

	}

	/// <summary>
	/// The listener installed here sends "id|username|token" to OnKongregateUserInfo on each later
	/// Kongregate login, while the direct call handles the user present at load.
	/// </summary>
	public void OnKongregateAPILoaded(string userInfoString) {
		APIInitialized = true;
		Application.ExternalEval(@"
            console.log('adding login handler');
            kongregate.services.addEventListener('login', function(){
                var unityObject = kongregateUnitySupport.getUnityObject();
                var services = kongregate.services;
                var params=[services.getUserId(), services.getUsername(),
                services.getGameAuthToken()].join('|');
                unityObject.SendMessage('Login Manager', 'OnKongregateUserInfo', params);
            });
        ");

        OnKongregateUserInfo(userInfoString);
	}

	public void OnKongregateUserInfo(string userInfoString) {
		// Expects id, username and token in that order; fewer than two '|' separators throw on the
		// missing parts.
		string[] parts = userInfoString.Split('|');

		KongregateUserId = parts[0];
		KongregateUsername = parts[1];
		AuthToken = parts[2];

		// Either the "0" id or the "Guest" name marks a guest, who only sees the guest panel; no
		// PlayFab login is sent until a real login fires the listener again.
		if (KongregateUsername == GUEST_KONGREGATE_USERNAME || KongregateUserId == GUEST_KONGREGATE_ID) {

			kongGuestPanel.SetActive(true);

		} else {

			kongGuestPanel.SetActive(false);

			PlayerLoggedIntoKongregate = true;
			PlayFabSettings.TitleId = "YOUR_WEB_TITLE_ID";
			PlayFabClientAPI.LoginWithKongregate(new LoginWithKongregateRequest {
				TitleId = "YOUR_WEB_TITLE_ID",
				KongregateId = KongregateUserId,
				AuthTicket = AuthToken,
				CreateAccount = true
			}, OnLoginSuccess, OnLoginFailure);

		}
	}

	public void loginKongButton() {
		Application.ExternalEval("kongregate.services.showRegistrationBox()");
	}

	void OnLoginSuccess(LoginResult result) {
		Debug.Log("successfully logged into playfab");

		isConnectedPlayfab = true;

		playFabID = result.PlayFabId;

		// Only a new account gets a display name: the Kongregate username when logged in there,
		// otherwise "NewPlayer".
		if (result.NewlyCreated) {
			newAccount = true;

			if (PlayerLoggedIntoKongregate) {
				DataManager.Instance.updatePlayfabDisplayName(KongregateUsername);
			} else {
				DataManager.Instance.updatePlayfabDisplayName("NewPlayer");
			}
		}

		// With GameScene active, a successful reconnect only updates the flag and id without
		// calling loadData.
		if (SceneManager.GetActiveScene().name != "GameScene") {
			DataManager.Instance.loadData();
		}

	}

	void OnLoginFailure(PlayFabError error) {
		Debug.Log("failed to login to playfab");
		Debug.Log(error);

		isConnectedPlayfab = false;

		// Outside GameScene, WebGL stops at the PlayFab panel while other platforms still call
		// loadData with isConnectedPlayfab false.
		if (SceneManager.GetActiveScene().name != "GameScene") {
			if (Application.platform == RuntimePlatform.WebGLPlayer) {
				playfabPanel.SetActive(true);
			} else {
				DataManager.Instance.loadData();
			}
		}
	}
}
