/*
 * Credits destroyed or converted game objects to the current level's targets. Each object is
 * tested against every target, so one object can count toward several. Within one target, a direct
 * id match is tried first, then the object's old level, then its marker id. Each credit writes the
 * target's index back onto the object, and CheckDestruction then reports whether all targets are
 * done.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.match.match3Events.combo;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.field.targets
{
    class FlowSetTargetsElements
    {
        private LevelTargets _levelTargets;


        public FlowSetTargetsElements()
        {
            // Targets are read once here, so an instance serves whichever level is loaded when it
            // is created.
            _levelTargets = Game.Instance.Match3.FieldLevel.Targets;
        }

        public bool CheckDestruction(List<ResultDestruction> rdl)
        {
            for(int i=0;i<rdl.Count;i++)
            {
                for(int j=0;j<rdl[i].GameObjectDestruction.Count;j++)
                {
                    CheckFromTargets(rdl[i].GameObjectDestruction[j]);
                }
            }
            return _levelTargets.Complete;
        }

        public void CheckConversion(List<Result> lrcc)
        {
            for(int j=0;j<lrcc.Count;j++)
            {
                // Every result is cast to ResultConversionComboMulti, so any other Result type
                // throws InvalidCastException.
                ResultConversionComboMulti rccm = (ResultConversionComboMulti)lrcc[j];

                for(int k=0;k<rccm.Objects.Count;k++)
                {
                    CheckFromTargets(rccm.Objects[k]);
                }

            }
        }

        public void CheckFromTargets(ITargetSet obj)
        {
            for(int i=0;i<_levelTargets.Targets.Count;i++)
            {
                // When an object matches several targets, the index written by the last matching
                // target is the one that remains.
                CheckObject(_levelTargets.Targets[i], obj);
            }
        }

        //суда прийдет уже GO
        private void CheckObject(Target target,ITargetSet obj)
        {
            GameObjectPosition GOP = obj.GetGameObject();
       
            // Parts of one composite share a head, so counting by the head's IdFull credits a
            // composite only once. AddComposite ignores a head already seen, but the index is
            // still written.
            if (target.IsCollection(GOP.BP.Id))
            {
                GOPComposite gopc = GOPProxy.GetGOPComposite(GOP.GameObject);

                if (gopc!=null)
                {
                    target.AddComposite(gopc.Head.IdFull);
                }
                
                else
  
                    target.AddTarget(1);

                obj.SetTargetIndex(target.Index);
                return;
            }

            // The level and marker checks run only when the id did not match.
            if (CheckLevel(target, obj)) return;

            if (CheckMarker(target, obj)) return;
        }

        private bool CheckLevel(Target target, ITargetSet obj)
        {
            // Only level-position objects are tested, and they are matched by the level they had
            // before the change.
            if (obj.GetGameObject() is GameObjectPositionLevel)
            {
                GameObjectPositionLevel gopl = (GameObjectPositionLevel)obj.GetGameObject();

                if (target.IsCollection(gopl.OldLevel))
                {
                    target.AddTarget(1);
                    gopl.SetTargetIndex(target.Index);
                    return true;
                }
            }

            return false;
        }

        private bool CheckMarker(Target target, ITargetSet obj)
        {
            string marker = GOPProxy.GetIdWithMarker(obj.GetGameObject().GameObject);

            // With no marker id there is nothing to match.
            if (marker == null) return false;

            if (target.IsCollection(marker))
            {
                target.AddTarget(1);
                obj.SetTargetIndex(target.Index);
                return true;
            }

            return false;
        }




    }
}
