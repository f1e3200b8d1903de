/*
 * Adds an Animator with a new runtime controller on start, then each frame assigns clip to the
 * legacy animation component and plays it.
 */
using UnityEngine;

public class SimpleAnimation : MonoBehaviour {
	public AnimationClip clip;

	void Start() {
		RuntimeAnimatorController ac = new RuntimeAnimatorController();
		gameObject.AddComponent<Animator>();		// дополнительно требуется указать аниматор в интепретаторе проекта
		Animator anim = GetComponent<Animator>();
		anim.runtimeAnimatorController = ac;
	}

	void Update() {
		animation.clip = clip;
		animation.Play();
	}
}
