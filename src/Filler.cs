/*
 * Builds the client-side game field from the field data held by NovaDllData. FillField first
 * creates every cell and its whole blocker in one pass. It then walks the cells column by column,
 * turning each cell's layer objects into balls, glass, blockers and root elements with a short
 * wait per cell. Finally it raises the field-initialized event and sets loadingEnded. The Get*
 * factories map an engine type id to a concrete object, and a moveRoot flag carried across cells
 * changes how later glass is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using GameObject = com.nova.core.gameEngine.gameObjects.GameObject;

public class Filler : MonoBehaviour
{
	public static IEnumerator FillField()
	{
		string debugStr = string.Empty;

		Globals.field.container.x += 10000;
		Globals.field.cellsContainer.transform.parent = Globals.field.container.gameObject.transform;

		// All cells must exist before layers are filled, because root elements look up every cell
		// they cover, including cells later in the scan.
		CreateFiledCellsAndElement ();

		GameCell cell = null;
		// Shared across all cells: once any cell creates a moving root, glass in every later cell
		// is built with staticRoot false.
		bool mmoveRoot = false;
        for (int x = 0; x < NovaDllData.data.field.Width; x++)
		{
			for (int y = 0; y < NovaDllData.data.field.Height; y++) 
			{
                cell = Globals.field.cells[x][y];

                Dictionary<int, GameObject> layer = NovaDllData.data.field.GetCell(x, y).Layers;
				if(layer != null)
				{					
					SetLayerCell (cell, layer, ref mmoveRoot);
				}

				debugStr += "\n";

                // Waits 0.005 seconds per cell, so a 9 by 9 field spreads its filling over at
                // least 81 such waits.
                yield return new WaitForSeconds(0.005f);
			}
		}
		GameEvents.OnFieldInitialized();
        Globals.field.loadingEnded = true;
    }

	/// <summary>
	/// Linear search that reports a 1-based colorId, so a match at index 2 gives 3. The first match
	/// wins; no match or a null array leaves -1 and returns false.
	/// </summary>
	public static bool SourchType(string type, string[] arrType, out int colorId)
	{
		colorId = -1;
		if (arrType == null)
			return false;

		for (int i = 0; i < arrType.Length; i++) 
		{
			if (type == arrType[i]) 
			{
				colorId = i + 1;
				break;
			}		
		}

		return colorId != -1;
	}

	public static void SetLayerCell(GameCell cell, Dictionary<int, GameObject> layer, ref bool moveRoot)
	{
		if (layer == null || cell == null)
			return;

		Ball ball = null;
		Glass glass = null;
		GOPLevel goLevel = null;
		Blocker blocker = null;
		string markerStr = null;
		string type = null;
		GameObject go = null;

		// Iterates over a copy of the keys, and ContainsKey re-checks each one before reading, so
		// a key removed during the loop is skipped.
		int[] keys = new int[layer.Keys.Count];
		layer.Keys.CopyTo (keys, 0);

		int x = (int)cell.position.x;
		int y = (int)cell.position.y;

		for (int i = 0; i < keys.Length; i++) 
		{
            if (layer.ContainsKey(keys[i]))
			{
                go = layer[keys[i]];

                type = go.BaseProperties.Id;
				goLevel = GOPProxy.GetGOPLevel (go);
				markerStr = GOPProxy.GetIdWithMarker (go);

				// The first layer that yields a ball claims the cell; non-ball types return null,
				// so later layers still get a chance. The local ball keeps the last value assigned
				// and is used below for the marker and the empty-cell case.
				if(cell.ball == null)
				{					
					ball = GetFieldObjectBall (type, x, y);
					cell.ball = ball;
				}		

				if(cell.rootElement == null)
				{
					GOPComposite goCom = (GOPComposite)go.GetProperty ("composite");
					if(goCom != null)
					{
						RootElement root = FillerRootElement (goCom, type);
						// Only composite objects produce roots; a moving root sets the shared flag
						// for the rest of the fill.
						if(root != null && root.novaId == GameConfig.MoveRoot)
							moveRoot = true;
					}
				}

				// Glass and blockers need a level property; their factories return null for other
				// ids, so either may stay empty.
				if(cell.glass == null && goLevel != null)
				{
					glass = GetFieldObjectSubstrate (type, x, y, goLevel.CurLevel, false, !moveRoot);
					cell.glass = glass;
				}
				
				if(cell.blocker == null && goLevel != null)
				{
					blocker = GetFieldObjectBlocker (type, x, y, goLevel.CurLevel);
					cell.blocker = blocker;
				}

				if(markerStr != null && ball != null && !ball.MarkerActive)
					ball.MarkerActive = true;


				// An empty-cell layer removes whatever ball this cell received from earlier
				// layers, including one created in this same pass.
				if(type == GameConfig.MAP_EMPTY)
				{
					if(ball != null)
					{
						ball.DestroyObject ();
						ball = null;
						cell.ball = null;
					}
				}
                else if(type == GameConfig.MAP_INGRADIENT_RECIVER)
                {
                    cell.isRemoveCell = true;
                }				
			}
		}
        // Runs after every layer of this cell is placed, so glass created in this pass is included
        // in the check.
        UpdateGlassForRoot(cell.rootElement);
    }

	public static Ball GetFieldObjectBall(string type, float x, float y, bool playSound = false)
	{
		int colorId = -1;
		Ball ball = null;
        // The arrays are tried in a fixed order and the first match decides the kind; colorId
        // comes from the index within that array.
        if (SourchType(type, GameConfig.ballArr, out colorId))
        {
            ball = Ball.Create(x, y, colorId);
        }
        else if (SourchType(type, GameConfig.specBallVerticalArr, out colorId))
        {
            // Sounds play only when playSound is true; the fill path uses the default false.
            if(playSound)
                SoundControl.playSound("sound_create_stripes");
            ball = BallStripped.CreateBallStripped(x, y, colorId);
        }
        else if (SourchType(type, GameConfig.specBallHorizontalArr, out colorId))
        {
            if(playSound)
                SoundControl.playSound("sound_create_stripes");
            ball = BallStripped.CreateBallStripped(x, y, colorId, true);
        }
        else if (SourchType(type, GameConfig.specBallWrappedArr, out colorId))
        {
            if(playSound)
                SoundControl.playSound("sound_create_ninja");
            ball = BallWrapped.CreateBallWrapped(x, y, colorId);
        }
        else if (SourchType(type, GameConfig.specBall_T_ComboArr, out colorId))
        {
            if(playSound)
                SoundControl.playSound("sound_create_ninja");
            ball = BallTCombo.Create(x, y, colorId);
        }
        else if (SourchType(type, GameConfig.specBall_Rainbow, out colorId))
        {
            if(playSound)
                SoundControl.playSound("sound_create_color");
            ball = BallBomb.CreateBallBomb(x, y, colorId);
        }
        else if (SourchType(type, GameConfig.specBallCannonBoostHorizontalArr, out colorId))
        {
            if(playSound)
                SoundControl.playSound("sound_create_stripes");
            ball = CannonBoost.Create(x, y, colorId, true);
        }
        else if (SourchType(type, GameConfig.specBallCannonBoostVerticalArr, out colorId))
        {
            if(playSound)
                SoundControl.playSound("sound_create_stripes");
            ball = CannonBoost.Create(x, y, colorId);
        }
        else if (SourchType(type, GameConfig.puzzleDropArr, out colorId))
		{
			ball = PuzzleDrop.Create(x, y, colorId);
		}

        if (ball != null)
            ball.novaId = type;

        return ball;
    }

	public static Glass GetFieldObjectSubstrate(string type, float x, float y, int currLayer = 0, bool playSound = false, bool staticRoot = true)
	{
        Glass glass = null;
        if (type == GameConfig.Substrate)
        {
            glass = Glass.Create(x, y, currLayer);
        }
        else if (type == GameConfig.SpecSubstrate)
        {
            glass = SpecGlass.Create(x, y, currLayer, staticRoot);
        }

        if (glass != null)
            glass.novaId = type;

        return glass;
	}

	/// <summary>
	/// Unlike the other factories, this sets no novaId; FillerRootElement assigns it after placing
	/// the root.
	/// </summary>
	public static RootElement GetFieldObjectRootElement(string type, float x, float y, int currLayer = 0, bool playSound = false, bool horizontal = false)
	{
		RootElement root = null;
		if(type == GameConfig.StaticRoot)
		{
			root = StaticRootElement.Create (x, y, currLayer, horizontal);
		}
		else if(type == GameConfig.MoveRoot)
		{
			root = MoveRootElement.Create (x, y, currLayer, horizontal);
		}

		return root;
	}

	public static Blocker GetFieldObjectBlocker(string type, float x, float y, int currLayer = 0, bool playSound = false)
	{
        Blocker blocker = null;
        if (type == GameConfig.StatickBlocker)
        {
            blocker = BlockerHard.Create(x, y, currLayer);
        }
        else if (type == GameConfig.MoveBlocker)
        {
            blocker = BlockerMove.Create(x, y, currLayer);
        }

        if (blocker != null)
            blocker.novaId = type;

        return blocker;
	}

	public static FieldObject GetFieldObject(GameObject novaGamePobject, float x, float y)
	{
		if(novaGamePobject == null)
			return null;

		// Coordinates are truncated toward zero, so 2.7 becomes cell 2.
		int _x = (int)x;
		int _y = (int)y;

		string type = novaGamePobject.BaseProperties.Id;
		GOPLevel goLevel = GOPProxy.GetGOPLevel (novaGamePobject);
        string markerStr = GOPProxy.GetIdWithMarker (novaGamePobject);

		Ball ball = null;
		Blocker blocker = null;
		ball = GetFieldObjectBall (type, _x, _y);
        // A ball takes priority; a blocker is tried only when no ball matches and the object has a
        // level, and glass or roots are never returned.
        if (ball != null)
		{
            if (markerStr != null && ball != null && !ball.MarkerActive)
                ball.MarkerActive = true;
            return ball;
		}
		else if(goLevel != null)
		{
			blocker = GetFieldObjectBlocker (type, _x, _y, goLevel.CurLevel);
			if(blocker != null)
				return blocker;
		}
		
		return null;
    }

    static void UpdateGlassForRoot(RootElement rootElement)
    {
        if (rootElement == null)
            return;

        // Only moving roots are handled. Each covered cell's glass not yet of the moving-root kind
        // is removed and replaced by a SpecGlass with the same position and state, built with
        // staticRoot false.
        if (rootElement.novaId == GameConfig.MoveRoot)
        {
            Glass glass = null;
            for (int i = 0; i < rootElement.cells.Length; i++)
            {
                if (rootElement.cells[i] != null)
                {
                    glass = rootElement.cells[i].glass;
                    if (glass != null && glass.type != Glass.Type.SPEC_GLASS_MOVE_ROOT)
                    {
                        glass.Remove(false);
                        rootElement.cells[i].glass = SpecGlass.Create(glass.position.x, glass.position.y, glass.state, false);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Scans column by column and returns the first object with that id, or null when none is
	/// found.
	/// </summary>
	public static FieldObject FindFieldObject(string novaId)
	{
		FieldObject fieldObject = null;
		for (int x = 0; x < Globals.field.cells.Count; x++) 
		{
			for (int y = 0; y < Globals.field.cells[x].Count; y++) 
			{
				fieldObject = Globals.field.cells[x][y].GetFieldObject(novaId);
				if(fieldObject != null)
				{
					return fieldObject;
				}
			}
		}

		return null;
	}

    static RootElement FillerRootElement(GOPComposite gopCovered, string type)
    {
        if (gopCovered == null || gopCovered.Head == null)
            return null;

        // Cells missing from the field are dropped here, so cells.Length may be smaller than the
        // number of parts.
        GameCell[] cells = ClientTypeGameField.PointsToGameCellsArr(gopCovered.Head.Parts);
        if (cells == null)
            return null;

        Vector2 point = Vector2.zero;

        bool horizontalRoot = false;
        RootElement root = null;
        if (GameCell.GetCenterIndex(cells, out point))
        {
            horizontalRoot = MoveRootElement.IsHorizontalOrientation(cells);

            // Moving roots map 2, 3 and 6 covered cells to layers 1, 2 and 3, and any other count
            // keeps 1; other roots use half the count rounded down, so 5 cells give 2.
            int currLayer = 1;
            if(type == GameConfig.MoveRoot)
            {
                switch(cells.Length)
                {
                    case 2: currLayer = 1;break;
                    case 3: currLayer = 2;break;
                    case 6: currLayer = 3;break;
                }
            }
            else
                currLayer = cells.Length / 2;

            root = GetFieldObjectRootElement (type, point.x, point.y, currLayer, false, horizontalRoot);
        }
        
        Vector2 posCenter = Vector2.zero;
        // The root is moved to the center position of its cells and only then linked to them; if
        // no center is found, the root is returned unlinked.
        if (root != null && GameCell.GetCenterPosOnGameField(cells, out posCenter))
        {
            root.x = posCenter.x;
            root.y = posCenter.y;

            RootElement.SetRootToCell(root, cells);
            root.novaId = type;
            root.cells = cells;
        }

        return root;
    }

	static void CreateFiledCellsAndElement()
	{
		Blocker blocker = null;
		Teleport newTp = null;
        // Cells are stored as columns, so cells[x][y] addresses column x, row y.
        Globals.field.cells = new List<List<GameCell>>();
        for (int _x = 0; _x <  NovaDllData.data.field.Width; _x++) 
		{
            Globals.field.cells.Add(new List<GameCell>());
            for (int _y = 0; _y < NovaDllData.data.field.Height; _y++) 
			{
				GameCell gameCell = GameCell.Create (_x, _y);
				gameCell.isWhole = false;
				blocker = null;
				newTp = null;

                Globals.field.cells[_x].Add(gameCell);
				GameObject mainFieldObject = NovaDllData.data.field.GetCell (_x, _y).GetMainElement ();
				if(mainFieldObject != null)
				{	
					string novaId = mainFieldObject.BaseProperties.Id;

					// Any of the three whole ids gives the cell a BlockerWhole; every one except
					// MAP_WHOLE also sets isBlockingWhole.
					if(novaId == GameConfig.MAP_WHOLE || novaId == GameConfig.MAP_WHOLE_BLOCKING || novaId == GameConfig.MAP_WHOLE_SPAWN)
					{
						blocker = BlockerWhole.Create (_x, _y);
						blocker.novaId = novaId;
						gameCell.isWhole = true;
						gameCell.isBlockingWhole = novaId != GameConfig.MAP_WHOLE;
					}
					if(novaId == GameConfig.MAP_WHOLE_SPAWN)
					{
						// The cell at y - 1 was created earlier in this column's loop, so it
						// exists whenever y is at least 1.
						GameCell.GetCell (_x, _y - 1).isCreationCell = true;
                    }

					if(newTp != null)
						gameCell.teleport = newTp;

					if(blocker != null)
						gameCell.blocker = blocker;
                    
				}
			}
		}
	}
}
