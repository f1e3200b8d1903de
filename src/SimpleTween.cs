/*
 * A minimal tween system. TweenTo builds a tween that moves either a FieldObject's x/y or a
 * RectTransform's anchoredPosition toward a target over a fixed duration, and registers it in the
 * static tweeners list. An outside caller must invoke the static Update each frame. Each update
 * advances every tween by Time.deltaTime, writes the eased position, fires the step and finish
 * callbacks, and drops finished tweens. The easing curve is chosen per tween at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Простая анимация. (библиотека анимации.)
/// Перемещение объекта по заданному параметру.
/// </summary>
public class SimpleTween {

    /// <summary>
    /// Список активных анимаций.
    /// </summary>
    public static List<SimpleTween> tweeners = new List<SimpleTween>();

	public static SimpleTween TweenTo(FieldObject obj, Vector2 position, float timeSeconds, System.Action finishCallback = null, System.Action stepCallback = null)
	{
        // FieldObject tweens are always created with linear easing.
        SimpleTween tween = new SimpleTween(obj, position, timeSeconds, finishCallback, stepCallback, SimpleTween.EaseFunctionType.EASE_NONE);
        tweeners.Add(tween);
        return tween;
	}

    public static SimpleTween TweenTo(RectTransform obj, Vector2 position, float timeSeconds, System.Action finishCallback = null, System.Action stepCallback = null, EaseFunctionType easing = EaseFunctionType.EASE_NONE)
    {
        SimpleTween tween = new SimpleTween(obj, position, timeSeconds, finishCallback, stepCallback, easing);
        tweeners.Add(tween);
        return tween;
    }

    /// <summary>
    /// Публичный метод обновления.
    /// </summary>
    public static void Update()
    {
        // Tweens remove themselves from the list when they finish, so a copy is iterated.
        new List<SimpleTween>(tweeners).ForEach((SimpleTween tween) =>
        {
            tween.UpdateTween();
        });
    }

    /// <summary>
    /// Drops a tween without firing its finish callback.
    /// </summary>
    internal static void Remove(SimpleTween tween)
    {
        tweeners.Remove(tween);
    }

    public enum EaseFunctionType
    {
        EASE_IN,
        EASE_OUT,
        EASE_NONE
    }

    /// <summary>
    /// Parameters are t elapsed time, b start value, c total change and d duration.
    /// </summary>
    delegate float EaseFunction(float t, float b, float c, float d);

    EaseFunction Ease;

    FieldObject fieldObj;
    Component obj;
    Vector2 position;
    Vector2 startPosition;
    float timeSeconds;
    float timeTweening;
    bool isMoving = false;
    bool isFieldObject = false;
    Vector2 destPoint;
    float moveSpeed;
    System.Action finishCallback;
    System.Action stepCallback;
    bool firstIteration = true;

    /// <summary>
    /// Обновление анимации.
    /// </summary>
    public void UpdateTween()
    {
        Vector2 position = new Vector2();
        if (isFieldObject)
        {
            position.x = fieldObj.x;
            position.y = fieldObj.y;
        }
        else if(obj)
        {
            position.x = (obj as RectTransform).anchoredPosition.x;
            position.y = (obj as RectTransform).anchoredPosition.y;
        }
        // On its first update, a RectTransform tween does not advance time, so it writes its start
        // position. FieldObject tweens advance on their first update.
        if (firstIteration == true && isFieldObject == false)
        {
            firstIteration = false;
        }
        else
            timeTweening += Time.deltaTime;
        // For example, with linear easing, a start x of 0, a destination of 100, a duration of 0.5
        // and 0.2 elapsed give 100*0.2/0.5+0 = 40.
        position.x = Ease(timeTweening, startPosition.x, destPoint.x - startPosition.x, timeSeconds);
        position.y = Ease(timeTweening, startPosition.y, destPoint.y - startPosition.y, timeSeconds);
        // Once elapsed time reaches the duration, the position snaps to destPoint, because the
        // formulas would otherwise run past the end.
        if (timeTweening >= timeSeconds)
            position = destPoint;

        // The step callback runs before the new position is written.
        if(stepCallback != null)
        {
            stepCallback();
        }

        if (isFieldObject)
        {
            if (fieldObj != null)
            {
                fieldObj.x = position.x;
                fieldObj.y = position.y;
            }
        }
        else if (obj)
        {
            (obj as RectTransform).anchoredPosition = position;
        }
        if (timeTweening >= timeSeconds)
        {
            if (finishCallback != null)
            {
                finishCallback();
            }
            // Removing during Update is possible because Update iterates a copy of the list.
            tweeners.Remove(this);
        }
    }

    

	float NoEasing(float t, float b, float c, float d){
		return c*t/d + b;
	}

	/// <summary>
	/// Cubic ease-out: c*((t/d-1)^3+1)+b. At half time, (-0.5)^3+1 = 0.875, so 87.5% of the change
	/// is already covered.
	/// </summary>
	float EaseOut(float t, float b, float c, float d)
	{
		t /= d;
		t--;
		return c*(t*t*t + 1) + b;
	}

	/// <summary>
	/// Cubic ease-in: at half time, only 0.125 of the change is covered.
	/// </summary>
	float EaseIn(float t, float b, float c, float d)
	{
		t /= d;
		return c*t*t*t + b;
	}

    public SimpleTween(Component obj, Vector2 position, float timeSeconds, System.Action finishCallback, System.Action stepCallback, EaseFunctionType easing = EaseFunctionType.EASE_NONE)
    {
        isMoving = true;
        // The runtime type decides the path. Any non-FieldObject is treated as a RectTransform.
        isFieldObject = obj is FieldObject;
        if (isFieldObject)
        {
            fieldObj = obj as FieldObject;
            moveSpeed = Vector2.Distance(destPoint, new Vector2(fieldObj.x, fieldObj.y)) / timeSeconds;
            startPosition = new Vector2(fieldObj.x, fieldObj.y);
        }
        else
        {
            moveSpeed = Vector2.Distance(destPoint, new Vector2((obj as RectTransform).anchoredPosition.x, (obj as RectTransform).anchoredPosition.y)) / timeSeconds;
            startPosition = (obj as RectTransform).anchoredPosition;
        }
        this.obj = obj;
        destPoint = new Vector2(position.x, position.y);
        this.timeSeconds = timeSeconds;
        this.finishCallback = finishCallback;
        this.stepCallback = stepCallback;
        switch (easing)
        {
            case EaseFunctionType.EASE_IN:
                Ease = new EaseFunction(EaseIn);
                break;
            case EaseFunctionType.EASE_OUT:
                Ease = new EaseFunction(EaseOut);
                break;
            case EaseFunctionType.EASE_NONE:
                Ease = new EaseFunction(NoEasing);
                break;
            // Values outside the enum fall back to linear motion.
            default:
                Ease = new EaseFunction(NoEasing);
                break;
        }
    }
}
