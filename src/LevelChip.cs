/*
 * Drives one level marker on the map. Awake caches its label, star renderers and chip sprites,
 * Initialize writes the level number on the label and its four shadow copies, and UpdateChip picks
 * a state from how far levelsHistory reaches. Completed levels show their stars. The next level
 * gets the pointer arrow, or the episode arrow if its episode is locked, plus a timed unlock
 * animation right after the previous level. Levels beyond that are desaturated and ignore clicks.
 * A release over the chip opens the level start dialog only when no dialog is listed and the map
 * is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelChip : MonoBehaviour
{
	public Transform rect;
    public TextMesh textFieldLevelId;
    public TextMesh textFieldShadow_1;
    public TextMesh textFieldShadow_2;
    public TextMesh textFieldShadow_3;
    public TextMesh textFieldShadow_4;
    public SpriteRenderer levelChip;
    public GameObject stars;

    public SpriteRenderer iconHolder;
    public SpriteRenderer icon;

    public SpriteRenderer chipBlue;
    public SpriteRenderer chipGreen;

    public SpriteRenderer newLevelAnimation;
    public SpriteRenderer[] starsList;
    public int id;

    public Sprite noAvatar;

    /// <summary>
    /// Set first thing in Awake so Initialize runs Awake only when Unity has not already done so.
    /// </summary>
    public bool awaked;
    public static Dictionary<int, string> testUsers = new Dictionary<int, string>();
    /// <summary>
    /// True while the pointer is over the chip; OnMouseUp opens the level only if the release
    /// happens while it is set.
    /// </summary>
    bool pick;
    /// <summary>
    /// Cleared by SetEnabled(false) so locked chips ignore clicks.
    /// </summary>
    bool interactible = true;
    void Awake()
    {
        awaked = true;
        rect = transform;
        stars = transform.FindChild("stars").gameObject;
        textFieldLevelId = transform.FindChild("textFieldLevelId").GetComponent<TextMesh>();
        starsList = new SpriteRenderer[3] {
            stars.transform.FindChild("star1").GetComponent<SpriteRenderer>(),
            stars.transform.FindChild("star2").GetComponent<SpriteRenderer>(),
            stars.transform.FindChild("star3").GetComponent<SpriteRenderer>() 
        };
        chipGreen.gameObject.SetActive(false);
        iconHolder.gameObject.SetActive(false);
        // Subscribes to a static event; OnDestroy removes the handler so a destroyed chip is not
        // called on a later connect.
        FacebookController.onConnectSuccess += onConnectSuccess;
        newLevelAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// May be called before Unity runs Awake; the guard runs it once so the cached text fields
    /// exist before the level number is written.
    /// </summary>
    public void Initialize(int id)
    {
        if (!awaked)
        {
            Awake();
        }
        this.id = id;
        textFieldLevelId.text = id.ToString();
        textFieldShadow_1.text = textFieldLevelId.text;
        textFieldShadow_2.text = textFieldLevelId.text;
        textFieldShadow_3.text = textFieldLevelId.text;
        textFieldShadow_4.text = textFieldLevelId.text;
    }

    public void onConnectSuccess()
    {
        UpdateChip();
    }

    void OnDestroy()
    {
        FacebookController.onConnectSuccess -= onConnectSuccess;
    }

    void OnMouseEnter()
    {
        pick = true;
    }

    void OnMouseExit()
    {
        pick = false;
    }

    void OnMouseUp()
    {
        if (DialogManager.showList.Count > 0)
        {
            return;
        }
        if (!GameConfig.OnMap)
        {
            return;
        }

        if (interactible && pick)
        {
            OpenNewLevel();
            // Cleared so a later release without re-entering the chip does not reopen the level.
            pick = false;
        }
    }

    /// <summary>
    /// Logged-in users see their own avatar on the next level to play when its episode is unlocked
    /// or is episode 1. Otherwise the chip shows the avatar of the server entity tied to this
    /// level, if there is one. Logged-out users get the noAvatar sprite with the holder hidden.
    /// </summary>
    void UpdateIcon()
    {
        if (Main.user.isLoggedOn)
        {

            // levelsHistory.Count + 1 is the next level: with 12 entries, chip 13 shows the user's
            // own picture.
            if (id == Main.user.levelsHistory.Count+1 && (Main.user.unlockedEpisodes.Contains(LevelsData.getLevel(id).episodeId) || LevelsData.getLevel(id).episodeId == 1))
            {
                iconHolder.gameObject.SetActive(true);
                FacebookInterface.Instance.LoadImage(FacebookInterface.MYSELF, icon);
            }
            else
            {
                ServerEntity entity = ServerData.GetEntityByLevel(id);

                if (entity != null)
                {
                    if (iconHolder != null)
                    {
                        iconHolder.gameObject.SetActive(true);
                        FacebookInterface.Instance.LoadImage(entity.sid, icon);
                    }
                }
                else
                {
                    if (iconHolder != null)
                    {
                        iconHolder.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (icon != null)
            {
                icon.sprite = noAvatar;
                icon.transform.localScale = new Vector3(1, 1, 1);
                iconHolder.gameObject.SetActive(false);
            }
        }
    }
    public void UpdateChip()
    {      
        LevelInfo currentLevelsData = LevelsData.getLevel(id);
        UpdateIcon();
        // A level's record sits at index id - 1: with 5 entries, chips 1 to 5 take this branch,
        // chip 6 the next one and chips 7 and up the locked branch.
        if (Main.user.levelsHistory.Count > id - 1)
        {
            chipGreen.gameObject.SetActive(false);
            int starsCount = GameLevel.GetStarsCount(Main.user.levelsHistory[id - 1], currentLevelsData);
            for(int n =0; n < starsList.Length; n++)
            {
                starsList[n].gameObject.SetActive(n<starsCount);
                // Only when returning to the map from this level are earned stars hidden, then
                // revealed one by one with delays of 0, 0.83 and 1.66.
                if (n < starsCount && Map.Instance.fromLevelCompleted && GameLevel.current != null && GameLevel.current.id == id)
                {
                    // Copied into a local so each closure keeps its own index; capturing n would
                    // see the loop's final value.
                    int starID = n;
                    starsList[n].gameObject.SetActive(false);

                    SimpleTimer.SetTimeout(()=>{
                        starsList[starID].gameObject.SetActive(true);
                        starsList[starID].GetComponent<Animator>().enabled = true;
                        starsList[starID].GetComponent<Animator>().SetTrigger("play");
                    }, 0.83f * starID);
                }
            }

            if (GameLevel.current != null)
            {
                if (GameLevel.current.id == id)
                {
                    // The green chip is shown now and a timer switches it off after 0.8, so it
                    // only flashes over the blue chip.
                    SimpleTimer.SetTimeout<bool>(chipGreen.gameObject.SetActive, 0.8f, false);
                    chipGreen.gameObject.SetActive(true);
                    chipGreen.GetComponent<Animator>().enabled = true;
                    chipGreen.GetComponent<Animator>().SetTrigger("play");
                }
            }

            chipBlue.gameObject.SetActive(true);
            chipBlue.color = new Color(chipBlue.color.r, chipBlue.color.g, chipBlue.color.b, chipBlue.color.a);
            SetEnabled(true);
        }
        else if (Main.user.levelsHistory.Count == id - 1)
        {
            // The next level is open when its episode is unlocked or is below 2, so episode 1
            // needs no unlock.
            if (Main.user.unlockedEpisodes.Contains(currentLevelsData.episodeId) || currentLevelsData.episodeId < 2)
            {
                for (int n = 0; n < starsList.Length; n++)
                {
                    starsList[n].gameObject.SetActive(false);
                }

                SetEnabled(true);

                // Just after finishing the previous level, the unlock plays in stages. After 0.1
                // the arrow moves here and the new-level, green and blue animations start. After a
                // further 0.8 the blue chip is hidden and the chip is re-enabled, which undoes the
                // desaturation applied just below.
                if (GameLevel.current != null && GameLevel.current.id == id - 1 && Map.Instance.fromLevelCompleted)
                {
                    int starID = GameLevel.GetStarsCount(Main.user.levelsHistory[id-2], currentLevelsData);
                    iconHolder.gameObject.SetActive(false);
                    DisplayUtils.DesaturateSprite(levelChip);

                    SimpleTimer.SetTimeout(() =>
                    {
                        Map.Instance.arrowAnimEpisodes.gameObject.SetActive(false);
                        Map.Instance.arrowAnim.gameObject.SetActive(true);
                        // Places the arrow at the chip's local position, offset by +1 on y and -1
                        // on z.
                        Map.Instance.arrowAnim.localPosition = rect.localPosition + new Vector3(0, 1, -1);
                        newLevelAnimation.gameObject.SetActive(true);
                        newLevelAnimation.GetComponent<Animator>().enabled = true;
                        newLevelAnimation.GetComponent<Animator>().SetTrigger("play");

                        

                        chipGreen.gameObject.SetActive(true);
                        chipGreen.GetComponent<Animator>().enabled = true;
                        chipGreen.GetComponent<Animator>().SetTrigger("out");
                        
                        chipBlue.GetComponent<Animator>().enabled = true;
                        chipBlue.GetComponent<Animator>().SetTrigger("play");

                        SimpleTimer.SetTimeout(() =>
                        {
							chipBlue.gameObject.SetActive(false);
							newLevelAnimation.GetComponent<Animator>().enabled = false;
                            SetEnabled(true); 
                        }, 0.8f);

                    }, 0.1f);
                }
                else
                {
                    newLevelAnimation.gameObject.SetActive(true);
                    Map.Instance.arrowAnimEpisodes.gameObject.SetActive(false);
                    Map.Instance.arrowAnim.gameObject.SetActive(true);
                    Map.Instance.arrowAnim.localPosition = rect.localPosition + new Vector3(0, 1, -1);
                    chipGreen.gameObject.SetActive(true);
                    chipBlue.gameObject.SetActive(false);
                    SetEnabled(true);
                }
            }
            else
            {
                // Episode still locked: the episode arrow moves 100 above that episode's card at
                // episodes[episodeId - 2], so episode 3 uses episodes[1], and the chip is
                // disabled.
                newLevelAnimation.gameObject.SetActive(true);
                Map.Instance.arrowAnimEpisodes.gameObject.SetActive(true);
                Map.Instance.arrowAnim.gameObject.SetActive(false);
                Map.Instance.arrowAnimEpisodes.anchoredPosition = Map.Instance.episodes[currentLevelsData.episodeId - 2].GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 100);
                chipGreen.gameObject.SetActive(false);
                chipBlue.gameObject.SetActive(true);
                chipBlue.color = new Color(chipBlue.color.r, chipBlue.color.g, chipBlue.color.b, chipBlue.color.a);
                SetEnabled(false);
            }
        }
        else
        {
            // Further than the next level: the chip is blue and desaturated, with stars hidden and
            // clicks ignored.
            newLevelAnimation.gameObject.SetActive(true);
            chipGreen.gameObject.SetActive(false);
            chipBlue.gameObject.SetActive(true);
            chipBlue.color = new Color(chipBlue.color.r, chipBlue.color.g, chipBlue.color.b, chipBlue.color.a);
            SetEnabled(false);
        }
    }

    /// <summary>
    /// Disabling also hides every star, but enabling does not show them again, so callers set star
    /// visibility themselves.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
        if (!enabled)
        {
            DisplayUtils.DesaturateSprite(levelChip);
			interactible = false;
			for(int n =0; n < starsList.Length; n++)
			{
                starsList[n].gameObject.SetActive(false);
            }
        }
        else
        {
			interactible = true;
            DisplayUtils.CancelDesaturateSprite(levelChip);
        }
    }

    public void OpenNewLevel()
    {
		LevelStart.Instance.InitInfo(id);
    }

    /// <summary>
    /// Plays the same arrow, new-level and chip animations as the delayed unlock in UpdateChip, but
    /// at once. After 0.8 it hides the blue chip and re-enables the chip.
    /// </summary>
    void ef()
    {
        Map.Instance.arrowAnimEpisodes.gameObject.SetActive(false);
        Map.Instance.arrowAnim.gameObject.SetActive(true);
        Map.Instance.arrowAnim.localPosition = rect.localPosition + new Vector3(0, 1, -1);
        newLevelAnimation.gameObject.SetActive(true);
        newLevelAnimation.GetComponent<Animator>().enabled = true;
        newLevelAnimation.GetComponent<Animator>().SetTrigger("play");

        chipGreen.gameObject.SetActive(true);
        chipGreen.GetComponent<Animator>().enabled = true;
        chipGreen.GetComponent<Animator>().SetTrigger("out");

        chipBlue.GetComponent<Animator>().enabled = true;
        chipBlue.GetComponent<Animator>().SetTrigger("play");

        SimpleTimer.SetTimeout(() =>
        {
            chipBlue.gameObject.SetActive(false);
            newLevelAnimation.GetComponent<Animator>().enabled = false;
            SetEnabled(true);
        }, 0.8f);
    }
}
