/*
 * Shows one friend row with an avatar, two name texts and a pair of toggles that act as one
 * checkbox. Turning the plus toggle off hides it and switches the tick on, and turning the tick
 * off does the reverse. Each switch moves AskForHelp's nChecked by one and refreshes its
 * interactable state.
 */
using UnityEngine;
using UnityEngine.UI;



public class FriendItem : MonoBehaviour {

    public string id;
    public Image icon;
    public Toggle togglePlusIdle;
    public Toggle toggleTickIdle;
    public Text tf_lastName;
    public Text tf_firstName;
    public RectTransform rect;
    public bool isActive = true;
   


	void Awake () {

        icon = transform.FindChild("avatar").transform.FindChild("mask").transform.FindChild("icon").GetComponent<Image>();
        togglePlusIdle = transform.FindChild("buttonPlusIdle").GetComponent<Toggle>();
        toggleTickIdle = transform.FindChild("buttonTickIdle").GetComponent<Toggle>();
        tf_lastName = transform.FindChild("tf_positionName").GetComponent<Text>();
        tf_firstName = transform.FindChild("tf_positionLastName").GetComponent<Text>();

        togglePlusIdle.onValueChanged.AddListener(PlusChanged);
        toggleTickIdle.onValueChanged.AddListener(TickChanged);
        rect = gameObject.GetComponent<RectTransform>();
	}

    void PlusChanged(bool isOn)
    {
        togglePlusIdle.gameObject.SetActive(isOn);
        if (!isOn)
        {
            // Setting isOn fires TickChanged(true), which only shows the tick, so nChecked changes
            // once per click rather than twice.
            toggleTickIdle.isOn = true;
            AskForHelp.Instance.nChecked++;
            AskForHelp.Instance.UpdateInteractable();
        }
    }

    void TickChanged(bool isOn)
    {
        toggleTickIdle.gameObject.SetActive(isOn);
        if (!isOn)
        {
            togglePlusIdle.isOn = true;
            AskForHelp.Instance.nChecked--;
            AskForHelp.Instance.UpdateInteractable();
        }
    }

	void Update () {
	
	}

    internal void Initialize()
    {
    }
}
