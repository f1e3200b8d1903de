/*
 * Turns matched patterns, boosts, swap combos and square or "m5" blasts into board removals, and
 * builds the result records that later scoring reads. Every entry point removes its first set of
 * cells through RemoveSequence and DamageToCell. Each removed object is queued in the shared
 * _destroy list, and DestructEffectProcess then replays those objects' destroy effects wave after
 * wave until a wave queues nothing new. Two more shared lists shape removal. _rcl holds cells
 * where a conversion just created a combo, and those cells are skipped. _stopEffect holds
 * positions whose effects are held back. Both lists keep their contents between calls unless an
 * entry point resets them.
 */
using System.Collections.Generic;


using com.nova.core.gameEngine.events.field;
using com.nova.core.utils;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field.boost;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.flows;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;
using com.nova.core.gameEngine.match.destruction;
using com.nova.core.gameEngine.match;
using com.nova.core.gameEngine.@field.destruction.damage;
using com.nova.core.gameEngine.match.swap.swapCombo;
using com.nova.core.gameEngine.gameObjects.individuals.covered;

namespace com.nova.core.gameEngine.@field.destruction
{
    /// <summary>
    /// Класс который отвечает за формирование данных для подсчета чистовых задач
    /// </summary>
    public class DestructionNew
    {
        #region person in event

        /// <summary>
        /// Ссылки на объекты, которые уже были уничтожены в результате других комбинаций
        /// </summary>
        List<GameObjectPosition> _destroy;

        /// <summary>
        /// Positions of combo objects created by Conversion. RemoveSequence skips these points, so
        /// a freshly converted object is not destroyed in the same pass. Only DestructPoints and
        /// DestructPatterns clear the list, so the other entry points see what was left from the
        /// last of those calls.
        /// </summary>
        List<GameObjectPosition> _rcl;

        /// <summary>
        /// Starts null, which makes IsStopEffect return false. It is set by
        /// DestructionListSwapCombo and DestructionSwapMulty and stays set for later calls.
        /// </summary>
        private List<GameObjectPosition> _stopEffect;

        #endregion

        #region Public methods

        public DestructionNew()
        {
            _destroy = new List<GameObjectPosition>();
            _rcl = new List<GameObjectPosition>();
        }

        


        /// <summary>
        /// Удаление участком на поле
        /// </summary>
        public List<ResultDestruction> DestructPoints(Field field, List<Point> points)
        {
            List<ResultDestruction> rdpoints = new List<ResultDestruction>();
            // Clearing here means no earlier conversion point is protected from this boost.
            _rcl.Clear();
            // The boost record always comes first in the returned list, even when it ends up
            // empty, and effect records follow it.
            ResultDestruction rd = new ResultUseBoost();
            List<GameObjectPosition> rr = RemoveSequence(field, points);

            for (int i = 0; i < rr.Count; i++)
            {
                rd.AddGameObject(rr[i]);
            }

            rdpoints.Add(rd);
            // A copy is passed because DestructEffectProcess clears _destroy before reading its
            // argument.
            List<ResultDestructionEffect> rde = DestructEffectProcess(field, _destroy.GetRange(0, _destroy.Count));
            for (int i = 0; i < rde.Count; i++)
            {
                rdpoints.Add(rde[i]);
            }

            // The fallback runs only when nothing was removed and no effect fired. It then applies
            // direct damage to each point's cell with no object attached.
            if (rr.Count == 0 && rde.Count == 0)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    ResultDestructionEffect resultEffect = UseBoostToSubstrateOnly(field, points[i]);
                    if (resultEffect == null)
                    {
                        continue;
                    }
                    rdpoints.Add(resultEffect);
                }
            }
            

            return rdpoints;
        }

        /// <summary>
        /// The position is built with a null object, so the damage is addressed to the cell itself.
        /// Callers skip a null return.
        /// </summary>
        ResultDestructionEffect UseBoostToSubstrateOnly(Field field, Point p)
        {
            DamageController controlBaseObservers = new DamageController();
            GameObjectPosition gp = new GameObjectPosition(null, p);
            return controlBaseObservers.TakingDamageDirect(gp, field);
        }

        /// <summary>
        /// Удаление комбинации из свапа и списка точек по которым идет удаление
        /// </summary>
        /// <param name="se">StopEffect - Объекты которые необходимо поместить в самый конец удаления</param>
        public List<ResultDestruction> DestructionListSwapCombo(List<GameObjectPosition> se, ResultDestructionComboSwap rdcsAdd, Field field, List<Point> lPoints, bool addSwapCombo = true)
        {
            _stopEffect = se;

            // Points in _stopEffect are still removed here. They are only excluded from effect
            // processing and from the "w" square check.
            List<GameObjectPosition> rdpoints = RemoveSequence(field, lPoints);
            ResultDestructionComboSwap rd = rdcsAdd;
            // With addSwapCombo false the cells are still cleared from the board, but the caller's
            // record does not list them.
            if (addSwapCombo)
            {
                for (int i = 0; i < rdpoints.Count; i++)
                {
                    rd.AddGameObject(rdpoints[i]);
                }
            }

            List<ResultDestruction> result = new List<ResultDestruction>();
            result.Add(rd);

            List<ResultDestructionEffect> rde = DestructEffectProcess(field, _destroy.GetRange(0, _destroy.Count));
            for (int i = 0; i < rde.Count; i++)
            {
                result.Add(rde[i]);
            }

            ResultDestructionEffect r;
            DamageController dc = new DamageController();
            // The held-back objects receive direct damage only after all chained effects, so their
            // results end the list. Null entries and null results are skipped.
            for (int i = 0; i < _stopEffect.Count; i++)
            {
                if (_stopEffect[i] == null)
                {
                    continue;
                }

                r = dc.TakingDamageDirect(_stopEffect[i], field);
                if (r == null)
                {
                    continue;
                }
                result.Add(r);
            }

            return result;
        }

        public List<ResultDestruction> DestructionSquare(Field field, GameObjectPosition gop, DestroySquare destrpy)
        {
            List<Point> points = destrpy.Start(field, gop.Point);
            // The initiator's own cell is added to the blast points, so the square object is
            // cleared as well.
            points.Add(gop.Point);
            List<GameObjectPosition> rdpoints = RemoveSequence(field, points);
            ResultDestructionEffect rd = new ResultDestructionEffect(null,null);
            List<ResultDestruction> result = new List<ResultDestruction>();

            rd.AddInitiator(gop);
            for (int i = 0; i < rdpoints.Count; i++)
            {
                rd.AddGameObject(rdpoints[i]);
            }

            result.Add(rd);
            List<ResultDestructionEffect> rde = DestructEffectProcess(field, _destroy.GetRange(0, _destroy.Count));
            for (int i = 0; i < rde.Count; i++)
            {
                result.Add(rde[i]);
            }

            return result;
        }


        public List<ResultDestruction> DestructionSwapMulty(Point p1, Point p2, Field field)
        {
            GameObject go1 = field.GetCell(p1).GetMainElement();
            GameObject go2 = field.GetCell(p2).GetMainElement();

            // Only a pair with exactly one "m5" proceeds. When neither or both are "m5", the
            // method returns null and leaves the board untouched.
            if (go1.BaseProperties.Id != "m5" && go2.BaseProperties.Id != "m5")
            {
                return null;
            }

            if (go1.BaseProperties.Id == "m5" && go2.BaseProperties.Id == "m5")
            {
                return null;
            }

            DestroyMulti dm = null;
            Point pm;
            GameObject mgo;
            GOProperty mgop;
            // If go1 is "m5", its clone and p1 become the blast source, and go2's colour property
            // tells DestroyMulti which colour to target. Otherwise the roles are swapped.
            if (go1.BaseProperties.Id == "m5")
            {
                mgo = (GameObject)go1.Clone();
                pm = p1;
                mgop = go2.GetProperty("color");
            }
            else
            {
                mgo = (GameObject)go2.Clone();
                pm = p2;
                mgop = go1.GetProperty("color");
            }
            // Putting the "m5" cell in _stopEffect keeps its own destroy effect from firing again
            // when it is queued after removal below.
            _stopEffect = new List<GameObjectPosition>() { new GameObjectPosition(mgo, pm) };
            dm = (DestroyMulti)mgo.Destroy();
            dm.InitColorObject(mgop);

            List<Point> points = dm.Start(field, pm);
            // The "m5" cell is added to its own target list, so it is cleared together with the
            // matching cells.
            points.Add(pm);

            List<GameObjectPosition> rdpoints = RemoveSequence(field, points);
            ResultDestructionEffect rd = new ResultDestructionEffect(null, null);
            List<ResultDestruction> result = new List<ResultDestruction>();

            rd.AddInitiator(new GameObjectPosition(mgo, pm));
            for (int i = 0; i < rdpoints.Count; i++)
            {
                rd.AddGameObject(rdpoints[i]);
            }

            result.Add(rd);
            List<ResultDestructionEffect> rde = DestructEffectProcess(field, _destroy.GetRange(0, _destroy.Count));
            for (int i = 0; i < rde.Count; i++)
            {
                result.Add(rde[i]);
            }

            return result;
        }

        /// <summary>
        /// Метод который непосредственно удаляет комбинации на поле и формирует статистику, сохраняя ее в объекте ResultDestructionPattern
        /// </summary>
        public List<ResultDestruction> DestructPatterns(Field field, List<DetectedPattern> dp, List<Point> lastUsingPoints)
		{
            List<ResultDestruction> rd = new List<ResultDestruction>();
            // Clearing first lets conversions made earlier in this loop protect their cells from
            // the later patterns in dp.
            _rcl.Clear();
            for (int i = 0; i < dp.Count; i++)
            {
                ResultDestructionPattern resultPattern = new ResultDestructionPattern(null,null,dp[i].Name);
                List<GameObjectPosition> rr = RemoveSequence(field, dp[i].SequenceInField);

                for (int j = 0; j < rr.Count; j++)
                {
                    resultPattern.AddGameObject(rr[j]);
                }
                
                // The board is attached after this pattern's removal but before its conversion.
                resultPattern.AddFieldAfter(field);
                // When a conversion happens, the conversion result replaces the pattern record in
                // the list.
                resultPattern = Conversion(field, resultPattern, dp[i].ActivateConversion, lastUsingPoints);
            
                rd.Add(resultPattern);
            }

            List<ResultDestructionEffect> rde = DestructEffectProcess(field, _destroy.GetRange(0, _destroy.Count));
            for (int i = 0; i < rde.Count; i++)
            {
                rd.Add(rde[i]);
            }

            return rd;
		}

        /// <summary>
        /// FlowConversionNewNew returns null when no conversion applies, and then the original
        /// record is kept. Otherwise the new combo's position goes into _rcl.
        /// </summary>
        ResultDestructionPattern Conversion(Field field, ResultDestructionPattern rd, Point basePoint, List<Point> lastUsingPoints)
        {
            FlowConversionNewNew flowConversionNewNew = new FlowConversionNewNew();
            flowConversionNewNew.Init(null, lastUsingPoints);
            ResultConversion rc = flowConversionNewNew.Conversion(field, rd, basePoint);
            if (rc != null)
            {
                _rcl.Add(rc.Combo);   
            }
            
            return rc == null ? rd : rc;
        }
        #endregion

        #region Используемые методы процесса уничтожения объектов на поле

        /// <summary>
        /// Процессинг эффекта уничтожения
        /// </summary>
        public List<ResultDestructionEffect> DestructEffectProcess(Field field, List<GameObjectPosition> destroyObject)
        {
            // Each pass handles one wave. Objects removed during a wave land in _destroy and
            // become the next wave's input. For example, a blast that clears a second blast object
            // causes one more pass, and the loop stops when a pass removes nothing.
            List<ResultDestructionEffect> rde = new List<ResultDestructionEffect>();
            do
            {
                _destroy.Clear();
                List<ResultDestructionEffect> rer = DestructEffect(field, destroyObject);
                for (int i = 0; i < rer.Count; i++)
                {
                    rde.Add(rer[i]);
                }

                // A copy is taken so the next pass's Clear does not empty its own input.
                destroyObject = _destroy.GetRange(0, _destroy.Count);
            }
            while (_destroy.Count > 0);

            return rde;
        } 

        /// <summary>
        /// Уничтожение объектов непосредственно на поле
        /// </summary>
        public List<ResultDestructionEffect> DestructEffect(Field field, List<GameObjectPosition> destroyObject)
        {
            GOBDestroy gobd;
            ResultDestructionEffect rde = null;
            List<ResultDestructionEffect> results = new List<ResultDestructionEffect>();
            List<GameObjectPosition> rdpoints;
            DamageController dController = new DamageController();
            List<Point> points = null;
            ResultDestructionEffect rd = null;
            // A fresh list is made, so only objects removed in this call are queued for the next
            // wave.
            _destroy = new List<GameObjectPosition>();
            
            for (int i = 0; i < destroyObject.Count; i++)
            {
                points = null;
                rde = null;
                // Objects with no destroy behaviour are skipped, as are those standing at a
                // held-back position.
                gobd = destroyObject[i].GameObject.Destroy();

                if (gobd == null)
                {
                    continue;
                }

                if (IsStopEffect(destroyObject[i].Point))
                {
                    continue;
                }

                // A "simple" object damages nearby cells. A removal record is made only when it
                // reaches at least one neighbour, and any direct-damage result on its own cell is
                // added on its own.
                if (gobd.Type == "simple")
                {
                    points = dController.TakingDamageNearly(destroyObject[i], field);
                    if (points.Count > 0)
                    {
                        rde = new ResultDestructionLevel(null,null);
                    }
                    rd = dController.TakingDamageDirect(destroyObject[i], field);
                    if (rd != null)
                    {
                        results.Add(rd);
                    }
                }
                
                // A combo type runs its destroy behaviour, then gives direct damage to every cell
                // it hits, with the initiating object passed along.
                if (DestroyType.IsDestroyCombo(gobd.Type))
                {
                    gobd.Start(field, destroyObject[i].Point);
                    points = gobd.DestroyItems;
                    rde = new ResultDestructionEffect(null,null);

                    for (int j = 0; j < points.Count; j++)
                    {
                        rd = dController.TakingDamageDirect(points[j], destroyObject[i], field);
                        if (rd == null)
                        {
                            continue;
                        }
                        results.Add(rd);       
                    }
                    
                }

                // No points or no record means nothing is removed for this object.
                if (points == null || rde == null)
                {
                    continue;
                }
                rdpoints = RemoveSequence(field, points);

                // A record with no removed cells is dropped unless the initiator's name is a combo
                // type, so that combo activations are still reported.
                if (rdpoints.Count == 0 && !ComboType.IsCombo(destroyObject[i].GameObject.BaseProperties.Name))
                {
                    continue;
                }
                rde.AddInitiator(new GameObjectPosition(destroyObject[i].GameObject, destroyObject[i].Point));
                rde.AddListObjects(rdpoints);
                results.Add(rde);
            }

            // After all objects are handled, one search over the board checks for covered items
            // that have become destructible. If any are found, its records are appended.
            FlowSearchDestructCovered fdc = new FlowSearchDestructCovered();
            
            fdc.Start(field);
            if (fdc.IsDestruct)
            {
                fdc.AddResultDestruction(results);
            }
            return results;
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Points in _rcl, and cells DamageToCell declines, give no entry. The result order follows
        /// points.
        /// </summary>
        private List<GameObjectPosition> RemoveSequence(Field field, List<Point> points)
        {
            List<GameObjectPosition> result = new List<GameObjectPosition>();

            for (int i = 0; i < points.Count; i++)
            {
                if (IsPointNewCombo(points[i]))
                {
                    continue;
                }
                GameObjectPosition go = DamageToCell(field, points[i]);
                if (go == null)
                {
                    continue;
                }
                result.Add(go);
            }
            
            return result;
        }
        
        private GameObjectPosition DamageToCell(Field field, Point point)
        {
            // Cells that are empty or destruct-empty yield null, as do objects with no destroy
            // behaviour.
            Cell cell = field.GetCell(point);
            GameObject go = cell.GetMainElement();
            if (cell.IsDestructEmpty || cell.IsEmpty)
            {
                return null;
            }

            if (go.Destroy() == null)
            {
                return null;
            }
            // The clone and point copy are taken before any change, so the record holds the
            // object's state before the hit.
            GameObjectPosition r = new GameObjectPosition((GameObject)go.Clone(), (Point)point.Clone());
            // An object whose id contains "w", outside _stopEffect, first asks
            // FlowDestructionSquare. When CanDestroy is false, the flow is processed and the
            // object is queued for the effect wave, but it is neither removed nor listed here.
            if (go.BaseProperties.Id.IndexOf("w") != -1 && !IsStopEffect(point))
            {
                FlowDestructionSquare fds = new FlowDestructionSquare(go);
                
                if (!fds.CanDestroy())
                {
                    fds.Process();
                    _destroy.Add(r);
                    return null;
                }
            }
            // For a levelled object, one level is taken off and the record becomes a
            // GameObjectPositionLevel built on the live object. If CurLevel is still above zero,
            // for example 1, the object stays on the board and is not queued.
            if (go.HasProperty("level"))
            {
                GOPLevel gopl = GOPProxy.GetGOPLevel(go);
                gopl.RemoveLevel();
                GameObjectPositionLevel gopLevel = new GameObjectPositionLevel(go, r.Point);
                r = gopLevel;
                if (gopl.CurLevel > 0)
                {
                    return r;
                }
            }
            // Only objects that are really removed enter _destroy, and then their layer 5 is
            // cleared.
            _destroy.Add(r);                          
            
            DestructHard.RemoveItemFromField(field, point, 5);
            return r;
        }   
    
        /// <summary>
        /// Matching is by position only, and null entries are ignored.
        /// </summary>
        bool IsStopEffect(Point p)
        {
            if (_stopEffect == null)
            {
                return false;
            }
            for (int i = 0; i < _stopEffect.Count; i++)
            {
                if (_stopEffect[i] == null)
                {
                    continue;
                }
                if (Point.Equals(_stopEffect[i].Point, p))
                {
                    return true;
                }
            }
            return false;
        }

        bool IsPointNewCombo(Point p)
        {
            for (int i = 0; i < _rcl.Count; i++)
            {
                if (Point.Equals(_rcl[i].Point, p))
                {
                    return true;
                }
            }
            return false;
        }

        
        #endregion
    }
}
