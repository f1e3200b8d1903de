/*
 * Booster button on the level-start screen for choosing boosters to take into a level. Initialize
 * shows the owned count and wires clicks to OnBoosterSelect. With no boosters owned, that handler
 * opens a purchase offer; otherwise it toggles the booster in LevelStart.Instance.selectedBoosters
 * and shows or hides two check images. Deactivate replaces that handler with one that opens the
 * blocked-booster popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStartBoosterIcon : BoosterIcon
{
    public Image boosterCountBG;
    public Image boosterCheck;
    public Image boosterCheckActive;

    /// <summary>
    /// Both check images are found and hidden before base.Awake runs, so the icon starts unchecked.
    /// </summary>
    internal override void Awake()
    {
        boosterCheck = transform.FindChild("boosterCheck").gameObject.GetComponent<Image>();
        boosterCheckActive = transform.FindChild("boosterCheckActive").gameObject.GetComponent<Image>();

        boosterCheck.gameObject.SetActive(false);
        boosterCheckActive.gameObject.SetActive(false);

        base.Awake();
    }

    public override void Initialize(bool baseClass = false)
    {
        // The parameter is ignored; the base call always receives false.
        base.Initialize(false);

        tf_count.text = booster.count.ToString();
        button = GetComponent<Button>();
        button.onClick.AddListener(OnBoosterSelect);
    }

    private void OnBoosterSelect()
    {
        GameEvents.OnBoosterActiveButtonClick(booster);
        SoundCollection.PlaySound("sound_click_button");

        // A zero or negative count never changes the selection; it logs the buy click and opens
        // the offer instead.
        if (booster.count <= 0)
        {
            EventAnalysis.Events("Buy_Booster_Click", new string[] 
            {
                "level", GameLevel.current.id.ToString(),
                "award", booster.type.ToString(),
                "place", Globals.gameType.ToString()
            });

            BoosterOffer.Instance.InitInfo(booster,"PreBoost",false);
        }
        else
        {
        
            // Selection is a toggle: a second click removes the booster and hides both checks
            // again.
            if (LevelStart.Instance.selectedBoosters.Contains(booster))
            {
                LevelStart.Instance.selectedBoosters.Remove(booster);
                boosterCheck.gameObject.SetActive(false);
                boosterCheckActive.gameObject.SetActive(false);
            
            }
            else
            {
                LevelStart.Instance.selectedBoosters.Add(booster);    
                boosterCheck.gameObject.SetActive(true);
                boosterCheckActive.gameObject.SetActive(true);
            }
        }
    }

    public override void Deactivate()
    {
        button.onClick.RemoveListener(OnBoosterSelect);
        button.onClick.AddListener(OnBoosterBlockedClick);

        base.Deactivate();
    }

    private void OnBoosterBlockedClick()
    {
        // The first argument is true when the booster's required level is above the current level
        // id.
        BoosterBlocked.Instance.InitInfo(booster.levelNeed > GameLevel.current.id, booster.levelNeed);
    }
}
