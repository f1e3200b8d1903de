/*
 * Asks the player to confirm leaving, and the answer means two things depending on the game type.
 * Inside a level, "Yes" gives up the current task, tears down any tutorial or level-failed dialog
 * still showing, hides itself and exits the level. Outside a level, it quits the application. The
 * _isLastExitFromLevel flag records that the last exit came from this popup until
 * UseParamExitLevel clears it; other code reads it through IsLastExitFromLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitGamePopup : Dialog {
	
	private static ExitGamePopup _instance;
    public Text titleText;
    public Text btnYesText;
    public Text btnNoText;
    public Text message;

    public Button btnYes;
    public Button btnNo;

	/// <summary>
	/// Set true only in ExitGame's in-level path and cleared only by UseParamExitLevel, so it stays
	/// true across later calls until someone resets it.
	/// </summary>
	private bool _isLastExitFromLevel;
	
	public static ExitGamePopup Instance {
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

		buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        
        btnYes.onClick.AddListener(ExitGame);
        btnNo.onClick.AddListener(FailExit);

		base.Awake();

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	public void UpdateLocalization() {
        titleText.text = Localization.t("Exit_Game");
        btnYesText.text = Localization.t("Btn_Yes");
        btnNoText.text = Localization.t("Btn_No");
        message.text = Localization.t("Exit_Message");
    }

	internal void InitInfo()
	{
        // The popup is skipped while the Welcome dialog is open, and also inside a level whose
        // current task is already done. With no current task, only the Welcome check applies.
        if (Welcome.Instance.Open || (TaskManager.currentTask != null && Globals.gameType == GameType.InGame && TaskManager.currentTask.isDone))
        {
            return;
        }
        DialogManager.ShowDialog(this);
	}


    public void ExitGame()
    {
        SoundCollection.PlaySound("sound_click_button");
        if (Globals.gameType == GameType.InGame)
        {
            // The give-up is recorded before any dialog is torn down or the level is exited, so
            // the task ends first.
            TaskManager.OnGiveUp(false);

            if (DialogManager.showList.Contains(Tutorial.Instance))
            {
                Tutorial.Instance.EndTutorial();
            }
            if (DialogManager.showList.Contains(LevelFailedIngame.Instance))
            {
                // Removed from showList by hand before DestroyDialog, which keeps the manager from
                // tracking a destroyed dialog.
                DialogManager.showList.Remove(LevelFailedIngame.Instance);
                LevelFailedIngame.Instance.DestroyDialog();
            }
            // Set before hiding and exiting, so the code that runs during those steps already sees
            // the end of the game as started.
            Globals.endGameInitialized = true;
            DialogManager.HideDialog(this);
            this._isLastExitFromLevel = true;
            TaskManager.ExitLevel();

        }
        else
        {
            Application.Quit();
        }
    }

    public void FailExit()
    {
        // Hides by dialogName, unlike ExitGame, which passes the object itself.
        DialogManager.HideDialog(dialogName);
    }

	public void UseParamExitLevel(){
		_isLastExitFromLevel = false;
	}

	public bool IsLastExitFromLevel{
		get {return _isLastExitFromLevel;}
	}
}
