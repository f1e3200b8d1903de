/*
 * Offers the no-ads purchase in a dialog. InitInfo does nothing for a user who already pays;
 * otherwise it localizes the text, shows the dialog and fills in the store price when the market
 * item is found. The buy button hands off to Payments.BuyNoAds. BuyNoAds here marks the user as
 * paying, saves and hides the dialog. Two light images rotate in opposite directions at 15 degrees
 * per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAds : Dialog
{
	[Header("Buttons:")]
	public Button btnBuy;

	[Header("Text:")]
	public Text textTitle;
	public Text textBody;
	public Text textBuy;

	[Header("Light:")]
	public RectTransform light_1;
	public RectTransform light_2;

	[Space(4)]
	public Transform popupBG;

	private RectTransform rect;
	private RectTransform popupRect;

	private int currentId = 0;

	private static NoAds _instance;
	public static NoAds Instance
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

	public void InitInfo()
	{
		if (Main.user.Pays)
		{
			return;
		}
		UpdateLocalization();
		DialogManager.ShowDialog(this);

		PaymentMarketItem itemBuy = Payments.Instance.GetMarketItem(Payments.Instance.noAds);
		if (itemBuy != null)
		{
			textBuy.text = itemBuy.marketPriceAndCurrency;
		}
	}


	public override void Awake()
	{
		_instance = this;
		InitComponent();

		base.Awake();

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		btnBuy.onClick.AddListener(ClickBuy);
	}

	void Update()
	{
		light_1.Rotate(0, 0, 15 * Time.deltaTime);
		light_2.Rotate(0, 0, -15 * Time.deltaTime);
	}

	/// <summary>
	/// Looks up the children only when the inspector fields are empty. rect and popupRect must be
	/// set before setScale and setCenterPos use them.
	/// </summary>
	void InitComponent()
	{
		if (popupBG == null)
			popupBG = gameObject.transform.FindChild("popupBG");

		if (buttonClose == null)
			buttonClose = transform.Find("buttonClose").GetComponent<Button>();

		rect = GetComponent<RectTransform>();
		popupRect = popupBG.GetComponent<RectTransform>();

	}

	void ClickBuy()
	{
		SoundControl.playSound("sound_buy");
		if (Payments.Instance != null)
		{
			Payments.Instance.BuyNoAds();
		}
	}

	public void BuyNoAds()
	{
		// Stores the day of the year (1–366), not a full date.
		PlayerPrefs.SetInt("FirstPay", System.DateTime.Now.DayOfYear);
		Main.user.Pays = true;
		LocalStorage.Save();

		DialogManager.HideDialog(this);
	}
	/// <summary>
	/// Both offsets use the x scale. For example, with a 600x800 popup, a scale of 1.2 and a screen
	/// height of 1920: anchorX = 360 and anchorY = (711.1 + 480) / 2, truncated to 595.
	/// </summary>
	protected override void setCenterPos()
	{
		rect.position = new Vector3(0, 0, 0);
		float scaleX = rect.localScale.x;
		float scaleY = rect.localScale.y;
		int anchorX = (int)(popupRect.sizeDelta.x / 2 * scaleX);
		int anchorY = (int)((((Screen.height / 2.7) + popupRect.sizeDelta.y / 2 * scaleX)) / 2);
		rect.anchoredPosition = new Vector3(-anchorX, anchorY, 0);
	}

	/// <summary>
	/// Fits the popup into 90% of the screen on both axes. For example, 600x800 on 1080x1920 gives
	/// min(1.62, 2.16) = 1.62.
	/// </summary>
	protected override void setScale()
	{
		float width = popupRect.sizeDelta.x;
		float height = popupRect.sizeDelta.y;
		float widthScale = Screen.width / width;
		float heightScale = Screen.height / height;
		float scale = Mathf.Min(widthScale * 0.9f, heightScale * 0.9f);
		rect.localScale = new Vector3(scale, scale, 1);
	}

	public override void DestroyDialog()
	{
		_instance = null;
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		base.DestroyDialog();
	}

	void UpdateLocalization()
	{
		textTitle.text = Localization.t("no_ads_title");
		textBody.text = Localization.t("no_ads_body");
	}

}
