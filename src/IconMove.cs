using UnityEngine;

/// <summary>
/// The player's icon moving on the map; Map hides it with the map.
/// </summary>
public class IconMove : MonoBehaviour
{
    public static IconMove Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }
}
