/*
 * Grants and announces a booster when the current level is the one that unlocks it. InitInfo finds
 * the first entry of Booster.list whose levelNeed equals the current level id, and only on that
 * level's first play. It then shows the dialog, adds it to LevelCompleted's dialogsToClose and
 * grants the shop pack. OnHide removes it from that list and raises EndGameDialogClosed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterUnlocked : Dialog
{
    private static BoosterUnlocked _instance;

    public Image popupBG;
    public Button buttonContinue;

    public Text textFeidlContinue;
    public Text tf_name;
    public Text tf_booster_name;
    public Image boosterIconHolder;
    public Image icon;
    public Text tf_title;

    public static BoosterUnlocked Instance
    {
        get
        {
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;

        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();

        base.Awake();

        buttonContinue.onClick.AddListener(OnButtonContinueClick);
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    private void OnButtonContinueClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        DialogManager.HideDialog(this);
    }
    
    public void UpdateLocalization()
    {
        tf_title.text = Localization.t("popup_booster_unlocked_title");
        textFeidlContinue.text = Localization.t("button_continue");
    }

    public void InitInfo()
    {
        for (int i = 0; i < Booster.list.Length; i++)
        {
            // First play only: with 4 levels in history, current id 5 and levelNeed 5, it matches;
            // replaying level 5 with 9 in history does not. The break stops at the first match.
            if (GameLevel.current.id == Booster.list[i].levelNeed && Main.user.levelsHistory.Count + 1 == GameLevel.current.id)
            {
                DialogManager.ShowDialog(this);
                
                LevelCompleted.Instance.dialogsToClose.Add(this);
                Booster b = Booster.list[i];
                // The grant happens when the dialog is shown, before the player presses Continue.
                b.AddBoost(ShopGoods.GetItemById(b.id).count, "boosterUnlocked");
                b.SetIcon(icon);
                tf_name.text = b.hintText;
                tf_booster_name.text = b.title;
                break;
            }
        }
    }

    /// <summary>
    /// Replaces the base OnHide, so no close sound or destroyable check runs here;
    /// EndGameDialogClosed fires only if this dialog was in the list.
    /// </summary>
    public override void OnHide()
    {
        if (LevelCompleted.Instance.dialogsToClose.Contains(this))
        {
            LevelCompleted.Instance.dialogsToClose.Remove(this);
            GameEvents.EndGameDialogClosed();
        }
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        // Cleared so the next Instance access builds a new dialog from the prefab.
        _instance = null;
        base.DestroyDialog();
    }
}
