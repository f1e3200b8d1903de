/*
 * Holds a level's ordered list of Target objects and derives overall progress from it. Complete
 * and Percent aggregate across all targets, Clone copies the list, and TypeTarget classifies the
 * level by its first target.
 */
using System;
using System.Collections.Generic;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.field.targets
{
    public class LevelTargets : ICloneable, IPrint
    {
        private List<Target> _targets;

        public LevelTargets()
        {
            _targets = new List<Target>();
        }

        public void AddTarget(Target target)
        {
            _targets.Add(target);
        }

        public bool Complete
        {
            get
            {
                // An empty list is not complete; otherwise every target must report Complete.
                if (Targets.Count == 0) return false;
                int count = 0;
                for(int i=0;i<Targets.Count;i++)
                {
                    if(Targets[i].Complete) count++;
                }
                return count == Targets.Count;
            }
        }

        public object Clone()
        {
            LevelTargets lt = new LevelTargets();

            for(int i=0;i<Targets.Count;i++)
            {
                // Each copy carries id, count, index and progress, but Target.Clone copies neither
                // the object-id collection nor the composite ids already seen.
                lt.AddTarget(Targets[i].CloneTarget);
            }

            return lt;
        }

        public LevelTargets CloneTargets
        {
            get
            {
                return (LevelTargets)Clone();
            }
        }

        public List<Target> Targets
        {
            get
            {
                return _targets;
            }
        }

        public double Percent
        {
            get
            {
                // Returns the share still to do, using capped progress so that overshooting one
                // target cannot cover for another. Example: targets at 3/5 and 7/5 give val 3+5=8
                // and max 10, so the result is 100-80=20. With no targets, 0*100/0 in double
                // arithmetic yields NaN.
                int val = 0;
                int max = 0;

                for (int i = 0; i < Targets.Count; i++)
                {
                    val += Targets[i].CurrentTargetZeroing;
                    max += Targets[i].CountTarget;
                }
                return 100d - (val * 100d) / max;
            }
        }

        public List<string> GetTargetObjectsIds()
        {
            List<string> ids = new List<string>();
            List<string> tmp = new List<string>();

            for(int i=0;i<Targets.Count;i++)
            {
                // Ids that appear in more than one target are kept as duplicates.
                tmp = Targets[i].GetCollectionIds();
                for(int j=0;j<tmp.Count;j++)
                {
                    ids.Add(tmp[j]);
                }
            }

            return ids;
        }

        public string Print()
        {
            string s = "-------- targets ---------";
            s += "\n";
            int val = 0;
            int max = 0;

            for(int i=0;i<Targets.Count;i++)
            {
                val += Targets[i].CurrentTargetZeroing;
                max += Targets[i].CountTarget;
            }
            s += "common: " + val + "/" + max;
            s += "  " + Percent + "%";
            s += "\n";

            string sTargets = string.Empty;
            for(int i=0;i<Targets.Count;i++)
            {
                sTargets += Targets[i].Print();
                sTargets += "\n";
            }

            s += sTargets;
            s += "\n";

            // Percent is the share remaining, so this last line shows the share achieved.
            s += 100-Percent + "%";

            return s;
        }

        public string TypeTarget
        {
            get
            {
                // Only the first target decides. An id that is not in TargetType.TARGETS_ARR, such
                // as "g", yields null.
                if (Targets.Count == 0) return TargetType.EMPTY;
                return TargetType.GetTargetType(Targets[0]);
            }
        }

    }
}
