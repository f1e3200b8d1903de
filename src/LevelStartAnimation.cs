/*
 * Slides a level-start banner across the screen and starts play when the banner closes. Each
 * frame, Update maps animationPosition onto an x between bottomPoint and topPoint. InitInfo fills
 * in the task text by task type, fires the Animator trigger and schedules a close after three
 * seconds. AnimationEnd, reached from the close button or that timeout, starts the game once and
 * hides the dialog. showId makes sure a stale timeout cannot close a later banner.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelStartAnimation : Dialog {

	public static LevelStartAnimation Instance
	{
		get
		{
			if (_instance == null) SetInstance<LevelStartAnimation>(out _instance);
			return _instance;
		}
	}
	
	public bool animationPlaying;
	/// <summary>
	/// 0 maps to bottomPoint and 1 to topPoint. InitInfo's -10 places the banner far to the left,
	/// off screen.
	/// </summary>
	public float animationPosition;
	public RectTransform rect;
	public Animator animator;

	public Sprite[] icons;
	public Image icoMain;
	
	private static LevelStartAnimation _instance;
	
	public Text goal;
	public Image popupBG;

	public float bottomPoint;
	public float topPoint;

	private Text tf_task1, tf_task2;

	/// <summary>
	/// Incremented by InitInfo, AnimationEnd and DestroyDialog. A pending timeout acts only if its
	/// captured id is still current.
	/// </summary>
	private int showId;

	public TargetsUIView targetView;

	public override void Awake ()
	{
		_instance = this;
		animatedShow = false;

		buttonClose = gameObject.transform.FindChild ("buttonClose").gameObject.GetComponent<Button> ();
		buttonClose.onClick.AddListener (AnimationEnd);

		popupBG = gameObject.transform.FindChild ("popupBG").gameObject.GetComponent<Image>();

		tf_task1 = transform.Find ("BG/tf_task1").GetComponent<Text>();
		tf_task2 = transform.Find ("BG/tf_task2").GetComponent<Text>();

		base.Awake ();
		
		OnScreenSizeChanged ();
		
		GameEvents.OnScreenSizeChanged += this.OnScreenSizeChanged;

		animationPlaying = false;
	}

	void Update(){

		// Both ends lie half a scaled banner beyond the screen edges. Example: a 400-high
		// background at scale 0.5 on a screen 1000 wide gives -100 and 1100, so a position of 0.5
		// yields 1200*0.5-100 = 500, the centre.
		bottomPoint = -popupBG.rectTransform.sizeDelta.y / 2f * transform.localScale.x;
		topPoint = Screen.width + popupBG.rectTransform.sizeDelta.y / 2f * transform.localScale.x;
		
		transform.position = new Vector3 ((topPoint - bottomPoint) * animationPosition + bottomPoint
		                                  , transform.position.y
		                                  , transform.position.z);
		
		// The vertical offset is pinned to 0 every frame.
		Vector3 pos = rect.anchoredPosition;
		pos.y = 0;
		
		rect.anchoredPosition = pos;
	}

	internal void InitInfo(){
		
		animationPosition = -10;
		animationPlaying = true;
		
		DialogManager.ShowDialog(this);

		icoMain.sprite = icons[GameLevel.current.taskId - 1];
		// COLLECT_ITEMS, and any type not listed, leaves tf_task1 and tf_task2 as they were.
		switch (GameLevel.current.taskType)
		{
			case TaskManager.Type.REACH_SCORE:
				tf_task1.text = Localization.t(("level_start_task_score"), GameLevel.current.scoresStars[0]);
				tf_task2.gameObject.SetActive(false);
				break;
			case TaskManager.Type.BLOW_ALL_GLASSES:
				tf_task1.text = Localization.t(("level_start_task_score"), GameLevel.current.scoresStars[0]);
				tf_task2.gameObject.SetActive(true);
				tf_task2.text = Localization.t(("level_start_task_blockers"));
				break;
			case TaskManager.Type.COLLECT_ITEMS:
				targetView.SetPanel(false);
				break;
			case TaskManager.Type.REACH_SCORE_TIME:
				tf_task1.text = Localization.t(("level_start_task_scoreInTime"), GameLevel.current.scoresStars[0], GameLevel.current.timeCount);
				tf_task2.gameObject.SetActive(false);
				break;
		}

		goal.text = Localization.t ("goal");

		animator = GetComponent<Animator> ();

		animator.SetTrigger ("playAnimation");

		// Closes after 3 seconds without a tap; a tap, a later banner or the dialog's destroy
		// before then cancels this close.
		int id = ++showId;
		SimpleTimer.SetTimeout (() => { if (id == showId) AnimationEnd (); }, 3f);

		Update ();
	}

	public void AnimationEnd(){
		showId++;
		// animationPlaying makes the game start, the tutorial and the end event happen once. A
		// later call only moves and hides the banner.
		if (animationPlaying){
			Globals.gameStarted = true;
			
			Tutorial.Instance.InitInfo();
			animationPlaying = false;
			GameEvents.OnLevelStartAniamtionEnd();
		}
		
		// -0.55 puts the banner just left of bottomPoint.
		transform.position = new Vector3 ((topPoint - bottomPoint) * (-0.55f) + bottomPoint
		                                  , transform.position.y
		                                  , transform.position.z);
		
		Vector3 pos = rect.anchoredPosition;
		pos.y = 0;
		
		rect.anchoredPosition = pos;
		
		DialogManager.HideDialog(this);
		
		Globals.state = GameState.IDLE;
	}

	public override void OnHide ()
	{
		transform.position = new Vector3 (10000, 0, 0); 
		base.OnHide ();
	}

	public override void OnScreenSizeChanged ()
	{
		base.OnScreenSizeChanged ();
		
		// Shrinks the scale set by the base class: divided by 1.5 in portrait and by 2 in
		// landscape.
		transform.localScale /= Screen.width < Screen.height ? 1.5f : 2;
	}

	public override void DestroyDialog()
	{
		GameEvents.OnScreenSizeChanged -= this.OnScreenSizeChanged;
		transform.position = new Vector3 (10000, 0, 0); 
		_instance = null;
		showId++;
		
		base.DestroyDialog();
	}
}
