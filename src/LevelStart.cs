/*
 * Shows the pre-level popup and hands off to the game when Play is pressed. InitInfo resets
 * per-round globals and loads the level, then either opens the lives dialog when the user has no
 * lives or fills in the level number, stars, best score and task, rebuilds the booster icons and
 * shows itself. The Play handler switches to in-game, hides the dialogs and rebuilds the field for
 * the current level. Boosters chosen before play wait in selectedBoosters until OnGameInitialized
 * fires. The shadow methods highlight a booster or object by reparenting it under a shadow image
 * and later put it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelStart : Dialog
{
	/// <summary>
	/// Boosters to switch on when the game initializes; ActivateSelectedBoosters empties the list
	/// after activating them.
	/// </summary>
	public List<Booster> selectedBoosters = new List<Booster>();
	/// <summary>
	/// InitInfo appends every booster icon it creates here.
	/// </summary>
	public List<BoosterIcon> boostersIcons = new List<BoosterIcon>();
	
	public static LevelStart Instance
	{
		get
		{
			// Resolved lazily, for access before Awake has run or after DestroyDialog has cleared
			// _instance.
			if (_instance == null) SetInstance<LevelStart>(out _instance);
			return _instance;
		}
	}

	public Sprite[] icons;
	public Image mainIco;
	public Text icoDiscr;
	public Image popupBG;
	
	public Button buttonPlay;
	
	public Text tfPlay;
	public Text tfLevel;
	public Text tfGoal;
	
	public Text bestscoreTarget;
	public Text bestscoreTitle;
	
	public GameObject arrow;
	public GameObject booster, boosters;
	public GameObject boosterPrefab;
	
	public GameObject star1, star2, star3;
	public TargetsUIView targetsView;
	
	/// <summary>
	/// Every object in this list is shown or hidden together by SetShadow.
	/// </summary>
	public List<GameObject> shadow;
	
	private GameObject[] stars;
	private const int BOOSTERS_IN_ROW = 3;
	
	private static LevelStart _instance;
	/// <summary>
	/// InitInfo passes this to SimpleTimer.RemoveTimer before loading a level.
	/// </summary>
	internal static SimpleTimer nextLevelTimer;

	public override void Awake()
	{
		_instance = this;
		destroyable = false;
		
		buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
		stars = new GameObject[]{
			star1, star2, star3
		};
		
		buttonPlay.onClick.AddListener(OnButtonPlayClick);
		
		BoosterBlocked.Instance.Awake();
		buttonClose.onClick.AddListener(HideHighScores);
		
		// Both event subscriptions are undone in DestroyDialog, so a destroyed popup gets no
		// further callbacks.
		GameEvents.OnGameInitialized += ActivateSelectedBoosters;
		
		GameEvents.OnLocanizationChanged += this.UpdateLocalization;
		UpdateLocalization();
				
		base.Awake();
			
		Start ();
		
		InitLocalShadow();
		SetShadow(false);
	}
	
	private Image shadowBg;
	private Image shadowButtonClose;
	
	/// <summary>
	/// Caches the two shadow images only once. SetShadow also calls it, so it works whichever of
	/// the two runs first.
	/// </summary>
	private void InitLocalShadow() {
		if (shadowBg == null)
			shadowBg = transform.FindChild ("shadow").GetComponent<Image>();
		
		if (shadowButtonClose == null)
			shadowButtonClose = transform.FindChild ("buttonCloseShadow").GetComponent<Image>();

	}
	
	public void UpdateLocalization()
	{
		bestscoreTitle.text = Localization.t("title_high_score") + ":";
		tfPlay.text = Localization.t("button_play");
	}
	
	/// <summary>
	/// Fits the popup into 90% of the screen on the tighter axis. Example: a 1920x1080 screen and
	/// an 800x600 background give scaleW 2.4 and scaleH 1.8, so the scale is 1.8*0.9 = 1.62.
	/// </summary>
	protected override void setScale ()
	{
		Transform tr = gameObject.transform.FindChild("popupBG");
		Image img = tr.gameObject.GetComponent<Image>();
		float realW, realH;
		
		if (Screen.width > Screen.height)
		{
			realW = img.rectTransform.sizeDelta.x;
			realH = img.rectTransform.sizeDelta.y;
		} else {
			realW = img.rectTransform.sizeDelta.x;
			realH = img.rectTransform.sizeDelta.y;
		}
		
		float scaleW = (float)Screen.width / realW;
		float scaleH = (float)Screen.height / realH;
		float minScale = Mathf.Min(scaleW*0.9f, scaleH*0.9f);
		
		RectTransform gameObjectTransform = gameObject.GetComponent<RectTransform>();
		gameObjectTransform.localScale = new Vector3(minScale, minScale, 1);
	}
	
	/// <summary>
	/// Positions the popup so that its scaled background is centred. x is half the screen minus
	/// half the scaled width, for example 540 - 800/2*1.2 = 60. y is half the screen plus half the
	/// scaled height. In portrait, y is also lowered by scaleY/4.
	/// </summary>
	protected override void setCenterPos ()
	{
		RectTransform thisRT = gameObject.GetComponent<RectTransform>();
		thisRT.position = new Vector3(0, 0, 0);

		Transform tr = gameObject.transform.FindChild("popupBG");
		Image img = tr.gameObject.GetComponent<Image>();
		float scaleX = thisRT.localScale.x;
		float scaleY = thisRT.localScale.y;
		
		int x; 
		int y;
		
		if (Screen.width > Screen.height)
		{
			x = (int)(Screen.width/2 - popupBG.rectTransform.sizeDelta.x / 2f * scaleX);
			y = (int)(Screen.height/2 + popupBG.rectTransform.sizeDelta.y / 2f * scaleY);
		} else {
			x = (int)(Screen.width/2 - popupBG.rectTransform.sizeDelta.x / 2f * scaleX);
			y = (int)(Screen.height/2 + popupBG.rectTransform.sizeDelta.y*scaleY/2f - scaleY/4f);
		}
		gameObject.transform.position = new Vector3(x, y, 0);
		}
	
		private void HideHighScores()
		{
			HighScores.Instance.HideThis();
		}
		
		/// <summary>
		/// Each queued booster is activated once. A fresh list then replaces the old one, so the
		/// next level starts with none queued.
		/// </summary>
		private void ActivateSelectedBoosters()
		{
			selectedBoosters.ForEach(boost => boost.activate());
			selectedBoosters = new List<Booster>();
		}
	
	/// <summary>
	/// The global resets above the id check always run. An id above LEVELS_COUNT returns before
	/// GameLevel.Initialize, so no level is loaded.
	/// </summary>
	public void InitInfo(int id)
	{
		Globals.EndLevel = 1;
		Globals.count_match = 0;
		LevelFailedIngame.countShowOnLevel =0;
		Globals.gameType = GameType.PreGame;
		SimpleTimer.RemoveTimer(nextLevelTimer);
		if (id > GameConfig.LEVELS_COUNT)
			return;
		// With no lives, the lives dialog opens instead; the goal text, booster reset and tutorial
		// below still run, for this level.
		GameLevel.Initialize(id);
		if (Main.user.lives <= 0){
			GetMoreLives.Instance.InitInfo();
			
			EventAnalysis.Events("PP_No_Lives", new string[]{"level",id.ToString()});
		} else {
			BoosterBlocked.Instance.Hide();

			tfLevel.text = Localization.t("level_number_title", id);
			
			// levelsHistory holds one value per level at index id-1. Count >= id means this level
			// has an entry, for example id 3 with Count 5 reads levelsHistory[2].
			if (Main.user.levelsHistory.Count >=id)		
				SetStars(GameLevel.GetStarsCount(Main.user.levelsHistory[id-1]));
				else			
				SetStars(0);

			targetsView.SetPanel(false);

			// The arrow is hidden once the history has more than 7 entries.
			if (Main.user.levelsHistory.Count > 7)
				arrow.SetActive(false);
			
			if (Main.user.levelsHistory.Count >= GameLevel.current.id){
				bestscoreTarget.text = Main.user.levelsHistory[GameLevel.current.id-1] + "";
				bestscoreTitle.enabled = true;
				bestscoreTarget.enabled = true;
			}else{
				bestscoreTitle.enabled = false;
				bestscoreTarget.enabled = false;
			}
				
			// taskId is 1-based, so icons needs at least taskId sprites.
			mainIco.sprite = icons[GameLevel.current.taskId - 1];
			icoDiscr.text = Localization.t("level_start_task" + GameLevel.current.taskId,
				GameLevel.current.scoresStars[0], GameLevel.current.timeCount);

			List<Booster> availableBoosters = Booster.GetUnlockedBoosters(GameLevel.current.taskType, true);
			float indent = 110;

			// destroy all boosters
			BoosterIcon boostIcn = null;
			// Icons from an earlier call are removed first. Without this, reopening the popup
			// would stack a second set of icons.
			foreach(Transform tRow in boosters.transform){
				boostIcn = tRow.GetComponent<BoosterIcon>();
				if (boostIcn != null)
					boostIcn.DestroyObject();
			}
				
			// create all boosters
			for (int i=0;i<availableBoosters.Count;i++){

				GameObject row = (GameObject)GameObject.Instantiate(boosterPrefab);
				row.transform.SetParent(boosters.transform);
				RectTransform rowRT = row.GetComponent<RectTransform>();
				LevelStartBoosterIcon boost = row.GetComponent<LevelStartBoosterIcon>();
				Vector3 position = new Vector3();
				
				// The spacing between icons is indent+15 = 125. With three or more boosters, the
				// first three use offset 1.5: i=0 gives 125*(-1.5)+70 = -117.5, i=1 gives 7.5 and
				// i=2 gives 132.5. Otherwise the integer count%3/2 centres the icons: with two
				// boosters, i=0 gives -40 and i=1 gives 85.
				if (i < BOOSTERS_IN_ROW && availableBoosters.Count >= BOOSTERS_IN_ROW)
					position.x = (indent + 15) * (i % BOOSTERS_IN_ROW - 1.5f) + (indent + 30) / 2;
				else
					position.x = (indent + 15) * (i % BOOSTERS_IN_ROW - availableBoosters.Count % BOOSTERS_IN_ROW / 2) + (indent + 60) / 2;
				
				// Negated, so index 0 sits on the right. In the three-icon example the x values
				// become 117.5, -7.5 and -132.5.
				position.x *= -1;
				
				rowRT.anchoredPosition = position;

				rowRT.localScale = new Vector3(1, 1, 1);
				boost.booster = availableBoosters[i];
				boost.name = "Booster";
				// Links the booster back to its icon. SetActivatedBooster and
				// UnsetActivatedBooster rely on this link.
				availableBoosters[i].item = boost;
				boost.Initialize(true);
				
				// An icon is greyed out if its booster is not allowed for this task type or needs
				// more history entries than the user has. Its Animator is disabled so the icon
				// stays still.
				if (!availableBoosters[i].AllowedOnLevel(GameLevel.current.taskType) 
				    || availableBoosters[i].levelNeed > Main.user.levelsHistory.Count) {
					boost.Deactivate();
					
					boost.boosterIcon.GetComponent<Animator>().enabled = false;
				}
				
				boostersIcons.Add(boost);
			}
			StatusBar.Instance.ShowMap();

			this.gameObject.SetActive(true);

			// Placed after SetActive(true), because OnScreenSizeChanged only lays out an active
			// object.
			OnScreenSizeChanged();
			DialogManager.ShowDialog(this);
		}
			
		tfGoal.text = Localization.t("goal");
		MainGame.Instance.UnsetActivatedAllBoosters();
		
		Tutorial.Instance.InitInfo();
	}
	
	public override void OnScreenSizeChanged ()
	{
		if (this.gameObject.activeSelf)
		{
			setScale();
			setCenterPos();
		}
	}
	
	/// <summary>
	/// The field is destroyed before Initialize rebuilds it for GameLevel.current.id.
	/// </summary>
	void OnButtonPlayClick()
	{
		Globals.ShowAnimation = true;
		Globals.gameType = GameType.InGame;
		LevelPreloaderAnimation.Instance.ShowLoader();

		SoundCollection.PlaySound("sound_click_button");	
		HighScores.Instance.HideThis();
		Globals.field.DestroyObject();
		DialogManager.HideAll();
		
		Globals.field.Initialize(GameLevel.current.id);
		
		// The per-level PlayerPrefs flag makes the Unic_Play_Level event fire only on the first
		// start of each level on this device.
		if (!PlayerPrefs.HasKey("StartLevel_"+GameLevel.current.id))
		{
			EventAnalysis.Events("Unic_Play_Level", new string[]{"level",GameLevel.current.id.ToString(),"install",Main.user.DateInstall});

			PlayerPrefs.SetInt("StartLevel_"+GameLevel.current.id,1);
		}
	}
	
	/// <summary>
	/// A count above 3 throws. Zero or a negative count leaves all stars hidden, because the loop
	/// never runs. All stars are turned off first, so a smaller count can replace a larger one.
	/// </summary>
	public void SetStars(int numOfStars)
	{
		if (numOfStars > 3)
			throw new System.Exception ("Number of stars can't be > 3. Now it = " + numOfStars);
		
		System.Array.ForEach( stars, go => go.SetActive(false));
		
		for (int i=0;i<numOfStars;i++){
			stars[i].SetActive(true);	
		}		
	}
	
	public override void Show ()
	{
		base.Show();
		this.OnScreenSizeChanged();
	}
	
		/// <summary>
		/// Moves the popup far off screen at x 10000 as it hides.
		/// </summary>
		public override void OnHide ()
		{
			transform.position = new Vector3 (10000, 0, 0);
			base.OnHide ();
		}
		
		/// <summary>
		/// Removes every listener and subscription added in Awake. It also clears _instance, so the
		/// next Instance access resolves again.
		/// </summary>
		public override void DestroyDialog()
		{
			buttonPlay.onClick.RemoveListener(OnButtonPlayClick);

			buttonClose.onClick.RemoveListener(HideHighScores);
			
			GameEvents.OnGameInitialized -= ActivateSelectedBoosters;
			
			GameEvents.OnLocanizationChanged -= this.UpdateLocalization;
			
			_instance = null;
			
			HighScores.Instance.DestroyDialog();
			HighScoresVertical.Instance.DestroyDialog();
			
			base.DestroyDialog();
		}

	/// <summary>
	/// Switches the listed shadows, the two local shadow images and DialogManager.shad on or off
	/// together.
	/// </summary>
	public void SetShadow (bool visible)
	{
		shadow.ForEach(shad => shad.SetActive(visible));
		InitLocalShadow();
		shadowBg.gameObject.SetActive (visible);
		shadowButtonClose.gameObject.SetActive (visible);
		DialogManager.shad.SetActive (visible);
	}

	/// <summary>
	/// Needs booster.item, which InitInfo sets. Reparenting the icon under shadowBg lifts it above
	/// the shadow while it plays its outline animation.
	/// </summary>
	internal void SetActivatedBooster(Booster booster) {
		booster.item.transform.SetParent (shadowBg.transform);
		SetShadow (true);
		booster.item.PlayOutlineAnimation();
	}
	
	/// <summary>
	/// Puts the icon back under the boosters container. For item2, only the outline animation is
	/// stopped; it is not reparented.
	/// </summary>
	internal void UnsetActivatedBooster(Booster booster) {
		if (booster == null)
			return;
		if (booster.item != null) {
			booster.item.transform.SetParent (boosters.transform);
			booster.item.StopOutlineAnimation ();
		}
		if (booster.item2 != null)
			booster.item2.StopOutlineAnimation ();
		SetShadow (false);
	}
	
	internal void SetActivatedGameObject(GameObject go) {
		if (go == null)
			return;
		go.transform.SetParent (shadowBg.transform);
		SetShadow (true);
	}
	
	/// <summary>
	/// Does nothing without a parent, because the object must be restored to it.
	/// </summary>
	internal void UnsetActivatedGameObject(GameObject go, GameObject parent) {
		if (go == null || parent == null)
			return;
		go.transform.SetParent (parent.transform);
		SetShadow (false);
	}
}
