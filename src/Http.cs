/*
 * Sends form POSTs to a game server from a scene singleton. AsynchronousPost merges a shared
 * template, built by SetTemplate on first use, with the call's data and starts a coroutine that
 * waits for the reply. On success the body is parsed as JSON and given to the callback only if not
 * null; on error OnFail runs and a localized alert is shown. nRequests counts requests in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class Http : MonoBehaviour
{
	private static Http _instance;
	
	/// <summary>
	/// Stays null until this component's Start has run.
	/// </summary>
	public static Http Instance {
		get {
			return _instance;
		}
	}
	
	public string url;
	public Dictionary<string, string> template;
	
	public int nRequests;
	
	private static event System.Action _OnFail;
	
	public static System.Action OnFail = _OnFail;
	
	private int count = 1;
	
	void Start ()
	{
		// The empty handler lets OnFail be invoked without a null check.
		OnFail += () => { };
		_instance = this;
	}
	
	public void SetTemplate ()
	{
		// The server address comes from an environment variable, with a fixed fallback when it is
		// unset.
		url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://api.game-server.example/api/";

		// When lastLoginId is empty the Facebook user id is used as SID instead.
		string id = Main.user.lastLoginId == string.Empty ?
								FacebookInterface.Instance.myself.Id : Main.user.lastLoginId;
		template = new Dictionary<string, string>
		{
			{"token", "YOUR_API_TOKEN"},
			{"SID", id},
			{"sns", "fb"},
        };
	}
	
	public void AsynchronousPost (Dictionary<string, string> data, System.Action<JSONObject> callback)
	{
		WWWForm form = new WWWForm ();
		string serialized = "?";
		
		if (template == null )
		{
			SetTemplate ();
		}
		
		foreach (KeyValuePair<string, string> keyVal in template)
		{
			form.AddField (keyVal.Key, keyVal.Value);
			serialized = serialized + keyVal.Key + "=" + keyVal.Value + "&";
		}
        
		// Data fields follow the template fields; a key present in both is added to the form
		// twice.
		foreach (KeyValuePair<string, string> keyVal in data)
		{
			form.AddField (keyVal.Key, keyVal.Value);
			serialized = serialized + keyVal.Key + "=" + keyVal.Value + "&";
		}
        
		WWW www = new WWW (url, form);
		StartCoroutine (WaitForRequest (www, callback));
	}
	
	private IEnumerator WaitForRequest (WWW www, System.Action<JSONObject> callback)
	{		
		nRequests++;
		
		yield return www;
		
		if (www.error == null)
		{
			JSONObject data = new JSONObject (www.text, -2, false, false);        
			if (!data.IsNull)
			{
				callback (data);				
			}
		}
		else
		{
			OnFail();

			Alert.Instance.ShowMessage(Localization.t("no_internet"), string.Empty, null);
			Debug.Log ("WWW Error: " + www.error);
		}
		nRequests--;
	}
}
