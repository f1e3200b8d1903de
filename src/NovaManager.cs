/*
 * Wraps the core game engine for the client: Initialize loads game data, starts the engine and
 * registers callbacks, after which the engine reports events to EventCollector. Events are queued
 * in _pool, with destruction and booster events converted first, and are handed to the client
 * listener one at a time. The waitEvent flag ties the two ends together: when the client is
 * waiting, a new event goes out at once; otherwise it stays queued until the client calls
 * NextEvent. The other public methods forward player actions and level queries to the engine, and
 * engine save and tracking calls go to PlayerPrefs and analytics.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using com.nova.core.utils;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core;
using com.nova.core.events;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.boost;
using com.nova.core.gameEngine.boosters.concrete;
using com.nova.core.gameEngine.commonEngine.level;
using Assets.libs.com.nova.core;
using Event = com.nova.core.events.Event;

/// <summary>Обертка Nova Manager</summary>
public class NovaManager
{
    /// <summary>
    /// Receives each event handed out by NextEvent; it is set by Initialize, which must run before
    /// any event arrives.
    /// </summary>
    private Action<Event> clientListiner;
    private Action<string> debugLogListener;

    /// <summary>
    /// Queue of events not yet handed to the client, oldest first.
    /// </summary>
    private List<Event> _pool = new List<Event>();

    public NovaManager()
    {
    }

    #region EVENT
    /// <summary>
    /// Подготавливает события, формитрует (если необходимо) и посылает клиенту.
    /// </summary>
    /// <param name="novaEvent">Предствляет событие из Nova, которое будет препроцессинговата.</param>
    private void EventCollector(Event novaEvent)
    {
        if (enableDebugLogEvent)
        {
            string e = "Nova manager log: " + novaEvent.Print();
            Debug.Log(e);
        }

        object _eventData = null;

        switch (novaEvent.EventName)
        {
            case "fieldCreate":
                _pool.Add(novaEvent);

                // A new field also marks the client as waiting, so the head of the queue is
                // delivered right away even when the client has not asked for it.
                waitEvent = true; 
                break;

            case "destruction":

                DestructEventData destructEventData = novaEvent.EventData as DestructEventData;
                // Destruction data is replaced by the converter's result under a new event with
                // the same name and initiators; the cast to EventData needs that result to derive
                // from it.
                _eventData = NovaDestructionConvecter.GetInfo(destructEventData);

                Event destructionEvent = new Event("destruction", (EventData)_eventData, novaEvent.EventInitiators);
                _pool.Add(destructionEvent);

                break;
            
            case "useBoost":

                BoostEventData boostEventData = novaEvent.EventData as BoostEventData;
                _eventData = NovaBoosterConversion.GetInfo(boostEventData);

                Event _boostEvent = new Event("useBoost"
                    , (EventData)_eventData
                    , novaEvent.EventInitiators);
                _pool.Add(_boostEvent);
            break;

            case "reshuffle":
                _pool.Add(novaEvent);
                break;

            // These names are queued unchanged; any name not listed here is dropped, though the
            // waiting check below still runs.
            case "swap":
            case "drop":
            case "pour":
            case "changeMoves":
            case "conversion":
            case "moveTact":
            case "endGame":
            case "help":
            case "insertBoost":
                _pool.Add(novaEvent);
                break;
        }

        if (waitEvent) 
            NextEvent();
    }

    /// <summary>
    /// Проигрывает следующее событие (если оно есть в очереди)
    /// </summary>
    public Event NextEvent()
    {
        Event _event = null;
        // Takes the oldest event, clears waitEvent so later events are queued, and passes the
        // event to the client; the client then calls NextEvent itself when it is ready for more.
        if (_pool.Count > 0)
        {
            _event = _pool[0];
            _pool.RemoveAt(0);

            this.waitEvent = false;
            clientListiner.Invoke(_event);
        }
        else
        {
            // Empty queue: the next event from the engine will be sent straight to the client.
            this.waitEvent = true;
        }

        return _event;
    }
    #endregion

    #region INITIALIZE
    /// <summary>Инициализация Nova manager</summary>
    public bool Initialize(Action<Event> clientListiner
        , string gameObjects, string targets, string map, string debugConfig
        , string[] scenario, string[] levels
        , Action<string> debugLogListener = null)
    {
        // Marks the client as waiting so the first engine event is delivered at once.
        this.waitEvent = true;
        this.clientListiner = clientListiner;

        // Any exception in loading or registration is logged and yields false; steps after the
        // failing one do not run.
        try
        {
            CoreEngineAddLoadData.AddGameObject(gameObjects);
            CoreEngineAddLoadData.AddTargets(targets);
            CoreEngineAddLoadData.AddMap(map);
            CoreEngineAddLoadData.AddDebugConfig(debugConfig);
            CoreEngineAddLoadData.AddScenario(scenario);
            CoreEngineAddLoadData.AddLevel(levels);

            CoreEngineFrontController.Init();

            CoreEngineFrontController.AddCallbackTrackEvent(this.TrackEventFromNova);
            CoreEngineFrontController.AddCallbackSave(this.SaveDataFromNova);
            // Restores the scenario save under the same key that SaveDataFromNova writes to
            // PlayerPrefs.
            CoreEngineFrontController.InitSaveData("scenario", PlayerPrefs.GetString("scenario"));
            CoreEngineFrontController.AddCallback(EventCollector);

            if (debugLogListener != null)
                CoreEngineFrontController.Logs(debugLogListener);

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
    }
    #endregion

    #region FIELD
    /// <summary>
    /// Формирует игровое поле.
    /// </summary>
    /// <param name="str">Поле в виде строки</param>
    public bool CreateField(string str)
    {
        try
        {
            // The generator is built for a 9 by 9 field before the string is added.
            GenerateField ge = new GenerateField(9, 9);
            ge.AddField(str);

            CoreEngineFrontController.ExternalInteraction(ge);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }
    #endregion

    #region INTERACTION

    /// <summary>
    /// Вызывается когда игрок осуществляет обмен фигур, местами.
    /// </summary>
    /// <param name="su">Инофрмация о том, какие фигуры менплись местами</param>
    /// <returns></returns>
    public bool Swap(SwapUser su)
    {
        return CoreEngineFrontController.ExternalInteraction(su);
    }

    /// <summary>
    /// Начинает уровень под заданным номером
    /// </summary>
    /// <param name="level"></param>
    public bool StartLevel(int level)
    {
        return CoreEngineFrontController.StartLevel(level.ToString());
    }

    /// <summary>
    /// Начинает уровень под заданным номером
    /// </summary>
    /// <param name="level"></param>
    public bool StartLevel(string level)
    {
        return CoreEngineFrontController.StartLevel(level);
    }

    /// <summary>
    /// Возвращает информацию о уровне
    /// </summary>
    public LevelInfoStart GetLevelInfo(int level)
    {
        return CoreEngineFrontController.GetStartLevelInfo(level.ToString());
    }

    public LevelInfoStart GetLevelInfo(string level)
    {
        return CoreEngineFrontController.GetStartLevelInfo(level);
    }

    /// <summary>
    /// Осуществляет применение бустера
    /// </summary>
    /// <param name="booster"></param>
    public bool UseBooster(BoosterInteraction booster)
    {
        return CoreEngineFrontController.ExternalInteraction(booster);
    }

    public int GetCountPlay(int level)
    {
        return CoreEngineFrontController.GetCountPlay(level);
    }

    public string GetScenarioName(int level, int countPlay)
    {
        return CoreEngineFrontController.GetScenarioName(level, countPlay);
    }

    /// <summary>
    /// Вызывается когда происходит изменение количество сделанных ходов.
    /// </summary>
    public void AddMove(int moveCount, int type)
    {
        // Packs the move count and type into an engine interaction; the interaction's result is
        // ignored.
        ChangeMoves changMoves = new ChangeMoves();
        changMoves.SetMoves(moveCount);
        changMoves.SetType(type);

        CoreEngineFrontController.ExternalInteraction(changMoves);
    }

    #endregion

    public void ClearHistory()
    {
        // Drops queued events and marks the client as waiting, so the next event goes straight
        // out.
        this.waitEvent = true;
        _pool.Clear();
    }

    private void SaveDataFromNova(string key, string data)
    {
        PlayerPrefs.SetString(key, data);
    }

    private void TrackEventFromNova(string eventName, Dictionary<string, string> eventParams)
    {
        // Joins parameters as key,value pairs with commas, e.g. {a:1, b:2} gives a,1,b,2. It then
        // appends the current task's analytic parameters and splits the string back into an array,
        // so keys or values containing commas split into extra entries.
        string value = null;
        foreach (var item in eventParams)
        {
            if (value == null)
                value = string.Empty;
            else
                value += ",";

            value = value + item.Key + "," + item.Value;
        }

        string[] text = TaskManager.currentTask.GetAnalyticParameters() ?? new string[0];
        for (int i = 0; i < text.Length;i++)
        {
            value = value + "," + text[i];
        }
 
        EventAnalysis.Events(eventName, value.Split(','));
    }
    #region PROPERTIES 
    /// <summary>Выводит debug информацию о каждом событии, пришедшем из Nova</summary>
    public bool enableDebugLogEvent { get; set; }

    /// <summary> Ожидает ли nova manager нового события для немедленной передачи клиенту</summary>
    public bool waitEvent { get; private set; }
    #endregion

    #region STATISTIC
    static Dictionary<string, int> kc;
    #endregion
}
