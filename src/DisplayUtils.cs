using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys images and sprites out by giving them the desaturation material, and gives sprites their
/// normal material back.
/// </summary>
public class DisplayUtils
{
    public static void DesaturateImage(Image image)
    {
        image.material = Framework.DESATURATION;
    }

    public static void DesaturateSprite(SpriteRenderer sprite)
    {
        sprite.material = Framework.DESATURATION;
    }

    public static void CancelDesaturateSprite(SpriteRenderer sprite)
    {
        sprite.material = Framework.M_SPRITES;
    }
}
