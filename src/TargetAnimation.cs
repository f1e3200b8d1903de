/*
 * Flies a field object from the board to its matching target view in the UI, lerping position,
 * rotation and scale over timeFlying, then updates the in-game target UI and destroys the object.
 * The end point and end scale come from the UI item found by the target's novaType, so the object
 * ends at the item's on-screen size.
 */
using UnityEngine;
using System.Collections;

public class TargetAnimation : MonoBehaviour {

	private FieldObject fieldObject;

	[Header ("TargetAnimation Base:")]
	public float timeFlying = 1f;
	public Vector3 offsetAnimationPosition = new Vector3 (0f, 0f, -10f);
	public bool IsPlayAnimationToTarget { get; protected set; }

		
	public void FlyingToTarget (TargetItem target) {
		// The flag stays true for the rest of the object's life. A null target ends the coroutine
		// without flying or destroying the object.
		IsPlayAnimationToTarget = true;
		StartCoroutine (StartAnimationToTarget (target, Quaternion.identity));
	}

	protected virtual IEnumerator StartAnimationToTarget (TargetItem target, Quaternion endRotation) {
		if (target == null)
			yield break;

		float t = 0; //for animation time !!!!!
		this.enabled = false;

		Vector3 startPosition = transform.position;
		Vector3 startScale = transform.localScale;
		Quaternion startRotation = transform.localRotation;

		TargetItemUIView targetItemInUI = null;
		// If no UI view is found, both the end position and the end scale are Vector3.zero.
		Vector3 endPositions = GetAnimationEndPositionTargetUsePosition (target.novaType, out targetItemInUI);
		Vector3 endScale = GetScale (this.gameObject, targetItemInUI);

		fieldObject = GetComponent<FieldObject> ();
		if (fieldObject != null) {
			fieldObject.PlayEffect ();
			fieldObject.animationPlayingBlow = false;
		}

		while (t < 1f) {
			t += Time.deltaTime / timeFlying;

			transform.position = Vector3.Lerp (startPosition, endPositions, t);
			transform.rotation = Quaternion.Lerp (startRotation, endRotation, t);
			transform.localScale = Vector3.Lerp (startScale, endScale, t);
			yield return null;
		}


		GameTargets.UpdateInGameUI (target);
		Destroy (this.gameObject);
	}

	protected Vector3 GetAnimationEndPositionTargetUsePosition (string novaTargetType, out TargetItemUIView targetItemInUI) {
		Vector3 end = Vector3.zero;
		IMainGame mainUI = Main.GetMenuRelativeOrientation ();

		targetItemInUI = GetView (mainUI, novaTargetType);
		if (targetItemInUI != null) {
			float zView = -2f;
			end = new Vector3 (targetItemInUI.transform.position.x, targetItemInUI.transform.position.y, zView);
			// The view's x and y are kept, but z becomes the object's own z plus
			// offsetAnimationPosition.
			end = new Vector3 (end.x, end.y, this.transform.position.z) + offsetAnimationPosition;
		}

		return end;
	}

	protected static TargetItemUIView GetView (IMainGame mainUI, string novaTargetType) {
		if (mainUI == null || string.IsNullOrEmpty (novaTargetType))
			return null;
		return mainUI.TargetView.GetItem (novaTargetType);
	}


	//getScreenPixels
	protected Vector3 GetScale (GameObject go, TargetItemUIView targetUI) {
		if (go == null || targetUI == null)
			return Vector3.zero;

		Vector3 goPixelSize = PixelSizeConverter.GetScreenPixelSize (go);
		Vector3 goScale = go.transform.localScale;

		// A rotated object, such as a root turned 90 degrees, has its measured width and height
		// swapped before being matched to the UI item.
		if (go.transform.rotation != Quaternion.identity) {
			float temp = goPixelSize.x;
			goPixelSize.x = goPixelSize.y;
			goPixelSize.y = temp;
		}

		Vector2 uiPixelSize = PixelSizeConverter.GetScreenPixelSize (targetUI.BaseRectTransform, null);
		Vector2 uiScale = targetUI.transform.localScale;

		Vector2 scale = new Vector2 ();
		scale.x = GetScaleParameter (uiPixelSize.x, goPixelSize.x, goScale.x);
		// Both axes use the object's x scale. The result is uiPixels * scale / objectPixels, so a
		// 100 px slot over a 50 px object at scale 1 gives 2.
		scale.y = GetScaleParameter (uiPixelSize.y, goPixelSize.y, goScale.x);

		scale = new Vector2 (Mathf.Abs (scale.x), Mathf.Abs (scale.y));
		return scale;
	}

	protected float GetScaleParameter (float fromPixelSize, float toPixelSize, float toScale) {
		return ((fromPixelSize * toScale) / toPixelSize);
	}
}
