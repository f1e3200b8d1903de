/*
 * Non-moving root element that plays a random idle animation. When sent to a target, it rises,
 * wobbles around Z and then takes the inherited flight. Horizontal creation rotates it 90 degrees.
 */
using UnityEngine;
using System.Collections;

public class StaticRootElement : RootElement {

	[Header("TargetAnimation:")]
	public float animationRotationAngle = 15.0f;
	public float animationRotationTime = 0.15f;

	public static StaticRootElement Create (float x, float y, int colorId, bool horizontal = false) {
		StaticRootElement root = Create<StaticRootElement> (x, y, GameConfig.STATIC_ROOT_ELEMENT, "staticRootElement", Globals.field.rootElementContainer);
		(root as RootElement).colorId = colorId;
		root.Initialize ();

		if (horizontal) {
			root.transform.rotation = Quaternion.Euler (0, 0, 90);
		}

		return root;
	}

	override internal void AnimatonUpdate () {
		// Uses the same frame-rate-scaled chance as the moving root, giving roughly one play
		// trigger per 100 seconds while the game is idle.
		if (Globals.state == GameState.IDLE && UnityEngine.Random.Range (0, (int)(1.0f / Time.deltaTime) * 100) == 1) {
			animator.SetTrigger ("play");
		}
	}

	public override void Update () {
		base.Update ();
		AnimatonUpdate ();
	}

	override protected IEnumerator StartAnimationToTarget (TargetItem target, Quaternion endRotation) {
		//Fix wrong rotation
		this.enabled = false;

		yield return StartCoroutine (AnimationUp (Quaternion.identity));
		yield return StartCoroutine (AnimationRotation (animationRotationAngle));
		// The three turns add up to zero. With angle 15, the rotation goes 0, 15, -15, 0, and each
		// step lasts animationRotationTime.
		yield return StartCoroutine (AnimationRotation (-(animationRotationAngle * 2f)));
		yield return StartCoroutine (AnimationRotation (animationRotationAngle));
		yield return StartCoroutine (base.StartAnimationToTarget (target, endRotation));
	}

	IEnumerator AnimationRotation (float angle) {
		// Rotation is applied to mainTransform relative to its current rotation, so each call adds
		// to the previous one.
		Quaternion startRotation = mainTransform.rotation;
		Quaternion endRotation = startRotation * Quaternion.Euler (0, 0, angle);

		float t = 0;
		while (t < 1f) {
			t += Time.deltaTime / animationRotationTime;

			mainTransform.rotation = Quaternion.Lerp (startRotation, endRotation, t);
			yield return null;
		}
	}
}
