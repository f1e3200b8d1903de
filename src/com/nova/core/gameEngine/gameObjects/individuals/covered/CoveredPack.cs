/*
 * Bundles one covered object with what covers it: the hidden object, the cover object in the same
 * cell, the cell's point and the target id from the hidden object's covered property. When the
 * hidden object also has a composite property, the composite from that property's Head is kept.
 * Composites must therefore be registered in CompositeStorage first for it to be found.
 */
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.gameObjects.individuals.covered
{
    class CoveredPack
    {
        private Composite _composite;
        private GameObject _hideObj;
        private GameObject _coverObj;
        private Point _point;
        private string _targetId;


        public CoveredPack(GameObject hideObj, GameObject coverObj, Point point)
        {
            _composite = null;
            _hideObj = hideObj;
            _coverObj = coverObj;
            _point = point;
            // hideObj must have a covered property, because the cast result is dereferenced at
            // once.
            _targetId = ((GOPCovered)hideObj.GetProperty("covered")).Target;
            InitComposite();
        }

        private void InitComposite()
        {
            GOPComposite gopComp = (GOPComposite)HideObject.GetProperty("composite");
            if (gopComp == null) { return; }
            _composite = gopComp.Head;
        }


        public bool IsComposite
        {
            get { return Composite != null ? true : false ; }
        }

        public Composite Composite
        {
            get { return _composite; }
        }

        public GameObject HideObject
        {
            get { return _hideObj; }
        }

        public GameObject CoverObj
        {
            get { return _coverObj; }
        }

        public Point Point
        {
            get { return _point; }
        }

        public string TargetId
        {
            get { return _targetId; }
        }
    }
}
