/*
 * Shows the popup for a won level. InitInfo records the score in the player's history, updates the
 * map, sends analytics and push tags, and then shows the dialog with its staggered star animation.
 * Awake wires the next and close buttons and localization. The popup is sized by setScale and then
 * positioned by setCenterPos, which reads the scale just written. Both run from Start, and from
 * OnScreenSizeChanged only while the object is active. The shared HighScoresVertical panel is
 * moved under this popup, and its height feeds the portrait size.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class LevelCompleted : Dialog {
    public Image popupBG;
    public Button buttonNextIdle;
    public Text textFieldNext;
    public Image targetBG;
    public Text textFieldTarget;
    public Text textFieldTitle;
    public Text bestscoreTarget, bestscoreTitle;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public Text textFieldScoreLabel;
    public Image funny;

    /// <summary>
    /// Filled in Awake from star1, star2 and star3 in that order. SetStars indexes it by star
    /// number minus one.
    /// </summary>
    private GameObject[] stars;

    /// <summary>
    /// Cleared on every InitInfo and set only by OnButtonNextClick, which both the next button and
    /// the close button call. It tells whether the popup was left that way since it last opened.
    /// </summary>
    internal static bool fromNextButton = false;
    private static LevelCompleted _instance = null;
	/// <summary>
	/// InitInfo adds this dialog and OnHide removes it, so the end-game event fires only for a hide
	/// that follows an InitInfo.
	/// </summary>
	public List<Dialog> dialogsToClose = new List<Dialog>();
        
    /// <summary>
    /// Resolved lazily through SetInstance until Awake stores the live component. DestroyDialog
    /// clears it again, so the next access resolves anew.
    /// </summary>
    public static LevelCompleted Instance {
        get {
            if(_instance == null) {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }
       
    public override void Awake() {
        _instance = this;
        buttonClose = gameObject.transform.FindChild("buttonClose").GetComponent<Button>();
        stars = new GameObject[]{star1, star2, star3};
        buttonNextIdle.onClick.AddListener(OnButtonNextClick);
        buttonClose.onClick.AddListener(HideHighScores);

        base.Awake();

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        buttonClose.onClick.AddListener(HideHighScores);
        // After base.Awake the close button also runs OnButtonNextClick, so closing leads to the
        // map just as the next button does.
        buttonClose.onClick.AddListener(OnButtonNextClick);
    }

	protected override void Start(){
		base.Start ();
		setScale ();
		setCenterPos ();
	}
                 
	/// <summary>
	/// In landscape the size comes from the popupBG field. In portrait it comes from the child
	/// named popupBG, plus half the height of the HighScoresVertical panel placed inside this
	/// popup. The scale is 0.9 times the smaller screen-to-size ratio. For example, on a 1920x1080
	/// screen with a 1000x800 background, the ratios are 1.92 and 1.35, so the scale is min(1.728,
	/// 1.215) = 1.215.
	/// </summary>
	protected override void setScale(){
		Transform background = gameObject.transform.FindChild ("popupBG");
		Image imageBackground = background.gameObject.GetComponent<Image>();   

		int widthBG, heightBG;

		if(Screen.width>Screen.height){					
			widthBG =(int)popupBG.rectTransform.sizeDelta.x;
			heightBG = (int)popupBG.rectTransform.sizeDelta.y;
		} else {				
			widthBG =(int)imageBackground.rectTransform.sizeDelta.x;
			heightBG = (int)imageBackground.rectTransform.sizeDelta.y + (int)HighScoresVertical.Instance.popupBG.rectTransform.sizeDelta.y/2;
		}   

		float proportionW = (float)Screen.width/(float)widthBG;
		float proportionH = (float)Screen.height/(float)heightBG;
		float proption = Mathf.Min (proportionW*0.9f,proportionH*0.9f);			

		RectTransform rec = gameObject.GetComponent<RectTransform>();
		rec.localScale = new Vector3 (proption, proption, 1);
	}

	/// <summary>
	/// Must run after setScale, because it reads the scale that setScale wrote. X is half the
	/// screen width minus half the scaled width, and Y is half the screen height plus half the
	/// scaled height, which centres a top-left-pivoted popup. Example: 1920 wide, 1000 wide popup
	/// at scale 1.215 gives X = 960 - 607.5, truncated to 352. Portrait also subtracts a quarter of
	/// the scale from Y.
	/// </summary>
	protected override void setCenterPos(){

		RectTransform rec = gameObject.GetComponent<RectTransform>();
		rec.position = new Vector3 (0,0,0);

		float scalePopupX = rec.localScale.x;
		float scalePopupY = rec.localScale.y;
		Transform background = gameObject.transform.FindChild ("popupBG");
		Image imageBackground = background.gameObject.GetComponent<Image>();  
		int X, Y;


		bool isH = Screen.width > Screen.height;
		if (isH) {
			X = (int)(Screen.width / 2 - popupBG.rectTransform.sizeDelta.x / 2 * scalePopupX);
			Y = (int)(Screen.height / 2 + imageBackground.rectTransform.sizeDelta.y / 2 * scalePopupY);	
		} else {
			X = (int)(Screen.width / 2 - imageBackground.rectTransform.sizeDelta.x / 2 * scalePopupX);
			Y = (int)(Screen.height/2 + imageBackground.rectTransform.sizeDelta.y/2*scalePopupY - scalePopupY / 4);			
		}

		rec.position = new Vector3 (X, Y, 0);
	}
	
	
                
	/// <summary>
	/// Registered on the close button so the high-score panel is hidden with a click sound.
	/// </summary>
	private void HideHighScores() {
		SoundCollection.PlaySound("sound_click_button");
		HighScores.Instance.HideThis();
	}

    public void UpdateLocalization() {
        textFieldTitle.text = Localization.t("popup_level_completed_title");
        textFieldScoreLabel.text = Localization.t("popup_level_completed_score_title");
        textFieldNext.text = Localization.t("button_next");
		bestscoreTitle.text = Localization.t("title_high_score")+":";
    }

    /// <summary>
    /// Closes both the high-score panel and this dialog.
    /// </summary>
    internal override void OnBtnCloseClick() {
        SoundCollection.PlaySound("sound_click_button");
        HighScores.Instance.HideThis();
        DialogManager.HideDialog(this);
    }

    /// <summary>
    /// Runs when a level is won, and its order matters. firstTime is read before the history
    /// changes, the best score is shown only after it is updated, and the storage save comes last.
    /// </summary>
    internal void InitInfo() {
        Map.Instance.fromLevelCompleted = true;
        fromNextButton = false;
        SoundControl.playSound("sound_level_complete");
        SoundCollection.PlayMusic("menu_music");
        textFieldTarget.text = Scores.current.ToString();
        SetStars(GameLevel.GetStarsCount(Scores.current));
		// True when the history has fewer entries than the level id, meaning this level has no
		// stored score yet.
		GameLevel.current.firstTime = Main.user.levelsHistory.Count < GameLevel.current.id;
		dialogsToClose.Add (this);
		BoosterUnlocked.Instance.InitInfo();
		EpisodeComplete.Instance.InitInfo();

		EventAnalysis.TrackWinLevel (GameLevel.current.id);

		// levelsHistory holds one best score per level at index id - 1. An unrecorded level is
		// appended, which lands at id - 1 when the count is exactly id - 1 (count 4, id 5 goes to
		// index 4). Otherwise the stored value is raised only when beaten: a stored 1200 becomes
		// 1500, but stays 1200 against a score of 900.
		if(Main.user.levelsHistory.Count < GameLevel.current.id) {
            Main.user.levelsHistory.Add(Scores.current);
		} else if (Main.user.levelsHistory[GameLevel.current.id - 1] < Scores.current) {
            Main.user.levelsHistory[GameLevel.current.id - 1] = Scores.current;
		}

		bestscoreTarget.text = Main.user.levelsHistory[GameLevel.current.id - 1].ToString() ;
            
        Main.user.hasActiveSession = false;
        gameObject.SetActive(true);
        // Made the first sibling so the high-score panel is drawn behind the popup's own contents.
        HighScoresVertical.Instance.transform.SetParent(transform);
        HighScoresVertical.Instance.transform.SetAsFirstSibling();
        // Called after SetActive(true), because OnScreenSizeChanged does nothing while the object
        // is inactive.
        OnScreenSizeChanged();
        
        DialogManager.ShowDialog(this);
        
        //сообщаем всем о прохождении уровне
        OneSignal.SendTag("passed_level",GameLevel.current.id.ToString());
		// Focuses the map on the entry whose number equals the count of levels in the history.
		Map.Instance.SetFocus (Main.user.levelsHistory.Count);
		Map.Instance.UpdateEpisodes ();

		// A one-off event only for level ids below 2. It is remembered through the PlayerPrefs key
		// "WinLevel_<id>", so it is sent at most once per device.
		if (GameLevel.current.id < 2 && !PlayerPrefs.HasKey (string.Concat ("WinLevel_", GameLevel.current.id))) {
			EventAnalysis.Events ("Unic_Win_Level", "level", GameLevel.current.id.ToString(), "count_match", Globals.count_match.ToString(), "first", Globals.unic_start.ToString(), "ident", MeltaviaTrackingController.GetId(), "versionOS", MeltaviaTrackingController.GetVersion());
			PlayerPrefs.SetInt (string.Concat ("WinLevel_", GameLevel.current.id), 1);
		}

        EventAnalysis.LevelCompliteAds();

		EventAnalysis.TrackOrientation ();
		LocalStorage.Save ();
    }

	private void OnLevelsSyncronized(JSONObject obj){
	}

	
	private void OnButtonNextClick() {
        SoundCollection.PlaySound("sound_click_button");
        HighScores.Instance.HideThis();
        StatusBar.Instance.ShowMap();
		fromNextButton = true;
		
        DialogManager.HideDialog(this);
    }
    
    public void ShowNextLevel(int levelId) {
        LevelStart.Instance.InitInfo(levelId);
    }
        
    /// <summary>
    /// Hides all stars, then schedules each earned star to appear with its animation and sound at a
    /// delay of starID. Star 1 shows at once, star 2 after 1 and star 3 after 2, playing for
    /// example "sound_level_complete_2star". starID copies i so each closure keeps its own index.
    /// numOfStars must be 0 to 3, the size of stars.
    /// </summary>
    public void SetStars(int numOfStars) {
        Array.ForEach(stars, go => { go.SetActive(false); });
        for(int i = 0; i < numOfStars; i++) {
            int starID = i;
            stars[i].gameObject.SetActive(false);
            SimpleTimer.SetTimeout(() => {
                stars[starID].gameObject.SetActive(true);
                stars[starID].GetComponent<Animator>().SetTrigger("play");
                SoundControl.playSound("sound_level_complete_" + (starID + 1) + "star");
            }, 1*starID);
        }
    }

	/// <summary>
	/// Fires EndGameDialogClosed only for the first hide after an InitInfo, because the entry is
	/// removed here.
	/// </summary>
	public override void OnHide(){
		if (dialogsToClose.Contains (this)) {
			dialogsToClose.Remove (this);

			GameEvents.EndGameDialogClosed();
		}
	}

	public override void OnScreenSizeChanged() {
		if(gameObject.activeSelf) {
			setScale ();
			setCenterPos ();
		}
    }

	/// <summary>
	/// Also destroys the HighScores dialog and clears _instance so Instance resolves again.
	/// </summary>
	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		GameEvents.OnScreenSizeChanged -= OnScreenSizeChanged;

		HighScores.Instance.DestroyDialog();
		_instance = null;
		base.DestroyDialog();
	}

}
