/*
 * Connects the game engine's NovaManager to the Unity scene. Initialized loads the JSON configs
 * and registers ClientListener, which queues each engine event for the main thread. EventHandling
 * then runs the client coroutine that matches the event's name and, in every handled branch, ends
 * by calling novaManager.NextEvent, so the client asks for the following event only after the
 * current one has played. A field-creation event rebuilds the client field and replaces the static
 * NovaDllData holder that the debug dumps read. The static instance and the createField flag carry
 * state between events, for example to reshuffle.
 */
using UnityEngine;
using com.nova.core.gameEngine.events.field;
using com.nova.core.events;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field.drop;
using com.nova.core.gameEngine.events.field.moving;
using com.nova.core.gameEngine.events.field.endGame;
using com.nova.core.gameEngine.events.field.changeMoves;
using com.nova.core.gameEngine.events.field.reshuffle;
using com.nova.core.gameEngine.match.match3Events.events;
using com.nova.core.gameEngine.events.field.boost;
using System.Collections;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.events.field.pour;
using com.nova.core.gameEngine.events.field.conversion;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.events.field.help;

public class IncludeDll : MonoBehaviour
{
    [Header("Debug panel:")]
    public bool useDebugPanel = false;
    /// <summary>
    /// Gates both field dumps in DebugField; the engine and client field logs are printed only
    /// while this is on.
    /// </summary>
    [SerializeField] bool showDebugLog = true;
    /// <summary>
    /// Field layouts as JSON strings for the debug panel; LoadDebugField reads only the last entry.
    /// </summary>
    [SerializeField] List<string> debugStrField = new List<string>();

    IEnumerator coroutimeDestruction;
    public NovaManager novaManager;

    /// <summary>
    /// Turns true once the first fieldCreate event has been handled; reshuffle events skip their
    /// animation until then.
    /// </summary>
    public bool createField = false;

    /// <summary>
    /// Set in Awake to the component that awoke last; SendEventPlayLevel reaches the manager
    /// through it.
    /// </summary>
    public static IncludeDll instance = null;

    void Awake()
    {
        instance = this;
        Initialized();
    }

    public void Initialized()
    {
        // Each call creates a new manager and replaces the one the rest of this class uses.
        novaManager = new NovaManager();
        novaManager.enableDebugLogEvent = false;

        string gameObjAsJson = GameJsonLoader.LoadGameObjects();
        string targetsJson = GameJsonLoader.LoadTargets();
        string debugConfigJson = GameJsonLoader.LoadDebugConfig();
        string mapJson = GameJsonLoader.LoadMap();
        string[] scenarioArray = GameJsonLoader.LoadScenario();
        string[] levelsArray = GameJsonLoader.LoadLevels();

        System.Action<string> onNovaDebug = null;
        // Because the flag was set to false just above, onNovaDebug stays null here and no debug
        // callback is passed to Initialize.
        if (novaManager.enableDebugLogEvent) onNovaDebug = NovaLog;

        novaManager.Initialize(ClientListener,
                               gameObjAsJson,
                               targetsJson,
                               mapJson,
                               debugConfigJson,
                               scenarioArray,
                               levelsArray,
                               onNovaDebug);
    }

    void ClientListener(com.nova.core.events.Event eventData)
    {
        // Starting the coroutine is deferred into the shared DoOnMainThread queue, which is locked
        // while enqueueing. The callback itself only adds a closure, and whatever drains that
        // queue starts EventHandling.
        lock (DoOnMainThread.ExecuteOnMainThread) DoOnMainThread.ExecuteOnMainThread.Enqueue(() =>
        {
            StartCoroutine(EventHandling(eventData));
        }
        );
    }

    public bool LoadDebugField()
    {
        string fieldJson = null;
        if (useDebugPanel)
        {
            // With the panel on, the last stored layout is used with its line breaks stripped, so
            // the list must hold at least one entry. With the panel off, null is passed to
            // CreateField.
            fieldJson = debugStrField[debugStrField.Count - 1];
            fieldJson = fieldJson.Replace("\n", string.Empty);
            fieldJson = fieldJson.Replace("\r", string.Empty);
        }

        // A failing CreateField is logged and reported as false instead of propagating to the
        // caller.
        try
        {
            novaManager.CreateField(fieldJson);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each branch waits for its client coroutine to finish before calling NextEvent. An event name
    /// that matches no branch reaches the tail block without calling NextEvent.
    /// </summary>
    IEnumerator EventHandling(com.nova.core.events.Event eventData = null)
    {
        // fieldCreate exits early, so it never reaches the idle-state block at the end.
        // createField is still set to true when CreateField has logged a null payload and stopped.
        if (eventData.EventName == "fieldCreate")
        {
            CreateFieldData fieldData = (CreateFieldData)eventData.EventData;
            yield return StartCoroutine(CreateField(fieldData));
            DebugField("fieldCreate");
            createField = true;
            novaManager.NextEvent();
            yield break;
        }
        else if (eventData.EventName == "swap")
        {
            SwapEventData sed = (SwapEventData)eventData.EventData;
            yield return StartCoroutine(GameSwap.Execute(sed, this));
            DebugField("swap");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "destruction")
        {
            NovaDestructInfo di = eventData.EventData as NovaDestructInfo;
            yield return StartCoroutine(GameDestruction.Execute(di, this));
            // After the destruction coroutine, a second wait covers moves or animations that are
            // still running before the scores update.
            yield return StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
            DebugField("destruction");
            GameEvents.OnScoresChange();
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "drop")
        {
            DropEventData de = (DropEventData)eventData.EventData;
            yield return StartCoroutine(GameDrop.Execute(de, this));
            DebugField("drop");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "pour")
        {
            PourEventData ped = (PourEventData)eventData.EventData;
            yield return StartCoroutine(GamePour.Execute(ped, this));
            yield return StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
            DebugField("pour");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "changeMoves")
        {
            ChangeMoveEventData fieldData = eventData.EventData as ChangeMoveEventData;
            ChangeMoves(fieldData);
            DebugField("changeMoves");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "reshuffle")
        {
            // Until the first field exists, a reshuffle only advances the event queue and plays no
            // animation.
            if (createField)
            {
                ReshuffleEventData reshuffle = eventData.EventData as ReshuffleEventData;
                yield return StartCoroutine(GameReshuffle.ExecuteCoroutine(reshuffle));
                yield return StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
            }
            DebugField("reshuffle");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "conversion")
        {
            ConversionEventData conversionData = (ConversionEventData)eventData.EventData;
            yield return StartCoroutine(GameConversion.Execute(conversionData));
            DebugField("conversion");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "moveTact")
        {
            MoveTactEventData moveTactData = (MoveTactEventData)eventData.EventData;
            yield return StartCoroutine(GameMoveTact.Execute(moveTactData, this));
            DebugField("moveTact");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "endGame")
        {
            EndGameEventData data = (EndGameEventData)eventData.EventData;
            EndGame.Execute(data);
            DebugField("endGame");
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "useBoost")
        {
            // useBoost and help skip DebugField and go straight to NextEvent.
            NovaBooster novaBooster = eventData.EventData as NovaBooster;
            yield return StartCoroutine(GameUseBoost.Execute(novaBooster, this));
            novaManager.NextEvent();
        }
        else if (eventData.EventName == "help")
        {
            HelpEventData helpData = eventData.EventData as HelpEventData;
            GameHelp.Execute(helpData);
            novaManager.NextEvent();
        }
        else if(eventData.EventName == "insertBoost")
        {
            // The first position is the object that is removed. The second holds the object
            // generated in its place, in the cell found from the first position, so the result
            // must carry at least two positions.
            InsertBoostEventData insertBoost = eventData.EventData as InsertBoostEventData;
            com.nova.core.gameEngine.events.field.GameObjectPosition gop = insertBoost.Result.GameObjectPositions[0];
            GameCell cell = ClientTypeGameField.GameObjectPositionToCell(gop);
            FieldObject fo = cell.GetFieldObject(gop.BP.Id);
            fo.Remove(false);
            gop = insertBoost.Result.GameObjectPositions[1];
            cell.GenerateFieldObject(gop.GameObject);
            novaManager.NextEvent();
        }



        // Both conditions must hold. When novaManager.waitEvent is true and the client state is
        // not idle (for example CHANGE_MOVE, set by ChangeMoves), the move is closed, the state
        // returns to IDLE and the scores refresh.
        if(novaManager.waitEvent)
        if(Globals.state != GameState.IDLE)
        {
            Globals.field.MoveEnd();
            Globals.state = GameState.IDLE;
            GameEvents.OnScoresChange();
        }
    }

    IEnumerator CreateField(CreateFieldData fieldData)
    {
        if (fieldData == null)
        {
            Debug.LogError("CreateFieldData is NULL");
            yield break;
        }

        // A fresh holder replaces the static NovaDllData.data on every field creation. It stores
        // the engine field after creation, which both debug dumps read.
        NovaDllData novaData = new NovaDllData();
        NovaDllData.Initialize(novaData);
        NovaDllData.data.field = fieldData.Result.FieldAfter;

        GameConfig.InitFieldWidthHeight();
        GameLevel.UpdateCurrentLevelData(fieldData);
        // The old client field objects are destroyed before Filler rebuilds them. Deleted items
        // are cleared only after the fill and the analytics event.
        Globals.field.DestroyObject();
        yield return StartCoroutine(Filler.FillField());
        SendEventPlayLevel();
        Globals.field.ClearDeleteItems();
    }

    void SendEventPlayLevel()
    {
        // The play count is incremented before use: a returned count of 2 reports play_count 3 and
        // looks up the scenario for play 3. The analytics array alternates keys and values.
        int level = IncludeDll.instance.novaManager.GetCountPlay(GameLevel.current.id);
        level++;
        string scenarioName = IncludeDll.instance.novaManager.GetScenarioName(GameLevel.current.id, level);
        EventAnalysis.Events("Play_Level", new string[]{
            "level", GameLevel.current.id.ToString(),
            "balance", Main.user.coins.ToString(),
            "play_count", level.ToString(),
            "scenario", scenarioName,
        });
    }

    void ChangeMoves(ChangeMoveEventData eventData)
    {
        // Sets CHANGE_MOVE so that the tail of EventHandling can bring the state back to IDLE.
        GameLevel.moves = eventData.MovesNew;
        GameEvents.OnMovesChanged();
        Globals.state = GameState.CHANGE_MOVE;
    }

    void DebugField(string title)
    {
        if (!showDebugLog)
        {
            return;
        }
        DebugNovaField(title);
        DebugFiledView(title);
    }

    /// <summary>
    /// The outer loop runs over the engine width and the inner loop over its height, indexing
    /// cells[i][j], so each printed line holds one column index j. Indexes beyond the client grid
    /// are skipped silently. A cell holding only a blocker prints the blocker id. Any other cell
    /// prints the ball id, or e when there is no ball, then the glass and root element ids, and
    /// each cell ends with a semicolon.
    /// </summary>
    void DebugFiledView(string title)
    {
        string debug = "Client gameField: " + title + ":\n";
        // Nothing is logged while no engine field has been stored.
        if (NovaDllData.data == null || NovaDllData.data.field == null)
        {
            return;
        }
        for (int j = 0; j < NovaDllData.data.field.Width; j++)
        {
            for (int i = 0; i < NovaDllData.data.field.Height; i++)
            {
                if (i < Globals.field.cells.Count && j < Globals.field.cells[i].Count)
                {
                    if (Globals.field.cells[i][j].ball == null && Globals.field.cells[i][j].glass == null && Globals.field.cells[i][j].rootElement == null &&
                        Globals.field.cells[i][j].blocker != null)
                    {
                        debug += Globals.field.cells[i][j].blocker.novaId + ";";
                    }
                    else
                    {
                        if (Globals.field.cells[i][j].ball == null)
                        {
                            debug += " e ";
                        }
                        else
                        {
                            debug += " " + Globals.field.cells[i][j].ball.novaId;
                        }
                        if (Globals.field.cells[i][j].glass != null)
                        {
                            debug += " " + Globals.field.cells[i][j].glass.novaId;
                        }
                        if (Globals.field.cells[i][j].rootElement != null)
                        {
                            debug += " " + Globals.field.cells[i][j].rootElement.novaId;
                        }
                        debug += ";";
                    }
                }
            }
            debug += "\n";
        }
        Debug.Log(debug);
    }

    /// <summary>
    /// Prints the engine's own text form of the stored field, or a null notice when none is stored.
    /// </summary>
    void DebugNovaField(string title)
    {
        if (NovaDllData.data != null && NovaDllData.data.field != null)
        {
            string debug = "Client novaField " + title + ":\n" + NovaDllData.data.field.Print();
            Debug.Log(debug);
        }
        else
        {
            Debug.Log("Nova field is NULL");
        }
    }

    void NovaLog(string log)
    {
        Debug.Log(log);
    }
}
