/*
 * Field event group that carries a drop result under the name drop.
 */
namespace com.nova.core.gameEngine.events.field.drop
{
    public class DropEventData : FieldEventDataGroup
    {
        public DropEventData(Result result) : base("drop",result){}
    }
}
