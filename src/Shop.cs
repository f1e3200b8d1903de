/*
 * Shop dialog with three fixed item slots, found under popupBG as item1 to item3. Awake caches the
 * slots, marks the dialog non-destroyable and runs each slot's parameterless Initialize. InitInfo
 * plays a click sound, reinitializes the slots with indices 1 to 3 through fillShopItems, and
 * shows the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : Dialog {
    private static Shop _instance;
    public Image popupBG;
    public Text tf_title;
    public ShopItem[] items;

    public static Shop Instance {
        get
        {
            if (_instance == null)
            {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }

    public override void Awake() {
        _instance = this;
        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        // The array size must match the three child slots looked up below.
        items = new ShopItem[3];
        items[0] = popupBG.transform.FindChild("item1").gameObject.GetComponent<ShopItem>();
        items[1] = popupBG.transform.FindChild("item2").gameObject.GetComponent<ShopItem>();
        items[2] = popupBG.transform.FindChild("item3").gameObject.GetComponent<ShopItem>();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        // Set before base.Awake runs.
        destroyable = false;
        base.Awake();

        for (int i = 0; i < items.Length; i++) {
            items[i].Initialize();
        }
    }

    public void UpdateLocalization() {
        tf_title.text = Localization.t("popup_shop_title");
    }

    public void InitInfo() {
        // Refills the slots on every open, before the dialog is shown.
        SoundCollection.PlaySound("sound_click_button");
        fillShopItems();
        RectTransform rect = GetComponent<RectTransform>();
        DialogManager.ShowDialog(Instance);
    }

    void Update() {
    }

    public override void OnHide() {
        // Drops the localization handler added in Awake before the base hide logic runs.
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        base.OnHide();
    }

    public void fillShopItems() {
        ShopItem item;
        
        // Slot i-1 receives the 1-based index i.
        for (int i = 1; i <= 3; i++)
        {
            items[i-1].Initialize(i);
        }

    }

    public override void DestroyDialog() {
        _instance = null;
        base.DestroyDialog();
    }

}
