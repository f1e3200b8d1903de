using com.nova.core.gameEngine;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.debug;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.commonEngine.level;

namespace Assets.libs.com.nova.core
{
    /// <summary>
    /// Hands the configs the client has read to the engine, one text at a time: each method does
    /// for its text what FlowLoadStart.EProjectConfigComplete does for the matching loaded file.
    /// </summary>
    public static class CoreEngineAddLoadData
    {
        public static void AddGameObject(string json)
        {
            GameEngineManager.Instance.GameObjectBuilder.AddConfig(json);
        }

        public static void AddTargets(string json)
        {
            new FlowReadTargetConfig(json);
        }

        public static void AddMap(string json)
        {
            new FlowInitScenario().AddMap(json);
        }

        public static void AddDebugConfig(string json)
        {
            DebugSettings.Instance.InitSettings(json);
        }

        /// <summary>A scenario whose asset is missing comes as null and is skipped.</summary>
        public static void AddScenario(string[] jsons)
        {
            FlowInitScenario flowInits = new FlowInitScenario();
            foreach (string json in jsons)
                if (json != null)
                    flowInits.AddScenario(json);
        }

        public static void AddLevel(string[] jsons)
        {
            BuilderLevelsConfigs buildLevels = new BuilderLevelsConfigs();
            foreach (string json in jsons)
                if (json != null)
                    buildLevels.AddConfig(json);
        }
    }
}
