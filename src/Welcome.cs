/*
 * Start screen with Play and Facebook connect buttons in a wide layout and a tall one, switched
 * and scaled on every screen-size change. Play closes the dialog and routes to an episode's unlock
 * screen or to the next level's start screen. It then shows the daily coin offer, NoAds and the
 * gift notice. Connect starts a Facebook login when the network is reachable, and a successful
 * connect calls Play. DestroyDialog runs the enter-game analytics once per instance and removes
 * every handler subscribed in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class Welcome : Dialog
{
	private static Welcome _instance;
	
	public Image popupBG;
	public Image vertical;
	
	public Button btnPlayVerical;	
	public Text tf_btnPlayVerical;

	public Button btnFBVerical;	
	public Text tf_btnFBVerical;	

	public Button btnPlayHoriz;
	public Text tf_btnPlayHoriz;	

	public Button btnFBHoriz;
	public Text tf_btnFBHoriz;	
	
	/// <summary>
	/// True after InitInfo shows the dialog; false once DestroyDialog runs.
	/// </summary>
	public bool Open;

	public bool destroy;
	
	public GameObject btnMoreHoriz;
	public GameObject btnMoreVertical;

	public GameObject mainMoreGameV;
	public GameObject mainMoreGameH;

	public static Welcome Instance
	{
		get{return _instance;}
	}
	public bool adShowed;
	public override void Awake()
	{		
		_instance = this;
		
		animatedShow = false;
		
		
		btnPlayVerical.onClick.AddListener(Play);
		btnFBVerical.onClick.AddListener(Connect);
		btnFBHoriz.onClick.AddListener(Connect);
		btnPlayHoriz.onClick.AddListener(Play);
		
		base.Awake ();
		
		// The More buttons stay hidden until Chartboost raises eventLoadMoreGames, which calls
		// MoreAppsShow.
		btnMoreVertical.SetActive(false);
		btnMoreHoriz.SetActive(false);

		FacebookController.onConnectSuccess += onConnectSuccess;

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();

		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
		OnScreenSizeChanged();
		
		destroyable = true;
		
		// The connect buttons' animators are enabled half a second after Awake.
		SimpleTimer.SetTimeout(StartAnimator, .5f);
		
		if(ChartboostManager.CM != null)
			ChartboostManager.CM.eventLoadMoreGames += MoreAppsShow;
	}

	void MoreAppsShow()
	{
		btnMoreHoriz.SetActive(true);
		btnMoreVertical.SetActive(true);
	}
	
	protected override void setCenterPos()
	{
		RectTransform rect = base.gameObject.GetComponent<RectTransform>();
		rect.anchoredPosition = new Vector3(0, 0f, 0f);
	}
	
	protected override void setScale()
	{
		float _scale = 1f;
		
		// A wide screen fits popupBG's height; a tall one fits vertical's width. Example: a
		// 1080-wide portrait screen with a 720-wide vertical gives a scale of 1.5.
		if (Screen.width >= Screen.height)
			_scale = Screen.height / popupBG.rectTransform.sizeDelta.y;
		else
			_scale = Screen.width / vertical.rectTransform.sizeDelta.x;
		
		RectTransform rect = base.gameObject.GetComponent<RectTransform>();
		
		rect.localScale = new Vector3(_scale, _scale, 1);
		
	}
		
	public void HideButton (bool state)
	{
		if (btnFBHoriz != null) 
			btnFBHoriz.gameObject.SetActive(state);

		if (btnFBVerical != null)
			btnFBVerical.gameObject.SetActive(state);

		if (btnPlayVerical != null)
			btnPlayVerical.gameObject.SetActive(state);

		if (btnPlayHoriz != null) 
			btnPlayHoriz.gameObject.SetActive(state);


		if (mainMoreGameV != null)
			mainMoreGameV.SetActive (state);

		if (mainMoreGameH != null)
			mainMoreGameH.SetActive (state);
	}

	public void UpdateLocalization()
	{
		tf_btnFBVerical.text = Localization.t("button_connect");
		tf_btnPlayVerical.text = Localization.t("button_play");
		tf_btnPlayHoriz.text = Localization.t("button_play");
		tf_btnFBHoriz.text = Localization.t("button_connect");
	}
	
	public void onConnectSuccess()
	{
		if(btnFBHoriz != null){
			btnFBHoriz.gameObject.SetActive(false);
			// After the connect button hides, the More button moves into its position.
			btnMoreHoriz.GetComponent<RectTransform>().anchoredPosition = btnFBHoriz.GetComponent<RectTransform>().anchoredPosition;
		}
		if(btnFBVerical != null){
			btnFBVerical.gameObject.SetActive(false);
			btnMoreVertical.GetComponent<RectTransform>().anchoredPosition = btnFBVerical.GetComponent<RectTransform>().anchoredPosition;
		}
		Play();
	}

	bool nativeConnect = true;
	
	public void onInitFbFail()
	{
		
		Debug.Log("Init Fb fail");
		Alert.Instance.ShowMessage("Error", "Fail connect to Facebook", Connect);
	}
	
	public void Play()
	{
		// False here means the dialog was closed by Play, so the DestroyDialog call just below
		// skips its daily offer, which Play shows itself further down.
		nativeConnect = false;
		SoundCollection.PlaySound("sound_click_button");
		DialogManager.HideDialog(this);
		DestroyDialog();
		
		// Example for the second branch: unlocked [2], episodeEndLevels[2] = 40 and 40 levels
		// completed open episodes[1]'s unlock screen. Otherwise the next level starts.
		if(Main.user.unlockedEpisodes.Count == 0 && Main.user.levelsHistory.Count == Map.Instance.episodeEndLevels[1])
		{
			Map.Instance.episodes[0].InitInfo();
		}
		else if(Main.user.unlockedEpisodes.Count != 0 && Main.user.levelsHistory.Count != GameConfig.LEVELS_COUNT && Main.user.levelsHistory.Count == Map.Instance.episodeEndLevels[Main.user.unlockedEpisodes[Main.user.unlockedEpisodes.Count - 1]])
		{
			Debug.LogError(Map.Instance.episodeEndLevels[Main.user.unlockedEpisodes[Main.user.unlockedEpisodes.Count - 1]]);
			Map.Instance.episodes[Main.user.unlockedEpisodes.Count].InitInfo();
		}
		else
		{
			// Capped at LEVELS_COUNT, so a player who has finished every level gets the last level
			// again.
			LevelStart.Instance.InitInfo(Main.user.levelsHistory.Count + 1 < GameConfig.LEVELS_COUNT ? Main.user.levelsHistory.Count + 1 : GameConfig.LEVELS_COUNT);
		}

		// Storing today's day of year limits the coin offer to the first Play on each day.
		if(Main.user.LastEnterGame != System.DateTime.Now.DayOfYear)
		{
			OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Coins);
			Main.user.LastEnterGame = System.DateTime.Now.DayOfYear;
		}

		NoAds.Instance.InitInfo();

		NotificationGift.Instance.ShowGift();
		
		LocalStorage.Save();
	}
	
	private void Connect()
	{
		SoundCollection.PlaySound("sound_click_button");
		// Without a network connection the click only plays the sound.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			FacebookInterface.Instance.Login();
			EventAnalysis.Events ("FBConnect_Click", "level", (Main.user.levelsHistory.Count + 1).ToString ());
		}
	}
	
	protected override void Start()
	{
		base.Start();
		gameObject.SetActive(true);
	}
	
    public void OnInitialize()
	{
		// A player who is not logged in to Facebook is left on this screen. A logged-in one
		// reconnects if the server connection is fine and otherwise goes straight to Play.
		if(FB.IsLoggedIn)
		{	
			if(FacebookInterface.Instance.facebookController.IsConnectionToServerOk())
			{
				Connect();
			}
			else
			{
				
				Play();
			}
		}
	}
	
	private void StartAnimator()
	{
		if(btnFBHoriz != null)
			btnFBHoriz.GetComponent<Animator>().enabled = true;
		if(btnFBVerical != null)
			btnFBVerical.GetComponent<Animator>().enabled = true;
	}
	
	public void InitInfo()
	{
		Open = true;
		DialogManager.ShowDialog(this);
	}
	
	public override void OnScreenSizeChanged()
	{
		// True when width is at most height, which shows vertical and hides popupBG.
		bool isHorizontal = Screen.width <= Screen.height;
		if(popupBG != null)
			popupBG.gameObject.SetActive(!isHorizontal);
		if(vertical != null)
			vertical.gameObject.SetActive(isHorizontal);
		
		setScale();
	}
	
	public override void DestroyDialog()
	{
		
		Open = false;
		destroy = true;
		// Play calls HideDialog and then DestroyDialog, so this flag keeps the EnterGame analytics
		// and the offer to one run per instance.
		if (!adShowed) {
			adShowed = true;
			EventAnalysis.EnterGame ();

			if (nativeConnect) {
				if (Main.user.LastEnterGame != System.DateTime.Now.DayOfYear) {
					OfferPopup.Instance.InitInfo (OfferPopup.TypeOffer.Coins);
					Main.user.LastEnterGame = System.DateTime.Now.DayOfYear;
					LocalStorage.Save ();
				}
			}
		}

		// Whichever main game view exists is refreshed for the current screen size.
		if(MainGame.Instance != null)
			MainGame.Instance.OnScreenSizeChanged();
		if(MainGameVertical.Instance != null)
			MainGameVertical.Instance.OnScreenSizeChanged();
		
		btnPlayHoriz.onClick.RemoveListener(Play);
		btnFBHoriz.onClick.RemoveListener(Connect);
		btnFBVerical.onClick.RemoveListener(Connect);
		btnPlayVerical.onClick.RemoveListener(Play);		
		
		// Unsubscribes only when the manager exists and still has handlers.
		if(ChartboostManager.CM != null && ChartboostManager.CM.eventLoadMoreGames != null)
			ChartboostManager.CM.eventLoadMoreGames -= MoreAppsShow;

		FacebookController.onConnectSuccess -= onConnectSuccess;

		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		GameEvents.OnScreenSizeChanged -= OnScreenSizeChanged;

		base.DestroyDialog();
	}
}
