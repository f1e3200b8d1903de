/*
 * Runs delayed and repeating callbacks that are ticked from outside through the static Update.
 * Each factory creates a timer and adds it to the shared timers list; Update walks a copy of that
 * list, so callbacks may add or remove timers while it runs. A timer counts down by frame time or,
 * when marked global, by Unix clock time. When its remaining time drops below zero it invokes its
 * stored delegate through reflection, then removes itself or restarts. It also keeps hours,
 * minutes and seconds of the remaining time for GetTimeString.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;



public class SimpleTimer
{
    public static List<SimpleTimer> timers = new List<SimpleTimer>();
    public static SimpleTimer SetInterval(Action method, float delayInSeconds)
    {
        SimpleTimer timer = new SimpleTimer(method, delayInSeconds, true);
        timers.Add(timer);
        return timer;
    }
    /// <summary>
    /// callParams are passed to the delegate in order when it fires. Their count and types must fit
    /// T1, or the reflective call throws at that moment rather than here.
    /// </summary>
    public static SimpleTimer SetTimeout<T1>(Action<T1> method, float delayInSeconds, params object[] callParams)
    {
        SimpleTimer timer = new SimpleTimer(method, delayInSeconds, false, callParams);
        timers.Add(timer);
        return timer;
    }
    public static SimpleTimer SetTimeout<T1, T2>(Action<T1, T2> method, float delayInSeconds, params object[] callParams)
    {
        SimpleTimer timer = new SimpleTimer(method, delayInSeconds, false, callParams);
        timers.Add(timer);
        return timer;
    }

    public static SimpleTimer SetTimeout<T1, T2, T3>(Action<T1, T2, T3> method, float delayInSeconds, params object[] callParams)
    {
        SimpleTimer timer = new SimpleTimer(method, delayInSeconds, false, callParams);
        timers.Add(timer);
        return timer;
    }
    public static SimpleTimer SetTimeout(Action method, float delayInSeconds)
    {
        SimpleTimer timer = new SimpleTimer(method, delayInSeconds, false);
        timers.Add(timer);
        return timer;
    }
    internal static void Update()
    {
        List<SimpleTimer> list = new List<SimpleTimer>(timers);
        list.ForEach(delegate (SimpleTimer timer)
        {
            timer.UpdateTimer();
        });
    }

    public static void RemoveTimer(SimpleTimer timer)
    {
        timers.Remove(timer);
    }


    /// <summary>
    /// Each delegate type is stored as object and called through its Invoke method, so one field
    /// covers all the factory overloads.
    /// </summary>
    private object action;
    private Type type1;
    private object[] callParams;
    public float leftTime;
    public float basicTime;
    private bool isInterval;
    private bool onPause;
    private bool isGlobal;
    private int startedTime;
    public int hours;
    public int minutes;
    public int seconds;
    private float lastTime;
    public bool complete;

    /// <summary>
    /// New timers start unpaused and not global; startedTime matters only for global timers.
    /// </summary>
    public SimpleTimer(object action, float time, bool isInterval, object[] callParams = null)
    {
        this.action = action;
        this.callParams = callParams;
        this.leftTime = time;
        this.isInterval = isInterval;
        this.basicTime = time;
        this.onPause = false;
        this.isGlobal = false;
        this.startedTime = Main.GetUnixTime();
    }


    public bool OnPause
    {
        set { onPause = value; }
    }

    public bool IsGlobal {
        set { isGlobal = value; }
    }

    /// <summary>
    /// Each token is replaced by its value padded to two digits, so "HH:MM:SS" with 1, 2 and 5
    /// gives "01:02:05"; hours of 100 or more print in full.
    /// </summary>
    public string GetTimeString(string timeFormat)
    {
        string resultString = timeFormat;
        if (resultString.IndexOf("SS") != -1)
        {
            resultString = resultString.Replace("SS", seconds < 10 ? "0" + seconds : "" + seconds);
        }
        if (resultString.IndexOf("MM") != -1)
        {
            resultString = resultString.Replace("MM", minutes < 10 ? "0" + minutes : "" + minutes);
        }
        if (resultString.IndexOf("HH") != -1)
        {
            resultString = resultString.Replace("HH", hours < 10 ? "0" + hours : "" + hours);
        }
        return resultString;
    }

    public void UpdateTimer()
    {
        // A paused timer neither counts down nor fires. A global timer still derives its time from
        // the clock once unpaused, so time spent paused is not added back.
        if (onPause)
        {
            return;
        }
        lastTime = leftTime;
        if (isGlobal)
        {
            // A global timer derives leftTime from clock time since creation or its last interval
            // firing, e.g. basicTime 60, started 1000, now 1015 gives 45.
            leftTime = startedTime - Main.GetUnixTime() + basicTime;
        }
        else
        {
            leftTime -= Time.deltaTime;
        }
        // The check is strictly below zero, so a timer fires only after passing zero. complete is
        // set for intervals too and stays set when they restart.
        if (leftTime < 0)
        {
            Type theType = action.GetType();
            MethodInfo method1 = theType.GetMethod("Invoke");
            method1.Invoke(action, callParams);
            complete = true;
            if (!isInterval)
            {
                RemoveTimer(this);
            }
            else
            {
                leftTime = basicTime;
                startedTime = Main.GetUnixTime();
            }
        }
        // Display fields change only when the whole-second part changes. Because lastTime starts
        // equal to leftTime, a 10.5 s timer shows zeros until it passes 10. With 3725.4 s left,
        // the fields become 1 hour, 2 minutes and 5 seconds.
        if ((int)lastTime != (int)leftTime)
        {
            seconds = (int)leftTime % 60;
            minutes = (int)leftTime % 3600 / 60;
            hours = (int)leftTime / 3600;
        }
    }

    public void test(int i = 0)
    {
        Debug.Log(i);
    }
}
