/*
 * Marks an effect destruction as a stash result without adding behaviour to
 * ResultDestructionEffect.
 */
using com.nova.core.gameEngine.field;

namespace com.nova.core.gameEngine.events.field.destruction
{
    public class ResultStash : ResultDestructionEffect
    {
        public ResultStash(Field before, Field after) : base(before, after){}
    }
}
