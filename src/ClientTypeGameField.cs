/*
 * Static helpers that turn positions from the core game engine into client field objects. Each one
 * reads the X and Y of a Point and looks the result up through GameCell's static accessors. Every
 * helper returns null for a null input. The list converters either keep one slot per input or drop
 * points that have no cell.
 */
using UnityEngine;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field.conversion;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

public class ClientTypeGameField
{
	public static GameCell GameObjectPositionToCell(GameObjectPosition go)
	{
		if(go != null)
		{
			Point point = go.Point;
			return GameCell.GetCell(point.X, point.Y);
		}

		return null;
	}

	public static Ball GameObjectPositionToBall(GameObjectPosition go)
	{
		if(go != null)
		{
			Point point = go.Point;
			return GameCell.GetBall(point.X, point.Y);
		}

		return null;
	}

	public static Glass GameObjectPositionToGlass(GameObjectPositionLevel goLevel)
	{
		if(goLevel != null)
		{
			Point point = goLevel.Point;
			return GameCell.GetGlass(point.X, point.Y);
		}

		return null;
	}

	public static Blocker GameObjectPositionToBlocker(GameObjectPositionLevel goLevel)
	{
		if(goLevel != null)
		{
			Point point = goLevel.Point;
			return GameCell.GetBlocker(point.X, point.Y);
		}

		return null;
	}

	public static RootElement GameObjectPositionToRootElement(GameObjectPosition go)
	{
		if(go != null)
		{
			Point point = go.Point;
			return GameCell.GetRootElement(point.X, point.Y);
		}

		return null;
	}

	/// <summary>
	/// The array has one slot per list entry; a null entry leaves its slot at the default (0, 0),
	/// the same value as a real point at the origin.
	/// </summary>
	public static Vector2[] GetGameObjectPointsIndex(List<GameObjectPosition> listObjectsPosition)
	{
		if(listObjectsPosition == null)
			return null;

		Vector2[] indexArr = new Vector2[listObjectsPosition.Count];
		for (int i = 0; i < listObjectsPosition.Count; i++) 
		{
			if(listObjectsPosition [i] != null)
				indexArr [i] = new Vector2 (listObjectsPosition [i].Point.X, listObjectsPosition [i].Point.Y);
		}

		return indexArr;
	}

	public static Vector2[] GetGameObjectPointsIndex(List<GameObjectConversion> listObjectsPosition)
	{
		if(listObjectsPosition == null)
			return null;

		Vector2[] indexArr = new Vector2[listObjectsPosition.Count];
		for (int i = 0; i < listObjectsPosition.Count; i++) 
		{
			if(listObjectsPosition [i] != null)
				indexArr [i] = new Vector2 (listObjectsPosition [i].Point.X, listObjectsPosition [i].Point.Y);
		}

		return indexArr;
	}


	/// <summary>
	/// Finds the cell first, then asks it for the object matching the Id from go.BP; a point with
	/// no cell yields null.
	/// </summary>
	public static FieldObject GameObjectPositionToFieldObject(GameObjectPosition go)
	{
		if(go == null)
			return null;

		Point point = go.Point;
		GameCell gameCell = GameCell.GetCell(point.X, point.Y);
		if(gameCell != null)
			return gameCell.GetFieldObject (go.BP.Id);

		return null;
	}

    public static GameCell[] PointsToGameCellsArr(List<Point> points)
    {
        if (points == null)
            return null;

        // PointsToGameCells returns null only for a null list, which was already ruled out above.
        List<GameCell> ret = PointsToGameCells(points);
        if (ret == null)
            return null;

        return ret.ToArray();
    }

	/// <summary>
	/// Points without a cell are skipped, so the result can be shorter than the input and its
	/// indices need not match the input's.
	/// </summary>
	public static List<GameCell> PointsToGameCells(List<Point> points)
	{
		if(points == null)
			return null;

		List<GameCell> ret = new List<GameCell>();

		GameCell cell = null;
		for (int i = 0; i < points.Count; i++) 
		{
			cell = GameCell.GetCell (points [i].X, points [i].Y);
			if(cell != null)
				ret.Add (cell);
		}

		return ret;
	}

	/// <summary>
	/// Entries are read without a null check, so every element must be non-null; destructions at
	/// points with no cell are dropped.
	/// </summary>
	public static List<GameCell> GameObjectDestructionsToGameCells(List<GameObjectDestruction> destructions)
	{
		if(destructions == null)
			return null;
		
		List<GameCell> ret = new List<GameCell>();

		GameCell cell = null;
		for (int i = 0; i < destructions.Count; i++) 
		{
			cell = GameCell.GetCell (destructions[i].Point.X, destructions[i].Point.Y);
			if(cell != null)
				ret.Add (cell);
		}

		return ret;
	}
}
