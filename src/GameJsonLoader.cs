/*
 * Reads game configuration and level JSON text from Unity Resources and returns it raw, leaving
 * parsing to callers. Each single-file loader builds a path under the configs folder and goes
 * through LoadString and GetString, which return null when the path is empty or no TextAsset
 * exists there. LoadLevels loads every text asset in the levels folder at once and converts them
 * to strings in the order Resources.LoadAll gives. Nothing is cached, so each call loads again.
 */
using UnityEngine;
using System;
using System.IO;

public class GameJsonLoader
{
	public const string FOLDER_CONFIG = "configs";
	public const string FOLDER_LEVELS = "levels";

	public GameJsonLoader()
	{
	}

	/// <summary>
	/// Resource paths are relative to a Resources folder and carry no file extension, as
	/// Resources.Load requires.
	/// </summary>
	private static string pathTargets
	{
		get{
			return FOLDER_CONFIG + "/targets";
		}
	}

	private static string pathGameObjects
	{
		get{
			return FOLDER_CONFIG + "/gameObjects";
		}
	}

	private static string pathWin
	{
		get{
			return FOLDER_CONFIG + "/win";
		}
	}

	private static string pathMap
	{
		get{
			return FOLDER_CONFIG + "/map";
		}
	}

	private static string pathWinStep
	{
		get{
			return FOLDER_CONFIG + "/winStep";
		}
	}

	private static string pathLoss
	{
		get{
			return FOLDER_CONFIG + "/loss";
		}
	}

	private static string pathLossStep
	{
		get{
			return FOLDER_CONFIG + "/lossStep";
		}
	}

	private static string pathDf
	{
		get{
			return FOLDER_CONFIG + "/df";
		}
	}

	private static string pathDebugConfig
	{
		get{
			// Points to the same configs folder as the other paths but is written out in full.
			return "configs/debugSettings";
		}
	}
	#region LOAD JSON

	#region RESOURCES rLoad
	public static string[] LoadLevels()
	{
		string[] arrResult = null;
		
		TextAsset[] arrLinks = Resources.LoadAll<TextAsset>(FOLDER_LEVELS);
		arrResult = TextAssetsArrToStringArr(arrLinks);
		return arrResult;
	}

	public static string LoadDebugConfig()
	{
		return LoadString(pathDebugConfig);
	}

	public static string LoadTargets()
	{
		return LoadString(pathTargets);
	}
	
	/// <summary>
	/// Returns five texts in a fixed order, df, loss, lossStep, win, winStep, and callers read them
	/// by position, so reordering here changes what they get. A missing asset leaves null in its
	/// slot; the array always has five entries.
	/// </summary>
	public static string[] LoadScenario()
	{
		string df = LoadString(pathDf);
		string loss = LoadString(pathLoss);
		string lossStep = LoadString(pathLossStep);
		string win = LoadString(pathWin);
		string winStep = LoadString(pathWinStep);
		
		return new [] {df, loss, lossStep, win, winStep};
	}
	
	public static string LoadMap()
	{
		return LoadString(pathMap);
	}
	
	public static string LoadGameObjects()
	{
		return LoadString(pathGameObjects);
	}

	#endregion

	#region CONVERTER
	static string[] TextAssetsArrToStringArr(TextAsset[] arrAssets)
	{
		// A null input gives null rather than an empty array.
		if (arrAssets == null)
		{
			return null;
		}
		
		string[] arrResult = new string[arrAssets.Length];
		for (int i = 0; i < arrResult.Length; i ++)
		{
			arrResult[i] = arrAssets[i].text;
		}
		
		return arrResult;
	}

	/// <summary>
	/// Reads each entry with File.ReadAllText, so these are file-system paths, not Resources paths,
	/// and a missing file throws instead of yielding null.
	/// </summary>
	static string[] FilesToStringArr(string[] arrAssets)
	{
		if (arrAssets == null)
		{
			return null;
		}
		
		string[] arrResult = new string[arrAssets.Length];
		for (int i = 0; i < arrResult.Length; i ++)
		{
			arrResult[i] = LoadStringDesctop(arrAssets[i]);
		}
		
		return arrResult;
	}

	static string GetString(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		var asset = Resources.Load<TextAsset>(path);
		if (asset != null)
		{
			return asset.text;
		}
		return null;
	}
	#endregion

	#region LOAD STRING

	static string LoadString(string path)
	{
		string result = null;
		result = GetString(path);
		return result;
	}

	static string LoadStringDesctop(string path)
	{
		return File.ReadAllText(path);
	}

	/// <summary>
	/// Cuts the last segment off Application.dataPath and appends combine, e.g. "/proj/Assets" with
	/// "x.json" gives "/proj/x.json".
	/// </summary>
	static string CombineDesctopPath(string combine)
	{
		string tmp = Application.dataPath;
		int count = tmp.LastIndexOf('/');
		string res = tmp.Remove(count, tmp.Length - count) + "/";
		return res + combine;
	}

	#endregion

	#endregion
}
