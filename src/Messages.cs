/*
 * Shows incoming server messages in a scrollable dialog. InitMessages rebuilds one MessageItem per
 * ServerData.messageEntities entry from a template object. ShowMessages stacks the items in
 * 80-unit rows and sizes the container to fit. destroyItem and accept-all remove entries from the
 * data list and from the view, and decrement Main.user.messages. Accept-all answers type 2
 * messages with SendNotified and accepts type 3 messages as gifts, granting a life or passing the
 * sender to Map.AddUnlock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Messages : Dialog
{
	private static Messages _instance;

	/// <summary>
	/// Created through SetInstance on first access. DestroyDialog clears it, so the next access
	/// creates the dialog again.
	/// </summary>
	public static Messages Instance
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

	public Image popupBG;
	public Image container;
	public Button buttonAcceptAll;
	public Text tf_buttonAcceptAll;
	public Text tf_title;
	public ScrollRect scrollRect;
	public Image messagesContainer;
	public List<MessageItem> messages;
	public GameObject messageItem;
	public Button butttonClose;
	public int nChecked;
	public int ableToCheck;

	public override void Awake()
	{
		_instance = this;
		buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
		buttonAcceptAll.onClick.AddListener(buttonAcceptAllClick);
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		base.Awake();
		buttonAcceptAll.interactable = true;
	}


	public void destroyItem(MessageItem message)
	{
		ServerData.messageEntities.Remove(message.entity);
		Destroy(message.gameObject);
		messages.Remove(message);
		Main.user.messages--;
		ShowMessages();
	}

	private void Update()
	{
	}

	bool initializedMessages;
	public void InitInfo()
	{
		SoundCollection.PlaySound("sound_click_button");
		if (Main.user.isLoggedOn)
		{
			InitMessages();
		}
		DialogManager.ShowDialog(this);
	}

	public void UpdateLocalization()
	{
		tf_buttonAcceptAll.text = Localization.t("popup_messages_button_accept_all");
		tf_title.text = Localization.t("popup_messages_title");
	}

	public void InitMessages()
	{
		// Destroys the previous rows before rebuilding, so calling this repeatedly does not
		// duplicate items.
		foreach (MessageItem message in messages)
		{
			Destroy(message.gameObject);
		}
		messages.Clear();
		int i = 0;
		foreach (MessageEntity item in ServerData.messageEntities)
		{
			MessageItem mi = ((GameObject)Instantiate(messageItem.gameObject, messageItem.transform.position, messageItem.transform.rotation)).GetComponent<MessageItem>();
			
			
			i++;
			// Items after the fifth are created inactive, but ShowMessages still gives each of
			// them a row and counts it in the container height.
			if (i > 5)
			{
				mi.gameObject.SetActive(false);
			}
			mi.transform.parent = messagesContainer.transform;
			mi.transform.localScale = messageItem.transform.localScale;
			mi.id = item.id;
			mi.item = item.item;
			mi.type = item.type;
			mi.sid = item.sid;
			mi.entity = item;
			FacebookInterface.Instance.LoadImage(item.sid, mi.icon);
			
			messages.Add(mi);
		}
		ShowMessages();
		initializedMessages = true;
	}

	void btnCheckAllClick()
	{
		SoundCollection.PlaySound("sound_check_button");
	}

	void btnCheckAllToggleClick(bool IsOn)
	{
		foreach (MessageItem item in messages)
		{
			if (item.type == 2)
			{
			}
		}
	}

	void ShowMessages()
	{
		int i = 0;
		foreach (MessageItem item in messages)
		{
			// Row i sits at y = -80·i - 6. For example, the third item (i = 2) goes to -166, and
			// three items make the container 265 tall.
			item.rect.anchoredPosition = new Vector2(5, -80 * i++ - 6);
			if (item.type == 2)
			{
				ableToCheck++;
			}
		}
		messagesContainer.rectTransform.sizeDelta = new Vector2(messagesContainer.rectTransform.sizeDelta.x, i * 80 + 25);
		buttonAcceptAll.interactable = messages.Count > 0;
	}

	void buttonAcceptAllClick()
	{
		SoundCollection.PlaySound("sound_click_button");
		// The count is captured up front, and k counts removals, so messages[i - k] is always the
		// item that was originally at position i. For types [2, 1, 3]: at i=0 the item is removed
		// and k becomes 1; at i=1, index 0 (type 1) is kept; at i=2, index 1 (type 3) is removed.
		int count = messages.Count;
		int k = 0;
		for (int i = 0; i < count; i++)
		{
			// Every message's entity leaves ServerData.messageEntities, including messages of
			// other types that stay in the list.
			ServerData.messageEntities.Remove(messages[i - k].entity);
			if (messages[i - k].type == 2)
			{
				ServerAPI.SendNotified(ServerData.test, messages[i - k].sid, 3, messages[i - k].item, string.Empty, messages[i - k].id, string.Empty);
				Main.user.messages--;
				ableToCheck--;
				nChecked--;
				Destroy(messages[i - k].gameObject);
				messages.RemoveAt(i - k);
				k++;
			}
			else
			  if (messages[i - k].type == 3)
			{
				ServerAPI.AcceptGift(ServerData.test, messages[i - k].id);
				Main.user.messages--;
				// A life gift adds one life. An open-episode gift passes the sender's sid to
				// Map.AddUnlock, which counts it only at the episode's gate level.
				if (messages[i - k].item == Booster.ITEM_GIFT_LIFE)
				{
					Main.user.lives++;
					EventAnalysis.SimpleEvent("Ask_life_send");
				}
				else
				  if (messages[i - k].item == Booster.ITEM_OPEN_EPISODE)
				{
					EventAnalysis.SimpleEvent("Ask_unlock_send");
					Map.Instance.AddUnlock(messages[i - k].sid);
				}
				ableToCheck--;
				nChecked--;
				Destroy(messages[i - k].gameObject);
				messages.RemoveAt(i - k);
				k++;
			}
		}
		ShowMessages();
	}

	public override void DestroyDialog()
	{
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		_instance = null;
		base.DestroyDialog();
	}
}
