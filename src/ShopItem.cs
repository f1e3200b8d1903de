/*
 * Shop entry for one goods group. Initialize(int id) fills the row from ShopGoods.groups: booster
 * icons, counts, a description, a discount badge, the price and a localized name. It also wires
 * the buy button. A purchase with enough coins spends them and calls OnBuySuccess, which adds
 * group.count of each booster in the group and opens BoosterBought; otherwise the Bank popup
 * opens. BuyBoosters is a server purchase path that also ends in OnBuySuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Button buttonBuy;
    public Text tf_price;

    public GameObject discountBG;
    public Text tf_discount;

    public Text tf_count;
    public Text tf_name;

    public int count;

    public Image bubble3;
    public Image bubble2;
    public Image bubble1;

    public Text[] Counters;
    public Image[] boosterIcons;

    public Text tf_discr;

    public GoodsGroupEntity group;

    public void Initialize()
    {
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    public void UpdateLocalization() { }

    void BuyItem()
    {
    }

    private void Update()
    {
    }

    internal void Initialize(int id)
    {
        // Ids are 1-based: id 1 reads groups[0].
        group = ShopGoods.groups[id-1];

        for (int i = 0; i < 3; i++)
        {
            boosterIcons[i].gameObject.SetActive(false);
        }

        tf_discr.text = string.Empty;

        // Every listed booster gets the same amount, group.count. group.items may hold no more
        // entries than boosterIcons and Counters.
        for (int i = 0; i < group.items.Length; i++)
        {
            int itemId = group.items[i];
            Booster obj = Booster.GetBoosterByType(itemId);

            
            boosterIcons[i].gameObject.SetActive(true);

            Counters[i].text = group.count.ToString();

            tf_discr.text = tf_discr.text + group.count + " " + obj.title + "\n";

            obj.SetIcon(boosterIcons[i].transform.FindChild("icon").GetComponent<Image>());

        }
            

        //discount logic 
        if (group.discount !=  0)
        {
            discountBG.SetActive(true);
            // The stored discount is shown negated, so 20 is displayed as -20%.
            tf_discount.text = -group.discount + "%";
        }
        else
        {
            discountBG.SetActive(false);
        }

        tf_price.text = group.cost.ToString();

        count = group.count;

        group.groupId = id;

        tf_name.text = Localization.t("shop_group_title" + id);

        // set click handler 
        buttonBuy.onClick.RemoveAllListeners();
        // Listeners are cleared just before this, so calling Initialize again still leaves a
        // single buy handler.
        buttonBuy.onClick.AddListener(onBuyItemClick);
    }

    void onBuyItemClick()
    {
        // The button stays disabled until a purchase path re-enables it, which blocks repeated
        // clicks.
        buttonBuy.interactable = false;
        Http.OnFail += OnFail;
        Pay();

        SoundCollection.PlaySound("sound_buy");
    }

    void Pay()
    {
        // Equal coins are enough: a cost of 100 with 100 coins completes the purchase.
        if (group.cost <= Main.user.coins)
        {
            Main.user.SpentCoins(group.cost, "Shop" + (group.id - 39).ToString(), "shopItemGroup");
            OnBuySuccess();
        }
        else
        {
            Bank.Instance.InitInfo("Shop" + (group.id - 39).ToString());

            buttonBuy.interactable = true;
        }
    }

    public void OnFail()
    {
        buttonBuy.interactable = true;
        // The handler removes itself, so a failure is handled once per subscription.
        Http.OnFail -= OnFail;
    }

    void RemoveConnectListeners()
    {
        FacebookController.onConnectCanceled -= RemoveConnectListeners;
        FacebookController.onConnectSuccess -= BuyBoosters;
    }

    public void BuyBoosters()
    {
        Http.OnFail += OnFail;
        // Unhooking the Facebook callbacks stops a later connect success from calling BuyBoosters
        // again.
        RemoveConnectListeners();

        ServerAPI.BuyItems((json) =>
        {
            Http.OnFail -= OnFail;
            buttonBuy.interactable = true;
            // Boosters are granted only when ServerData.BuyItemRespond accepts the response.
            if (ServerData.BuyItemRespond(json))
            {
                OnBuySuccess();
            }

        },
        group.id);
    }

    public void OnBuySuccess()
    {
        buttonBuy.interactable = true;

        List<Booster> boosters = new List<Booster>();

        for (int i = 0; i < group.items.Length; i++)
        {
            Booster booster = Booster.GetBoosterByType(group.items[i]);
            booster.AddBoost(group.count, "shopBuy");
            booster.UpdateCount();
            boosters.Add(booster);
        }

        BoosterBought.Instance.InitInfo(boosters, group);


    }

}
