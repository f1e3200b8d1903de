using System.Collections;
using UnityEngine;


/// <summary>
/// Класс для выполнения бустера
/// </summary>
public class GameUseBoost 
{
    /// <summary>
    /// используемый бустер
    /// </summary>
    public static Booster currentBoost = null;
    /// <summary>
    /// Запуск необходимого выполнения бустера
    /// </summary>
    public static IEnumerator Execute(NovaBooster eventData, MonoBehaviour coroutine)
    {
        // Nothing happens unless a booster has been chosen. currentBoost is cleared only after a
        // full run, so an early exit leaves it set.
        if (currentBoost == null || eventData == null || coroutine == null)
            yield break;
        yield return coroutine.StartCoroutine(currentBoost.Execute(eventData, coroutine));
        // The board must settle before the score update, and before the booster is released.
        yield return coroutine.StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
        GameEvents.OnScoresChange();
        currentBoost = null;
    }
}
