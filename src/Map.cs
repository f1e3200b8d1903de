/*
 * Drives the scrolling level-select map. Awake collects the level chips and episode unlock items
 * from the hierarchy, scales the map to the screen width and subscribes to game, Facebook and
 * screen-size events. Level chips are refreshed when end-game dialogs close and when an episode
 * unlocks. Episode unlock items gather friend sids through AddUnlock, and the third sid unlocks
 * the episode. The daily-bonus button is shown or hidden from three session flags plus an
 * 86400-second cooldown. LateUpdate passes the scroll position to the background whenever it
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Map : MonoBehaviour
{


	/// <summary>
	/// Set in Awake, so it is null until this component has awoken.
	/// </summary>
	public static Map Instance
	{
		get { return _instance; }
	}

	private static Map _instance;


	public int width;
	public int height;

	public Button buttonDailyBonusIdle;
	public Image statusBarBG;
	public Image heart;
	public Image envelope;
	public Image coin;
	public Text textFieldLivesCount;
	public Text textFieldValue;
	public Image scrollView;
	public Image mapPic;
	public Image stars;
	public Text textFieldLevelId;
	public Image levelChip;
	public Transform arrowAnim;
	public RectTransform arrowAnimEpisodes;

	public Transform levelChips;
	public Transform episodesTransform;
	public bool pointSaved = false;
	public Vector3 mousePositionClick = new Vector3();
	public Vector3 positionClick = new Vector3();

	public List<LevelChip> levelChipsList = new List<LevelChip>();
	public List<EpisodeUnlockItem> episodes = new List<EpisodeUnlockItem>();

	/// <summary>
	/// The last level of each episode. UpdateEpisodes reads index unlockedEpisodes.Count + 1, and
	/// AddUnlock reads index episode.id - 1, so the episode with id 2 is gated at
	/// episodeEndLevels[1] = 35. Level 10 is left out of gating everywhere it is checked.
	/// </summary>
	public List<int> episodeEndLevels = new List<int>() { 10, 35, 50, 65, 80, 95, 110, 160};
	public List<int> blockers = new List<int>() { 35, 50, 65, 80, 95, 110};
	public List<bool> SwapContentLocker = new List<bool>();
	public EpisodeUnlockItem currentEpisode;
	private RectTransform mainRectMap;
	private bool optimization;
	public bool fromLevelCompleted;
	public Text tf_comingSoon;
	public ScrollRect scrollRect;
	public MapEpisodesBG mapBG;

	void Awake()
	{
		_instance = this;
		mainRectMap = GetComponent<RectTransform>();
		// FindChild returns null for a missing name, and GetComponent on that null throws, so
		// these child names must exist exactly as written.
		scrollView = transform.FindChild("scrollView").GetComponent<Image>();
		mapPic = scrollView.transform.FindChild("mapPic").GetComponent<Image>();
		episodesTransform = mapPic.transform.FindChild("episodes").GetComponent<Transform>();
		// Runs before levelChipsList is filled, so no chips are updated here; only the daily-bonus
		// button check has an effect. The levelChips field must already be assigned, because the
		// next line reads it.
		UpdateLevelChips();
		arrowAnim = levelChips.transform.FindChild("arrowAnim");
		GameEvents.EndGameDialogClosed += this.EndGameDialogClosedHandler;
		setScale();
		RectTransform rect = scrollView.GetComponent<RectTransform>();
		// setScale placed scrollView at half its height, and negating that y shifts mapPic back by
		// the same amount.
		mapPic.transform.localPosition = new Vector3(mapPic.transform.localPosition.x, -rect.localPosition.y, mapPic.transform.localPosition.z);

		buttonDailyBonusIdle.onClick.AddListener(ShowDailyBonus);
		GameEvents.OnDailyBonusClaimed += OnDailyBonusClaimedHandler;
		// Chips are numbered from 1 and must be consecutive. The loop stops at the first missing
		// number, so levelChipsList[i] holds chip i + 1.
		int id = 1;
		while (levelChips.gameObject.transform.FindChild("levelChip" + id) != null)
		{
			LevelChip levelChip = levelChips.gameObject.transform.FindChild("levelChip" + id).GetComponent<LevelChip>();
			levelChipsList.Add(levelChip);
			levelChip.Initialize(id);
			id++;
		}

		// Episode numbering starts at 2, so episodes[k] has id k + 2 and episodes[0] is the first
		// episode that can be locked.
		id = 2;
		while (episodesTransform.gameObject.transform.FindChild("EpisodeUnlock" + id) != null)
		{
			EpisodeUnlockItem episode = episodesTransform.gameObject.transform.FindChild("EpisodeUnlock" + id).GetComponent<EpisodeUnlockItem>();
			episode.id = id;
			episode.Initialize();
			episodes.Add(episode);
			id++;
		}

		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
		// Applies the current screen size once, without waiting for the first change event.
		OnScreenSizeChanged();
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		FacebookController.onConnectSuccess += onConnectSuccess;
		GameEvents.OnMaxRewardSession += MaxRewardHandler;
	}

	bool maxRewardEvent;
	/// <summary>
	/// Unsubscribes after the first call. The flag then keeps UpdateLevelChips and checkDailyBonus
	/// from reshowing the button for the rest of the session.
	/// </summary>
	void MaxRewardHandler()
	{
		maxRewardEvent = true;		
		buttonDailyBonusIdle.gameObject.SetActive(false);
		GameEvents.OnMaxRewardSession -= MaxRewardHandler;
	}
	public void onConnectSuccess()
	{
		// With N levels played, chip index N is level N + 1, the next level to play. SetFocus
		// clamps the index past the last chip.
		Map.Instance.SetFocus(Main.user.levelsHistory.Count); 
	}

	void UpdateLocalization()
	{
	}

	public void ShowDailyBonus()
	{
		DailyBonus.Instance.InitInfo();
	}

	public void OnScreenSizeChanged()
	{
		setScale();
		mapBG.Resize();
		// The clamp in AlignMap runs 0.1 s later through SimpleTimer rather than right away.
		SimpleTimer.SetTimeout(AlignMap, 0.1f);
	}

	/// <summary>
	/// Clamps the map's y between -(map height - view height) and 0. For example, with a 5000-unit
	/// map and a 1000-unit view, y = 200 becomes 0 and y = -4500 becomes -4000.
	/// </summary>
	void AlignMap()
	{
		if (mapPic.rectTransform.anchoredPosition.y > 0)
		{
			mapPic.rectTransform.anchoredPosition = new Vector2(mapPic.rectTransform.anchoredPosition.x, 0);
		}
		if (mapPic.rectTransform.anchoredPosition.y < -(mapPic.rectTransform.sizeDelta.y - scrollView.rectTransform.sizeDelta.y))
		{
			mapPic.rectTransform.anchoredPosition = new Vector2(mapPic.rectTransform.anchoredPosition.x, -(mapPic.rectTransform.sizeDelta.y - scrollView.rectTransform.sizeDelta.y));
		}
	}

	internal void BlowCoins()
	{
		currentEpisode.BlowCoins();
	}

	private void EndGameDialogClosedHandler()
	{
		// Acts only when no queued end-game dialogs remain, the map was reached from level
		// completion, and the level is not the last. Episode-end levels other than 10 schedule the
		// ask-friends unlock popup after 3 s. Other levels start the next level, but only when the
		// next button was used: after 3 s on a first completion, otherwise after 2.5 s. The timers
		// go into static fields.
		if (LevelCompleted.Instance.dialogsToClose.Count == 0 && fromLevelCompleted && GameLevel.current.id != GameConfig.LEVELS_COUNT)
		{
			if (!(
					(Map.Instance.episodeEndLevels.Contains(GameLevel.current.id) && GameLevel.current.id != 10)
					))
			{
				if (LevelCompleted.fromNextButton)
				{
					LevelStart.nextLevelTimer = SimpleTimer.SetTimeout<int>(LevelCompleted.Instance.ShowNextLevel, GameLevel.current.firstTime ? 3f : 2.5f, GameLevel.current.id + 1);
				}
			}
			else
			{
				UnlockMoreLevelsAskFriends.unlockMoreLevelsTimer = SimpleTimer.SetTimeout(UnlockMoreLevelsAskFriends.Instance.InitInfo, 3f);
			}
			UpdateLevelChips();
		}
		else if (GameLevel.current.id == GameConfig.LEVELS_COUNT)
		{
			// The final level only refreshes the chips; no follow-up popup or next level is
			// scheduled.
			UpdateLevelChips();
		}
	}



	public void UpdateLevelChips()
	{
		// The next level number, capped at the chip count. For example, 12 levels played with 40
		// chips gives 13; 40 played gives 40.
		int actual = Main.user.levelsHistory.Count + 1 > levelChipsList.Count ? levelChipsList.Count : Main.user.levelsHistory.Count + 1;
		for (int i = 0; i < levelChipsList.Count; i++)
		{
			LevelChip item = levelChipsList[i];
			item.UpdateChip();
		}
		// This only turns the button on and never hides it. Hiding is done by the claim,
		// max-reward and checkDailyBonus paths.
		if (EventAnalysis.videoAdsManager.CanUseReward(actual)&& !maxRewardEvent && !dailyBonusUse && !showDailyBonusStart) 
		{
			buttonDailyBonusIdle.gameObject.SetActive(true);
		}
	}
	public void UpdateEpisodes()
	{
		// Nothing happens until at least episodeEndLevels[1] (35) levels are played.
		if (Main.user.levelsHistory.Count >= episodeEndLevels[1])
		{
			int index = 0;

			// This local hides the field of the same name. Because episodes[0] is the first
			// lockable episode, the count of unlocked episodes is also the episodes index of the
			// next locked one.
			int currentEpisode = Main.user.unlockedEpisodes.Count;
			EpisodeUnlockItem item;
			// Matches a player standing exactly at the gate of the next locked episode. For
			// example, with 0 unlocked and 35 levels played, episodeEndLevels[1] = 35 matches, so
			// episodes[0] hides its grey icons and shows the avatars of the sids collected so far.
			// The final level and level 10 are excluded.
			if (Main.user.levelsHistory.Count != GameConfig.LEVELS_COUNT && episodeEndLevels[currentEpisode + 1] == Main.user.levelsHistory.Count && Main.user.levelsHistory.Count != 10)
			{
				item = episodes[currentEpisode];
				item.mapIconGrey1.gameObject.SetActive(false);
				item.mapIconGrey2.gameObject.SetActive(false);
				item.mapIconGrey3.gameObject.SetActive(false);

				index = 0;
				foreach (string item1 in item.sids)
				{
					item.avatars[index].gameObject.SetActive(true);
					FacebookInterface.Instance.LoadImage(item1, item.avatarImages[index++]);
				}
			}
			// Unlocked episodes with three sids show the friend avatars. Any with a different
			// number of sids swap their plus icons for coins.
			for (int i = 0; i < Main.user.unlockedEpisodes.Count; i++)
			{
				index = 0;

				item = episodes[i];
				item.mapIconGrey1.gameObject.SetActive(false);
				item.mapIconGrey2.gameObject.SetActive(false);
				item.mapIconGrey3.gameObject.SetActive(false);
				if (item.sids.Count == 3)
				{

					foreach (string item1 in item.sids)
					{
						item.avatars[index].gameObject.SetActive(true);
						FacebookInterface.Instance.LoadImage(item1, item.avatarImages[index++]);

					}
				}
				else
				{

					item.mapIconPlus1.gameObject.SetActive(false);
					item.mapIconPlus2.gameObject.SetActive(false);
					item.mapIconPlus3.gameObject.SetActive(false);
					item.coin1.gameObject.SetActive(true);
					item.coin2.gameObject.SetActive(true);
					item.coin3.gameObject.SetActive(true);

				}
			}
		}
	}

	public void AddUnlock(string sid)
	{
		// Uses the next locked episode. The sid is ignored unless the player is exactly at that
		// episode's gate level, or if the sid is already recorded.
		EpisodeUnlockItem episode = episodes[Main.user.unlockedEpisodes.Count];
		if (episodeEndLevels[episode.id - 1] != Main.user.levelsHistory.Count)
		{
			return;
		}
		if (episode.sids.Contains(sid))
		{
			return;
		}
		episode.sids.Add(sid);
		// Runs before the unlock is recorded, so even the third sid is drawn through the gate
		// branch of UpdateEpisodes.
		Instance.UpdateEpisodes();

		// The third distinct sid unlocks the episode: its id is stored, UnlockLocationTime is
		// reset to 0, progress is saved and the chips are refreshed.
		if (episode.sids.Count == 3)
		{
			Main.user.unlockedEpisodes.Add(episode.id);
			Main.user.UnlockLocationTime = 0;
			LocalStorage.Save();
			UpdateLevelChips();
		}

	}

	/// <summary>
	/// The background is toggled together with the map. Hiding also hides IconMove if it exists,
	/// and showing sets the game type to Map.
	/// </summary>
	internal void SetVisible(bool visible)
	{
		mapBG.gameObject.SetActive(visible);
		gameObject.SetActive(visible);
		if (!visible)
		{
			if (IconMove.Instance != null)
			{
				IconMove.Instance.gameObject.SetActive(false);
			}
		}
		else
		{
			Globals.gameType = GameType.Map;
		}
	}

	bool dailyBonusUse;
	/// <summary>
	/// Setting dailyBonusUse stops UpdateLevelChips from showing the button again. The claim time
	/// is stored and saved, and a restore notification is scheduled.
	/// </summary>
	void OnDailyBonusClaimedHandler()
	{
		dailyBonusUse = true;
		Main.user.lastBonusAddedTime = Main.GetUnixTime();
		Notifications.SetNotification(Notifications.Type.DAILY_BONUS_RESTORED, 1f);
		LocalStorage.Save();
		buttonDailyBonusIdle.gameObject.SetActive(false);
	}

	private float lastNormalizedPosition;
	void LateUpdate()
	{
		if (lastNormalizedPosition != scrollRect.normalizedPosition.y)
		{
			lastNormalizedPosition = scrollRect.normalizedPosition.y;
			mapBG.SetPosition(lastNormalizedPosition);
		}
	}

	/// <summary>
	/// id is a chip index, clamped to the last chip. The chip's y is converted to map coordinates
	/// through MapEpisodesBG.SIZE_Y and the constant 13655, then offset by half the view height so
	/// the chip sits mid-view. After that the map is clamped and the background is synced.
	/// </summary>
	public void SetFocus(int id)
	{
		if (levelChipsList.Count <= id)
		{
			id = levelChipsList.Count - 1;
		}

		Transform item = levelChipsList[id].transform;
		mapPic.rectTransform.anchoredPosition = new Vector2(mapPic.rectTransform.anchoredPosition.x, -item.localPosition.y / MapEpisodesBG.SIZE_Y * 13655 + scrollView.rectTransform.sizeDelta.y / 2);
		AlignMap();
		mapBG.SetPosition(scrollRect.normalizedPosition.y);
	}
	/// <summary>
	/// Scale is screen width over the design width. For example, a width of 720 on a 1080x1920
	/// screen gives a scale of 1.5, a scrollView size of 720x1280 and a local position of (360,
	/// 640).
	/// </summary>
	protected void setScale()
	{
		var widthScale = Screen.width / (float)width;
		var scale = widthScale;
		RectTransform rect = gameObject.GetComponent<RectTransform>();
		rect.localScale = new Vector3(scale, scale, 1);
		rect = scrollView.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
		rect.localPosition = new Vector3(rect.sizeDelta.x / 2, rect.sizeDelta.y / 2, 0);
	}

	bool showDailyBonusStart;
	public void ShowDailyBonusButtonInStart()
	{
		// True when more than 24 hours (86400 s) have passed since the last claim. While it is
		// true, UpdateLevelChips leaves the button to checkDailyBonus.
		showDailyBonusStart = (Main.GetUnixTime() - Main.user.lastBonusAddedTime) > 86400;
		checkDailyBonus();
	}

	public void checkDailyBonus()
	{
		Debug.Log("Main.GetUnixTime()=" + Main.GetUnixTime() + " Main.user.lastBonusAddedTime=" + Main.user.lastBonusAddedTime);

		// With no server connection, the button is hidden regardless of cooldown.
		if (FacebookInterface.Instance.facebookController.IsConnectionToServerOk() == false) 
		{
			buttonDailyBonusIdle.gameObject.SetActive(false);
			return;
		}

		if ((Main.GetUnixTime() - Main.user.lastBonusAddedTime) > 86400 && EventAnalysis.videoAdsManager.CanUseReward(Main.user.GetCurrentLevelInHistory) && !maxRewardEvent)
		{
			buttonDailyBonusIdle.gameObject.SetActive(true);
			buttonDailyBonusIdle.onClick.RemoveListener(ShowDailyBonus);
			// Removing the listener before adding it keeps a single ShowDailyBonus listener, on
			// top of the one added in Awake.
			buttonDailyBonusIdle.onClick.AddListener(ShowDailyBonus);
		}
		else
		{
			buttonDailyBonusIdle.gameObject.SetActive(false);
			if ((Main.GetUnixTime() - Main.user.lastBonusAddedTime) <= 86400)
			{
				// Schedules the restore notification for the time remaining. For example, a claim
				// made 80000 s ago gives 6400 s.
				Notifications.SetNotificationTime(Notifications.Type.DAILY_BONUS_RESTORED, 86400 - (Main.GetUnixTime() - Main.user.lastBonusAddedTime));
			}
		}
	}

}
