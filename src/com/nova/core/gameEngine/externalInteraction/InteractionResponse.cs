/*
 * Holds an untyped result object for an interaction and returns it as given through Data.
 */
namespace com.nova.core.gameEngine.externalInteraction
{
    public class InteractionResponse
    {
        private object _data;

        public InteractionResponse(object data)
        {
            _data = data;
        }

        public object Data
        {
            get {return _data;}
        }
    }
}
