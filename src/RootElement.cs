/*
 * Base for root elements that sit on grid cells: it picks a sprite by colorId, keeps a two-way
 * link between itself and its cells, and offers rise-and-grow coroutines used before flying to a
 * target. Removing or blowing the element first clears the cells' back references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RootElement : FieldObject {
	[Header("RootElement:")]
	public GameCell[] cells;
	public Sprite[] sprites;
	public int colorId = 1;

	[Header("TargetAnimationParametr:")]
	public float scaleFactor = 2.5f;
	public float timeUp = 0.35f;

	public override void Initialize () {
		base.Initialize ();

		if (spriteRenderer == null)
			spriteRenderer = GetComponent<SpriteRenderer> ();
		if (spriteRenderer != null) {
			// colorId is one-based, so colorId 1 uses sprites[0]. An out-of-range id keeps the
			// current sprite.
			int spriteIndex = colorId - 1;
			if (spriteIndex >= 0 && spriteIndex < sprites.Length) {
				spriteRenderer.sprite = sprites [colorId - 1];
			}
		}
	}

	override public void Blow () {
		this.Remove ();
	}

	override public void PlayEffect () {
	}
	
	override public void Remove (bool onlyFromField = false) {
		// Cells are unlinked before the base removal, so no cell keeps pointing at a removed
		// element.
		ClearReferenceCell ();
		base.Remove (onlyFromField);
	}

	public void ClearReferenceCell () {
		for (int i = 0; i < cells.Length; i++) {
			if (cells [i] != null) {
				cells [i].rootElement = null;
				cells [i] = null;
			}
		}
	}


	protected IEnumerator AnimationUp () {
		Vector3 startPosition = transform.position;
		Vector3 startScale = transform.localScale;
		Quaternion startRotatation = transform.rotation;

		Vector3 endPosition = new Vector3 (startPosition.x, startPosition.y, 0f) + offsetAnimationPosition;
		Vector3 endScale = startScale * scaleFactor;

		float t = 0;
		while (t < 1f) {
			// Vector3.Lerp clamps t to 1, so the last frame lands exactly on the end values. With
			// timeUp 0.35 at 60 fps, the rise takes about 21 frames.
			t += Time.deltaTime / timeUp;

			transform.position = Vector3.Lerp (startPosition, endPosition, t);
			transform.localScale = Vector3.Lerp (startScale, endScale, t);
			yield return null;
		}
	}

	protected IEnumerator AnimationUp (Quaternion rotation) {
		Vector3 startPosition = transform.position;
		Vector3 startScale = transform.localScale;
		Quaternion startRotatation = transform.rotation;
		Quaternion endRotation = rotation;

		// The end position sets z to 0 before adding offsetAnimationPosition, so the result does
		// not depend on the starting depth.
		Vector3 endPosition = new Vector3 (startPosition.x, startPosition.y, 0f) + offsetAnimationPosition;
		Vector3 endScale = startScale * scaleFactor;

		float t = 0;
		while (t < 1f) {
			t += Time.deltaTime / timeUp;

			transform.position = Vector3.Lerp (startPosition, endPosition, t);
			transform.localScale = Vector3.Lerp (startScale, endScale, t);
			transform.rotation = Quaternion.Lerp (startRotatation, endRotation, t);
			yield return null;
		}
	}


	#region Static Methods
	public static void SetRootToCell (RootElement root, GameCell[] cells) {
		if (root == null || cells == null) 
			return;

		for (int i = 0; i < cells.Length; i++) {
			if (cells [i] != null) {
				cells [i].rootElement = root;
			}
		}
	}

	public static bool MinOneRoot (GameCell[] cells) {
		if (cells == null)
			return false;

		for (int i = 0; i < cells.Length; i++) {
			if (cells[i] != null && cells[i].rootElement != null)
				return true;
		}
		return false;
	}
	#endregion
}
