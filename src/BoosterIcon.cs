/*
 * Controls one booster button in the level UI. Awake and Initialize find child images and texts by
 * fixed names and give the icon image to the booster through SetIcon. When a "BubleAnimation"
 * child exists, its icon and count mirror the main ones. Activate is the click path: it raises the
 * booster-click event, then either opens the purchase offer when the count is zero or below, or
 * activates the booster. UpdateCount switches between the count badge and the add sign according
 * to booster.count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterIcon : MonoBehaviour
{
    public Booster booster;
    public Button button;
    public Image boosterIcon;
    public GameObject boosterAnimation;
    public Image bubble;
    public Text tf_count;
    public Image countBox;
    public Image add;

    private Image animIcon;
    private Text tf_animCount;
    private Animator boosterIconAnimator;
    private Outline outline;

    /// <summary>
    /// Returns the booster of the first icon whose booster has exactly the requested runtime type,
    /// so a derived type does not match; a null list or type gives null.
    /// </summary>
    public static Booster FindBooster(List<BoosterIcon> items, System.Type boosterType)
    {
        if (items == null || boosterType == null)
        {
            return null;
        }
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].booster.GetType() == boosterType)
            {
                return items[i].booster;
            }
        }
        return null;
    }

    virtual internal void Awake()
    {
        countBox = transform.FindChild("Count").GetComponent<Image>();
        add = transform.FindChild("add").GetComponent<Image>();
        tf_count = countBox.transform.FindChild("tf_count").gameObject.GetComponent<Text>();
        boosterIcon = transform.FindChild("BoosterIcon").GetComponent<Image>();
        bubble = GetComponent<Image>();
        button = GetComponent<Button>();
    }

    virtual public void Initialize(bool baseClass = true)
    {
        // Passing false skips fetching the Button and adding the Activate listener, so the caller
        // must handle clicks itself.
        if (baseClass)
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(Activate);
        }

        boosterIcon = transform.FindChild("BoosterIcon").GetComponent<Image>();
        booster.SetIcon(boosterIcon);

        // The bubble copy is optional; when it is missing, animIcon and tf_animCount stay null,
        // and Activate and UpdateCount check for that.
        if (transform.FindChild("BubleAnimation") != null)
        {
            boosterAnimation = transform.FindChild("BubleAnimation").gameObject;
            boosterAnimation.SetActive(false);

            animIcon = transform.FindChild("BubleAnimation/shop_bubble3_light/BoosterIcon").GetComponent<Image>();
            tf_animCount = transform.FindChild("BubleAnimation/shop_bubble3_light/Count/tf_count").GetComponent<Text>();
            booster.SetIcon(animIcon);
        }

        UpdateCount();
    }

    void Start()
    {
        // The animator's Id parameter is set only when both the icon and the booster are assigned
        // and the icon carries an Animator.
        if (boosterIcon != null && booster != null)
        {
            boosterIconAnimator = boosterIcon.GetComponent<Animator>();
            if (boosterIconAnimator != null)
            {
                boosterIconAnimator.SetInteger ("Id",booster.id);
            }
        }
		outline = GetComponent<Outline> ();
	}

	public void _Lock()
    {
        // Relies on Awake having found countBox, add, tf_count and boosterIcon, and on a child
        // named "Lock".
        Image _lock = transform.FindChild("Lock").GetComponent<Image>();
        _lock.enabled = true;

        countBox.enabled = false;
        add.enabled = false;
        tf_count.enabled = false;
        boosterIcon.enabled = false;
    }

    public void Activate ()
    {
        GameEvents.OnBoosterActiveButtonClick(booster);

        // With no boosters left, the click logs a purchase event and opens the offer instead of
        // using the booster.
        if (booster.count <= 0)
        {
            EventAnalysis.Events ("Buy_Booster_Click", "level", GameLevel.current.id.ToString(), "award", booster.type.ToString(), "place", Globals.gameType.ToString());
            BoosterOffer.Instance.InitInfo (booster, "IngBoosts");
        }
        else
        {
            // Extra moves can be used only once per icon: the button is disabled and the icon
            // greyed before the booster activates.
            if (booster.type == Booster.Type.EXTRA_MOVES)
            {
                button.interactable = false;
                DisplayUtils.DesaturateImage(boosterIcon);
            }
            // Copies the current sprite and count into the bubble before activation so that it
            // shows the state at the moment of the click.
            if (animIcon != null)
            {
                animIcon.sprite = boosterIcon.sprite;
                tf_animCount.text = tf_count.text;
            }
            booster.activate();

        }
    }

    virtual public void Deactivate()
    {
        DisplayUtils.DesaturateImage(boosterIcon);
        DisplayUtils.DesaturateImage(countBox);

        button.onClick.RemoveListener(Activate);
    }

    public void DestroyObject ()
    {
        button.onClick.RemoveListener(Activate);
        Destroy(boosterIcon);
        Destroy(tf_count);
        Destroy(countBox);
        Destroy(button);
        Destroy(gameObject);
    }

    internal void UpdateCount()
    {
        // For a count of 0 only the add sign shows, and for a positive count only the badge shows;
        // a negative count hides both while still writing the number.
        add.gameObject.SetActive(booster.count == 0);
        countBox.gameObject.SetActive(booster.count > 0);
        tf_count.text = booster.count.ToString();
        if (tf_animCount != null)
        {
            tf_animCount.text = tf_count.text;
        }
    }

	public void PlayOutlineAnimation()
	{
        if (outline == null)
        {
            return;
        }
        // Stopping first disables the outline, so the call ends with the outline enabled whatever
        // its previous state.
        StopOutlineAnimation();
		if (!outline.enabled) 
		{
            outline.enabled = true;
		}
	}

	public void StopOutlineAnimation()
	{
		if (outline != null && outline.enabled) 
		{
            outline.enabled = false;
		}
	}

	/// <summary>
	/// Fades the outline alpha from 0 to 1 over about one second and then restarts from 0, looping
	/// until stopped; at 60 fps t grows by about 0.0167 per frame.
	/// </summary>
	protected IEnumerator OutlineAnimation()
	{
		yield return new WaitForEndOfFrame ();

		float t = 0;
		while (true)
		{
			t += (Time.deltaTime)/1f;
			outline.effectColor = new Color(outline.effectColor.r, outline.effectColor.g, outline.effectColor.b, Mathf.Lerp(0f, 1f, t));
			if (t >= 1f)
			{
				t = 0;
			}
			yield return null;
		}
	}

	void OnDestroy()
	{
		StopOutlineAnimation ();
	}
}
