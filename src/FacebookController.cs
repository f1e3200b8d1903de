/*
 * Connects the player to Facebook and loads their profile and friends. Initialize or Login starts
 * FB.Init. Once the SDK is ready, Login either logs in with the email, publish_actions and
 * user_friends permissions or, if the player is already logged in, goes straight to the Graph
 * query. The query result flows through APICallback into LoadData, which fills
 * FacebookInterface.Instance.myself and its friends list and then calls CallServer. Success waits
 * for three completion flags before marking the user logged on and raising onConnectSuccess. An
 * offline Login or a cancelled login raises onConnectCanceled.
 */
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Net;
using Facebook;

/// <summary>
/// Handles connection and player social.
/// </summary>
public partial class FacebookController {

    private Dictionary<string, object> profile = null;
	public delegate void Callback();
	/// <summary>
	/// Both events start with an empty handler, so they can be raised without checking for
	/// subscribers.
	/// </summary>
	public static event Callback onConnectSuccess = () => { };
	public static event Callback onConnectCanceled = () => { };
	
	private bool isInitialized = false;

	public string lastResponse = string.Empty;

    private string status = "Ready";
	/// <summary>
	/// Asks the Graph API for the player's id, name and a 128x128 picture, plus up to 100 friends
	/// with the same three fields; LoadData and ConvertObjectToEntity rely on this shape.
	/// </summary>
	private string meQueryString = "/v2.2/me?fields=id,name,picture.width(128).height(128),friends.limit(100).fields(name,id,picture.width(128).height(128))";
	public string sidsPlaying =  string.Empty;
	private string scores = string.Empty;
    private int mobile = 1;
	System.Text.RegularExpressions.Regex isOnServer = new System.Text.RegularExpressions.Regex(@"^\d+$");
	/// <summary>
	/// One flag per loading step, indexed by Success's param minus one, so param must be 1 to 3.
	/// </summary>
	private bool[] loadingProcessing = new bool[3];
	public bool isConnectedToInternet = true;
	public bool lastIsConnectedToInternet = true;
	public bool wasNotifiedNetwork = false;
	public event Action OnInternetChecked;


	public void Initialize() {
        try
        {
            FB.Init(InitializeSuccess, OnHideUnity);
        }
        catch (Exception err)
        {
            Debug.Log(err);
        }

	}
	/// <summary>
	/// Callback passed to FB.Init by Initialize. The installFB key makes FB.ActivateApp run only
	/// while that key is not yet stored on the device.
	/// </summary>
	public void InitializeSuccess() {
		isInitialized = true;
		Debug.Log("Facebook initialized succesfully");
		if(Welcome.Instance != null) {
			Welcome.Instance.OnInitialize();
		}

        if (!PlayerPrefs.HasKey("installFB"))
        {
            FB.ActivateApp();
            PlayerPrefs.SetInt("installFB", 0);
        }

	}

    
    /// <summary>
    /// When the SDK is not yet initialized, init runs with OnInitComplete as its callback, and that
    /// callback does the login-or-fetch step; otherwise that step runs here directly. isInitialized
    /// is set true right after the init call, even when FB.Init threw and status holds the message.
    /// </summary>
    public void Login() {
        if (IsConnectionToServerOk()) {
            if (!isInitialized) {
                try {
                    FB.Init(OnInitComplete, OnHideUnity);
                }
                catch (Exception ex) {
                    status = ex.Message;	
                }
                isInitialized = true;
            }
            else {
                if (!FB.IsLoggedIn) {
                    FB.Login("email,publish_actions,user_friends", LoginCallback);
                }
                else {
                    GetFriends();
                }
            }
        }
        else {
			onConnectCanceled();
			Alert.Instance.ShowMessage(Localization.t("no_internet"),"",null);
        }

    }

	/// <summary>
	/// Only Unity's reachability flag is checked; no request goes to a server. When the result
	/// differs from the previous call, wasNotifiedNetwork is cleared so the change can be reported
	/// again.
	/// </summary>
	public bool IsConnectionToServerOk() {
		lastIsConnectedToInternet = isConnectedToInternet;
		isConnectedToInternet = false;
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			isConnectedToInternet = true;
		}
		if(lastIsConnectedToInternet != isConnectedToInternet) {
			wasNotifiedNetwork = false;
		}
		return isConnectedToInternet;
	}

	/// <summary>
	/// Blocks for up to 3000 ms. A response returned without an exception yields the fixed string
	/// "sucess" whatever its body; exceptions, including timeouts and error status codes, yield an
	/// empty string.
	/// </summary>
	public string GetHtmlFromUri(string resource) { 
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource); 
		req.Timeout = 3000;
		try { 
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse()) { 
				Debug.Log(resp.StatusCode);
				return "sucess"; 
			} 
		} catch (Exception ex) { 
			Debug.Log(ex); 
			return string.Empty; 
		} 
	}

	/// <summary>
	/// Clearing isInitialized makes the next Login run FB.Init again and reach the login through
	/// OnInitComplete.
	/// </summary>
	internal void Logout() {
		FB.Logout ();
		Main.user.isLoggedOn = false;
		
		isInitialized = false;
		ServerAPI.startGameCalled = false;
		Debug.Log ("logged out");
	}

	private void OnInitComplete() {
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		if(!FB.IsLoggedIn) {
			FB.Login("email,publish_actions,user_friends", LoginCallback);
        } else {
			GetFriends();
		}
        status = "Friend Selector called";
	}

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    /// <summary>
    /// An SDK error is only logged. A result with no error but no logged-in user counts as the
    /// player cancelling. On success the analytics level is the count of levels in history plus
    /// one, so 4 finished levels report level 5.
    /// </summary>
    void LoginCallback(FBResult result) {

		if (result.Error != null) {
			Debug.Log("Error Response:\n" + result.Error);
		} else if (!FB.IsLoggedIn) {
			onConnectCanceled();
			Debug.Log("Login cancelled by Player");
		} else {
			Debug.Log("Login was successful!");
			GetFriends();
			EventAnalysis.Events("FBConnect_Success", new string[] {"level", (Main.user.levelsHistory.Count + 1).ToString()});
			MeltaviaTrackingController.SendFBLogin(FB.UserId);
		}
	}

	private void GetFriends() {
		Debug.Log("\nCalling friends...");
        FB.API(meQueryString, HttpMethod.GET, APICallback);
	}

    /// <summary>
    /// An error is appended to lastResponse and ends the chain, so LoadData and CallServer do not
    /// run.
    /// </summary>
    private void APICallback(FBResult result) {
        if (result.Error != null)
        {
            lastResponse = lastResponse + "\nError: " + result.Error;
			Debug.Log(result.Error);
            return;
        }
        Debug.Log("\nNo Errors");
        LoadData(result.Text);
    }

	/// <summary>
	/// The same response text is parsed twice, once for the profile and once for the friends list.
	/// The friends list is rebuilt from scratch, so entries from an earlier login are dropped.
	/// </summary>
	private void LoadData(string text) {
		profile = FacebookUtils.DeserializeJSONProfile(text);
		FacebookInterface.Instance.myself = ConvertObjectToEntity(profile);
		
		List<object> friends = null;
		friends = FacebookUtils.DeserializeJSONFriends(text);
		
		Debug.Log("\nFriends converted, trying to save");
		
		FacebookInterface.Instance.friends = new List<FacebookEntity>();
		foreach(object friend in friends) {
			FacebookInterface.Instance.friends.Add(ConvertObjectToEntity(friend));
		}
		
		Debug.Log("\nFriends saved");

		CallServer();
	}

	/// <summary>
	/// Each call marks step param as done; only the call that sets the last of the three flags goes
	/// on. firstConnect is cleared and saved before onConnectSuccess is raised.
	/// </summary>
	private void Success(int param) {
		loadingProcessing[param - 1] = true;
		foreach(bool processing in loadingProcessing) {
			if(!processing) {
				return;
			}
		}
		Main.user.isLoggedOn = true;
		if(Main.user.firstConnect) {
			Debug.Log("Нou received a gift");
			Main.user.firstConnect = false;
			GameEvents.OnFirstConnect();
			LocalStorage.Save();
		}

		onConnectSuccess();
	}

	/// <summary>
	/// Expects a dictionary with name, id and picture.data.url; a missing key throws. The first
	/// word of the name goes into LastName and the rest into FirstName: "Alpha Beta Gamma" gives
	/// LastName "Alpha" and FirstName "Beta Gamma". A single word "Alpha" gives spaceIndex 5,
	/// LastName "Alpha" and an empty FirstName, and Math.Min keeps the substring start in range.
	/// </summary>
	private FacebookEntity ConvertObjectToEntity(System.Object friend) {
		Dictionary<string, object> friendData = (Dictionary<string, object>) friend;
		string fullName = (string) friendData["name"];
		FacebookEntity entity = new FacebookEntity();
		entity.Id = friendData["id"].ToString();
		int spaceIndex = fullName.IndexOf(' ');
		if (spaceIndex < 0) spaceIndex = fullName.Length;
		entity.LastName = fullName.Substring(0, spaceIndex);
		entity.FirstName = fullName.Substring(Math.Min(spaceIndex + 1, fullName.Length));
		Dictionary<string, object> pictureData = (Dictionary<string, object>)friendData["picture"];
		Dictionary<string, object> data = (Dictionary<string, object>)pictureData["data"];
		entity.ImageUrl = (string) data["url"];

		return entity;
	}

    public void EnterGame() {
        if (Main.user.isLoggedOn) {
            FB.AppEvents.LogEvent("enter_game");
            Debug.Log("Facebook EnterDame method successed\n");
            
        }
    }

    /// <summary>
    /// The level number is sent as the lvl parameter; the default 0 is sent as is.
    /// </summary>
    public void LevelFailed(int lvl = 0) {
        if (Main.user.isLoggedOn) {
            Dictionary<string, object> tutorialParameters = new Dictionary<string, object>();
            tutorialParameters.Add("lvl", lvl);
            FB.AppEvents.LogEvent("level_failed",null,tutorialParameters);
            Debug.Log("Facebook LevelFailed method successed\n");
        }
    }

    public void MainMenu() {
        if (Main.user.isLoggedOn) {
            FB.AppEvents.LogEvent("main_menu");
            Debug.Log("Facebook MainMenu method successed\n");
        }
    }
	
	public void SendNotifications(string DirectRequestTo) {
		Debug.Log("SendNotifications method called");
		// DirectRequestTo is a comma-separated list of user ids, so "12,34" becomes the two
		// recipients "12" and "34".
		FB.AppRequest(
			Localization.t("direct_request_message"),
			(OGActionType)null,
			null,
			DirectRequestTo.Split(new[] {','}),
			string.Empty,
			Localization.t("direct_request_title"),
			SendedNotificationResponse
		);
	}

	private void SendedNotificationResponse(FBResult result) {
		Debug.Log("SendedNotificationResponse");
		if (result.Error != null) {
			lastResponse = lastResponse + "\nError: " + result.Error;
			Debug.Log(result.Error);
			return;
		}
		Debug.Log("\nNotification sended");
	}

}
