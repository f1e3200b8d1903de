/*
 * Drives the landscape in-game HUD: score, stars and progress bar, moves or timer, goal icons and
 * the column of booster slots. Awake finds every child widget by path, subscribes to the score,
 * moves, game-initialized, screen-size and localization events, and registers itself as the
 * singleton. When a game is initialized, the handler configures the panels for the level's task
 * type and rebuilds the booster icons. Booster activation and the booster popup are mirrored into
 * MainGameVertical.Instance, so both orientations stay in the same state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using System;
using System.Collections;
using System.Collections.Generic;

public class MainGame : Dialog, IMainGame
{
	public GameObject scoreStarPrefab;
	public GameObject info;
	public GameObject stars;
	public Image progress;
	public Text tfMovesNum, tfScoreNum, tfMoves, tfScore, tfLevelNumber;
	/// <summary>
	/// Filled in Awake with ScoreStar_1 to ScoreStar_3 in that order. SetScore and SetStars index
	/// it by the position of each score threshold, so a level may have at most three thresholds.
	/// </summary>
	public List<GameObject> starsList = new List<GameObject>();

	public Sprite[] items;
	public Image mainIco;
	public Image icoLevel;
	public GameObject scoresStarsObject;
	public SoundSettings menu;
	public GameObject boosters;
	public Image boostersHolder;
	public Image targetScore;
	public Image targetIngradients;
	
	public Transform puzzleDropPanel;

	public TargetsUIView targetView;
	
	TargetsUIView IMainGame.TargetView { get { return targetView; } }

	/// <summary>
	/// The setter converts with `as`, so an array that is not an IngradientPuzzleDropItem[] is
	/// stored as null.
	/// </summary>
	public IngradientTargetItem[] puzzleDropList { get { return puzzleDropView.ingradients; } set { puzzleDropView.ingradients = value as IngradientPuzzleDropItem[]; } }
	PuzzleDropInGamePanelView puzzleDropView { get; set; }

	public Text tfTarget, tfIngridText;
	public Image moves, timer, timerCircle;

	public Text tf_time;
	public GameObject boosterBgSmall;


	private float upShiftBoosters = 0;
	private float boostersOrigY;

	private static MainGame _instance;
	/// <summary>
	/// Lazily resolved through SetInstance when nothing has registered yet; Awake also assigns
	/// itself directly.
	/// </summary>
	public static MainGame Instance
	{
		get
		{
			if (_instance == null)
            {
				SetInstance(out _instance);
            }
				
			return _instance;
		}
	}

	/// <summary>
	/// The FindChild lookups depend on each other: `info`, `moves`, `targetScore` and `boosters`
	/// must be found before the children looked up beneath them. `targetView` must already be
	/// assigned, because its puzzle-drop panel is read here.
	/// </summary>
	public override void Awake()
	{
		animatedShow = false;
		
		info = gameObject.transform.FindChild("info").gameObject;
		stars = info.transform.FindChild("stars").gameObject;


		for (int i = 1; i < 4; i++)
		{
			GameObject star = stars.transform.FindChild("ScoreStar_"+i).gameObject;
			starsList.Add(star);
		}

		progress = info.transform.FindChild("progress").gameObject.GetComponent<Image>();
		tfScoreNum = info.transform.FindChild("scores/tfScoresNum").gameObject.GetComponent<Text>();
		tfScore = info.transform.FindChild("scores/tfScores").gameObject.GetComponent<Text>();

		moves = info.transform.FindChild("moves").gameObject.GetComponent<Image>();
		tfMovesNum = moves.transform.FindChild("tfMovesNum").gameObject.GetComponent<Text>();
		tfMoves = moves.transform.FindChild("tfMoves").gameObject.GetComponent<Text>();

		menu = gameObject.transform.FindChild("menu").gameObject.GetComponent<SoundSettings>();
		menu.Awake();

		boosters = gameObject.transform.FindChild("boosters").gameObject;
		boostersHolder = boosters.transform.FindChild("boostersHolder").GetComponent<Image>();

		targetScore = info.transform.FindChild("targetScore").gameObject.GetComponent<Image>();

		tfTarget = targetScore.transform.FindChild("tfTarget").gameObject.GetComponent<Text>();


		tfLevelNumber = gameObject.transform.FindChild("LevelIco/LevelNumer").GetComponent<Text>();
		icoLevel = gameObject.transform.FindChild("LevelIco/ico").GetComponent<Image>();

		glassIngridient = targetScore.transform.FindChild("ingradient1").GetComponent<BlockerIngridient>();

        shadow = new List<GameObject>{
			info.transform.FindChild("shadow").gameObject,
			boosters.transform.FindChild("shadow").gameObject,
			menu.transform.FindChild("shadow").gameObject

		};

        puzzleDropView = targetView.PuzzleDropPanel as PuzzleDropInGamePanelView;
        puzzleDropView.InitPanelLandscape();


        timer = info.transform.FindChild("time").GetComponent<Image>();
		tf_time = timer.transform.FindChild("tfTimeNum").GetComponent<Text>();

		boosterShadow = boosters.transform.FindChild("shadow").GetComponent<Image>();

		// Registered before the scale, position and shadow setup below, so calls made during it
		// see this object through Instance.
		_instance = this;
		dialogName = GetType().Name;

		setMenuScale();
		setPosition();

		SetShadow(false);

		progress.fillAmount = 0;

		RectTransform boostersRectTransform = boosters.GetComponent<RectTransform>();
		boostersOrigY = boostersRectTransform.position.y;

		GameEvents.OnScoresChange += SetScore;
		GameEvents.OnMovesChanged += SetMoves;

		GameEvents.OnGameInitialized += OnGameInitializedHandler;
		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
		// Called once straight after subscribing so the initial scale and visibility match the
		// current screen, not only later size changes.
		OnScreenSizeChanged();

		GameEvents.OnLocanizationChanged += UpdateLocalization;		
		UpdateLocalization();

		
		if (buttonPlayLevel != null)
		{		
			buttonPlayLevel.onClick.RemoveAllListeners();
			buttonPlayLevel.onClick.AddListener(() =>
			{
				// int.Parse throws on text that is not a whole number, so the button does nothing
				// useful unless the field holds a level number.
				int lvlNum = int.Parse(inputField.text);			

				CheatsAndHelpers.ResetAllProgress();
				CheatsAndHelpers.SetLevelProgress(lvlNum);
			});
		}

		if (winLevel != null)
		{
			winLevel.onClick.RemoveAllListeners();
			winLevel.onClick.AddListener(() =>
			{
                if (Tutorial.Instance != null)
                {
                    Tutorial.Instance.EndTutorial();
                }

                // Forcing the score this high before calling OnGameWin lets the win path run as if
                // every star threshold had been passed.
                Scores.current = 1000000;

				TaskManager.OnGameWin();
			});
		}

	}

	public void SetBoosterInfo(bool visible, string text = "")
	{
        MainGameVertical.Instance.SetBoosterInfo(visible, text);
	}


	/// <summary>
	/// Lifts the booster's icon under the booster shadow object, which SetShadow(true) then shows,
	/// so the icon stays visible while the rest of the HUD is shaded. UnsetActivatedBooster moves
	/// it back into boostersHolder.
	/// </summary>
	internal void SetActivatedBooster(Booster booster)
	{
		if (booster.item != null)
        {
            booster.item.transform.SetParent(boosterShadow.transform);
            booster.item.PlayOutlineAnimation();
        }
            
		if (booster.item2 != null)
        {
            booster.item2.PlayOutlineAnimation();
        }

            
		SetShadow (true);
		FieldBackground.instance.SetShadow (true);

        MainGameVertical.Instance.SetActivatedBooster(booster);
    }

	internal void UnsetActivatedBooster(Booster booster)
	{
		if (booster.item != null)
		{
			booster.item.transform.SetParent (boostersHolder.transform);
			booster.item.StopOutlineAnimation();
		}

		if (booster.item2 != null)
			booster.item2.StopOutlineAnimation();

		SetShadow (false);
		FieldBackground.instance.SetShadow (false);

        MainGameVertical.Instance.UnsetActivatedBooster(booster);

    }


	/// <summary>
	/// Выставляет текст в соответствии с локалью.
	/// </summary>
	public void UpdateLocalization()
	{	
		tfMoves.text = Localization.t("info_game_moves");
		tfScore.text = Localization.t("info_game_score");
		tfTarget.text = Localization.t("goal");

	}


	private void OnGameInitializedHandler()
	{
		// Both popup flags are re-armed on every game start, so SetMoves can show the
		// first-booster popup once per game.
		SetBoosterInfo(false, string.Empty);
		boosterMain.gameObject.SetActive(false);
		GameConfig.ShowFirstBoost = true;
		GameConfig.ShowSecondBoost = true;

		//	Установка оформления 
		FieldBackground.instance.SetEpisodeBG ();

		// The third threshold is passed as the maximum, so for thresholds [1000, 2000, 3000]
		// maxScores becomes 3000.
		Instance.SetStars (GameLevel.current.scoresStars, GameLevel.current.scoresStars [2]);

		// Random.Range with integers excludes the upper bound, so this picks ingame_music1 or
		// ingame_music2.
		SoundCollection.PlayMusic ("ingame_music" + UnityEngine.Random.Range (1, 3));

		// Each case selects a sprite from `items` by index 0 to 3 and toggles the moves, timer and
		// target panels. A task type that is not listed leaves them as they were.
		switch (GameLevel.current.taskType)
		{
			case TaskManager.Type.REACH_SCORE:			

				timer.gameObject.SetActive (false);
				moves.gameObject.SetActive (true);
				targetScore.gameObject.SetActive (false);

                mainIco.sprite = items[0] ;
                icoLevel.sprite = items[0];
				break;

			case TaskManager.Type.REACH_SCORE_TIME:

				moves.gameObject.SetActive (false);
				timer.gameObject.SetActive (true);

                mainIco.sprite = items[1] ;
                icoLevel.sprite = items[1];

				targetScore.gameObject.SetActive (false);

				break;

			case TaskManager.Type.COLLECT_ITEMS:

				timer.gameObject.SetActive (false);
				moves.gameObject.SetActive (true);					

				mainIco.sprite = items[2] ;
                icoLevel.sprite = items [2];

				targetScore.gameObject.SetActive (false);

                targetView.SetPanel(false);

				break;

			
			case TaskManager.Type.BLOW_ALL_GLASSES:

				timer.gameObject.SetActive (false);
				moves.gameObject.SetActive (true);		

				targetScore.gameObject.SetActive (true);					

				mainIco.sprite = items[3] ;
                icoLevel.sprite = items[3];

                glassIngridient.Init ();

				break;
		}


        tfLevelNumber.text = GameLevel.current.id.ToString();
        UpdateBoostersInfo ();


        OnScreenSizeChanged();
	}



	/// <summary>
	/// Scales the root so the popup background's height fills the screen, then widens sizeDelta to
	/// cover the full screen width in local units. For example, a 1536-pixel screen and a 768-unit
	/// background give scale 2, and sizeDelta becomes half the screen size.
	/// </summary>
	void setMenuScale()
	{				
		Transform popupBg = gameObject.transform.FindChild("popupBG");
		Image popupImage = popupBg.gameObject.GetComponent<Image>();
        
        int height = (int)popupImage.rectTransform.sizeDelta.y;
        float scale = (float)Screen.height / (float)height;

		RectTransform rectComp = gameObject.GetComponent<RectTransform>();
		//Выбираем размер Canvas таким, чтобы картинка занимала весь экран полностью
		rectComp.localScale = new Vector3(scale, scale, 1f);
        rectComp.sizeDelta = new Vector3(Screen.width / scale, Screen.height / scale);

        //borders
        float currentRatio = (float)Screen.width / (float)Screen.height;

        // At ratio 1.5, t = (1.5 - 1.32) / 0.18 = 1 and concreteScale = 0.95. At ratio 1.32, t = 0
        // and concreteScale = 0.81. Lower ratios make t negative and shrink the canvas further.
        if (currentRatio <= 1.5f)
        {
            float ratioMinScale = 0.81f; //при (4:3)
            float ratioMaxScale = 1.32f; //при (16:10)
            float scaleMin = 0.95f;
            float scaleMax = 1.5f;
            float t = (currentRatio - ratioMaxScale) / (scaleMax - ratioMaxScale);
            float concreteScale = ratioMinScale + (scaleMin - ratioMinScale) * t;

            rectComp.localScale = new Vector3(scale * concreteScale, scale * concreteScale, 1f);
            rectComp.sizeDelta = new Vector3(Screen.width / (scale * concreteScale), Screen.height / (scale * concreteScale));
        }
	}
		
	void setPosition()
	{
        if (Globals.ShowAnimation)
        {
            // The coroutine runs on Globals.field, so deactivating this HUD does not stop it.
            Globals.field.StartCoroutine(ShowAnimation());
        }
        else
        {
            boosters.GetComponent<RectTransform>().anchoredPosition = new Vector3(-410f, -90f);
            info.GetComponent<RectTransform>().anchoredPosition = new Vector2(260f, 0f);

        }
	}

    /// <summary>
    /// Slides the booster column from x = -200 to -410 at 400 units per second, then the info panel
    /// from 0 to 260. Each one is snapped to its exact final position after its loop, because the
    /// per-frame steps overshoot. Clearing Globals.ShowAnimation makes later setPosition calls,
    /// such as those on screen resize, place the panels directly.
    /// </summary>
    IEnumerator ShowAnimation()
    {
        RectTransform boostRect = boosters.GetComponent<RectTransform>();
        boostRect.anchoredPosition = new Vector2(-200f, -90f);
        RectTransform infoRect = info.GetComponent<RectTransform>();
        infoRect.anchoredPosition = new Vector2(0f, 0f);

        while (boostRect.anchoredPosition.x > -410)
        {
            boostRect.anchoredPosition += new Vector2(-400f *Time.deltaTime, 0);
            yield return null;
        }

        boostRect.anchoredPosition = new Vector3(-410f, -90f);

        while (infoRect.anchoredPosition.x < 260f)
        {
             infoRect.anchoredPosition += new Vector2(400f *Time.deltaTime, 0);
            yield return null;
        }

        infoRect.anchoredPosition = new Vector2(260f, 0f);

        Globals.ShowAnimation = false;
    }
		

	/// <summary>
	/// A star plays its animation only the first time its threshold is reached, because the check
	/// skips stars that are already active. GameLevel.stars ends up as one plus the highest
	/// threshold index reached.
	/// </summary>
	public void SetScore()
	{
		for (int i = 0; i < GameLevel.current.scoresStars.Count; i++)
		{	
			if (Scores.current >= GameLevel.current.scoresStars[i] && !starsList[i].transform.FindChild("star").gameObject.activeSelf)
			{	
				starsList[i].transform.FindChild("star").gameObject.SetActive(true);
				starsList[i].transform.FindChild("star").gameObject.GetComponent<Animator>().SetTrigger("play");
				GameLevel.stars = i+1;
			}		
		}
		
		tfScoreNum.text = Scores.current.ToString();

		//Прогрессбар
		float progressValue = 0;

		// maxScores stays 0 until SetStars runs, so the bar is not touched before a level is set
		// up.
		if (maxScores != 0) 
		{
			// The bar is piecewise. With thresholds [1000, 2000, 3000]: a score of 500 gives 0.1 +
			// 0.5 × 0.33 = 0.265, 1500 gives 0.43 + 0.5 × 0.22 = 0.54, 2500 gives 0.65 + 0.5 × 0.2
			// = 0.75, and 3000 or more gives 1.
			if (Scores.current < scoresLevels[0])
			{
				progressValue = 0.1f + ((float)Scores.current / (float)scoresLevels[0] * 0.33f);        
            }
			else if (Scores.current < scoresLevels[1])
			{				
				progressValue = 0.43f + ((float)(Scores.current - scoresLevels[0]) / (float)(scoresLevels[1] - scoresLevels[0])*0.22f);        
			}
			else if (Scores.current < scoresLevels[2])
			{
				progressValue = 0.65f + ((float)(Scores.current - scoresLevels[1]) / (float)(scoresLevels[2] - scoresLevels[1]) * 0.2f);        
			}
            else
            {
                progressValue = 1;
            }

            progress.fillAmount = Mathf.Clamp(progressValue, 0, 1);
		}
	}

	public void SetMoves()
	{

		tfMovesNum.text = GameLevel.moves.ToString();

		// Levels with id below 4 only update the counter and never get the booster popup.
		if (GameLevel.current.id < 4)
		{
			return;
		}

		//open first boost window
		if (GameLevel.moves == GameConfig.NumberShowFirst && GameConfig.ShowFirstBoost && !TaskManager.currentTask.isDone)
		{
			List<Booster> boosters = Booster.GetUnlockedBoosters(GameLevel.current.taskType, false);
			// Only the unlocked booster with id 1 triggers the popup. If there is none,
			// ShowFirstBoost stays true and the check repeats whenever moves again equal
			// NumberShowFirst.
			foreach (Booster booster in boosters)
			{
                if (booster.id == 1)
                {
                    boosterMain.Init(booster);
                    BoosterMenu.SendInfo = 1;

                    EventAnalysis.Events("Booster_Popup_Show", new string[]
                    {
                        "level", Main.user.levelsHistory.Count.ToString(),
                        "award", booster.type.ToString ()
                    });

                    MainGameVertical.Instance.boosterMain.Init(booster);
                    // Cleared after both the landscape and vertical popups are initialized, so the
                    // popup is offered at most once until the next game initialization.
                    GameConfig.ShowFirstBoost = false;
                    return;
                }
			}
		}
	}


	/// <summary>
	/// Called every frame from Update. Only a TaskReachScoreTime task has a timer to show; other
	/// tasks leave the text unchanged.
	/// </summary>
	public void SetTimer()
	{		
		if (TaskManager.currentTask is TaskReachScoreTime)
			tf_time.text = (TaskManager.currentTask as TaskReachScoreTime).timer.GetTimeString ("MM:SS");			
	}

    List<int> scoresLevels;

    public long maxScores;

    /// <summary>
    /// Stores the thresholds and maximum read later by SetScore, and hides every earned-star
    /// graphic so a new level starts with none shown.
    /// </summary>
    public void SetStars(List<int> scoresStars, long max)
	{		
		scoresLevels = scoresStars;
		maxScores = max;

		float[] scores = new float[3] { (float)scoresStars[0] / (float)maxScores, (float)scoresStars[1] / (float)maxScores, (float)scoresStars[2] / (float)maxScores };

		float starOffset = -1.5f;

		RectTransform progressWidth = progress.GetComponent<RectTransform>();
		float leftX = progressWidth.rect.x;
		float rightX = progressWidth.rect.x + progressWidth.rect.width;

		for (int i = 0; i < GameLevel.current.scoresStars.Count; i++)
		{
			//хреначим "скрыте" звезд
			starsList[i].transform.FindChild("star").gameObject.SetActive(false);
		}
	}


	public List<BoosterIcon> BoostersIcons { get; set; }

	/// <summary>
	/// Rebuilds the booster column from scratch as five slots. With three unlocked boosters, slots
	/// 0 to 2 get boosters and slots 3 and 4 are locked. Slot y positions are 140, 36, -68, -172
	/// and -276, and any booster beyond the fifth is not shown.
	/// </summary>
	public void UpdateBoostersInfo()
	{
		BoostersIcons = new List<BoosterIcon> ();

		//достаем разблокированные бустеры, удаляем существующую иконку и выставляем новую
		List<Booster> boosters = Booster.GetUnlockedBoosters (GameLevel.current.taskType, false);

		// Existing icons are destroyed first so that repeated game initializations do not stack
		// icons in the holder.
		foreach (Transform tr in boostersHolder.transform) 
		{
		    tr.GetComponent<BoosterIcon>().DestroyObject();
		}

		int unlockedBoosters = boosters.Count - 1;

		for (int i = 0; i < 5; i++) 
		{		

			GameObject boosterBg = Instantiate (boosterPrefab) as GameObject;
			RectTransform bonusRectTransform = boosterBg.GetComponent<RectTransform>();
			BoosterIcon boosterIcon = boosterBg.GetComponent<BoosterIcon>();
			
			boosterBg.transform.SetParent (boostersHolder.transform);
			bonusRectTransform.anchoredPosition = new Vector3 (-4f,  140 - (i % 5) * 104 - (i >= 5 ? 45 : 0));
			bonusRectTransform.localScale = new Vector3 (1.05f, 1.05f, 1.05f);

			if (i > unlockedBoosters)
			{
                boosterIcon._Lock();
				BoostersIcons.Add (boosterIcon);
				continue;
			}
			
			boosterIcon.booster = boosters[i];
			// The booster and its icon reference each other. SetActivatedBooster and
			// UnsetActivatedBooster rely on `booster.item` to reparent and animate the icon.
			boosters[i].item = boosterIcon;
			boosterIcon.Initialize(true);

			//если этот бустер не разрешен на этом уровне, делаем серым
			if (!boosters [i].AllowedOnLevel (GameLevel.current.taskType))			
            {
                boosterIcon.Deactivate();
                boosterIcon.boosterIcon.GetComponent<Animator>().enabled = false;
			}

			BoostersIcons.Add (boosterIcon);
		}
	}

	void Update()
	{
		SetTimer ();
	}


	public GameObject boosterPrefab;
	public BlockerIngridient glassIngridient;

	public List<GameObject> shadow;

	private Image boosterShadow;

	/// <summary>
	/// boosterShadow is the same "shadow" child that the previous line turns off, so the final call
	/// decides whether it is shown.
	/// </summary>
	public void SetShadow(bool visible)
	{
		shadow.ForEach (shad => shad.SetActive (visible));
		boosters.transform.FindChild ("shadow").gameObject.SetActive (false);

		if (boosterShadow != null)
			boosterShadow.gameObject.SetActive (visible);
	}


	public override void OnScreenSizeChanged()
	{
		setMenuScale();
		setPosition ();

        // The HUD is shown only in landscape and only once a game has started. If the status-bar
        // check throws, the exception is swallowed and the active state is left as it was.
        try
        {
            if (StatusBar.Instance.isGameStarted)
            {
                gameObject.SetActive(Screen.width > Screen.height);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        catch (Exception) { }
        
    }

    public void HideTargetUI()
    {
        targetView.TargetPanel.Hide();
    }

    public void HidePuzleDropUI()
    {
        targetView.PuzzleDropPanel.Hide();
    }

    public void UnsetActivatedAllBoosters()
    {
        // BoostersIcons is null until UpdateBoostersInfo has run at least once.
        if (BoostersIcons == null)
        {
            return;
        }

        for (int i = 0; i < BoostersIcons.Count; i++)
        {
            if ((BoostersIcons[i] != null) && (BoostersIcons[i].booster != null))
            {
                UnsetActivatedBooster(BoostersIcons[i].booster);
                BoostersIcons[i].StopOutlineAnimation();
            }
        }
    }

    /// <summary>
    /// Requires UpdateBoostersInfo to have run, because BoostersIcons is read without a null check.
    /// Locking only blocks button input; the icons stay visible.
    /// </summary>
    public void LockBoosterIconButton()
    {
        for (int i = 0; i < BoostersIcons.Count; i++)
        {
            if ((BoostersIcons[i] != null) && (BoostersIcons[i].button != null))
            {
                BoostersIcons[i].button.interactable = false;
            }
        }
    }

    public void UnlockBoosterIconButton()
    {
        for (int i = 0; i < BoostersIcons.Count; i++)
        {
            if ((BoostersIcons[i] != null) && (BoostersIcons[i].button != null))
            {
                BoostersIcons[i].button.interactable = true;
            }
        }
    }


    [Header("Debug level selectiom:")]
    public Button buttonPlayLevel;
    public InputField inputField;
    public Button winLevel;

    public BoosterMenu boosterMain;
    private static UnityAction er;
}
