using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game texts by key. The texts of the current language are read once from the strings file
/// Resources/Localization/&lt;currentLang&gt;, one "key=text" per line.
/// </summary>
public class Localization
{
    /// <summary>
    /// Language folder name, also used for the language's images under Resources/ComboTexts.
    /// </summary>
    public static string currentLang = "en";

    private static Dictionary<string, string> texts;

    /// <summary>
    /// The text of key with args put into its {0}, {1}... places, e.g. t("level_number_title", 7)
    /// gives "Level 7". A key the strings file does not hold comes back as it is.
    /// </summary>
    public static string t(string key, params object[] args)
    {
        if (texts == null)
        {
            Load();
        }

        string text;
        if (!texts.TryGetValue(key, out text))
        {
            return key;
        }

        return args.Length > 0 ? string.Format(text, args) : text;
    }

    private static void Load()
    {
        texts = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>("Localization/" + currentLang);

        foreach (string line in asset.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
    }
}
