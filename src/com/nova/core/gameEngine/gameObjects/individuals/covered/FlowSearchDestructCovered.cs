/*
 * Checks the stored covered composites and, when none of a composite's cells still holds its
 * target cover object, clears it. For such a composite, Start snapshots the field, removes every
 * part from the live field, drops the pack and composite from storage, and records a destruction
 * result built from the snapshot. AddResultDestruction copies the collected results into a
 * caller's list, and IsDestruct tells whether any were found.
 */
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.field.destruction;
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using com.nova.core.utils;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.individuals.covered
{
    class FlowSearchDestructCovered
    {
        private Field _field;
        /// <summary>
        /// Results gathered by Start; entries from every Start call on this instance accumulate
        /// here.
        /// </summary>
        private List<ResultDestructionEffect> _rdl;

        public FlowSearchDestructCovered()
        {
            _rdl = new List<ResultDestructionEffect>();
        }

        /// <summary>
        /// Appends rather than replaces, so the caller's list keeps its own entries.
        /// </summary>
        public void AddResultDestruction(List<ResultDestructionEffect> rdel)
        {
            for (int i = 0; i < _rdl.Count; i++)
            {
                rdel.Add(_rdl[i]);
            }
        }

        public void Start(Field field)
        {
            _field = field;
            for (int i = 0; i < CoveredStorage.Instance.CoveredObjects.Count; i++)
            {
                CoveredPack cp = CoveredStorage.Instance.CoveredObjects[i];
                // Only composite packs are checked; single covered objects are left in storage
                // here.
                if (!cp.IsComposite) { continue; }
                if (!CheckComposite(cp)) { continue; }
                // The snapshot is taken before RemoveCovered, so AddDestruction reads the parts
                // from the snapshot rather than from the field after removal.
                Field fieldClone = _field.FieldClone;
                RemoveCovered(cp, i);
                // RemoveCevered drops the pack at i and shifts the next one into i, so the index
                // steps back to avoid skipping it.
                i--;
                AddDestruction(fieldClone, cp);
            }
        }
        /// <summary>
        /// If the composite is uncovered, returns true
        /// </summary>
        /// <param name="cp">target</param>
        private bool CheckComposite(CoveredPack cp)
        {
            // Counts part cells that no longer hold the target cover object. For example, four
            // parts with one still covered give a count of 3, not 4, so the result is false. A
            // composite with no parts counts 0 of 0 and returns true.
            Point p;
            Composite comp = cp.Composite;
            string targetId = cp.TargetId;
            int count = 0;
            for (int j = 0; j < comp.Parts.Count; j++)
            {
                p = comp.Parts[j];
                if (_field.GetCell(p).GetObjectById(targetId) == null) { count++; }
            }
           
            return count == comp.Parts.Count;
        }

        private void RemoveCovered(CoveredPack cp, int index)
        {
            Composite comp = cp.Composite;
            for (int j = 0; j < comp.Parts.Count; j++)
            {
                Point p = comp.Parts[j];
                DestructHard.RemoveItemFromField(_field, p, 2);
            }
            CoveredStorage.Instance.RemoveCevered(index);
        }

        private void AddDestruction(Field f, CoveredPack cp)
        {
            ResultDestructionEffect rdel = new ResultDestructionEffect(null, null);
            for (int k = 0; k < cp.Composite.Parts.Count; k++)
            {
                Point p = cp.Composite.Parts[k];
                // Each recorded object is the composite's object read from the snapshot cell,
                // paired with a cloned point.
                rdel.AddGameObject(new GameObjectPosition(f.GetCell(p).GetObjectById(cp.Composite.IdObject), p.ClonePoint));
            }
            _rdl.Add(rdel);
        }


        public bool IsDestruct { get { return _rdl.Count > 0; } }
    }
}
