/*
 * Caches the EpisodeUnlockItem children named EpisodeUnlock2 to EpisodeUnlock8 in a static array.
 * UpdateEpisodes then hides the three grey map icons of each episode whose end level the current
 * level id has reached.
 */
using UnityEngine;

public class EpisodeUnlockController : MonoBehaviour {
static EpisodeUnlockItem[] items = new EpisodeUnlockItem[8];

	// Use this for initialization
	void Start () {
        for (int i = 0; i < 7; i++)
        {
            items[i] = transform.FindChild("EpisodeUnlock" + (i + 2)).gameObject.GetComponent<EpisodeUnlockItem>();
        }
	}
    
    /// <summary>
    /// Start must have run on the controller first, or the static slots are still null; item i is
    /// compared with episodeEndLevels[i + 1].
    /// </summary>
    public static void UpdateEpisodes()
    {
        for (int i = 0; i < 7; i++)
        {
            if (GameLevel.current.id >= Map.Instance.episodeEndLevels[i + 1])
            {
                items[i].mapIconGrey1.gameObject.SetActive(false);
                items[i].mapIconGrey2.gameObject.SetActive(false);
                items[i].mapIconGrey3.gameObject.SetActive(false);
            }
        }
    }

    void Update () {
    
    }
}
