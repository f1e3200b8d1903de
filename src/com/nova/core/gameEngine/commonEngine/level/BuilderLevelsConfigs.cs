/*
 * Loads level definitions into the shared level storage. Bytes are decoded as UTF-8, the text is
 * parsed as JSON into a LevelContract, and the contract is added if it is not null.
 */
using System.Text;
using com.nova.core.utils.JSON;
using com.nova.core.debug;

using com.nova.core.dataContract.gameEngine.level;

namespace com.nova.core.gameEngine.commonEngine.level
{
    public class BuilderLevelsConfigs
    {
        public BuilderLevelsConfigs()
        {
        }

        public bool AddConfig(byte[] b)
        {
            return AddConfig(Encoding.UTF8.GetString(b));
        }

        public bool AddConfig(string data)
        {
            LevelContract lc = (LevelContract)JSON.GetContractObject(typeof(LevelContract), data);
            return AddLevelContract(lc);
        }
        public bool AddLevelContract(LevelContract levelContract)
        {
            // A null contract returns false; otherwise the storage's result is returned.
            if (levelContract == null)
            {
                return false;
            }
            
            return GameEngineManager.Instance.LevelStorage.AddLevel(levelContract);
        }
    }
}
