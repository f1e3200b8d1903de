/*
 * Boot screen that shows a landscape or portrait layout and loads MainScene in the background.
 * Awake picks the layout, scales it and records the start time. Start waits pauseLoadScene
 * seconds, then holds scene activation until loading reports 0.9, showing a percentage. Update
 * re-lays out the screen whenever the width changes and spins the progress image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Loader : MonoBehaviour
{
	public Image popupBG, vertical;
	public Image progressVert;
	public Text progressTextVect;
	public Image MainProgress;
	
	private int screen;
	public float pauseLoadScene = 3;

	// Use this for initialization
	void Awake ()
	{
		bool area = Screen.width <= Screen.height;
		
		popupBG.gameObject.SetActive(!area);
		vertical.gameObject.SetActive(area);
		setScale();
		
		// Whole seconds since the Unix epoch, in UTC.
		Globals.start_load = (int) System.DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
		
	}
	
	IEnumerator Start()
	{
		if (pauseLoadScene > 0)
			yield return new WaitForSeconds(pauseLoadScene);

		AsyncOperation level = Application.LoadLevelAsync("MainScene");
		level.allowSceneActivation = false;

		while (!level.isDone)
		{
			// The 0.1 is added before flooring. Example: progress 0.45 shows "Loading 55%", and
			// 0.9 shows 100%.
			progressTextVect.text = "Loading " + Mathf.Floor((level.progress+0.1f)*100) + "%";

			// With allowSceneActivation false, Unity stops the load at 0.9. Setting it to true
			// lets the scene finish loading and activate.
			if (level.progress == 0.9f)
			{
				level.allowSceneActivation = true;
			}
			
			yield return null;
		}
		yield return level;
	}
	
	/// <summary>
	/// Landscape fits the background's height and portrait fits the vertical image's width.
	/// Example: a height of 1080 over 720 gives 1.5. The width is stored so Update can detect a
	/// change.
	/// </summary>
	private void setScale()
	{
		float kofScale = 1;
		if (Screen.width >= Screen.height)
		{
			kofScale = Screen.height / popupBG.rectTransform.sizeDelta.y;
		} else {
			kofScale = Screen.width / vertical.rectTransform.sizeDelta.x;
		}
		RectTransform gameObjectTransform = gameObject.GetComponent<RectTransform>();
		gameObjectTransform.localScale = new Vector3(kofScale, kofScale, 1);
		
		MainProgress.GetComponent<RectTransform>().localScale = new Vector3(kofScale, kofScale, 1);
		
		screen = Screen.width;
	}
	// Update is called once per frame
	void Update ()
	{
		if (screen != Screen.width)
		{
			bool area = Screen.width <= Screen.height;
			
			popupBG.gameObject.SetActive(!area);
			vertical.gameObject.SetActive(area);
			setScale();
		}

		// Turns the progress image 1 degree clockwise each frame.
		progressVert.transform.Rotate(new Vector3(0, 0, -1));
	}
}
