/*
 * Runs actions on Unity's main thread: other threads enqueue into the static queue while locking
 * it, and every Update drains it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoOnMainThread : MonoBehaviour
{
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    public virtual void Update()
    {
        // dispatch stuff on main thread
        while (true)
        {
            Action action;
            lock (ExecuteOnMainThread)
            {
                if (ExecuteOnMainThread.Count == 0)
                {
                    break;
                }
                action = ExecuteOnMainThread.Dequeue();
            }
            // Invoked outside the lock, so an action may enqueue more work, which runs in this
            // same loop.
            action.Invoke();
        }
    }
}
