/*
 * Drives one coin pack in the purchase list. Awake finds the buy button and the price and count
 * labels among fixed child paths and wires the button to BuyItem. BuyItem hands the pack's id,
 * shifted to a zero-based index, to Payments.Instance.BuyCoins. When the user has a last-login id,
 * a server coin sync runs first and the purchase starts only in its success callback; an Http
 * failure re-enables the button instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankItem : MonoBehaviour
{
	public int value;
	public float discount;
	public float price;
	public Text tf_count;
	public Text tf_price;
	
	public int type;
	public int id;
	
	public int tier;

	public Sprite[] coins;

	public Image mainIco;

	public Button buttonBuy;
	public GameObject FreeGold;

	public Toggle checkBuy;

	public RectTransform rect;
	private void Awake()
	{
		buttonBuy  =  transform.FindChild("buttonBuy").gameObject.GetComponent<Button>( );
		rect = gameObject.GetComponent<RectTransform>();
		tf_price	=  transform.FindChild( "buttonBuy/tf_buttonBuyPrice" ).gameObject.GetComponent<Text>( );
		tf_count	=  transform.FindChild( "mainIco/textFieldCoins" ).gameObject.GetComponent<Text>( );
		
		buttonBuy.onClick.AddListener( BuyItem );
	}

	public void SetFreeGold(string count)
	{
		FreeGold.SetActive(true);
		FreeGold.transform.FindChild("freeGoldField").GetComponent<Text>().text = count;
	}

	public void BuyItem ()
	{
		SoundControl.playSound("sound_buy");
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// The button is locked only while a network is reachable; offline it stays clickable.
			buttonBuy.interactable = false;
		}

		if (Main.user.lastLoginId != string.Empty)
		{
			// OnFail is hooked before the request so that a failure unhooks itself and unlocks the
			// button; on success the callback unhooks it.
			Http.OnFail += OnFail;
			ServerAPI.SyncCoin(delegate(JSONObject json)
			{
				ServerData.StartGame(json);
				Http.OnFail -= OnFail;
				Debug.Log("iPhone buy");
				Payments.Instance.BuyCoins(id - 1);
			});
		}
		else
		{
			Debug.Log("iPhone buy");
			Payments.Instance.BuyCoins(id - 1);
		}
	}

	private void OnFail()
	{
		Http.OnFail -= OnFail;
		buttonBuy.interactable = true;
	}


	public void SetPriceMarket()
	{
		if (Payments.Instance == null)
			return;
		// id is one-based: a pack with id 3 reads its product id from Payments.Instance.coins[2].
		int numCoins_1	= id - 1;
		string prodId = Payments.Instance.coins [numCoins_1];
		
		PaymentMarketItem product = Payments.Instance.GetMarketItem (prodId);
		if (product != null)
		{
			tf_price.text	= product.marketPriceAndCurrency;	
		}
	}

	internal void Initialize ()
	{
	}
}
