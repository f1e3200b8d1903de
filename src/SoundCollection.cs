/*
 * Maps string names to AudioClips assigned in the inspector and plays them on one AudioSource.
 * Awake builds soundsList and publishes the component as the static Instance, so the static
 * PlayMusic, StopMusic and PlaySound calls work only after that. Music and effects share the same
 * AudioSource: music replaces its clip, while effects are layered on top with PlayOneShot. The
 * user's sound and music toggles in Main.user are checked on each static call rather than cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundCollection : MonoBehaviour
{
	public AudioClip menu_music;

	public AudioClip ingame_music1;
	public AudioClip ingame_music2;

	public AudioClip sound_mix_color_color;
	public AudioClip sound_mix_color_stripes;
	public AudioClip sound_mix_ninja_color;
	public AudioClip sound_mix_ninja_ninja;
	public AudioClip sound_mix_ninja_stripes;
	public AudioClip sound_mix_stripes_stripes;

	public AudioClip sound_star_reached;
	public AudioClip sound_switch;

	public AudioClip sound_window_close;
	public AudioClip sound_window_open;

	public AudioClip sound_wrong_move;

	public AudioClip sound_booster_click;
	public AudioClip sound_booster_footprint;
	public AudioClip sound_booster_spoon;
	public AudioClip sound_booster_wheel_prize;
	public AudioClip sound_booster_wheel_tick;

	public AudioClip sound_buy;
	public AudioClip sound_candies_roll;
	public AudioClip sound_check_button;
	public AudioClip sound_click_button;

	public AudioClip sound_combo_word_1;
	public AudioClip sound_combo_word_2;
	public AudioClip sound_combo_word_3;
	public AudioClip sound_combo_word_4;

	public AudioClip sound_combo1;
	public AudioClip sound_combo2;
	public AudioClip sound_combo3;
	public AudioClip sound_combo4;
	public AudioClip sound_combo5;
	public AudioClip sound_combo6;
	public AudioClip sound_combo7;
	public AudioClip sound_combo8;
	public AudioClip sound_combo9;

	public AudioClip sound_create_color;
	public AudioClip sound_create_ninja;
	public AudioClip sound_create_stripes;

	public AudioClip sound_down_fruit;

	public AudioClip sound_explosion_bomb;
	public AudioClip sound_explosion_color;
	public AudioClip sound_explosion_stripes;
	public AudioClip sound_explosion_ninja;

	public AudioClip sound_glass_destroyed;

	public AudioClip sound_land1;
	public AudioClip sound_land2;
	public AudioClip sound_land3;
	public AudioClip sound_land4;

	public AudioClip sound_level_complete;
	public AudioClip sound_level_complete_1star;
	public AudioClip sound_level_complete_2star;
	public AudioClip sound_level_complete_3star;
	public AudioClip sound_level_failed;

	/// <summary>
	/// Keys match the field names. A clip left unassigned in the inspector is stored as null.
	/// </summary>
	public Dictionary<string, AudioClip> soundsList;

	public AudioSource audioSource;

	public static SoundCollection Instance;

	/// <summary>
	/// Updated before the MusicSettings check, so it holds the last requested name even while music
	/// is off.
	/// </summary>
	public static string lastMusic = "menu_music";

	void Awake()
	{
		soundsList = new Dictionary<string, AudioClip>()
		{
			{"menu_music", menu_music},

			{"ingame_music1", ingame_music1},
			{"ingame_music2", ingame_music2},

			{"sound_mix_color_color", sound_mix_color_color},
			{"sound_mix_color_stripes", sound_mix_color_stripes},
			{"sound_mix_ninja_color", sound_mix_ninja_color},
			{"sound_mix_ninja_ninja", sound_mix_ninja_ninja},
			{"sound_mix_ninja_stripes", sound_mix_ninja_stripes},
			{"sound_mix_stripes_stripes", sound_mix_stripes_stripes},

			{"sound_star_reached", sound_star_reached},
			{"sound_switch", sound_switch},

			{"sound_window_close", sound_window_close},
			{"sound_window_open", sound_window_open},

			{"sound_wrong_move", sound_wrong_move},

			{"sound_booster_click", sound_booster_click},
			{"sound_booster_footprint", sound_booster_footprint},
			{"sound_booster_spoon", sound_booster_spoon},
			{"sound_booster_wheel_prize", sound_booster_wheel_prize},
			{"sound_booster_wheel_tick", sound_booster_wheel_tick},

			{"sound_buy", sound_buy},
			{"sound_candies_roll", sound_candies_roll},
			{"sound_check_button", sound_check_button},
			{"sound_click_button", sound_click_button},

			{"sound_combo_word_1", sound_combo_word_1},
			{"sound_combo_word_2", sound_combo_word_2},
			{"sound_combo_word_3", sound_combo_word_3},
			{"sound_combo_word_4", sound_combo_word_4},

			{"sound_combo1", sound_combo1},
			{"sound_combo2", sound_combo2},
			{"sound_combo3", sound_combo3},
			{"sound_combo4", sound_combo4},
			{"sound_combo5", sound_combo5},
			{"sound_combo6", sound_combo6},
			{"sound_combo7", sound_combo7},
			{"sound_combo8", sound_combo8},
			{"sound_combo9", sound_combo9},

			{"sound_create_color", sound_create_color},
			{"sound_create_ninja", sound_create_ninja},
			{"sound_create_stripes", sound_create_stripes},

			{"sound_down_fruit", sound_down_fruit},

			{"sound_explosion_bomb", sound_explosion_bomb},
			{"sound_explosion_color", sound_explosion_color},
			{"sound_explosion_stripes", sound_explosion_stripes},
			{"sound_explosion_ninja", sound_explosion_ninja},

			{"sound_glass_destroyed", sound_glass_destroyed},

			{"sound_land1", sound_land1},
			{"sound_land2", sound_land2},
			{"sound_land3", sound_land3},
			{"sound_land4", sound_land4},

			{"sound_level_complete", sound_level_complete},
			{"sound_level_complete_1star", sound_level_complete_1star},
			{"sound_level_complete_2star", sound_level_complete_2star},
			{"sound_level_complete_3star", sound_level_complete_3star},
			{"sound_level_failed", sound_level_failed}
		};

		// Taken from the same GameObject, which must carry an AudioSource.
		audioSource = GetComponent<AudioSource>();
		// Set only after the dictionary is built; a later SoundCollection's Awake replaces it.
		Instance = this;
	}

	internal static void PlayMusic(string musicName)
	{
		Instance.PlayLoopMusic(musicName);
	}

	public static void StopMusic()
	{
		// Stops whatever the shared AudioSource is playing, including one-shot effects.
		Instance.audioSource.Stop();
	}

	public static void PlaySound(string soundName)
	{
		// When sound is off the request is silently dropped.
		if (Main.user.SoundSettings)
			Instance.PlayOneShot(soundName);
	}

	internal void PlayLoopMusic(string musicName)
	{
		lastMusic = musicName;
		// A null name skips playback, while a name missing from soundsList throws
		// KeyNotFoundException.
		if (Main.user.MusicSettings && musicName != null)
		{
			// Setting the clip and calling Play restarts from the beginning, even for the same
			// track.
			audioSource.clip = soundsList[musicName];
			audioSource.Play();
		}

	}

	public void PlayOneShot(string soundName)
	{
		// Does not check SoundSettings itself; only PlaySound does.
		audioSource.PlayOneShot(soundsList[soundName]);
	}

	void Update()
	{
	}
}
