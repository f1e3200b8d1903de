/*
 * Starts a batch of field-object drops along precomputed paths. View first registers every path
 * with each cell it passes through. It then starts one object per frame from step startCell,
 * passing the start and arrival callbacks through.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DropPathView 
{
    List<FieldObjectPath> fieldObjects;
    int startCell = 0;

    public DropPathView(List<FieldObjectPath> fieldObjects)
    {
        this.fieldObjects = fieldObjects;
    }

    public DropPathView(List<FieldObjectPath> fieldObjects, int startCell) : this(fieldObjects)
    {
        this.startCell = startCell;
    }

    void RemoveDuplicati()
    {
        for (int i = 0; i < fieldObjects.Count; i++)
        {
            fieldObjects[i].longPath = FindDuplicate(fieldObjects[i].longPath);
        }
    }

    /// <summary>
    /// Keeps the first occurrence of each cell in order, so A, B, A, C becomes A, B, C.
    /// </summary>
    List<GameCell> FindDuplicate(List<GameCell> path)
    {
        if (path == null)
            return null;

        List<GameCell> newPath = new List<GameCell>();
        for (int i = 0; i < path.Count; i++)
        {
            if (!newPath.Contains(path[i]))
                newPath.Add(path[i]);
        }
        return newPath;
    }

    public IEnumerator View(System.Action<FieldObject> startCallback = null, System.Action<FieldObject> arrivedCallback = null)
    {
        // Registration finishes for all paths before any object starts, so each cell has received
        // every pending move first.
        AddPetendent();
        for (int i = 0; i < fieldObjects.Count; i++)
        {
            fieldObjects[i].fieldObject.SetDestinationPathAndWait(fieldObjects[i], startCell, startCallback, arrivedCallback);
            yield return null;
        }
    }

    void AddPetendent()
    {
        for (int i = 0; i < fieldObjects.Count; i++)
        {
            for (int step = 0; step < fieldObjects[i].longPath.Count; step++)
            {
                fieldObjects[i].longPath[step].AddPretendetMove(fieldObjects[i]);
            }
        }
    }
}
