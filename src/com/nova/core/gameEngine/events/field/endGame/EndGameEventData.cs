/*
 * Field event named endGame with no result, carrying the end status string given to the
 * constructor.
 */
namespace com.nova.core.gameEngine.events.field.endGame
{
    public class EndGameEventData : FieldEventData
    {
        private string _status;
        private object _targets;

        public EndGameEventData(string statusType):base("endGame", null)
        {
            _status = statusType;
        }

        public string Status
        {
            get {return _status;}
        }
    }
}
