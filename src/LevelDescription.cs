/*
 * Shows the current level's task. InitInfo shows the icon for GameLevel.current.taskId, fills
 * intro and description texts from localization keys ending in that id, hides the high-score panel
 * and shows the dialog. The Button on popupBG serves as the close button, so tapping the
 * background closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDescription : Dialog {
        
    private static LevelDescription _instance;
    public Image popupBG;
    public Text tfTitle;
    public Text tfIntro;
    public Text tfDescription;
    public Image typeBrakeGlasses;
    public Image typeReachScoreTime;
    public Image typeReachScore;
    public Image typeCollectItems;
    public Image[] levelTypeIcons;

    public static LevelDescription Instance {
        get {
            if(_instance == null) {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }
        
    
    public override void Awake() {
        _instance = this;
        buttonClose = gameObject.transform.FindChild("popupBG").gameObject.GetComponent<Button>();
        // The order maps taskId to icons: taskId n shows element n - 1. That is 1 typeReachScore,
        // 2 typeBrakeGlasses, 3 typeCollectItems, 4 typeReachScoreTime. A taskId outside 1 to 4
        // throws in InitInfo.
        levelTypeIcons = new Image[] {typeReachScore, typeBrakeGlasses, typeCollectItems, typeReachScoreTime };

        base.Awake();

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

	private void Update(){
	}
    
    public void InitInfo() {
   		SoundCollection.PlaySound("sound_click_button");
        // All icons are hidden first so that only the one for the current task stays visible.
        for(int i = 0; i < levelTypeIcons.Length; i++) {
            levelTypeIcons[i].gameObject.SetActive(false);
        }
        tfIntro.text = Localization.t("level_description_intro" + GameLevel.current.taskId);
		// The description text is formatted with the first entry of scoresStars and GameLevel.time
		// as arguments.
		tfDescription.text = Localization.t ("level_description" + GameLevel.current.taskId, GameLevel.current.scoresStars[0] , GameLevel.time);
        levelTypeIcons[GameLevel.current.taskId - 1].gameObject.SetActive(true);
        HighScores.Instance.HideThis();
        DialogManager.ShowDialog(this);
    }
        
    public void UpdateLocalization() {
        tfTitle.text = Localization.t("level_description_title");
    }

    #region Destroy
    public override void DestroyDialog() {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;

        _instance = null;
        base.DestroyDialog();
    }
    #endregion
}
