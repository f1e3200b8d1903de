using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain panel, not a Dialog. It is shown and hidden by toggling its own GameObject; the Bank
/// hides it until a purchase. Hidden before it ever woke, it wakes on its first Show.
/// </summary>
public class CoinsBought : MonoBehaviour
{
    public Text tf_title;
    public Text tf_buttonOk;
    public Image[] coins;

    public Button buttonOk;
    public Button buttonCLose;

	private void Awake ()
	{
        buttonOk.onClick.AddListener(Hide);
        buttonCLose.onClick.AddListener(Hide);
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
	}

    private void UpdateLocalization()
    {
        tf_title.text = Localization.t("coins_bought_title");
        tf_buttonOk.text = Localization.t("coins_bought_button");
    }
	
    public void Hide()
    {
        gameObject.SetActive(false);

    }
    /// <summary>
    /// id must be a valid index into coins. Exactly one coin image stays visible.
    /// </summary>
    public void Show(int id)
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].gameObject.SetActive(false);
        }
        coins[id].gameObject.SetActive(true);
        gameObject.SetActive(true);
	}
	
    private void Update()
    {
	
	}

    private void OnDestroy()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
    }
}
