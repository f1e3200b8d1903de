/*
 * Holds the Facebook player and friends, and fills UI Image and SpriteRenderer targets with their
 * profile pictures. Awake registers the single Instance and builds a FacebookController, which
 * writes myself and friends back here after login. A picture request either applies a cached
 * sprite at once or records the target in a queue keyed by target and starts a download. When that
 * download finishes, every queued target waiting for that person gets the sprite and leaves the
 * queue.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class FacebookInterface : MonoBehaviour {
	
	static public string MYSELF = "myself";
	
	private static FacebookInterface _instance;
	
	public FacebookController facebookController;
	public List<FacebookEntity> friends;
	public FacebookEntity myself = new FacebookEntity();
	
	private Dictionary<Image, string> queue;
	private Dictionary<SpriteRenderer, string> queueSR;
	
	public static FacebookInterface Instance {
		get { 
			return _instance; 
		}
	}
	
	private void Awake() {
		// The last component to wake becomes Instance, and other code reaches the controller
		// through it.
		_instance = this;
		facebookController = new FacebookController();
		friends = new List<FacebookEntity>();
		myself = new FacebookEntity();
		queue = new Dictionary<Image, string>();
		queueSR = new Dictionary<SpriteRenderer, string>();
	}
	
	public void Initialize() {
		facebookController.Initialize();
	}
	
	public void Login() {
		facebookController.Login();
	}
	
	public void LoadImage(string id, Image loadIn) {
		// Either the MYSELF constant or the player's own id selects myself. An unknown friend id
		// gives null from GetEntityById, and the overload it calls then does nothing.
		if(id == FacebookInterface.MYSELF || id == myself.Id) {
			LoadImage(myself, loadIn);
		}
		else {
			LoadImage(GetEntityById(id), loadIn);
		}
	}
	
	public void LoadImage(string id, SpriteRenderer loadIn) {
		if(id == FacebookInterface.MYSELF || id == myself.Id) {
			LoadImage(myself, loadIn);
		}
		else {
			LoadImage(GetEntityById(id), loadIn);
		}
	}
	
	public void LoadImage(FacebookEntity person, Image loadIn) {
		if(person == null) {
			return;
		}
		Debug.Log("\nTrying to open image: " + person.Id);
		if(person.Image == null) {
			// A target keeps the first person it was queued for, so a later request for another
			// person on the same target does not replace it. The target is queued even when a
			// download for that person is already running, and that download fills it.
			if(!queue.ContainsKey(loadIn)) {
				queue.Add(loadIn, person.Id);
			}
			StartCoroutine(DoLoadImage(person));
		}
		else {
			loadIn.sprite = person.Image;
		}
	}
	
	public void LoadImage(FacebookEntity person, SpriteRenderer loadIn) {
		if(person == null) {
			return;
		}
		Debug.Log("\nTrying to open image: " + person.Id);
		if(person.Image == null) {
			if(!queueSR.ContainsKey(loadIn)) {
				queueSR.Add(loadIn, person.Id);
			}
			StartCoroutine(DoLoadImageSR(person));
		}
		else {
			loadIn.sprite = person.Image;
			loadIn.transform.localScale = new Vector3(0.6f,0.6f,1f);
		}
	}
	
	private IEnumerator DoLoadImage(FacebookEntity person) {
		// double entering problem
		if(person.isLoading) {
			yield break;
		}
		
		// The flag stays set after the download, so each person's picture downloads once through
		// this path; the SpriteRenderer path keeps its own flag.
		person.isLoading = true;
		Debug.Log("\nTrying to loadimage: " + person.Id);
		WWW url = new WWW(person.ImageUrl);
		yield return url;
		Debug.Log("\nImage loaded: " + person.Id);
		// The sprite takes a fixed 128x128 rectangle from the texture, matching the picture size
		// in the Graph query.
		person.Image = Sprite.Create(url.texture, new Rect(0,0,128,128),new Vector2(0.5f,0.5f));
		// Targets are collected first and removed after the loop, because removing from a
		// dictionary while enumerating it throws.
		List<Image> toDelete = new List<Image>();
		foreach(KeyValuePair<Image, string> pair in queue) {
			if(pair.Value == person.Id && pair.Key != null) {
				pair.Key.sprite = person.Image;
				toDelete.Add(pair.Key);
			}
		}
		foreach(Image delete in toDelete) {
			queue.Remove(delete);
		}
	}
	
	private IEnumerator DoLoadImageSR(FacebookEntity person) {
		// double entering problem
		if(person.isLoadingSR) {
			yield break;
		}
		
		
		person.isLoadingSR = true;
		Debug.Log("\nTrying to loadimage: " + person.Id);
		WWW url = new WWW(person.ImageUrl);
		yield return url;
		Debug.Log("\nImage loaded: " + person.Id);
		person.Image = Sprite.Create(url.texture, new Rect(0,0,128,128),new Vector2(0.5f,0.5f));
		List<SpriteRenderer> toDelete = new List<SpriteRenderer>();
		foreach(KeyValuePair<SpriteRenderer, string> pair in queueSR) {
			if(pair.Value == person.Id && pair.Key != null) {
				pair.Key.sprite = person.Image;
				// SpriteRenderer targets get the 0.6 scale here as well as in the cached path, so
				// both paths show the same size.
				pair.Key.transform.localScale = new Vector3(0.6f,0.6f,1f);
				toDelete.Add(pair.Key);
			}
		}
		foreach(SpriteRenderer delete in toDelete) {
			queueSR.Remove(delete);
		}
	}

	internal void Logout () {
		facebookController.Logout ();
	}
	
	public FacebookEntity GetEntityById(string id) {
		// Returns null when no friend has that id.
		return this.friends.Find(x => x.Id == id);
	}
	
	public void SendNotifications(string ids) {
		
	}
}
