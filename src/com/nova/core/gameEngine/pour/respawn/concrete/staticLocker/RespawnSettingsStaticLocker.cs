/*
 * Settings record for the static-locker generator, registered under NAME_STATIC_LOCKER. GenMemory
 * reads its counters, and RespawnStaticLocker updates curMoves and curGen in place.
 */
namespace com.nova.core.gameEngine.pour.respawn.concrete.staticLocker
{
    class RespawnSettingsStaticLocker : RespawnSettings
    {
        public int maxLockerLevel;
        public int mustGenerateCount;
        public int countMoves;
        public int curGen;
        public int curMoves;

        public RespawnSettingsStaticLocker() : base(NAME_STATIC_LOCKER)
        {
        }
    }
}
