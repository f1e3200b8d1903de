/*
 * Per-frame driver: Awake prepares the dialog shadow and exposes the inspector materials
 * statically, and Update advances timers and tweens, then invokes OnUpdate subscribers.
 */
using UnityEngine;
using System;


public class Framework : MonoBehaviour
{ 
    public static Action OnUpdate = _OnUpdate;
	private static event Action _OnUpdate;
    public Material desaturation;
    public Material sprite;
	public static Material DESATURATION;
	public static Material M_SPRITES;
    void Awake()
    {
        DialogManager.Initialize();
        // Keeps OnUpdate non-null, since it starts from the unset event.
        OnUpdate += delegate { };
		DESATURATION = desaturation;
		M_SPRITES = sprite;
    }

    void Update()
    {
       
        SimpleTimer.Update();
        SimpleTween.Update();
		SimpleTweenOld.Update();
        OnUpdate();
    }

}
