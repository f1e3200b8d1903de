/*
 * Music and sound toggle panel. Each setting has an On and an Off button. Whenever
 * GameEvents.OnSoundSettingsChanged fires, UpdateSoundButtons shows the button that matches
 * Main.user's current setting. A click flips the setting according to the clicked button's name
 * and saves it. In-game panels also get a button that opens the level-failed popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SoundSettings : MonoBehaviour
{

    public Button buttonMusicOn;
    public Button buttonMusicOff;
    public Button buttonSoundOn;
    public Button buttonSoundOff;
    public Button buttonOff;

    public bool initialized = false;

    public bool isIngame = true;

    public void Awake()
    {
        // Awake is public, so this flag stops a second call from adding more listeners and a
        // second event subscription.
        if (!initialized)
        {
            initialized = true;
            buttonMusicOn = transform.FindChild("buttonMusicOn").GetComponent<Button>();
            buttonMusicOff = transform.FindChild("buttonMusicOff").GetComponent<Button>();
            buttonSoundOn = transform.FindChild("buttonSoundOn").GetComponent<Button>();
            buttonSoundOff = transform.FindChild("buttonSoundOff").GetComponent<Button>();

            buttonMusicOn.onClick.AddListener(OnButtonClick);
            buttonMusicOff.onClick.AddListener(OnButtonClick);
            buttonSoundOn.onClick.AddListener(OnButtonClick);
            buttonSoundOff.onClick.AddListener(OnButtonClick);
            GameEvents.OnSoundSettingsChanged += UpdateSoundButtons;

            // isIngame is read here, so its value must be set before Awake runs.
            if (isIngame)
            {
                buttonOff = transform.FindChild("buttonOff").GetComponent<Button>();
                buttonOff.onClick.AddListener(OnBtnOffClick);
            }
        }
    }

    private void OnBtnExitGameClick()
    {
        Application.Quit();
    }

    private void OnBtnOffClick()
    {
        if (!Globals.inputBlocked)
        {
            SoundCollection.PlaySound("sound_click_button");
            LevelFailedIngame.Instance.InitInfo(true, false);
        }

    }

    void Update()
    {
    }

    void OnDestroy()
    {
        GameEvents.OnSoundSettingsChanged -= UpdateSoundButtons;
    }


    public void UpdateSoundButtons()
    {
        buttonMusicOn.gameObject.SetActive(Main.user.MusicSettings);
        buttonMusicOff.gameObject.SetActive(!Main.user.MusicSettings);
        buttonSoundOn.gameObject.SetActive(Main.user.SoundSettings);
        buttonSoundOff.gameObject.SetActive(!Main.user.SoundSettings);
    }

    void OnButtonClick()
    {
        var obj = EventSystem.current.currentSelectedGameObject;
        if (obj.name.Contains("Music"))
        {
            // The visible button reflects the current state, so clicking buttonMusicOn turns music
            // off and clicking buttonMusicOff turns it on. The name test depends on those exact
            // object names.
            Main.user.MusicSettings = obj.name.Contains("Off");
        }
        else
        {
            Main.user.SoundSettings = obj.name.Contains("Off");
        }
        SoundCollection.PlaySound("sound_click_button");
        LocalStorage.Save();
    }


}
