using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.libs.com.nova.core;
using com.nova.core;
using com.nova.core.events;
using Match3 = com.nova.core.gameEngine.Game;
using com.nova.core.gameEngine.field;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The match-3 engine fed with the shipped data the way NovaManager.Initialize feeds it, once per
    /// engine: the engine keeps prototypes, levels and scenarios in singletons, and a second load
    /// would append a second copy of each; the start (GameHost.Scenes.Boot) gives it a new process's
    /// statics. Collects the events the engine sends.
    /// </summary>
    static class Engine
    {
        static readonly List<Event> events = new List<Event>();
        static int testLevelId = 1000;
        static com.nova.core.gameEngine.GameEngineManager loaded;

        static Engine() => Load();

        static void Load()
        {
            if (loaded == com.nova.core.gameEngine.GameEngineManager.Instance) return;
            loaded = com.nova.core.gameEngine.GameEngineManager.Instance;
            CoreEngineAddLoadData.AddGameObject(Read("configs/gameObjects"));
            CoreEngineAddLoadData.AddTargets(Read("configs/targets"));
            CoreEngineAddLoadData.AddMap(Read("configs/map"));
            CoreEngineAddLoadData.AddDebugConfig(Read("configs/debugSettings"));
            CoreEngineAddLoadData.AddScenario(new[] { "df", "loss", "lossStep", "win", "winStep" }.Select(n => Read("configs/" + n)).ToArray());
            CoreEngineAddLoadData.AddLevel(Directory.GetFiles(Path.Combine(Resources, "levels")).Select(File.ReadAllText).ToArray());
            CoreEngineFrontController.Init();
            CoreEngineFrontController.AddCallbackTrackEvent((name, parameters) => { });
            CoreEngineFrontController.AddCallbackSave((key, data) => { });
            CoreEngineFrontController.InitSaveData("scenario", "");
            CoreEngineFrontController.AddCallback(e => { lock (events) events.Add(e); });
        }

        static string Resources => Path.Combine(AppContext.BaseDirectory, "Resources");

        static string Read(string name) => File.ReadAllText(Path.Combine(Resources, name + ".json"));

        public static Field Field => Match3.Instance.Match3.FieldLevel.Field;

        public static List<com.nova.core.gameEngine.field.targets.Target> Targets => Match3.Instance.Match3.FieldLevel.Targets.Targets;

        /// <summary>Starts a shipped level and returns its fieldCreate data.</summary>
        public static T Start<T>(string id) where T : EventData
        {
            Load();
            Take();
            Assert.True(CoreEngineFrontController.StartLevel(id));
            return (T)Take().Single(e => e.EventName == "fieldCreate").EventData;
        }

        /// <summary>
        /// Adds and starts a level only the tests use: rows of cells, a digit is a ball of that colour
        /// (balls poured later are of colours 2-5 only), any other cell is given as its map token.
        /// </summary>
        public static void StartTestLevel(string moves, string targets, params string[] rows)
        {
            string map = string.Join("|", rows.Select(r => string.Join(";", r.Split(' ').Select(c => char.IsDigit(c[0]) ? string.Join(";", c.Select(d => "b" + d)) : c))));
            string id = (++testLevelId).ToString();
            Load();
            CoreEngineAddLoadData.AddLevel(new[] { "{\"id\":\"" + id + "\",\"M\":\"" + map + "\",\"buildStrategy\":true,\"m\":\"" + moves
                + "\",\"levelTargets\":{" + targets + "},\"cif\":[\"2\",\"3\",\"4\",\"5\"]}" });
            Start<EventData>(id);
        }

        /// <summary>The events sent since the last call, without the hint the idle timer sends from its own thread.</summary>
        public static List<Event> Take()
        {
            lock (events)
            {
                List<Event> result = events.Where(e => e.EventName != "help").ToList();
                events.Clear();
                return result;
            }
        }

        public static bool Send(com.nova.core.gameEngine.externalInteraction.Interaction interaction)
            => CoreEngineFrontController.ExternalInteraction(interaction);
    }
}
