/*
 * Ends or resumes a match and announces it. ContinueGame frees the tact manager and records
 * "continue". EndGame records the given end type and ends the game in the tact manager. Both then
 * go through SendEvent, which tells LevelScenarioWork the game ended and dispatches a field event
 * carrying EndGameEventData with that type. A non-null type passed to the constructor runs EndGame
 * at once.
 */
using com.nova.core.gameEngine.events.field.endGame;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.flows
{
  class FlowEndGame
  {
    private string _endType;

    public FlowEndGame(string endType = null)
    {
      if (endType != null)
      {
        this.EndGame(endType);
      }
    }

    public void ContinueGame()
    {
      TactManager.Instance.Free();
      _endType = "continue";
      this.SendEvent();
    }

    public void EndGame(string endType)
    {
      _endType = endType;
      TactManager.Instance.EndGame();
      this.SendEvent();
    }

    private void SendEvent()
    {
      this.BuildTarget();
      this.Dispatch();
    }

    private void BuildTarget()
    {
      
    }

    private void Dispatch()
    {
      // Reads _endType, so ContinueGame and EndGame both set it before calling SendEvent;
      // LevelScenarioWork.EndGame runs on the continue path as well.
      EndGameEventData edes = new EndGameEventData(_endType);
      LevelScenarioWork.Instance.EndGame();
      FieldEvent fieldEvent = new FieldEvent(edes);
      EventEngine.Instance.Dispatch(fieldEvent);
    }
  }
}
