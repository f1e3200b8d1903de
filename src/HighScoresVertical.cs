/*
 * Second leaderboard popup, with the same lifecycle as HighScores but laying rows out side by
 * side. Instance loads the HighScoresVertical prefab under "Canvas", and Initialize hooks the
 * connect and Send All buttons, the Facebook connect event and the localization event, then hides
 * it. InitInfo takes the level from GameLevel.current and, when the user is logged on, rebuilds
 * the rows from the player's own score and each server entity with a Facebook record, sorted by
 * score descending. Sending from here also hides the Send All button in HighScores so that both
 * popups agree that today's help was sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighScoresVertical : MonoBehaviour
{
	private static HighScoresVertical _instance;
	
	public Image popupBG;
	public Button buttonConnectIdle;
	public Text tf_hint;

	public Button buttonSendAll;
	public Text tf_buttonSend;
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

	public static HighScoresVertical Instance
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
	
	private void Initialize ()
	{
		// Any instance that runs Initialize replaces the shared one.
		_instance = this;
		
		buttonConnectIdle.onClick.AddListener(Connect);

		buttonSendAll.onClick.AddListener(SendAll);
		
		width = (int)popupBG.rectTransform.sizeDelta.x;
		
		FacebookController.onConnectSuccess += onConnectSuccess;
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		// The popup starts hidden; InitInfo or Display must be called to show it.
		gameObject.SetActive(false);
	}
	
	protected static void SetInstance( out HighScoresVertical _instance )
	{
		// The prefab path is built from the class name, so the prefab must be named
		// HighScoresVertical under a Resources/Prefabs folder.
		GameObject instance = Instantiate( Resources.Load( "Prefabs/"+typeof(HighScoresVertical).Name ) ) as GameObject;
		_instance = instance.GetComponent<HighScoresVertical>( );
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
		// Offline, nothing is sent and an alert appears; online, each row, the player's own
		// included, gets SendLive.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SoundCollection.PlaySound("sound_click_button");
			foreach(OpponentItem opponent in opponents)
			{
				opponent.SendLive();
			}
			
			// The stored day of year hides Send All in both popups whenever opponents are rebuilt
			// on the same day.
			Main.user.numberDaySendHelp = DateTime.Now.DayOfYear;
			LocalStorage.Save();
			buttonSendAll.gameObject.SetActive(false);
			// Accessing HighScores.Instance creates that popup if it does not exist yet.
			HighScores.Instance.buttonSendAll.gameObject.SetActive(false);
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
			// Centres horizontally and lifts by 5% of the parent height: with a 1000x800 parent
			// and a 400-wide panel, x = 300 and y = 40.
			catsRect.anchoredPosition = new Vector3(parentsRect.sizeDelta.x/2f - catsRect.sizeDelta.x/2f, parentsRect.sizeDelta.y*0.05f, 0f);
		}
	}
	
	public void setScale()
	{
		RectTransform catsRect = this.gameObject.GetComponent<RectTransform>();
		catsRect.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public void onConnectSuccess()
	{
		// level is 0 until InitInfo runs, so an earlier connect builds no rows.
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
		// Level ids are one-based: level 5 reads the fifth entry, and the caller checks that the
		// history is long enough.
		newItemClass.score = Main.user.levelsHistory[level - 1];
		newItemClass.tf_opponentScore.text = newItemClass.score.ToString();
		FacebookInterface.Instance.LoadImage(FacebookInterface.Instance.myself, newItemClass.icon);
		newItemClass.tf_opponentName.text = FacebookInterface.Instance.myself.LastName;
		newItemClass.buttonOpponentHeart.gameObject.SetActive(false);
		opponents.Add(newItemClass);
	}

	/// <summary>
	/// Sorts by score descending, so the highest score takes place 1.
	/// </summary>
	private static Comparison<OpponentItem> CompareOpponents = delegate(OpponentItem x, OpponentItem y)
	{
		return y.score.CompareTo(x.score);
	};
	
	private void InitializeOpponents()
	{
		buttonConnectIdle.gameObject.SetActive(false);
		tf_title.gameObject.SetActive(true);
		tf_hint.gameObject.SetActive(false);
		var day = Main.user.numberDaySendHelp;
		
		if(day != DateTime.Now.DayOfYear)
		{
			buttonSendAll.gameObject.SetActive(true);
		}

		// The list is emptied at once, while the old row objects go at the end of the frame.
		opponents.Clear();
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
			// Entities without a Facebook record are skipped before any row is created.
			if (FacebookInterface.Instance.GetEntityById(opp.sid) == null)
				continue;
			OpponentItem newItemClass = ((GameObject) Instantiate(opponentItem.gameObject, opponentItem.transform.position, opponentItem.transform.rotation)).GetComponent<OpponentItem>();
			newItemClass.transform.parent = itemsContainer.transform;
			newItemClass.transform.localScale = opponentItem.transform.localScale;
			newItemClass.id = opp.sid;
			newItemClass.score = opp.levelsHistory[level - 1].scores;
			newItemClass.tf_opponentScore.text = newItemClass.score.ToString();
			FacebookEntity fbEntity = FacebookInterface.Instance.GetEntityById(opp.sid);
			// The image is requested for every server entity that has a friend record.
			FacebookInterface.Instance.LoadImage(opp.sid, newItemClass.icon);

			if (fbEntity != null)
			{
				newItemClass.tf_opponentName.text = fbEntity.LastName;
				newItemClass.buttonOpponentHeart.gameObject.SetActive(!opp.sended.life);
				enableSendAllButton |= !(opp.sended.life);
				opponents.Add(newItemClass);
			}

		}
		opponents.Sort(CompareOpponents);
		ShowOpponents();
	}
	
	private void ShowOpponents ()
	{
		int num = 0;
		foreach (OpponentItem opponent in opponents)
		{
			// Rows sit 130 units apart at y = -30, and the container widens each step: three rows
			// land at x 0, 130 and 260, and the final width is 115 + 2*130 = 375.
			itemsContainer.rectTransform.sizeDelta = new Vector2(115 + num*130, 125f);
			opponent.rect.anchoredPosition = new Vector2(num*130, -30f);
			opponent.tf_place.text = (++num).ToString();
		}
	}

	void Update()
	{
		if(gameObject.activeSelf)
		{

		}
	}
	
	/// <summary>
	/// The dialog argument is not stored here; currentDialog comes from HighScores.InitInfo, and
	/// setCenterPos needs it to position the panel.
	/// </summary>
	public void InitInfo(Dialog currentDialog, Vector2 parentsPosition, Vector2 parentsSize, Vector2 catSize)
	{
		level = GameLevel.current.id;
		UpdatePosition(parentsPosition, parentsSize, catSize);

		if (Main.user.isLoggedOn)
		{
			InitializeOpponents();
		}
		else
		{
			if (opponents.Count > 0)
			{
				foreach(OpponentItem opponent in opponents)
				{
					Destroy(opponent.gameObject);
				}
				opponents.Clear();
			}
		}
		
		// Shows the shared instance, creating it from the prefab if none exists, before this
		// object is activated too.
		Instance.InitInfo();
		
		gameObject.SetActive(true);
	}
	
	public void UpdatePosition(Vector2 parentsPosition, Vector2 parentsSize, Vector2 catSize)
	{
		this.parentsSize = parentsSize;
		this.parentsPosition = parentsPosition;
		this.catSize = catSize;
		
		setScale();
		setCenterPos();
	}
	
	public void InitInfo ()
	{
		gameObject.SetActive(true);
	}
	
	public void Display (bool visible)
	{
		gameObject.SetActive(visible);
	}
	public void DestroyDialog()
	{
		// Unhooks the connect button and the two static events; the object itself stays.
		buttonConnectIdle.onClick.RemoveListener(Connect);
		FacebookController.onConnectSuccess -= onConnectSuccess;
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
	}
}
