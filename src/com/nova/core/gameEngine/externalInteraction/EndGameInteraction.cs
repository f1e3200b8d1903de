/*
 * Interaction with the action endGame and no extra data.
 */
namespace com.nova.core.gameEngine.externalInteraction
{
    public class EndGameInteraction : Interaction
    {
        public EndGameInteraction() : base("endGame"){}
    }
}
