/*
 * Manages a lazily created leaderboard popup for the current level. Instance loads the HighScores
 * prefab, parents it under the "Canvas" object and runs Initialize, which hooks the buttons, the
 * Facebook connect event and the localization event, then hides the popup. InitInfo records the
 * dialog and level, positions the panel and, for a logged-on user, rebuilds the rows. These are
 * the player's own row plus one for each server entity over that level with a Facebook record,
 * sorted by score descending and stacked vertically. Send All sends a life from every row and
 * hides itself for the rest of that day of the year.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighScores : MonoBehaviour
{
	/// <summary>
	/// Also set by Initialize, so any instance that runs Initialize becomes the shared one.
	/// </summary>
	private static HighScores _instance;

	public Image popupBG;
	public Button buttonConnect;

	public Button buttonSendAll;
	public Text tf_buttonSend;
	public Text tf_hint;
	public Text tf_title;
	public Text tf_buttonConnect;

	public Image scrollContainer;
	public Image itemsContainer;
	public GameObject opponentItem;

	private List<OpponentItem> opponents = new List<OpponentItem>();

	private int level;
	private Vector2 parentsSize;
	private Vector2 parentsPosition;
	private Vector2 catSize;
	public int width;
	public Dialog currentDialog;
	
	public static HighScores Instance
	{
		get
		{
			if( _instance == null )
			{
				SetInstance( out _instance );
			}
			
			return _instance;
		}
	}

	public void Initialize()
	{
		_instance = this;

		buttonConnect.onClick.AddListener(Connect);
		buttonSendAll.onClick.AddListener(SendAll);
		this.width = (int)popupBG.rectTransform.sizeDelta.x;

		FacebookController.onConnectSuccess += onConnectSuccess;
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		// The popup starts hidden; InitInfo or Display must be called to show it.
		gameObject.SetActive(false);

		// Send All stays hidden when help was already sent on today's day-of-year number.
		if(Main.user.numberDaySendHelp == DateTime.Now.DayOfYear)
		{
			buttonSendAll.gameObject.SetActive(false);
		}

	}

	protected static void SetInstance( out HighScores _instance )
	{
		// The prefab path is built from the class name, so the prefab must be named HighScores
		// under a Resources/Prefabs folder.
		GameObject instance = Instantiate( Resources.Load( "Prefabs/"+typeof(HighScores).Name ) ) as GameObject;
		_instance = instance.GetComponent<HighScores>( );
		_instance.transform.SetParent( GameObject.Find("Canvas").transform );
		_instance.Initialize( );
	}

	public void UpdateLocalization()
	{
		tf_hint.text = Localization.t("hint_high_score");
		tf_title.text = Localization.t("title_high_score");
		tf_buttonSend.text = Localization.t("button_send_all");
		tf_buttonConnect.text = Localization.t("button_connect");
	}


	private void SendAll()
	{
		// Offline, nothing is sent and an alert appears. Online, SendLive is called on every row,
		// including the player's own row added by addMe.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SoundCollection.PlaySound("sound_click_button");
			foreach(OpponentItem opponent in opponents)
			{
				opponent.SendLive();
			}

			Main.user.numberDaySendHelp = DateTime.Now.DayOfYear;
			LocalStorage.Save();
			buttonSendAll.gameObject.SetActive(false);
		}
		else
		{
			Alert.Instance.ShowMessage( Localization.t("no_internet"), String.Empty );
		}
	}
	
	private void Connect()
	{
		SoundCollection.PlaySound("sound_click_button");
		FacebookInterface.Instance.Login();
	}

	public void setCenterPos()
	{
		if(currentDialog != null)
		{
			RectTransform parentsRect = currentDialog.transform.FindChild("popupBG").GetComponent<RectTransform>();

			transform.position = new Vector3(0f, 0f, 0f);

			RectTransform catsRect = this.GetComponent<RectTransform>();

			// x is the parent width minus 2.5 times this background's width, and y is minus half
			// the height difference: with a 1000x800 parent and a 200x400 background, x = 500 and
			// y = -200.
			catsRect.anchoredPosition = new Vector3((parentsRect.sizeDelta.x - popupBG.rectTransform.sizeDelta.x*2.5f), -(parentsRect.sizeDelta.y - popupBG.rectTransform.sizeDelta.y)/2, 0f);
		}
	}

	public void setScale()
	{
		RectTransform catsRect = this.gameObject.GetComponent<RectTransform>();
		catsRect.localScale = new Vector3(1f, 1f, 1f);
	}

	public void onConnectSuccess()
	{
		// level stays 0 until InitInfo sets it, so a connect before the popup is first used builds
		// no rows.
		if (level != 0)
		{
			InitializeOpponents();
		}
	}

	public void onSendedLive ()
	{
		// Send All becomes non-interactable only once no row still shows an active heart button.
		foreach(OpponentItem opponent in opponents)
		{
			if(opponent.buttonOpponentHeart.IsActive()) 
				return;
		}
		buttonSendAll.interactable = false;
	}

	private void addMe()
	{
		OpponentItem newItemClass = ((GameObject) Instantiate(opponentItem.gameObject, opponentItem.transform.position, opponentItem.transform.rotation)).GetComponent<OpponentItem>();
		newItemClass.transform.parent = itemsContainer.transform;
		newItemClass.transform.localScale = opponentItem.transform.localScale;
		// Level ids are one-based, so level 5 reads the fifth history entry; the caller checks
		// that the history is long enough.
		newItemClass.score = Main.user.levelsHistory[level - 1];
		newItemClass.tf_opponentScore.text = newItemClass.score.ToString();
		FacebookInterface.Instance.LoadImage(FacebookInterface.Instance.myself, newItemClass.icon);
		newItemClass.tf_opponentName.text = FacebookInterface.Instance.myself.LastName;
		newItemClass.buttonOpponentHeart.gameObject.SetActive(false);
		opponents.Add(newItemClass);
	}

	/// <summary>
	/// Sorts by score descending: scores 300, 500 and 100 end up as 500, 300 and 100.
	/// </summary>
	private static Comparison<OpponentItem> CompareOpponents = delegate(OpponentItem x, OpponentItem y)
	{
		return y.score.CompareTo(x.score);
	};
	
	private void InitializeOpponents()
	{
		opponents.Clear();
		buttonConnect.gameObject.SetActive(false);
		tf_title.gameObject.SetActive(true);
		tf_hint.gameObject.SetActive(false);
		var day = Main.user.numberDaySendHelp;
		
		if(day != DateTime.Now.DayOfYear)
		{
			buttonSendAll.gameObject.SetActive(true);
		}

		// Old rows are removed before rebuilding; Destroy takes effect at the end of the frame,
		// while the list is emptied at once.
		foreach(Transform child in itemsContainer.gameObject.transform)
		{
			Destroy(child.gameObject);
		}

		if (Main.user.levelsHistory.Count >= level)
		{
			addMe();
		}

		bool enableSendAllButton = false;
		foreach (ServerEntity opp in ServerData.GetEntitiesByLevelOver(level))
		{
			// Entities without a Facebook record are skipped before any row is created for them.
			if (FacebookInterface.Instance.GetEntityById(opp.sid) == null)
				continue;
			OpponentItem newItemClass = ((GameObject) Instantiate(opponentItem.gameObject, opponentItem.transform.position, opponentItem.transform.rotation)).GetComponent<OpponentItem>();
			newItemClass.transform.parent = itemsContainer.transform;
			newItemClass.transform.localScale = opponentItem.transform.localScale;
			newItemClass.id = opp.sid;
			newItemClass.score = opp.levelsHistory[level - 1].scores;
			newItemClass.tf_opponentScore.text = newItemClass.score.ToString();
			FacebookEntity fbEntity = FacebookInterface.Instance.GetEntityById(opp.sid);
			if (fbEntity != null)
			{
				FacebookInterface.Instance.LoadImage(opp.sid, newItemClass.icon);
				newItemClass.tf_opponentName.text = fbEntity.LastName;
				newItemClass.buttonOpponentHeart.gameObject.SetActive(!opp.sended.life);
				// Send All is interactable when at least one listed opponent has not yet been sent
				// a life.
				enableSendAllButton |= !(opp.sended.life);
				opponents.Add(newItemClass);
			}
		}

		buttonSendAll.interactable = enableSendAllButton;

		opponents.Sort(CompareOpponents);

		ShowOpponents();
	}

	private void ShowOpponents ()
	{
		int num = 0;
		foreach (OpponentItem opponent in opponents)
		{
			// Rows are stacked 105 units apart, and the container height follows the last row:
			// three rows sit at 0, -105 and -210 with a height of 310, numbered 1 to 3.
			itemsContainer.rectTransform.sizeDelta = new Vector2(416f, num*105 + 100);
			opponent.rect.anchoredPosition = new Vector2(0f, -num*105);
			opponent.tf_place.text = (++num).ToString();
		}
	}


	public void InitInfo(Dialog currentDialog, Vector2 parentsPosition, Vector2 parentsSize, Vector2 catSize)
	{
		this.currentDialog = currentDialog;
		// Also hands the dialog to the other popup, and HighScoresVertical.Instance creates it if
		// it does not exist yet.
		HighScoresVertical.Instance.currentDialog = currentDialog;

		level = GameLevel.current.id;

		UpdatePosition(parentsPosition, parentsSize, catSize);

		if (Main.user.isLoggedOn)
		{
			InitializeOpponents();
		}
		else
		{
			// When logged off, existing rows are destroyed and the list emptied instead of
			// rebuilding.
			if (opponents.Count > 0)
			{
				foreach(OpponentItem opponent in opponents)
				{
					Destroy(opponent.gameObject);
				}
				opponents.Clear();
			}
		}

		gameObject.SetActive(true);

	}

	public void UpdatePosition(Vector2 parentsPosition, Vector2 parentsSize, Vector2 catSize)
	{
		this.parentsSize = parentsSize;
		this.parentsPosition = parentsPosition;
		this.catSize = catSize;

		setScale();
		// Resets the scale to 1 before centring; centring does nothing while currentDialog is
		// null.
		setCenterPos();
	}

	public void InitInfo ()
	{
		gameObject.SetActive(true);
	}

	public void HideThis ()
	{
		gameObject.SetActive(false);
	}

	public void Display (bool visible)
	{
		gameObject.SetActive(visible);
	}

	public void DestroyDialog()
	{
		// Unhooks the connect button and the two static events so that the popup stops reacting to
		// them; the object itself is not destroyed here.
		buttonConnect.onClick.RemoveListener(Connect);
		FacebookController.onConnectSuccess -= onConnectSuccess;
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
	}
}
