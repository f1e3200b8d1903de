/*
 * Plays the overlay shown at the end of a level and then tells TaskManager to go on. A win shows
 * the WinAnimation with congratulation texts and ends after 2.6. A loss shows nothing and ends
 * after 0.5. AnimationEnd reports to TaskManager at most once per run, through the
 * animationPlaying flag, and then hides the object and the dialog. Awake sizes the popup
 * immediately and keeps it sized on screen changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEndAnimation : Dialog {

	public float animationPosition;
	/// <summary>
	/// Set by InitInfo and cleared by the first AnimationEnd, so TaskManager.OnAnimationEnd is not
	/// called twice for one run.
	/// </summary>
	public bool animationPlaying;
	public Animator animator;

	
	private static LevelEndAnimation _instance;
	public Image popupBG;
	public Text tf_title;
	public Text tf_hint;
	public float bottomPoint;		// нижняя точка стартовой позиции
	public float topPoint;

    private Image catWin;
    private Image catLose;

	private RectTransform rect;
        
	public static LevelEndAnimation Instance {
		get {
			if(_instance == null) {
				SetInstance(out _instance);
			}
			return _instance;
		}
	}
        
	public override void Awake() {
		_instance = this;
		animator = GetComponent<Animator>();
		// The texts and the win image are found by path under popupBG, so those children must
		// exist when Awake runs.
		tf_title = gameObject.transform.FindChild("popupBG/tf_title").gameObject.GetComponent<Text>();
		tf_hint = gameObject.transform.FindChild("popupBG/tf_hint").gameObject.GetComponent<Text>();
        catWin = transform.Find("popupBG/catWin").GetComponent<Image>();
        rect= transform.GetComponent<RectTransform>();
		base.Awake();

        OnScreenSizeChanged();
		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		animationPlaying = false;
	}
        
	public void UpdateLocalization() {
		tf_title.text = Localization.t("popup_faliled_title");
	}
        
	#region Scale & Position
	/// <summary>
	/// Both orientations use the popupBG child's size. The scale is 0.9 times the smaller
	/// screen-to-size ratio, the same rule as the other end-of-level popups.
	/// </summary>
	protected override void setScale() {
		Transform background = gameObject.transform.FindChild ("popupBG");
		Image imageBackground = background.gameObject.GetComponent<Image>();   

		float widthBG, heightBG;

		if(Screen.width>Screen.height){					
			widthBG =imageBackground.rectTransform.sizeDelta.x;
			heightBG = imageBackground.rectTransform.sizeDelta.y;
		} else {				
			widthBG =imageBackground.rectTransform.sizeDelta.x;
			heightBG = imageBackground.rectTransform.sizeDelta.y;
		}   


		float proportionW = Screen.width/widthBG;
		float proportionH = Screen.height/heightBG;
		float proption = Mathf.Min (proportionW*0.9f,proportionH*0.9f);			

		RectTransform rec = gameObject.GetComponent<RectTransform>();
		rec.localScale = new Vector3 (proption, proption, 1);
	}
    
	/// <summary>
	/// Zero anchored position keeps the popup on its anchor point instead of computing screen
	/// coordinates.
	/// </summary>
	protected override void setCenterPos() {
		GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
	#endregion

	internal void InitInfo(bool win) {
        if (win)
        {    
            gameObject.SetActive(true);
            animator.Play("WinAnimation");
            catWin.gameObject.SetActive(win);
            tf_hint.text = Localization.t(win ? "popup_animation_complete" : "level_failed_title", GameLevel.current.id);
            tf_title.text = Localization.t(win ? "popup_congratulations_title" : "popup_faliled_title", GameLevel.current.id);
            animationPlaying = true;
            // Timer-driven; AnimationEnd runs even if the animator clip is longer or shorter than
            // 2.6.
            SimpleTimer.SetTimeout(AnimationEnd, 2.6f);

            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        else {
            animationPlaying = true;
            SimpleTimer.SetTimeout(AnimationEnd, 0.5f);
        }
	}
        
	/// <summary>
	/// A second call does not notify TaskManager again, but it still deactivates the object and
	/// hides the dialog.
	/// </summary>
	public void AnimationEnd() {
		if(animationPlaying) {
			animationPlaying = false;
			TaskManager.OnAnimationEnd();
		}
        gameObject.SetActive(false);
        DialogManager.HideDialog(this);
	}
    
	#region Destroy
	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		GameEvents.OnScreenSizeChanged -= OnScreenSizeChanged;

		_instance = null;
		base.DestroyDialog();
	}
	#endregion
}
