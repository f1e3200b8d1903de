using UnityEngine;

/// <summary>
/// Выбранное поле.
/// </summary>
public class SelectionBall : MonoBehaviour
{
    public static FieldObject selectedBall;

    /// <summary>
    /// Удаляет выбранный элемент.
    /// </summary>
    public static void remove()
    {
        // Only this static reference is cleared. The selections held in Globals.field are left as
        // they are.
        selectedBall = null;
    }

    /// <summary>
    /// Прячит выбранный элемент.
    /// </summary>
    public static void hide()
    {
    }

}
