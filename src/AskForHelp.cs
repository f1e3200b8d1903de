using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Friend picker: one FriendItem row per Facebook friend. Send asks the checked friends, through
/// the server, for what InitInfo was given: 10 unlocks the episode, 11 is a life. Their answers come
/// back as type 3 messages (see Messages).
/// </summary>
public class AskForHelp : Dialog
{
    private static AskForHelp _instance;

    public static AskForHelp Instance
    {
        get
        {
            if (_instance == null)
            {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }

    public Image friendsContainer;
    public GameObject friendItem;
    public Button buttonSend;
    public List<FriendItem> friends = new List<FriendItem>();
    public int nChecked;

    private int whatAsk;

    public override void Awake()
    {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        buttonSend.onClick.AddListener(OnSendClick);
        base.Awake();
    }

    public void InitInfo(int whatAsk)
    {
        this.whatAsk = whatAsk;
        foreach (FriendItem item in friends)
        {
            Destroy(item.gameObject);
        }
        friends.Clear();
        nChecked = 0;

        int i = 0;
        foreach (FacebookEntity friend in FacebookInterface.Instance.friends)
        {
            FriendItem fi = Instantiate(friendItem, friendItem.transform.position, friendItem.transform.rotation).GetComponent<FriendItem>();
            fi.transform.parent = friendsContainer.transform;
            fi.transform.localScale = friendItem.transform.localScale;
            fi.id = friend.Id;
            fi.tf_firstName.text = friend.FirstName;
            fi.tf_lastName.text = friend.LastName;
            // Rows are 80 apart, as in Messages.
            fi.rect.anchoredPosition = new Vector2(5, -80 * i++ - 6);
            FacebookInterface.Instance.LoadImage(friend.Id, fi.icon);
            friends.Add(fi);
        }
        friendsContainer.rectTransform.sizeDelta = new Vector2(friendsContainer.rectTransform.sizeDelta.x, i * 80 + 25);

        UpdateInteractable();
        DialogManager.ShowDialog(this);
    }

    /// <summary>
    /// Send is open while at least one friend is checked.
    /// </summary>
    public void UpdateInteractable()
    {
        buttonSend.interactable = nChecked > 0;
    }

    void OnSendClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        List<string> ids = new List<string>();
        foreach (FriendItem item in friends)
        {
            if (item.toggleTickIdle.isOn)
            {
                ids.Add(item.id);
            }
        }
        // Type 2 is an ask; the friends' ids go comma-separated.
        ServerAPI.SendNotified(ServerData.test, string.Join(",", ids.ToArray()), 2, whatAsk, string.Empty);
        DialogManager.HideDialog(this);
    }
}
