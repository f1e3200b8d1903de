/*
 * Wraps an effect type string, set once at construction and exposed read-only through EffectType,
 * for effect-related game events.
 */
using com.nova.core.events;

namespace com.nova.core.gameEngine.events.effectEvents
{
    public class EffectEvent
    {
        private string _effectType;

        public EffectEvent(string effectType, EventData eventData, EventInitiators eventInitiators = null)
        {
            _effectType = effectType;
        }

        public string EffectType
        {
            get { return _effectType; }
        }
    }
}
