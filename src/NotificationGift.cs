/*
 * Grants and shows a gift that came from a notification. SetGift stores a type and count only when
 * the type is in the accepted list, and ShowGift then applies the gift and opens the dialog. Type
 * 1000 is coins: they go to the server balance when lastLoginId is set, otherwise they are added
 * locally. Other types are boosters looked up by type, whose counts are increased. typeGift stays
 * -1 until a valid SetGift call, so ShowGift does nothing before that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationGift : Dialog
{
	private static NotificationGift _instance;

	public static NotificationGift Instance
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
	public Button buttonContinue;
	public Text textFeidlContinue;
	public Text tf_descr;
	public Image icon;
	public Text tf_title;
	public Text tf_count;
	public GameObject boosters;
	public GameObject coins;

	private List<int> validValues = new List<int>() { 1000, 1,2,3,4,5,6,7,8,9,111 };
	private int typeGift = -1;
	private int countGifts;

	public override void Awake()
	{
		_instance = this;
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
		textFeidlContinue.text = Localization.t("notif_button");
		tf_title.text = Localization.t("notif_title");
		tf_descr.text = Localization.t("notif_description");
	}

	/// <summary>
	/// An unlisted type leaves the previously stored gift unchanged.
	/// </summary>
	public void SetGift(int tg, int countG)
	{
		if (validValues.Contains(tg))
		{
			typeGift = tg;
			countGifts = countG;
		}
	}

	public void ShowGift()
	{
		if (typeGift != -1)
		{
			// Stays null for coins, which sends the text to the coin branch below.
			Booster booster = null;
			
			if (typeGift == 1000)
			{
				if (Main.user.lastLoginId != string.Empty)
				{
					ServerAPI.SaveBalance(ServerData.StartGame, countGifts);
				}
				else
				{
					Main.user.AddCoins(countGifts, string.Empty, "notificationGift");
				}
				boosters.SetActive(false);
			}
			else
			{
				coins.SetActive(false);
				booster = Booster.GetBoosterByType(typeGift);
			}
			if (booster != null)
			{
				booster.SetIcon(icon);
				booster.count += countGifts;
				booster.UpdateCount();
				tf_count.text = "x" + countGifts;
			}
			else
			{
				// For example, a count of 50 shows "50" and "Coins" on two lines.
				tf_count.text = countGifts.ToString()+"\nCoins";
			}

			DialogManager.ShowDialog(this);
		}
	}

	public override void DestroyDialog()
	{
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		_instance = null;
		base.DestroyDialog();
	}
}
