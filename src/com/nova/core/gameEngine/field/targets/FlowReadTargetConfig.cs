/*
 * Parses a JSON string into a LevelTargetsContract in the constructor and registers one
 * TargetConfig per entry in the shared TargetConfigStorage. An id that is already registered keeps
 * its first config, because AddConfig declines duplicates.
 */
using com.nova.core.dataContract.gameEngine.level.targets;
using com.nova.core.utils.JSON;

namespace com.nova.core.gameEngine.field.targets
{
    public class FlowReadTargetConfig
    {
        public FlowReadTargetConfig(string str)
        {
            LevelTargetsContract ltc = (LevelTargetsContract)JSON.GetContractObject(typeof(LevelTargetsContract), str);

            for(int i=0;i<ltc.targets.Count;i++)
            {
                TargetConfig config = new TargetConfig(ltc.targets[i].idTarget, ltc.targets[i].name, ltc.targets[i].collection);
                TargetConfigStorage.Instance.AddConfig(config);
            }
            
        }
    }
}
