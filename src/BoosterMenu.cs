/*
 * Shows one booster as a button with its icon, shop price and title, filled in by Init. A click
 * either activates the booster and hides the menu or, when its count is zero or less, opens the
 * booster offer and leaves the menu visible. Clicks also log an analytics event while the shared
 * SendInfo counter is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterMenu : MonoBehaviour
{
    /// <summary>
    /// Shared by every BoosterMenu: each click that logs an event takes one off, so setting it to 2
    /// logs the next two clicks from any menu.
    /// </summary>
    public static int SendInfo = 0;
    public Booster booster;
    public Button button;
    public Image boosterIcon;
    public Text tf_count;
    public Text tf_title;

    void Start()
    {
        button.onClick.AddListener(Activate);
    }

    public void Init(Booster mainBooster)
    {
        if (mainBooster == null)
            return;

        gameObject.SetActive(true);
        booster = mainBooster;

        boosterIcon.sprite = mainBooster.item.boosterIcon.sprite;
        tf_count.text = ShopGoods.GetItemPrice(mainBooster.id).ToString();
        tf_title.text = mainBooster.title;
    }

    public void Activate()
    {
        if (SendInfo != 0)
        {
            EventAnalysis.Events("Booster_Popup_Click", new string[] {
                "level", (GameLevel.current.id).ToString(), 
                "award", booster.type.ToString()
            });
            SendInfo--;
        }
        if(booster.count <= 0){
            BoosterOffer.Instance.InitInfo(booster, "BoosterMenu", true);
            return;
        }
        booster.activate();
        gameObject.SetActive(false);
    }

    public void DestroyObject()
    {
        button.onClick.RemoveListener(Activate);
        Destroy(boosterIcon);
        Destroy(tf_count);
        Destroy(button);
        Destroy(gameObject);
    }
}
