/*
 * Keeps the player's saved profile: lives, coins, payment flag, sound and music settings, unlocked
 * episodes and level history. The lives setter clamps the count and credits one life for each
 * GameConfig.LIFE_RESTORE_TIME seconds since lastLifeAddedTime. It then schedules a SimpleTimer
 * for the next life, and that timer's callback feeds elapsed lives back through the same setter.
 * The coins, Pays and lives setters call LocalStorage.Save on every assignment. The coin methods
 * change the balance first and then report it to EventAnalysis, with spending also sent to
 * D2DController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

[Serializable]
public class AppUser
{
	/// <summary>
	/// Unix time in seconds from which the next restored life is counted. Zero means unset, and the
	/// lives setter then starts counting from now.
	/// </summary>
	public int lastLifeAddedTime;

	public int lastBonusAddedTime;
	
	private bool soundSettings = true;

	private bool musicSettings = true;

	public List<int> unlockedEpisodes = new List<int>();

	/// <summary>
	/// Its Count is used throughout as the number of completed levels, so the current level is
	/// Count + 1.
	/// </summary>
	public List<long> levelsHistory = new List<long>();
	
	public int maxLives = 5;

	public int lastLoginTime;

	public List<int> tutorial = new List<int>();

    public bool firstConnect = true;

	public int sid;
	
	public List<int> boostersData = new List<int>();

	public int numberDaySendHelp = 0;

	public bool hasActiveSession = false;

    public int DayInstall = -1;

	public string DateInstall = string.Empty;

	public int UnlockLocationTime = 0;
	
	public bool isLoggedOn = false;
	
	private bool _pays = false;

	public int LastLogin;

	public int LastEnterGame;
			
	private int _messages = 0;
	private int _coins = 0;

    /// <summary>
    /// Timer for the next restored life. The lives setter replaces it while below maxLives and
    /// nulls it once lives are full.
    /// </summary>
    public SimpleTimer livesTimer;

    private int _lives = 5;

    public int messages
	{
		set
		{
			_messages = value;
		}
		
		get
		{
			return _messages;
		}
	}

	public int coins
    {
        set {
			_coins = value;
			// Each coin change is saved at once, including every += or -= from the add and spend
			// methods.
			LocalStorage.Save();
		}
        get { return _coins; }
    }

	public bool Pays{
		set {
			// The event fires only on the change from not paying to paying, so repeated true
			// assignments stay silent.
			if(!_pays && value)
				GameEvents.ChangePay();
			_pays = value;
			LocalStorage.Save();
		}
		get { return _pays; }
	}

	internal string lastLoginId
	{
		get
		{
			return string.Empty;
		}

		set
		{
			
		}
	}
	
	public int lives
    {
        set
        {
            // On the first loss from a full count the restore clock starts now, so the first life
            // returns one full period after the loss.
            if (_lives == maxLives && value < _lives)
                lastLifeAddedTime = Main.GetUnixTime();

            _lives = Mathf.Clamp(value, 0, maxLives);

            if (_lives != maxLives)
            {
                if (livesTimer != null)
                    SimpleTimer.RemoveTimer(livesTimer);

                if (lastLifeAddedTime == 0)
                    lastLifeAddedTime = Main.GetUnixTime();

                // Example with a 1800 s period: lives 2 and 4000 s elapsed gives 4000/1800 = 2, so
                // lives become 4. The base time moves to now - 400, and the timer is set for 1800
                // - 400 = 1400 s.
                _lives = Mathf.Clamp(_lives + (Main.GetUnixTime() - lastLifeAddedTime) / GameConfig.LIFE_RESTORE_TIME, 0, maxLives);
				// The base time moves only when a life was actually credited, so the leftover
				// seconds keep counting toward the next life.
				if((Main.GetUnixTime() - lastLifeAddedTime) / GameConfig.LIFE_RESTORE_TIME > 0)
					lastLifeAddedTime = Main.GetUnixTime() - (Main.GetUnixTime() - lastLifeAddedTime) % GameConfig.LIFE_RESTORE_TIME;

                livesTimer = SimpleTimer.SetTimeout(LivesTimerEplaced, GameConfig.LIFE_RESTORE_TIME - (Main.GetUnixTime() - lastLifeAddedTime) % GameConfig.LIFE_RESTORE_TIME);
                livesTimer.IsGlobal = true;
            }

            // This is also reached when the crediting above fills the count, which drops the timer
            // that was just scheduled.
            if (_lives == maxLives)
            {
                SimpleTimer.RemoveTimer(livesTimer);
                livesTimer = null;
            }

            LocalStorage.Save();
        }
        get { return _lives; }
    }

	/// <summary>
	/// Uses the running timer's remaining time, which the lives setter keeps scheduled whenever
	/// lives are below maxLives.
	/// </summary>
	public void LifeRestoreNotif()
	{
		if(lives != maxLives){
			Notifications.SetNotificationTime(Notifications.Type.LIFE_RESTORE, (int)livesTimer.leftTime);
		}
	}
	
	public void AllLifeNotif()
	{
		if(lives != maxLives){
			// Example: maxLives 5, lives 2, 600 s left and an 1800 s period give 600 + (5 - 3) *
			// 1800 = 4200 s.
			int timeToMax = (int)livesTimer.leftTime + (maxLives - (lives + 1)) * GameConfig.LIFE_RESTORE_TIME;
			Notifications.SetNotificationTime(Notifications.Type.ALL_LIVES_RESTORE, timeToMax);
		}
	}
	
	public void setLivesFromLocalStorage(int livesFromStorage)
	{
		// Writes the field directly, skipping the setter's clamping, timer and save until the +=
		// below.
		_lives = livesFromStorage;
		// The extra 2 seconds let a life that is due within two seconds count now. Moving the base
		// time before the += leaves the setter less than one period to credit, so lives are not
		// counted twice.
		int delta = (Main.GetUnixTime() + 2 - lastLifeAddedTime) / GameConfig.LIFE_RESTORE_TIME;
		if(delta!=0)
			lastLifeAddedTime = Main.GetUnixTime() - (Main.GetUnixTime() - lastLifeAddedTime) % GameConfig.LIFE_RESTORE_TIME;
		this.lives += delta;
	}
	
	
	/// <summary>
	/// Music starts or stops immediately on assignment. Unlike coins, this setting is not saved
	/// here.
	/// </summary>
	public bool MusicSettings
	{
		get
		{
			return musicSettings;
		}
		set
		{
			musicSettings = value;
			
			if(musicSettings)
				SoundCollection.PlayMusic(SoundCollection.lastMusic);
			else
				SoundCollection.StopMusic();
			
			GameEvents.OnSoundSettingsChanged();
		}
	}
	
	public bool SoundSettings
	{
		get
		{
			return soundSettings;
		}
		set {
			soundSettings = value;
			GameEvents.OnSoundSettingsChanged();
		}
	}

	public int GetCurrentLevelInHistory
	{
		get
		{
			// Reads Main.user's history, not this instance's.
			return Main.user.levelsHistory.Count + 1;
		}
	}

	private void LivesTimerEplaced()
	{
		// The 2-second margin still credits a life when the timer fires slightly early. The base
		// time is then reset to now, and the setter schedules a fresh timer.
		int delta = (Main.GetUnixTime() + 2 - lastLifeAddedTime) / GameConfig.LIFE_RESTORE_TIME;
		Debug.Log("delta="+((Main.GetUnixTime() + 2 - lastLifeAddedTime) / GameConfig.LIFE_RESTORE_TIME).ToString());
		lastLifeAddedTime = Main.GetUnixTime();
		this.lives += delta;
		LocalStorage.Save();
	}

	public void AddCoins(int numberAdd, string item, string reason)
	{
		// The level defaults to the current level, Count + 1. The balance is updated before the
		// event, so balanceAfterChanges shows the new value.
		coins += numberAdd;
		SendGetCoins(numberAdd, item, reason, Main.user.levelsHistory.Count + 1);
	}

	public void AddCoins(int numberAdd, string item, string reason, int level)
	{
		coins += numberAdd;
		SendGetCoins(numberAdd, item, reason, level);
	}

	public void SpentCoins(int spentNumber, string item, string reason)
	{
		coins -= spentNumber;
		SendSpentCoins(spentNumber, item, reason, Main.user.levelsHistory.Count + 1);
	}

	public void SpentCoins(int spentNumber, string item, string reason, int level)
	{
		coins -= spentNumber;
		SendSpentCoins(spentNumber, item, reason, level);
	}

	private void SendSpentCoins(int spentNumber, string item, string reason, int level)
	{
		EventAnalysis.Events ("Coins_Spent", "item", item, "amount", spentNumber.ToString (), "reason", reason, "level", level.ToString (), "balanceAfterChanges", coins.ToString ());
		// Spending is also reported as an in-app purchase with quantity 1 and currency "coins".
		D2DController.InAppPurchase(item, reason, 1, spentNumber, "coins");
	}

	private void SendGetCoins(int numberAdd, string item, string reason, int level)
	{
		EventAnalysis.Events ("Coins_Get", "item", item, "amount", numberAdd.ToString (), "reason", reason, "level", level.ToString (), "balanceAfterChanges", coins.ToString ());
	}
}
