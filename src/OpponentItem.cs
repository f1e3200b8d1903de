/*
 * Leaderboard row for one opponent, showing score, name, place and avatar, with a heart button for
 * sending a life. SendLive sends the gift through ServerAPI.SendNotified. It then records the gift
 * on the opponent's ServerData entity, hides the heart and notifies HighScores.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentItem : MonoBehaviour {


    public Button buttonOpponentHeart;
    public Text tf_opponentScore;
    public Text tf_opponentName;

    public Text tf_place;

    public Image opponentAvatarHolder;
    public Image opponentAvatarMask;
    public Image icon;

    public RectTransform rect;

    public string id;
    public long score;

    void Awake()
    {
        tf_place = transform.FindChild("tf_place").GetComponent<Text>();
        opponentAvatarHolder = transform.FindChild("opponentAvatarHolder").GetComponent<Image>();
        buttonOpponentHeart = transform.FindChild("buttonOpponentHeart").GetComponent<Button>();
        tf_opponentScore = transform.FindChild("tf_opponentScore").GetComponent<Text>();
        tf_opponentName = transform.FindChild("tf_opponentName").GetComponent<Text>();
        opponentAvatarHolder = transform.FindChild("opponentAvatarHolder").GetComponent<Image>();
        opponentAvatarMask = opponentAvatarHolder.transform.FindChild("opponentAvatarMask").GetComponent<Image>();
        icon = opponentAvatarMask.gameObject.transform.FindChild("icon").GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        buttonOpponentHeart.onClick.AddListener(SendLive);
    }

    public void SendLive()
    {
        SoundCollection.PlaySound("sound_click_button");


        // The sended.life flag prevents repeats: once it is set, later clicks do nothing, even if
        // the button is shown again.
        if (id != string.Empty && ServerData.GetEntityById(id).sended.life == false)
        {
            ServerAPI.SendNotified(ServerData.test, id, 3, Booster.ITEM_GIFT_LIFE, string.Empty, 0, string.Empty);
            ServerData.GetEntityById(id).sended.life = true;
            // Hiding the button right after setting the flag keeps the row in line with the
            // recorded state.
            buttonOpponentHeart.gameObject.SetActive(false);
            HighScores.Instance.onSendedLive();
        }

    }


	void Update ()
    {
	
	}

    internal void Initialize()
    {
       
    }
}
