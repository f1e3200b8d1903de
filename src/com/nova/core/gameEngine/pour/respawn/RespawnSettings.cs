/*
 * Base type for respawn settings, carrying only a name; FlowCreateRespawnSettings returns its
 * static-locker and cannon-boost settings in a list of this type.
 */
using com.nova.core.dataContract.gameEngine.level;

namespace com.nova.core.gameEngine.pour.respawn
{
    class RespawnSettings
    {
        /// <summary>
        /// Name constants; the constructor accepts any string.
        /// </summary>
        public static string NAME_STATIC_LOCKER = "staticLocker";
        public static string NAME_CANNON = "cannon";
        public static string NAME_MARKER = "marker";

        private string _name;

        public RespawnSettings(string name)
        {
            this._name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
