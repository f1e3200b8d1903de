/*
 * Sets up one episode unlock card by finding its three avatar slots in the child hierarchy. Each
 * slot has a grey, plus and coloured map icon, a coin and an avatar holder, and the holder's
 * masked icon is collected into avatarImages. Clicking the card records it as the map's current
 * episode and plays a click sound. When the player's history sits exactly at this episode's end
 * level, with fewer than three sids and the first coin hidden, the click also opens the
 * ask-friends unlock dialog. A FacebookController connect event asks the map to update its
 * episodes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EpisodeUnlockItem : MonoBehaviour
{
    public Image mapIconGrey1;
    public Image mapIconGrey2;
    public Image mapIconGrey3;

    public Image mapIcon1;
    public Image mapIcon2;
    public Image mapIcon3;

    public Image mapIconPlus1;
    public Image mapIconPlus2;
    public Image mapIconPlus3;

    public Image avatarHolder1;
    public Image avatarHolder2;
    public Image avatarHolder3;

    public Image coin1;
    public Image coin2;
    public Image coin3;

    public Button button;

    public Animator blowCoins;
    public List<Image> avatarImages = new List<Image>();
    public List<Transform> avatars = new List<Transform>();
    /// <summary>
    /// Counted against three in InitInfo: the ask-friends dialog only opens while fewer than three
    /// are stored.
    /// </summary>
    public List<string> sids = new List<string>();

    public int id;
    /// <summary>
    /// Set at the start of Awake so Initialize runs the lookups only when Unity has not yet called
    /// Awake on this object.
    /// </summary>
    bool awaked;

	void Awake(){
        awaked = true;
		Transform av1 = gameObject.transform.FindChild("avatar1");
		mapIconGrey1 		= av1.transform.FindChild("mapIconGrey1").GetComponent<Image>();
		mapIconPlus1		= av1.transform.FindChild("mapIconPlus1").GetComponent<Image>();
		mapIcon1 			= av1.transform.FindChild("mapIcon1").GetComponent<Image>();
		coin1 				= av1.transform.FindChild("coin").GetComponent<Image>();

		// Entries are appended in avatar1, avatar2, avatar3 order, so list indexes 0 to 2 line up
		// with the numbered fields.
		avatars.Add(av1.gameObject.transform.FindChild("avatarHolder"));
		avatarHolder1 		= avatars[0].GetComponent<Image>();
		avatarImages.Add(avatarHolder1.gameObject.transform.FindChild("avatarMask").gameObject.transform.FindChild("icon").GetComponent<Image>());


		Transform av2 = gameObject.transform.FindChild("avatar2");
		mapIconGrey2 		= av2.transform.FindChild("mapIconGrey2").GetComponent<Image>();
		mapIconPlus2		= av2.transform.FindChild("mapIconPlus2").GetComponent<Image>();
		mapIcon2 			= av2.transform.FindChild("mapIcon2").GetComponent<Image>();
		coin2 				= av2.transform.FindChild("coin").GetComponent<Image>();

		avatars.Add(av2.gameObject.transform.FindChild("avatarHolder"));
		avatarHolder2 		= avatars[1].GetComponent<Image>();
		avatarImages.Add(avatarHolder2.gameObject.transform.FindChild("avatarMask").gameObject.transform.FindChild("icon").GetComponent<Image>());


		Transform av3 = gameObject.transform.FindChild("avatar3");
		mapIconGrey3 		= av3.transform.FindChild("mapIconGrey3").GetComponent<Image>();
		mapIconPlus3		= av3.transform.FindChild("mapIconPlus3").GetComponent<Image>();
		mapIcon3 			= av3.transform.FindChild("mapIcon3").GetComponent<Image>();
		coin3 				= av3.transform.FindChild("coin").GetComponent<Image>();

		avatars.Add(av3.gameObject.transform.FindChild("avatarHolder"));
		avatarHolder3 		= avatars[2].GetComponent<Image>();
		avatarImages.Add(avatarHolder3.gameObject.transform.FindChild("avatarMask").gameObject.transform.FindChild("icon").GetComponent<Image>());

        blowCoins = transform.FindChild("blowCoins").GetComponent<Animator>();

        button = GetComponent<Button>();
		button.onClick.AddListener(InitInfo);

        FacebookController.onConnectSuccess += OnConnectSuccess;
	}

    public void OnConnectSuccess()
    {
        Map.Instance.UpdateEpisodes();
    }

    public void InitInfo()
    {
        Map.Instance.currentEpisode = this;
        SoundCollection.PlaySound("sound_click_button");
        // id is 1-based here: for id 2 the check reads episodeEndLevels[1], so if that entry is 30
        // the dialog opens only when levelsHistory has exactly 30 entries.
        if((Main.user.levelsHistory.Count == Map.Instance.episodeEndLevels[id-1]) && (sids.Count != 3) && !coin1.gameObject.activeSelf)
        { 
            UnlockMoreLevelsAskFriends.Instance.InitInfo();
		}
    }
	
	void Update () {
	
	}

    public void Initialize()
    {
        if (!awaked)
        {
            Awake();
        }
    }

    internal void BlowCoins()
    {
        blowCoins.SetTrigger("play");
    }
}
