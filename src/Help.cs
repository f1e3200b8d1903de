/*
 * Shows a paged help popup built on a ScrollRectSnap. Awake looks up every child control by name,
 * replacing any values set in the inspector, and initializes the snap component. It then binds
 * both arrow buttons to the same SetStep handler. SetStep reads which button is selected to choose
 * the direction and wraps around the page count. SetPage moves the snap and updates the "n/total"
 * counter. Update also rewrites that counter every frame, so swipes that change the snap step
 * directly are reflected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : Dialog {
	private static Help _instance;

	public Image popupBG;
	public RectTransform container;
	public Text tf_buttonStep;
	public Text tf_buttonStepCount;

	public Button buttonNext;
	public Button buttonPrevious;
	public Text tf_title;

	public Image[] steps;

	private int currentPage;
    private ScrollRectSnap scrollRectSnap;

	public static Help Instance {
		get {
			if (_instance == null) {
				SetInstance(out _instance);
			}

			return _instance;
		}
	}
    
	public override void Awake()
	{
		_instance = this;

		popupBG = transform.FindChild("popupBG").GetComponent<Image>();
		container = transform.FindChild("container").GetComponent<RectTransform>();
		tf_buttonStep = transform.FindChild("tf_buttonStep").GetComponent<Text>();
		tf_buttonStepCount = transform.FindChild("tf_buttonStepCount").GetComponent<Text>();
		buttonNext = transform.FindChild("buttonNext").GetComponent<Button>();
        buttonPrevious = transform.FindChild("buttonPrevious").GetComponent<Button>();
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        tf_title = transform.FindChild("tf_title").GetComponent<Text>();
        
        scrollRectSnap = container.GetComponent<ScrollRectSnap>();
		// The snap component is initialized before the arrow buttons are wired, since SetStep
		// reads its currentStep.
		scrollRectSnap.Initialize();

		// Clearing first leaves SetStep as the only listener on each arrow, whatever was bound in
		// the scene.
		buttonNext.onClick.RemoveAllListeners();
		buttonPrevious.onClick.RemoveAllListeners();
        buttonNext.onClick.AddListener(SetStep);
        buttonPrevious.onClick.AddListener(SetStep);
        
		base.Awake();

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();

	}

	private void SetStep()
	{
        currentPage = (int)scrollRectSnap.currentStep.x;
        // Direction comes from the name of the selected object, so the next arrow must keep "Next"
        // in its name, and no other button that reaches this handler may contain it.
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name.Contains("Next"))
        {
            currentPage++;
        }
        else {
            currentPage--;
        }
        // Wraps both ways: with 3 steps, Next on page 2 gives 3 % 3 = 0, and Previous on page 0
        // gives -1, which becomes 2.
        currentPage = currentPage < 0 ? steps.Length - 1 : currentPage % steps.Length;
        SetPage(currentPage);
	}

    private void SetPage(int id)
    {
		currentPage = id;
        // The snap's step is set before its SetStep call so the scroll lands on the requested
        // page.
        scrollRectSnap.currentStep.x = id;
        scrollRectSnap.SetStep();
        tf_buttonStepCount.text = (id + 1) + "/" + steps.Length;
    }

	/// <summary>
	/// Each opening starts from the first page, whatever page was left open last time.
	/// </summary>
	public void InitInfo()
	{
		SetPage(0);
		DialogManager.ShowDialog(this);
	}
	
	public void UpdateLocalization() {
        
        tf_title.text = Localization.t("help_title");
		tf_buttonStep.text = Localization.t("help_step");
        // Texts are found by fixed paths under the container, so the page hierarchy must keep
        // these names for the localization to land.
        container.transform.Find("content/page1/tf_hint").GetComponent<Text>().text = Localization.t("help_hint1");
        container.transform.Find("content/page2/tf_hint").GetComponent<Text>().text = Localization.t("help_hint2");
        container.transform.Find("content/page3/tf_hint").GetComponent<Text>().text = Localization.t("help_hint3.1");
        container.transform.Find("content/page3/tf_hint2").GetComponent<Text>().text = Localization.t("help_hint3.2");
    }
    
    public override void DestroyDialog() {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
    
    void Update()
    {
        // The counter follows the snap position rather than currentPage, so a swipe updates it
        // even though SetStep never ran.
        tf_buttonStepCount.text = (scrollRectSnap.currentStep.x + 1) + "/" + steps.Length;
    }
}
