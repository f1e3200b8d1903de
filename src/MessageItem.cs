/*
 * One row in the messages list, for either an ask (type 2) or a sent gift (type 3) concerning
 * lives, moves or an episode unlock. Awake caches child widgets, hooks the accept button and
 * subscribes to localization changes. Start picks the icon and description from item and type, so
 * those fields must be set before Start runs. Accepting either replies to an ask through
 * ServerAPI.SendNotified or claims a gift and applies it locally. In both cases it then saves and
 * asks Messages.Instance to remove the row.
 */
using UnityEngine;
using UnityEngine.UI;


public class MessageItem : MonoBehaviour {


    public int type;
    public int id;
    public int item;
    public string sid;

    public Button buttonAccept;
    public Text tf_buttonAccept;
   
    public Image iconLevels;
    public Image iconLife;
    public Image iconMoves;

    public Image icon;

    public Text tf_description;

    public RectTransform rect;

    string hint;

    string description;

    public MessageEntity entity;

    void Awake()
    {
        iconLevels = transform.FindChild("iconLevels").GetComponent<Image>();
        iconLife = transform.FindChild("iconLife").GetComponent<Image>();
        iconMoves = transform.FindChild("iconMoves").GetComponent<Image>();
        tf_description = transform.FindChild("tf_description").GetComponent<Text>();
        rect = GetComponent<RectTransform>();
        icon = transform.FindChild("avatar").transform.FindChild("mask").transform.FindChild("icon").GetComponent<Image>();
        buttonAccept = transform.FindChild("buttonAccept").GetComponent<Button>();
        tf_buttonAccept = buttonAccept.transform.FindChild("tf_buttonAccept").GetComponent<Text>();
        buttonAccept.onClick.AddListener(onAccepted);
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        // Description is still unset at this point, so this call only sets the button label; Start
        // fills in the text later.
        UpdateLocalization();
    }

    void OnDestroy()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
    }

    void onValueChanged(bool isOn)
    {
        Messages.Instance.nChecked += isOn ? 1 : -1;
        Messages.Instance.buttonAcceptAll.interactable = Messages.Instance.nChecked > 0;
    }

    void onAccepted()
    {
        SoundCollection.PlaySound("sound_click_button");

        if (type == 2) // ask
        {
            // The reply carries the episode item when the ask was for an episode, and the life
            // gift for any other item.
            ServerAPI.SendNotified(ServerData.test, sid, 3, item == Booster.ITEM_OPEN_EPISODE ? Booster.ITEM_OPEN_EPISODE : Booster.ITEM_GIFT_LIFE, "asd", id, string.Empty);

        } if (type == 3) // send
        {
            ServerAPI.AcceptGift(ServerData.test, id);

            if (item == Booster.ITEM_GIFT_LIFE) //life
            {
                // Lives are raised locally here in addition to the AcceptGift call.
                Main.user.lives++;
                EventAnalysis.SimpleEvent("Ask_life_send");
            }
            else if (item == Booster.ITEM_OPEN_EPISODE) //level
            {
                EventAnalysis.SimpleEvent("Ask_unlock_send"); 
                Map.Instance.AddUnlock(sid);
            }
            else if (item == Booster.ITEM_3_EXTRA_MOVES)
            {
            }


        }

        // Saving and removal run for both types, so the row disappears after any accept click.
        LocalStorage.Save();
        Messages.Instance.destroyItem(this);
    }

    public void UpdateLocalization()
    {
        tf_description.text = description;

        // The label depends only on type; any other type value leaves the label unchanged.
        if (type == 2)
        {
            tf_buttonAccept.text = Localization.t("popup_messages_button_send");
        }
        else if (type == 3)
        {
            tf_buttonAccept.text = Localization.t("popup_messages_button_accept");
        }
    }
	



	public void InitInfo()
	{

	}

	

	public void Start ()
	{

        // Only one icon is enabled, chosen by item; an item matching none of the three cases shows
        // no icon and leaves description unset.
        if (item == Booster.ITEM_3_EXTRA_MOVES)
        {
            iconMoves.gameObject.SetActive(true);
            if (type == 2)
            {
                description = Localization.t("messages_description_ask_life");
            }
            else if (type == 3)
            {
                description = Localization.t("messages_description_send_life");
            }
        }
        else if (item == Booster.ITEM_GIFT_LIFE)
        {
            iconLife.gameObject.SetActive(true);
            
            if (type == 2)
            {
                description = Localization.t("messages_description_ask_life");
            }
            else if (type == 3)
            {
                description = Localization.t("messages_description_send_life");
            }
        }
        else if (item == Booster.ITEM_OPEN_EPISODE)
        {
            iconLevels.gameObject.SetActive(true);
            
            if (type == 2)
            {
                description = Localization.t("messages_description_ask_episode");
            }
            else if (type == 3)
            {
                description = Localization.t("messages_description_send_episode");
            }
        }
            UpdateLocalization();
	}
  
}
