/*
 * Shows the end-of-episode popup once, the first time the player finishes a level that closes an
 * episode, and keeps its two texts in step with the current language. InitInfo checks the level,
 * refreshes the map's episodes, records the unlock time and saves local storage before showing the
 * dialog. It also enrolls the dialog in LevelCompleted's dialogsToClose list. OnHide takes it back
 * off that list and raises the end-game-closed event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EpisodeComplete : Dialog {
	private static EpisodeComplete _instance;

	public Image popupBG;
	public Text textFieldTitle;
	public Text textFieldHint;
	public Image cat;

	/// <summary>
	/// Resolves the instance lazily through SetInstance when none is cached; Awake overwrites it
	/// with the live object and DestroyDialog clears it, so the next access resolves it again.
	/// </summary>
	public static EpisodeComplete Instance {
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
        
		
		// Assigned ahead of base.Awake so the inherited setup runs with the close button already
		// in place.
		buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();			
		
		base.Awake();
		
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}
	
	public void UpdateLocalization() {
		textFieldTitle.text = Localization.t("popup_episode_finished_title");
		textFieldHint.text = Localization.t("popup_episode_finished_hint");
	}
	
	public void InitInfo() {
		// Both conditions must hold: a level in the end list replayed later, with firstTime false,
		// shows nothing and leaves the unlock time untouched.
		if (Map.Instance.episodeEndLevels.Contains(GameLevel.current.id) && GameLevel.current.firstTime) {
			Map.Instance.UpdateEpisodes ();
			Main.user.UnlockLocationTime = Main.GetUnixTime();
			LocalStorage.Save();
			
			DialogManager.ShowDialog(this);
			LevelCompleted.Instance.dialogsToClose.Add(this);
		}
	}

	public override void OnHide() {
		// Only a dialog shown through InitInfo is on the list, so hiding it any other way raises
		// no EndGameDialogClosed event.
		if (LevelCompleted.Instance.dialogsToClose.Contains(this)) {
			LevelCompleted.Instance.dialogsToClose.Remove(this);
			GameEvents.EndGameDialogClosed();
		}
	}
	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		_instance = null;
		base.DestroyDialog();
	}
}
