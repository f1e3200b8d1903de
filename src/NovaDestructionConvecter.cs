/*
 * Flattens the engine's list of results into one NovaDestructInfo: summed points, patterns,
 * combo-swap and other effects, stash objects, conversions, composite root elements, substrates,
 * blockers, and objects that count toward level targets. GetInfo and GetBoostInfo run GetBaseInfo
 * and then attach cloned level targets. Passing an existing info makes GetBaseInfo add to it
 * rather than start over.
 */
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field.boost;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using System.Collections.Generic;
using System;

public static class NovaDestructionConvecter
{
    const string SUBSTRATE_TYPE = "sub";
    const string SPEC_SUBSTRATE_TYPE = "sub";
    const string STATIC_BLOCKER = "locker";
	const string MOVE_BLOCKER = "locker";

    public static NovaDestructInfo GetInfo(DestructEventData destractEventData)
    {
        // The engine results are converted first, then the event's level targets are cloned onto
        // the result.
        NovaDestructInfo result = GetBaseInfo(destractEventData.Results);
		result.targetsInfo.levelTargets = destractEventData.LevelTargets.CloneTargets;
        return result;
    }

    public static NovaDestructInfo GetBoostInfo(BoostEventData boostEventData, NovaDestructInfo info = null)
    {
        info = GetBaseInfo(boostEventData.Results, info);
        info.targetsInfo.levelTargets = boostEventData.LevelTargets.CloneTargets;
        return info;
    }

    /// <summary>
    /// Null results return the info unchanged. Destruction results are sorted by type. The
    /// positions of every result, whether it is a destruction or not, then go through the
    /// root-element check and the substrate-or-blocker check.
    /// </summary>
    public static NovaDestructInfo GetBaseInfo(List<Result> results, NovaDestructInfo info = null)
    {
        if (info == null)
        {
            info = new NovaDestructInfo();
        }
        if (results == null)
        {
            return info;
        }
        ResultDestruction rd = null;
        ResultDestructionEffect rde = null;
        ResultDestructionComboSwap rdcs = null;
        ResultDestructionPattern rdp = null;
        ResultConversion rc = null;
        ResultStash rs = null;

        for (int i = 0; i < results.Count; i++)
        {
            //type of Result -> ResultDestruction
            rd = results[i] as ResultDestruction;
            if (rd != null)
            {
                // Points from every destruction result are added to score, which accumulates
                // across calls that share one info.
                info.score += rd.PointsSum;

                //type of RD -> ResultDestructionPattern
                rdp = rd as ResultDestructionPattern;
                if (rdp != null)
                {
                    info.patterns.Add(new NovaPatternInfo(rdp));
                    AddPatternDestroyObject(rdp, info);
                }

                //type of RD -> ResultDestructionComboSwap
                rdcs = rd as ResultDestructionComboSwap;
                // A combo-swap result goes to effectsSwapCombo only and is not also added as a
                // plain effect.
                if (rdcs != null)
                {
                    info.effectsSwapCombo.Add(rdcs);
                    AddEffetDestroyBallObject(rdcs, info);
                }
                else
                {
                    rde = rd as ResultDestructionEffect;
                    //type of RDE
                    if (rde != null)
                    {
                        // Stash results are kept out of effects and are collected through
                        // AddResultStash instead.
                        if (!(rde is ResultStash))
                        {
                            info.effects.Add(rde);
                            AddEffetDestroyBallObject(rde, info);
                        }
                    }
                }
                rs = rd as ResultStash;
                if (rs != null)
                {
                    AddResultStash(rs, info);
                }
                rc = rd as ResultConversion;
                if (rc != null)
                {
                    info.conversion.Add(rc);
                }
            }
            for (int b = 0; b < results[i].GameObjectPositions.Count; b++)
            {
                AddRootElement(results[i].GameObjectPositions[b], info);
                AddSubstarteOrBlocker(results[i].GameObjectPositions[b], info);
            }
        }

        return info;
    }

    public static void AddRootElement(GameObjectPosition gop, NovaDestructInfo info)
    {
        if (gop == null)
        {
            return;
        }
        AddTargetDestruction(gop, info);
        // Only objects that carry a composite property are recorded as root elements.
        GOPComposite c = gop.GameObject.GetProperty("composite") as GOPComposite;
        if (c != null)
        {
            info.rootElement.Add(gop);
        }
    }

    public static void AddSubstarteOrBlocker(GameObjectPosition gop, NovaDestructInfo info)
    {
        AddTargetDestruction(gop, info);
        // Only level-layer positions are sorted here, by comparing BP.Type against the constants.
        // A null position is tolerated because both the target check and the cast handle it.
        GameObjectPositionLevel gopl = gop as GameObjectPositionLevel;
        if (gopl == null)
        {
            return;
        }
        if (gopl.BP.Type == SUBSTRATE_TYPE || gopl.BP.Type == SPEC_SUBSTRATE_TYPE)
        {
            info.substrates.Add(gopl);
        }
        else if (gopl.BP.Type == STATIC_BLOCKER || gopl.BP.Type == MOVE_BLOCKER)
        {
            info.blockers.Add(gopl);
        }
    }

    public static void AddEffetDestroyBallObject(ResultDestructionEffect effect, NovaDestructInfo info)
    {
        for (int i = 0; i < effect.DestroyObjects.Count; i++)
        {
            AddTargetDestruction(effect.DestroyObjects[i], info);
            // Level-layer positions and composite objects are left out, so destructAllBall
            // receives only ordinary pieces from effects. No duplicate check is made here.
            if (!(effect.DestroyObjects[i] is GameObjectPositionLevel) && !(effect.DestroyObjects[i].GameObject.GetProperty("composite") is GOPComposite))
            {
                info.destructAllBall.Add(effect.DestroyObjects[i]);
            }
        }
    }

    static void AddPatternDestroyObject(ResultDestructionPattern patter, NovaDestructInfo info)
    {
        for (int i = 0; i < patter.GameObjectPositions.Count; i++)
        {
            AddTargetDestruction(patter.GameObjectPositions[i], info);
            // Every pattern position is added with no filtering and no duplicate check.
            info.destructAllBall.Add(patter.GameObjectPositions[i]);
        }
    }

    public static void AddTargetDestruction(GameObjectPosition goPosition, NovaDestructInfo info)
    {
        if (goPosition == null)
        {
            return;
        }
        GameObjectDestruction goDestr = goPosition as GameObjectDestruction;
        if (goDestr != null)
        {
            // Only destructions with a target index above zero count toward targets, and each is
            // listed once.
            if (goDestr.GetTargetIndex() > 0)
            {
                if (!info.targetsInfo.destructItems.Contains(goDestr))
                {
                    info.targetsInfo.destructItems.Add(goDestr);
                }
            }
        }
    }

    static void AddResultStash(ResultStash stash, NovaDestructInfo info)
    {
        if (stash == null || info == null)
        {
            return;
        }
        for (int i = 0; i < stash.DestroyObjects.Count; i++)
        {
            // Each stashed object is listed once.
            if (!info.stashObjects.Contains(stash.DestroyObjects[i]))
            {
                info.stashObjects.Add(stash.DestroyObjects[i]);
            }
        }
    }
}
