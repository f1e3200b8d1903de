/*
 * Converts a boost event into a NovaBooster. If the first result is a ResultUseBoost, it is kept
 * and its destroyed objects are added to destructAllBall without duplicates.
 * NovaDestructionConvecter.GetBoostInfo then adds the remaining results and the level targets to
 * that same destruction info. Results must hold at least one entry.
 */
using com.nova.core.gameEngine.events.field.boost;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.events;
using com.nova.core.events;

public class NovaBoosterConversion
{
    public static NovaBooster GetInfo(BoostEventData boosterEventData)
    {
        NovaBooster rezult = new NovaBooster();

        ResultUseBoost useBoost = boosterEventData.Results[0] as ResultUseBoost;
        if (useBoost != null)
        {
            AddDestructObject(useBoost, rezult);
            rezult.useBoost = useBoost;
        }
        rezult.destructionAll =  NovaDestructionConvecter.GetBoostInfo(boosterEventData, rezult.destructionAll);

        return rezult;
    }

    static void AddDestructObject(ResultUseBoost useBoost, NovaBooster info)
    {
        if (useBoost == null || info == null)
        {
            return;
        }
        // Null entries and objects already listed are skipped.
        for (int i = 0; i < useBoost.GameObjectDestruction.Count; i++)
        {
            if (useBoost.GameObjectDestruction[i] != null)
            {
                if (!info.destructionAll.destructAllBall.Contains(useBoost.GameObjectDestruction[i]))
                {
                    info.destructionAll.destructAllBall.Add(useBoost.GameObjectDestruction[i]);
                }
            }
        }
    }
}

public class NovaBooster : EventData
{
    public BoostEventData eventData;
    public ResultUseBoost useBoost;
    public NovaDestructInfo destructionAll;

    public NovaBooster()
    {
        destructionAll = new NovaDestructInfo();
    }
}
