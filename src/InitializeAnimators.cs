using UnityEngine;

/// <summary>
/// Binds every animator of the loaded scene at start, so that the first animation a screen plays
/// does not wait for its animator to initialize.
/// </summary>
public class InitializeAnimators
{
    public static void Initialize()
    {
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            animator.Rebind();
        }
    }
}
