/*
 * Describes one multi-cell object on the field: a running id, a shape number, the object id, a
 * layer, a movable flag and the points it covers. Points are added one at a time and any point
 * already present is refused, so each cell appears once. Clone builds a copy that holds ClonePoint
 * copies of the points.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.individuals.composite
{
    public class Composite : ICloneable
    {
        private int _idComposite;
        private int _numIter;
        private string _idObject;
        private bool _isMovable;
        private int _layer;
        private List<utils.Point> _parts;

        public Composite(int id, int numIter, string idObject, int layer)
        {
            _idComposite = id;
            _numIter = numIter;
            _idObject = idObject;
            _layer = layer;
            _parts = new List<utils.Point>();
        }
        
        //Add part of game object
        public bool AddPart(utils.Point point)
        {
            // Returns false for a duplicate point, so callers can tell whether the cell was new.
            if(HasPart(point)) { return false; }
            _parts.Add(point);
            return true;
        }

        //Has parh on this point
        public bool HasPart(utils.Point point)
        {
            for (int i = 0; i < _parts.Count; i++)
            {
                if (Equal(_parts[i], point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only set, never cleared here; CompositeStorage calls it for objects with a moveTact
        /// property, and Clone carries it over.
        /// </summary>
        public void InitMovable()
        {
            _isMovable = true;
        }

        private bool Equal(utils.Point point1, utils.Point point2)
        {
            return utils.Point.Equals(point1, point2);
        }
        

        public Composite CloneComposite
        {
            get { return (Composite)Clone(); }
        }

        public object Clone()
        {
            // Copies id, shape number, object id, layer, movable flag and cloned points. The movable
            // flag is not passed to the constructor.
            Composite comp = new Composite(IdComposite, NumIter, IdObject, Layer);
            comp._isMovable = _isMovable;
            for (int i = 0; i < _parts.Count; i++)
            {
                comp.AddPart(_parts[i].ClonePoint);
            }
            return comp;
        }

        public bool IsMovable
        {
            get { return _isMovable; }
        }

        public int IdComposite
        {
            get { return _idComposite; }
        }

        public int NumIter
        {
            get { return _numIter; }
        }

        public string IdObject
        {
            get { return _idObject; }
        }

        /// <summary>
        /// Returns the live list, so changes made through it affect this composite.
        /// </summary>
        public List<utils.Point> Parts
        {
            get { return _parts; }
        }

        /// <summary>
        /// Joins object id and shape number; for example "ab" and 12 give "ab12", the same form
        /// that Factory.GetGameObject splits back apart.
        /// </summary>
        public string IdFull
        {
            get { return IdObject + NumIter ; }
        }

        public int Layer
        {
            get { return _layer; }
        }
    }


}
