/*
 * Shows a movable root element as a colored fish: Initialize picks a fish prefab by colorId, and
 * the move-tack methods drive its Animator through dive, hide, resurface and wait steps.
 * Completion callbacks fire either after an AnimationClip's length has passed or after a named
 * Animator state has been entered and then left. IsHorizontalOrientation compares the x and y
 * spans of a cell group. When flown to a target, the fish rises, turns 180 degrees around Y and
 * then takes the inherited flight.
 */
using UnityEngine;
using System;
using System.Collections;

public class MoveRootElement : RootElement, MoveTacktElement {
	private const string ANIMATION_STATE_FISH_DIVES = "Base Layer.fish_dives";
	private const string ANIMATION_STATE_FISH_COMES_UP = "Base Layer.fish_comes_up";
	private const string ANIMATION_STATE_DEFAULT = "Base Layer.defaultValue";

	#region Var
	[Header("Move Root:")]
	public GameObject[] fishPrefabs;
	public Vector3[] fishOffsetPosition;
	private GameObject currentFish;
	private Animator animatorFish;

	[Header("FishAnimation:"), SerializeField]
	private AnimationClip fishDives;
	[SerializeField]
	private AnimationClip fishComesUp;
	[SerializeField]
	private AnimationClip fishTarget;
	#endregion

	#region Methods
	/// <summary>
	/// Unlike the static root, this element is rotated 90 degrees around Z when horizontal is
	/// false. colorId is set before Initialize because Initialize reads it.
	/// </summary>
	public static MoveRootElement Create (float x, float y, int colorId, bool horizontal = false) {
		MoveRootElement root = Create<MoveRootElement> (x, y, GameConfig.MOVE_ROOT_ELEMENT, "moveRootElement", Globals.field.rootElementContainer);
		(root as RootElement).colorId = colorId;
		root.Initialize ();
		
		if (!horizontal) {
			root.transform.rotation = Quaternion.Euler (0, 0, 90);
		}
		
		return root;
	}

	public override void Initialize () {
		// colorId is one-based, so colorId 3 uses fishPrefabs[2] and fishOffsetPosition[2]. An
		// out-of-range id creates no fish and leaves animatorFish null.
		int fishIndex = colorId - 1;
		if (fishIndex >= 0 && fishIndex < fishPrefabs.Length) {
			currentFish = Instantiate (fishPrefabs[fishIndex], Vector3.zero, Quaternion.identity) as GameObject;
			if (currentFish != null) {
				// Parenting with worldPositionStays false keeps the prefab in the root's local
				// space, so the offset added below is relative to the root.
				currentFish.transform.SetParent (transform, false);
				currentFish.transform.localPosition = Vector3.zero;
				currentFish.transform.localRotation = Quaternion.identity;
				currentFish.transform.localPosition += fishOffsetPosition[fishIndex];

				animatorFish = currentFish.GetComponentInChildren<Animator> ();
			}
		}
	}

	public override void Update () {
		AnimatonUpdate ();
	}

	override internal void AnimatonUpdate () {
		// The random range scales with frame rate so the idle trigger fires about once per 100
		// seconds. At 60 fps the range is 0..5999, which gives a 1-in-6000 chance on each frame.
		if (animatorFish != null && Globals.state == GameState.IDLE && UnityEngine.Random.Range (0, (int)(1.0f / Time.deltaTime) * 100) == 1) {
			animatorFish.SetTrigger ("idle");
		}
	}

	override protected IEnumerator StartAnimationToTarget (TargetItem target, Quaternion endRotation) {
		// Fix wrong rotate
		this.enabled = false;

		yield return StartCoroutine (AnimationUp (Quaternion.Euler (new Vector3 (0f, 180f, 0f))));

		if (animatorFish != null)
			animatorFish.SetTrigger ("idle");
		yield return StartCoroutine (base.StartAnimationToTarget (target, Quaternion.Euler (0f, 180f, 0f)));
	}

	public static bool IsHorizontalOrientation (GameCell[] gameCells) {
		if (gameCells == null) 
			return false;

		//left position, width position
		Vector2 posX = new Vector2 (NovaDllData.data.field.Width, 0);
		//left position, height position
		Vector2 posY = new Vector2 ((float)NovaDllData.data.field.Height, 0);

		for (int i = 0; i < gameCells.Length; i++) {
			if (gameCells [i] == null)
				continue;

			if (gameCells [i].position.x < posX.x)
				posX.x = gameCells [i].position.x;
			
			if (gameCells [i].position.y < posY.x)
				posY.x = gameCells [i].position.y;

			if (gameCells [i].position.x > posX.y)
				posX.y = gameCells [i].position.x;
			
			if (gameCells [i].position.y > posY.y)
				posY.y = gameCells [i].position.y;
		}

		// A wider x span than y span means horizontal, and equal spans count as vertical. For
		// example, cells at x 2..4 and y 5..5 give 2 > 0, so the result is true.
		if (posX.y - posX.x > posY.y - posY.x)
			return true;

		return false;
	}



	public void BeforeMove () {
		animatorFish.SetTrigger ("drive");
	}

	public void Move (Vector2 newPosition) {
		x = newPosition.x;
		y = newPosition.y;
	}

	public void AfterMove () {
		animatorFish.gameObject.SetActive (true);
		animatorFish.SetTrigger ("comesUp");
	}

	public void BeforeMoveEnd (Action callback) {
		// The fish object is hidden only after the dive clip's length has passed, and before the
		// caller's callback runs. AfterMove shows it again.
		StartCoroutine (WaitAnimationClip (fishDives, callback, () => {
			animatorFish.gameObject.SetActive (false);
		}));
	}

	public void MoveEnd (Action callback) {
		SendCallback (callback);
	}

	public void AffterMoveEnd (Action callback) {
		StartCoroutine (WaitAnimationClip (ANIMATION_STATE_FISH_COMES_UP, callback));
	}

	IEnumerator WaitAnimationClip (AnimationClip clip, Action callback, Action localCallback = null) {
		if (clip == null) {
			SendCallback (callback);
			yield break;
		}

        yield return new WaitForSeconds (clip.length);
        SendCallback (localCallback);
        SendCallback (callback);
    }

	/// <summary>
	/// Polls the Animator's base layer every frame and fires the callbacks only after the named
	/// state has been entered and later left.
	/// </summary>
	IEnumerator WaitAnimationClip (string stateName, Action callback, Action localCallback = null) {
		if (string.IsNullOrEmpty (stateName)) {
			SendCallback (callback);
			yield break;
		}

		bool playState = false;
		//wait endAnimation
		while (true) {
			AnimatorStateInfo stateInfo = animatorFish.GetCurrentAnimatorStateInfo (0);

			if (stateInfo.IsName (stateName) && !playState) {
				playState = true;
			}
			else if (playState && !stateInfo.IsName (stateName)) {
				break;
			}
			yield return null;
		}

		SendCallback (localCallback);
		SendCallback (callback);
	}

	void SendCallback (Action callback) {
		if (callback == null)
			return;
		callback.Invoke ();
    }
	#endregion
}
