/*
 * Shows the popup for a lost level. It is set up in Initialize rather than Awake: buttons are
 * wired, Start computes the initial size and position, and localization is subscribed. InitInfo
 * shows the dialog, fills the score, title and task hint, ends the session, takes one life and
 * sends analytics. Retrying opens BoosterHelp when exactly one life remains, and otherwise
 * restarts the level through LevelStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailed : Dialog {

	private static LevelFailed _instance;
	public Image popupBG;
	public Button buttonRetryIdle;
	public Text textFieldRetry;
	public Image hintBG;
	public Button buttonScoresTimeIdle;
	public Button buttonScoresIdle;
	public Button buttonIngradientsIdle;
	public Button buttonBlockersIdle;
	public Image targetBG;
	public Text tf_hint;
	public Text tf_target;
	public Text tf_scoreLabel;
	public Text tf_title;
	public Text tf_message;
	public Image sadly;

	public static LevelFailed Instance {
		get {
			if(_instance == null) {
				SetInstance(out _instance);
			}
			return _instance;
		}
	}

	public override void Initialize() {
		_instance = this;
		destroyable = false;

		buttonClose = gameObject.transform.FindChild ("buttonClose").GetComponent<Button>();
		buttonRetryIdle.onClick.AddListener(OnTryAgain);
		// The close button gets two handlers, a click sound from ReturnToMap and the hiding of the
		// high-score panel.
		buttonClose.onClick.AddListener(ReturnToMap);
		buttonClose.onClick.AddListener(HideHighScores);

		// Called directly so scale and position are ready as soon as the dialog is initialized.
		Start();

		base.Initialize();

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	public void UpdateLocalization() {
		tf_scoreLabel.text = Localization.t("level_failed_score");
		textFieldRetry.text = Localization.t("retry");
	}

	protected override void Start() {
		base.Start();
		setScale();
		setCenterPos();
	}

	/// <summary>
	/// The size comes from the popupBG field in landscape and from the child named popupBG in
	/// portrait. The scale is 0.9 times the smaller of the width and height ratios.
	/// </summary>
	protected override void setScale(){
		Transform background = gameObject.transform.FindChild ("popupBG");
		Image imageBackground = background.gameObject.GetComponent<Image>();   

        int widthBG, heightBG;

        if (Screen.width > Screen.height)
        {
            widthBG = (int)popupBG.rectTransform.sizeDelta.x;
            heightBG = (int)popupBG.rectTransform.sizeDelta.y;
        }
        else
        {
            widthBG = (int)imageBackground.rectTransform.sizeDelta.x;
            heightBG = (int)imageBackground.rectTransform.sizeDelta.y;
        }   

		float proportionW = (float)Screen.width/(float)widthBG;
		float proportionH = (float)Screen.height/(float)heightBG;
		float proption = Mathf.Min (proportionW*0.9f,proportionH*0.9f);			

		RectTransform rec = gameObject.GetComponent<RectTransform>();
		rec.localScale = new Vector3 (proption, proption, 1);
	}

	/// <summary>
	/// Uses the same formula in both orientations: X centres the scaled width, and Y adds half the
	/// scaled height to the screen middle. It depends on setScale having run first.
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
			X = (int)(Screen.width / 2 - imageBackground.rectTransform.sizeDelta.x / 2 * scalePopupX);
			Y = (int)(Screen.height / 2 + imageBackground.rectTransform.sizeDelta.y / 2 * scalePopupY);	
		} else {
			X = (int)(Screen.width / 2 - imageBackground.rectTransform.sizeDelta.x / 2 * scalePopupX);
			Y = (int)(Screen.height/2 + imageBackground.rectTransform.sizeDelta.y * scalePopupY/2);			
		}

		rec.position = new Vector3 (X, Y, 0);
	}

	private void HideHighScores() {
		HighScores.Instance.HideThis();
	}

	public override void OnScreenSizeChanged() {
		if(gameObject.activeSelf) {
			setScale ();
			setCenterPos ();
		}
	}

	internal void InitInfo() {
		Map.Instance.fromLevelCompleted = false;
		SoundCollection.PlayMusic("menu_music");
		SoundControl.playSound("sound_level_failed");
        gameObject.SetActive(true);
        // Called after activation, because OnScreenSizeChanged skips an inactive object.
        OnScreenSizeChanged();

        DialogManager.ShowDialog(this);
        tf_target.text = Scores.current.ToString();
        tf_title.text = Localization.t("level_failed_title", GameLevel.current.id);
        tf_hint.text = Localization.t("level_failed_ingame_task" + GameLevel.current.taskId, GameLevel.current.scoresStars[0]);
        Main.user.hasActiveSession = false;
		// One life is taken for each failure. Retry logic in OnTryAgain reads the reduced value.
		Main.user.lives--;
		// Errors from refreshing the map chips are swallowed so that the analytics and map focus
		// below still run.
		try{
			Map.Instance.UpdateLevelChips();
		}catch(System.Exception){

		}

		// IsLastExitFromLevel is read before UseParamExitLevel resets it. Swapping these two lines
		// would always report the reset value.
		EventAnalysis.LevelFailed (GameLevel.current.id, !ExitGamePopup.Instance.IsLastExitFromLevel);
		ExitGamePopup.Instance.UseParamExitLevel ();	//сбрасывем параметр выхода из игры в начальное состояние

		EventAnalysis.TrackOrientation ();



		// A one-off event only for level ids below 2. It is remembered through the PlayerPrefs key
		// "LoseLevel_<id>".
		if(GameLevel.current.id<2 && !PlayerPrefs.HasKey("LoseLevel_" + GameLevel.current.id)){
			EventAnalysis.Events("Unic_Lose_Level", "level", GameLevel.current.id.ToString(), "count_match", Globals.count_match.ToString(), "first", Globals.unic_start.ToString(), "ident", MeltaviaTrackingController.GetId(), "versionOS", MeltaviaTrackingController.GetVersion());
			PlayerPrefs.SetInt("LoseLevel_" + GameLevel.current.id, 1);
		}

		Map.Instance.SetFocus(Main.user.levelsHistory.Count);
	}

	public void ReturnToMap() {
		SoundCollection.PlaySound("sound_click_button");
	}
    	
	/// <summary>
	/// Hides the dialog before opening the next screen. For example, 2 lives drop to 1 on failure,
	/// so the retry opens BoosterHelp instead of LevelStart.
	/// </summary>
	public void OnTryAgain() {

		SoundCollection.PlaySound("sound_click_button");
		HighScores.Instance.HideThis();

        DialogManager.HideDialog(this);

		if(Main.user.lives==1) {
			BoosterHelp.Instance.InitInfo();
		} else {
			LevelStart.Instance.InitInfo(GameLevel.current.id);
		}
	}
        
	#region Destroy
	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		HighScores.Instance.DestroyDialog();
		_instance = null;
		base.DestroyDialog();
	}
	#endregion


}
