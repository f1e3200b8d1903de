/*
 * Builds a match-3 level from the given parameters and starts it. Generate uses the supplied field
 * string or makes a random one, then wraps it with moves, targets and percents in a LevelContract
 * under a fresh "rg" id. It registers the contract through BuilderLevelsConfigs and starts Match3
 * with that id. Next it reshuffles the new field, runs a search-destroy-pour pass that sends no
 * tact-end event, or does neither, and finally initialises TactManager. Start does nothing and
 * returns false, so Generate is the entry point.
 */
using System;

namespace com.nova.core.gameEngine.flows
{
  class FlowGenerateField : com.nova.core.flow.Flow
  {
    private com.nova.core.gameEngine.externalInteraction.GenerateField _generateFieldParams;

    /// <summary>
    /// Static and only incremented, so ids run rg1, rg2, rg3 and so on across all instances in the
    /// process.
    /// </summary>
    private static int _count = 0;
    public override bool Start()
    {
      return false;
    }

    public bool Generate(com.nova.core.gameEngine.externalInteraction.GenerateField generateFieldParams)
    {
      _generateFieldParams = generateFieldParams;

      string fieldString = string.Empty;
      
      if (!_generateFieldParams.HasField)
      {
        fieldString = GenerateString();
      }
      else
      {
        fieldString = _generateFieldParams.Field;
      }
      

      dataContract.gameEngine.level.LevelContract lc = this.CreateLevelContract(fieldString);
      commonEngine.level.BuilderLevelsConfigs blc = new commonEngine.level.BuilderLevelsConfigs();
      blc.AddLevelContract(lc);

      Game.Instance.Match3.Start(lc.id);

      // StartReshuffle takes precedence when both flags are set. Both flows act on the field that
      // Match3.Start has just built, so they must follow that call.
      if (generateFieldParams.StartReshuffle)
      {
        FlowReshuffle fr;
        fr = new FlowReshuffle();
        fr.Init(Game.Instance.Match3.FieldLevel.Field);
        fr.Start();
      }
      else if (generateFieldParams.SearchCombinations)
      {
        gameEngine.match.flows.FSDPMParams ps = new gameEngine.match.flows.FSDPMParams();
        ps.sendEventTactEnd = false;

        gameEngine.match.flows.FlowSearchDestroyPourMatch flowSearchDestroyPourMatch = gameEngine.match.flows.FlowSearchDestroyPourMatch.Instance;
        flowSearchDestroyPourMatch.Start(Game.Instance.Match3.FieldLevel.Field,ps);
      }
      
      com.nova.core.gameEngine.externalInteraction.TactManager.Instance.Init();
      return true;
    }

    private string GenerateString()
    {
      // Seeded with the current millisecond (0 to 999), so two calls that land on the same
      // millisecond value produce the same field.
      Random rnd = new Random(DateTime.Now.Millisecond);

      string allField = string.Empty;
      string strLine = string.Empty;
      for (int i = 0; i < _generateFieldParams.Height; ++i)
      {
        strLine = string.Empty;
        for (int j = 0; j < _generateFieldParams.Width; ++j)
        {
          // Random.Next(1, 6) excludes 6, so cells are b1 to b5. For Width 3 and Height 2 a result
          // looks like "b2;b5;b1|b4;b4;b3": ';' between cells, '|' between rows, and no trailing
          // separator.
          strLine += "b" + rnd.Next(1, 6);
          if (j < (_generateFieldParams.Width - 1))
          {
            strLine += ";";
          }
        }
        allField += strLine;
        if (i < (_generateFieldParams.Height - 1))
        {
          allField += "|";
        }
      }
      return allField;
    }

    private dataContract.gameEngine.level.LevelContract CreateLevelContract(string level)
    {
      dataContract.gameEngine.level.LevelContract lc = new dataContract.gameEngine.level.LevelContract();

      lc.id = "rg" + (++_count);
      lc.M = level;
      lc.m = _generateFieldParams.MovesCount.ToString();
      this.SetTargets(lc);
      this.SetPercents(lc);
      lc.buildStrategy = true;

      return lc;
    }

    private void SetTargets(dataContract.gameEngine.level.LevelContract lc)
    {
      // An empty target list leaves levelTargets as the new contract had it, instead of assigning
      // the empty list.
      if (_generateFieldParams.Targets.Count == 0)
      {
        return;
      }
      lc.levelTargets = _generateFieldParams.Targets;
    }

    private void SetPercents(dataContract.gameEngine.level.LevelContract lc)
    {
      lc.spi = _generateFieldParams.Percents;
    }
  }
}
