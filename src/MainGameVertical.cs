/*
 * Runs the portrait in-game HUD: score, moves, timer, star thresholds, the score progress bar and
 * the booster bar. Initialize finds child objects by path and subscribes handlers for score,
 * moves, game start, screen size and localization changes; those handlers then update the text and
 * images. When a level starts, OnGameInitializedHandler chooses which widgets show for the task
 * type, stores the star thresholds through SetStars and rebuilds the booster icons. Activating a
 * booster moves its icon under a darkening overlay, and while that overlay is up SetScore lights
 * no stars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class MainGameVertical : Dialog, IMainGame
{
	public GameObject scoreStarPrefab;
	public GameObject info;
	public GameObject stars;
	public Image progress;
	public Text tfMovesNum;
	public Text tfScoreNum;
	public Text tfMoves;
	public Text tfScore;
	public Text tfLevelNumber;
	public GameObject scoresStarsObject;
	public Sprite[] items;
	public Image mainIco;
	public Image icoLevel;
	public SoundSettings menu;
	public GameObject boosters;
	public Image boostersHolder;
	public Image targetScore;
	public Transform puzzleDropPanel;
	public Text tfTarget;
	public Text tfIngridText;
	private List<int> scoresLevels;
	public Image moves;
	public Image timer;
	public Image timerCircle;
	public Text tf_time;
	
	public Image boosterUseInfo = null;
	public Text tf_boosterUseInfo = null;
	
	private float upShiftBoosters = 0.0f;
	private float boostersOrigY;
	
	private static MainGameVertical _instance = null;
	/// <summary>
	/// Resolved lazily through Dialog.SetInstance when still null; Initialize also assigns this
	/// object directly.
	/// </summary>
	public static MainGameVertical Instance
	{
		get {
			if(_instance == null)
			{
				Dialog.SetInstance<MainGameVertical>(out _instance);
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Initialize hides the object on its first run and may hide it again in OnScreenSizeChanged,
	/// so the object is switched on here after it.
	/// </summary>
	public override void Awake()
	{
		Initialize();
		gameObject.SetActive(true);
	}
	
	public void SetBoosterInfo(bool visible, string text = "")
	{
		boosterUseInfo.gameObject.SetActive(visible);
		tf_boosterUseInfo.text = text;
		
	}

	/// <summary>
	/// Reparenting the icon under the boosters overlay (shadow[1]) draws it on top of that overlay.
	/// booster.item2 is linked in UpdateBoostersInfo and shadow is built in Initialize, so both
	/// must have run first.
	/// </summary>
	internal void SetActivatedBooster(Booster booster)
	{
		booster.item2.transform.SetParent(shadow[1].transform);
		booster.item2.PlayOutlineAnimation();
		// Also sets shadowActive, which stops SetScore from lighting stars until
		// UnsetActivatedBooster clears it.
		SetShadow(true);
	}

	internal void UnsetActivatedBooster(Booster booster)
	{
		// Returns the icon to the booster bar it was created in, undoing SetActivatedBooster.
		booster.item2.transform.SetParent(boostersHolder.transform);
		booster.item2.StopOutlineAnimation();
		SetShadow(false);
	}

	public List<GameObject> starsList = new List<GameObject>();
	public GameObject boosterPrefab;
	public BlockerIngridient glassIngridient;
	
	public List<GameObject> shadow;
	
	public Button buttonOff;
	
	public BoosterMenu boosterMain;
	
	public RectTransform BoosterScale;
	
	public TargetsUIView targetView;
	
	[Header("Debug level selectiom:")]
	public Button buttonPlayLevel;
	public InputField inputField;
	public Button winLevel;
	
	public long maxScores;
	public bool shadowActive;
	
	
	/// <summary>
	/// Only the initialized-guarded block runs once. Everything after it runs on each call: child
	/// lookups, the star list, the shadows and the event subscriptions.
	/// </summary>
	public override void Initialize()
	{
		
		_instance = this;
		
		if(!initialized)
		{
			initialized = true;
			dialogName = GetType().Name;
			
			DialogManager.RegisterDialog(this);
			
			gameObject.SetActive(false);
			
			setScale();
			
			GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
			GameEvents.OnScreenSizeChanged += AnimationFix;
		}
		
		animatedShow = false;
		info = gameObject.transform.FindChild("info").gameObject;
		
		stars = info.transform.FindChild("stars").gameObject;
		// Cleared before refilling so repeated calls still leave exactly three stars,
		// ScoreStar_1..3 at indices 0..2, matching the threshold indices.
		starsList.Clear();
		for(int i=1;i<4;i++)
		{
			GameObject star = stars.transform.FindChild("ScoreStar_"+i).gameObject;
			starsList.Add(star);
		}
		
		progress = info.transform.FindChild("progress").gameObject.GetComponent<Image>();
		
		tfScoreNum = info.transform.FindChild("scores/tfScoresNum").gameObject.GetComponent<Text>();
		tfScore = info.transform.FindChild("scores/tfScores").gameObject.GetComponent<Text>();
		
		moves = info.transform.FindChild("moves").gameObject.GetComponent<Image>();
		tfMovesNum = moves.transform.FindChild("tfMovesNum").gameObject.GetComponent<Text> ();
		tfMoves = moves.transform.FindChild ("tfMoves").gameObject.GetComponent<Text> ();
		
		boosters = gameObject.transform.FindChild("boosters").gameObject;
		tfLevelNumber = boosters.transform.FindChild("LevelIco/LevelNumer").GetComponent<Text>();
		icoLevel = boosters.transform.FindChild("LevelIco/ico").GetComponent<Image>();
		
		boostersHolder = boosters.transform.FindChild("boostersHolder").GetComponent<Image>();
		
		targetScore = info.transform.FindChild ("targetScore").gameObject.GetComponent<Image> ();
		tfTarget = targetScore.transform.FindChild ("tfTarget").gameObject.GetComponent<Text> ();

		menu   = boosters.transform.FindChild("menu").gameObject.gameObject.GetComponent<SoundSettings>();
		menu.Awake();
		
		boosterUseInfo = boosters.transform.FindChild("boosterUseInfo").GetComponent<Image>();
		tf_boosterUseInfo = boosterUseInfo.transform.FindChild("tf_discription").GetComponent<Text>();
		
		// Index 0 is the info-panel overlay and index 1 the booster-bar overlay;
		// SetActivatedBooster relies on index 1.
		shadow = new List<GameObject>(){
			info.transform.FindChild("shadow").gameObject,
			boosters.transform.FindChild("shadow").gameObject
		};

		// The 'as' cast gives null if the panel is of another type, and the next line would then
		// throw.
		puzzleDropView = targetView.PuzzleDropPanel as PuzzleDropInGamePanelView;
		puzzleDropView.InitPanelPortrait();

		timer = info.transform.FindChild("time").GetComponent<Image>();
		tf_time = timer.transform.FindChild("tfTimeNum").GetComponent<Text>();
		
		dialogName = GetType().Name;
		
		setMenuScale();
		setPosition();
		
		// Clears shadowActive as well as hiding the overlays, so stars can light from the start.
		SetShadow(false);
		SetBoosterInfo(false, string.Empty);
		
		progress.fillAmount = 0;
		
		RectTransform boosterRct = boosters.GetComponent<RectTransform>();
		boostersOrigY = boosterRct.position.y;
		
		// Each handler is removed before it is added so repeated Initialize calls don't subscribe
		// it twice.
		GameEvents.OnScoresChange -= SetScore;
		GameEvents.OnScoresChange += SetScore;
		GameEvents.OnMovesChanged -= SetMoves;
		GameEvents.OnMovesChanged += SetMoves;
		GameEvents.OnGameInitialized -= this.OnGameInitializedHandler;
		GameEvents.OnGameInitialized += this.OnGameInitializedHandler;
		
		GameEvents.OnScreenSizeChanged -= OnScreenSizeChanged;
		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
		// Called once right away so scale and visibility match the current screen before any size
		// event arrives.
		OnScreenSizeChanged();
		
		
		
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		
		if(buttonPlayLevel != null)
		{
			buttonPlayLevel.onClick.RemoveAllListeners();
			// Debug only: int.Parse throws on empty or non-numeric input. RemoveAllListeners keeps
			// repeated Initialize calls from stacking handlers.
			buttonPlayLevel.onClick.AddListener(()=>
			                                    {
				int selectedLevelID=int.Parse(inputField.text);
				CheatsAndHelpers.ResetAllProgress();
				CheatsAndHelpers.SetLevelProgress( selectedLevelID);
			});
		}
		
		if(winLevel != null)
		{
			winLevel.onClick.RemoveAllListeners();
			winLevel.onClick.AddListener(()=>
			                             {
				if(Tutorial.Instance != null){
					
					Tutorial.Instance.EndTutorial();
				}
				
				// The score is forced above any threshold before the win is reported.
				Scores.current = 1000000;
				TaskManager.OnGameWin();
			});
		}
		
	}
	
	public void UpdateLocalization()
	{
		tfMoves.text = Localization.t("info_game_moves");
		tfScore.text = Localization.t("info_game_score");
		tfTarget.text = Localization.t("goal");
		tfIngridText.text = Localization.t("goal");
	}
	
	protected override void setScale()
	{
	}

	
	private void OnGameInitializedHandler()
	{
		FieldBackground.instance.SetEpisodeBG();
		boosterMain.gameObject.SetActive(false);
		// The third threshold is passed as the maximum, which makes maxScores non-zero so SetScore
		// starts filling the progress bar.
		MainGameVertical.Instance.SetStars(GameLevel.current.scoresStars,GameLevel.current.scoresStars[2]);
		
		// Random.Range with ints excludes the upper bound, so this picks track 1 or 2.
		SoundCollection.PlayMusic ("ingame_music" + Random.Range (1, 3)); 
		
		// The items sprites are indexed by task type, 0 to 3. A task type not listed leaves the
		// widgets as they were.
		switch(GameLevel.current.taskType)
		{
		case TaskManager.Type.REACH_SCORE:
			
			timer.gameObject.SetActive(false);
			moves.gameObject.SetActive(true);
			targetScore.gameObject.SetActive(false);
			
			
			mainIco.sprite = items[0];
			icoLevel.sprite = items[0];
			
			break;
		case TaskManager.Type.REACH_SCORE_TIME:
			moves.gameObject.SetActive(false);
			timer.gameObject.SetActive(true);
			targetScore.gameObject.SetActive(false);
			mainIco.sprite = items[1];
			icoLevel.sprite = items[1];
	
			break;
		case TaskManager.Type.COLLECT_ITEMS:

			mainIco.sprite = items[2];
			icoLevel.sprite = items[2];
			
			timer.gameObject.SetActive(false);
			moves.gameObject.SetActive(true);
			targetScore.gameObject.SetActive(false);
			
			targetView.SetPanel(false);
			
			break;
		case TaskManager.Type.BLOW_ALL_GLASSES:
			
			timer.gameObject.SetActive(false);
			moves.gameObject.SetActive(true);
			targetScore.gameObject.SetActive(true);
			mainIco.sprite = items[3]; 
			icoLevel.sprite = items[3]; 
			
			glassIngridient.Init();
			break;
		}
		
		tfLevelNumber.text = GameLevel.current.id.ToString();
		UpdateBoostersInfo();
	}
	
	/// <summary>
	/// Each panel is scaled uniformly so its width fills the screen. For example, a 1080-pixel-wide
	/// screen and a panel 720 wide give a scale of 1.5 on both axes.
	/// </summary>
	void setMenuScale()
	{
		Transform popupBG = gameObject.transform.FindChild("popupBG");
		Image popupBgImg = popupBG.gameObject.GetComponent<Image>();
		int menuHeight = (int)popupBgImg.rectTransform.sizeDelta.y;
		float menuScale = Screen.height / (float)menuHeight;
		
		boosters.transform.localScale = new Vector3(Screen.width / boosters.GetComponent<RectTransform>().sizeDelta.x, 
		                                            Screen.width / boosters.GetComponent<RectTransform>().sizeDelta.x, 
		                                            1);
	
		info.transform.localScale = new Vector3(Screen.width / info.GetComponent<RectTransform>().sizeDelta.x, 
		                                        Screen.width / info.GetComponent<RectTransform>().sizeDelta.x, 
		                                        1);
	}
	
	/// <summary>
	/// With the flag off, both panels snap into place. Otherwise the slide-in runs as a coroutine
	/// hosted on Globals.field, so it doesn't depend on this object being active.
	/// </summary>
	void setPosition()
	{
		if (Globals.ShowAnimation == false) {
			boosters.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0);
			info.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		} else {
			Globals.field.StartCoroutine (ShowAnimation ());
		}
	}

	/// <summary>
	/// Slides the booster bar up from -200 and then the info panel down from 200, one after the
	/// other, at 200 units per second, so about a second each. Each panel snaps to 0 to remove
	/// frame overshoot, and clearing the flag makes later setPosition calls snap.
	/// </summary>
	IEnumerator ShowAnimation()
	{
		RectTransform boostRect = boosters.GetComponent<RectTransform>();
		boostRect.anchoredPosition = new Vector2(0, -200);

		RectTransform infoRect = info.GetComponent<RectTransform>();
		infoRect.anchoredPosition = new Vector2(0, 200);
		
		while (boostRect.anchoredPosition.y < 0) {
			boostRect.anchoredPosition += new Vector2 (0, 200 * Time.deltaTime);
			yield return null;
		}
		boostRect.anchoredPosition = new Vector3(0, 0, 0);
		
		while (infoRect.anchoredPosition.y > 0) {
			infoRect.anchoredPosition += new Vector2 (0, -200 * Time.deltaTime);
			yield return null;
		}
		infoRect.anchoredPosition = new Vector2(0, 0);

		Globals.ShowAnimation = false;
	}
	
	/// <summary>
	/// Lights each star whose threshold is reached and that isn't shown yet, setting
	/// GameLevel.stars to its index plus one; this expects no more thresholds than the three star
	/// objects. While shadowActive is set, stars are skipped and light on the next score change
	/// after the overlay closes.
	/// </summary>
	public void SetScore()
	{  
		for(int i =0; i < GameLevel.current.scoresStars.Count;i++)
		{
			if(Scores.current >= GameLevel.current.scoresStars[i] && starsList[i].transform.FindChild("star").gameObject.activeSelf == false && !shadowActive)
			{
				starsList[i].transform.FindChild("star").gameObject.SetActive(true);
				starsList[i].transform.FindChild("star").gameObject.GetComponent<Animator>().SetTrigger("play");
				
				GameLevel.stars = i+1;
			}
		}
		
		tfScoreNum.text = Scores.current.ToString();
		
		float scoreProgress = 0;
		// Progress is piecewise: 0.10–0.43 below the first threshold, 0.43–0.65 up to the second,
		// 0.65–0.85 up to the third, and 1 at or beyond it. With thresholds 1000, 2000 and 4000, a
		// score of 500 gives 0.10+0.5*0.33=0.265 and a score of 3000 gives 0.65+0.5*0.20=0.75.
		if(maxScores != 0)
		{
			if(Scores.current < scoresLevels[0])
			{
				scoreProgress = 0.10f + (float)Scores.current / (float)scoresLevels[0] * 0.33f;
			}
			else if (Scores.current < scoresLevels[1])
			{	
				scoreProgress = 0.43f + (float)(Scores.current - scoresLevels[0]) / (float)(scoresLevels[1] - scoresLevels[0]) * 0.22f;
			}
			else if (Scores.current < scoresLevels[2])
			{   
				scoreProgress =  0.65f + (float)(Scores.current - scoresLevels[1]) / (float)(scoresLevels[2] - scoresLevels[1]) * 0.20f;
			}
			else
			{
				scoreProgress =  1f;
			}
			progress.fillAmount = Mathf.Clamp(scoreProgress,0,1);
		}
	}
	
	public void SetMoves()
	{
		tfMovesNum.text = GameLevel.moves.ToString();
	}

	/// <summary>
	/// Called every frame from Update; only the timed-score task has a timer to show.
	/// </summary>
	public void SetTimer()
	{
		if(TaskManager.currentTask is TaskReachScoreTime)
		{
			tf_time.text = (TaskManager.currentTask as TaskReachScoreTime).timer.GetTimeString("MM:SS");
		}
	}
	
	/// <summary>
	/// Stores the thresholds and the maximum that SetScore reads, resets the score to 0 and hides
	/// every star so a new level starts unlit.
	/// </summary>
	public void SetStars(List<int> scoresStars, long max)
	{      
		scoresLevels = scoresStars;
		maxScores = max;
		Scores.current = 0;
		float[] scores;
		scores=new float[3]{(float)scoresStars[0]/(float)maxScores,(float)scoresStars[1]/(float)maxScores,(float)scoresStars[2]/(float)maxScores};

		RectTransform rctProgress = progress.GetComponent<RectTransform> ();

		for(int i =0; i < GameLevel.current.scoresStars.Count;i++)
		{
			starsList [i].transform.FindChild ("star").gameObject.SetActive (false);
		}
		
	}
	

	public void SetStarsShadow(bool active)
	{   
	}
	
	
	
	/// <summary>
	/// Rebuilds the bar from scratch: the old icons are destroyed and five slots are always
	/// created. Slots past the number of unlocked boosters are locked; the others link icon and
	/// booster both ways (booster.item2), which SetActivatedBooster relies on.
	/// </summary>
	public void UpdateBoostersInfo()
	{
		BoostersIcons = new List<BoosterIcon>();
		var boosters = Booster.GetUnlockedBoosters(GameLevel.current.taskType, false);
   		SetBoostersView(boosters.Count<=3);  
		foreach (Transform t in boostersHolder.transform) {
			t.GetComponent<BoosterIcon>().DestroyObject();
		}
		
		int boostIndexLimit = boosters.Count-1;

		for (int i =0; i<5;i++) {
			GameObject go = (GameObject)GameObject.Instantiate(boosterPrefab);
			RectTransform rct = go.GetComponent<RectTransform>();
			BoosterIcon boostIcon = go.GetComponent<BoosterIcon>();
			
			go.transform.SetParent(boostersHolder.transform);
			// With i below 5 all slots sit in one row. For example, i=3 gives x=38+3*104=350 and
			// y=28.
			rct.localPosition = new Vector3(38 + (i%6) * 104, 28 + (i/6) * 84);
			rct.localScale = new Vector3(1.05f, 1.05f, 1);
			
			
			
			if (i>boostIndexLimit) {
				boostIcon._Lock();
			} else {
				boostIcon.booster = boosters[i];
				boosters[i].item2 = boostIcon;
				boostIcon.Initialize(true);
				
				
				// A booster unlocked but not allowed for this task type still shows, deactivated
				// and with its animation stopped.
				if(!boosters[i].AllowedOnLevel(GameLevel.current.taskType)){
					boostIcon.Deactivate();
					boostIcon.boosterIcon.GetComponent<Animator>().enabled=false;
				}
			}
			BoostersIcons.Add(boostIcon);
		}
	}
	
	void SetBoostersView(bool small){
		RectTransform boosterRct = boosters.GetComponent<RectTransform>();
		

	}
	
	void Update()
	{
		SetTimer();
	}
	
	public void HideGame()
	{
	}
	
	/// <summary>
	/// shadowActive is the flag SetScore checks before lighting stars.
	/// </summary>
	public void SetShadow(bool visible)
	{	
		shadowActive = visible;
		SetStarsShadow(visible);
		shadow.ForEach((shad)=>{
			shad.SetActive(visible);
		});
	}

	public override void OnScreenSizeChanged () {

		setMenuScale();
		setPosition();
		
		// The aspect ratio picks the booster scale: above 0.6 and below 0.74 gives 1.5, below 0.6
		// gives 1.8, and anything else, including exactly 0.6, gives 1. For example, 1080x1920 is
		// 0.5625, so 1.8; 768x1024 is 0.75, so 1.
		if (StatusBar.Instance !=null && StatusBar.Instance.isGameStarted) {
			if (((float)Screen.width/(float)Screen.height)<0.74f && ((float)Screen.width/(float)Screen.height)>0.6f) {
				BoosterScale.localScale = new Vector3(1.5f,1.5f,1f);
			} else if ((float)Screen.width/(float)Screen.height<0.6f){
				BoosterScale.localScale = new Vector3(1.8f,1.8f,1f);
				
			} else {
				BoosterScale.localScale = new Vector3(1f,1f,1f);
			}
			// The HUD stays visible only in portrait and only after the game has started.
			this.gameObject.SetActive ((Screen.width < Screen.height));
		} else {
			this.gameObject.SetActive (false);
		}
	}

	public void HideTargetUI(){
		targetView.TargetPanel.Hide ();
	}

	public void HidePuzleDropUI(){
		targetView.PuzzleDropPanel.Hide ();
	}

	public IngradientTargetItem[] ingradientsList{ get; set; }

	/// <summary>
	/// The setter's 'as' cast stores null when the array isn't an IngradientPuzzleDropItem array.
	/// </summary>
	public IngradientTargetItem[] puzzleDropList {
		get{
			return puzzleDropView.ingradients;
		}
		set{
			puzzleDropView.ingradients = value as IngradientPuzzleDropItem[];	
		}
	}

	private PuzzleDropInGamePanelView puzzleDropView{ get; set; }

	public List<BoosterIcon> BoostersIcons { get; set; }

	/// <summary>
	/// BoostersIcons is null until UpdateBoostersInfo has run; entries or buttons that are null are
	/// skipped.
	/// </summary>
	public void LockBoosterIconButton(){
		for (int i = 0; i < BoostersIcons.Count; i++) {
			if (BoostersIcons[i] != null && BoostersIcons[i].button!=null) {
				BoostersIcons[i].button.interactable = false;
			}
		}
	}
	
	/// <summary>
	/// Reverses LockBoosterIconButton, under the same precondition and null skipping.
	/// </summary>
	public void UnlockBoosterIconButton(){
		for (int i = 0; i < BoostersIcons.Count; i++) {
			if (BoostersIcons[i] != null && BoostersIcons[i].button!=null) {
				BoostersIcons[i].button.interactable = true;
			}
		}
	}

	public TargetsUIView TargetView {
		get {
			return targetView;
		}
	}
}
