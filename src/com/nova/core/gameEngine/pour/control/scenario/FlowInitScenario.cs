/*
 * Parses JSON text into scenario and map contracts and registers them with the shared
 * LevelScenarioWork instance.
 */
using com.nova.core.dataContract.gameEngine.scenario;
using com.nova.core.utils.JSON;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    public class FlowInitScenario
    {
        public FlowInitScenario()
        {
        }

        public void AddScenario(string str)
        {
            CScenario ss = (CScenario)JSON.GetContractObject(typeof(CScenario), str);
            LevelScenarioWork.Instance.AddScenario(ss);
        }

        public void AddMap(string str)
        {
            // A later map replaces the earlier one entirely.
            CMap map = (CMap)JSON.GetContractObject(typeof(CMap), str);
            LevelScenarioWork.Instance.AddMap(map);
        }
    }
}
