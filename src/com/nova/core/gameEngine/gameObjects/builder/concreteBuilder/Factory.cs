/*
 * Builds prototype game objects from contracts and hands out clones of them on request.
 * CreateObjects turns each contract into one prototype, or into one per colour number when the
 * contract has a colour range. Properties and behaviours are attached by reflecting over the
 * contract's non-null members, and the contract is kept for later colour lookups. GetGameObject
 * resolves an id through four lookups in turn (exact id, level, composite with a numeric suffix,
 * marker prefix) and returns a clone or null. CreateObjects must run first; until then both lists
 * are empty and every lookup finds nothing.
 */
using com.nova.core.dataContract.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.behavior;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.takingDamage;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.builder.concreteBuilder
{
    class Factory
    {
        /// <summary>
        /// Prototypes built by CreateObjects; every public lookup returns a clone of one of these
        /// rather than the stored object.
        /// </summary>
        private List<GameObject> _gameObject;
        /// <summary>
        /// Contracts in the order given to CreateObjects; only GetRandomGameObjectByType reads
        /// them, to find colour ranges.
        /// </summary>
        private List<GOContract> _contracts;

       
        public Factory()
        {
            _gameObject = new List<GameObject>();
            _contracts = new List<GOContract>();
        }



        /// <summary>
        /// Tries the lookups in a fixed order and returns the first hit, so an exact id wins over a
        /// level, composite or marker reading of the same string. For "ab12" with no such stored id
        /// it tries a level named "ab12", then object "ab1" with shape 2, then "ab" with shape 12,
        /// and skips the marker step because the length is not 3. Returns null when all fail.
        /// </summary>
        public GameObject GetGameObject(string itemId)
        {
            GameObject go = null;
            // Поиск по id в базе
            for (int i = 0; i < _gameObject.Count; i++)
            {
                // The first prototype with a matching id wins; later ones with the same id are
                // never reached.
                if(_gameObject[i].BaseProperties.Id.Equals(itemId))
                {
                    go = (GameObject)_gameObject[i].Clone();
                    break;
                }
            }
            if(go != null) { return go; }
            // Поиск по уровню
            go = GetLevelFromObject(itemId);
            if (go != null) { return go; }
            // Создание композита
            go = GetCompositeObject(itemId);
            if(go != null) { return go; }
            // Создание маркера
            go = GetObjectWithMarker(itemId);
            if(go != null) { return go; }
            return null;
        }

        /// <summary>
        /// Поиск объекта по уровню из базы объектов
        /// </summary>
        /// <param name="itemId">Id проверяемого объекта</param>
        /// <returns>Найденный объект</returns>
        private GameObject GetLevelFromObject (string itemId)
        {
            for (int i = 0; i < _gameObject.Count; i++)
            {
                // Prototypes for which GOPProxy gives no level are skipped.
                GOPLevel level = GOPProxy.GetGOPLevel(_gameObject[i]);
                if (level == null) { continue; }
                if(level.HasLevel(itemId))
                {
                    GameObject go = (GameObject)_gameObject[i].Clone();
                    // The level is fetched again from the clone and set there, so the chosen level
                    // is applied to the returned object.
                    level = (GOPLevel)go.GetProperty("level");
                    level.SetCurLevel(itemId);
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Создания композитного объекта
        /// </summary>
        /// <param name="itemId">Id, по которому ищем составной объект</param>
        /// <returns>Составной объект</returns>
        private GameObject GetCompositeObject(string itemId)
        {
            string itemName;
            string itemNum;
            GameObject go;
            // Попытка отделить id и number(1-х значное число)
            itemName = itemId.Substring(0, itemId.Length - 1);
            itemNum = itemId.Substring(itemId.Length - 1, 1);
            // For "ab12" this first tries object "ab1" with shape "2"; only if that fails does it
            // go on to "ab" with "12".
            go = GetCompByNum(itemName, itemNum);
            if (go != null) { return go; }
            // Попытка отделить id и number(2-х значное число)
            if (itemId.Length < 2) { return null; }
            itemName = itemId.Substring(0, itemId.Length - 2);
            itemNum = itemId.Substring(itemId.Length - 2, 2);
            return GetCompByNum(itemName, itemNum);
        }

        /// <summary>
        /// Создает объект с фишкой Marker
        /// </summary>
        /// <param name="itemId">Запрашиваемый id объекта</param>
        /// <returns>Объект с фишкой Marker</returns>
        private GameObject GetObjectWithMarker(string itemId)
        {
            // Only three-character ids qualify: one prefix character followed by a two-character
            // stored id, whose clone is returned with a GOPMarker added.
            if(!(itemId.Length == 3)) { return null; }
            // The first character is compared with GOPMarker.ADD_TO_ID[0]; the remaining two
            // characters are the stored id to look up.
            if(!GOPMarker.ADD_TO_ID[0].Equals(itemId[0])) { return null; }
            itemId = itemId.Substring(1, 2);
            GameObject go = null;
            for (int i = 0; i < _gameObject.Count; i++)
            {
                if (_gameObject[i].BaseProperties.Id.Equals(itemId))
                {
                    go = (GameObject)_gameObject[i].Clone();
                    break;
                }
            }
            if(go == null) { return null; }
            // The marker is added only to the clone, after a match is found.
            go.AddProperty(new GOPMarker());
            return go;
        }

        /// <summary>
        /// Ищет составной объект по номеру
        /// </summary>
        /// <param name="item">Id объекта в базе данных</param>
        /// <param name="num">Необходимый номер(фигура объекта)</param>
        /// <returns>Найденный объект</returns>
        private GameObject GetCompByNum(string item, string num)
        {
            int numI = 0;
            // A suffix that is not an integer ends this attempt with null, for example "ab" split
            // into "a" and "b".
            if(!int.TryParse(num, out numI)) { return null; }
            for (int i = 0; i < _gameObject.Count; i++)
            {
                if(!_gameObject[i].BaseProperties.Id.Equals(item)) { continue; }
                // Only a prototype with this exact id that also has a composite property
                // qualifies; others with the same id are passed over.
                GOPComposite go = (GOPComposite)_gameObject[i].GetProperty("composite");
                if (go == null) { continue; }
                GameObject o = (GameObject)_gameObject[i].Clone();
                go = (GOPComposite)o.GetProperty("composite");
                // The shape number goes onto the clone's composite property. For example, "gem12"
                // split into "gem" and "12" sets ItemId to 12, and CompositeStorage later groups
                // parts by this number.
                go.ItemId = numI;
                return o;
            }
            return null;
        }

        /// <summary>
        /// Get instance(clone) of game object. Random or by type in json
        /// </summary>
        /// <param name="itemName"></param>
        public GameObject GetRandomGameObjectByType(string itemName = null)
        {
            // With no name, any stored prototype may be chosen, including non-colour ones; at
            // least one prototype must exist for the index to be valid.
            if (itemName == null)
            {
                // Returns a clone so the stored prototype is not changed by the caller.
                int randomItemId = GameObjectBuilder.random.Next(0, _gameObject.Count);
                return (GameObject)_gameObject[randomItemId].Clone();
            } else
            {
                string item = itemName;
                // Finds the first contract with this name that has a colour range and appends a
                // random colour number. For example, "gem" with From "1" and To "3" becomes
                // "gem1", "gem2" or "gem3". If no contract matches, the bare name goes to
                // GetGameObject.
                for (int i = 0; i < _contracts.Count; i++)
                {
                    if (_contracts[i].BaseProperties.Name.Equals(itemName) && _contracts[i].AddProperties.color != null)
                    { 
                        // From and To must be integer strings; int.Parse throws FormatException
                        // otherwise.
                        int from = int.Parse(_contracts[i].AddProperties.color.From);
                        int to = int.Parse(_contracts[i].AddProperties.color.To);
                        // Colour 0 is never drawn. To is included, as in CreateColorItem, so From
                        // "0", To "6" gives suffixes 1 to 6.
                        if (from == 0) { from = 1; }
                        item += GameObjectBuilder.random.Next(from, to + 1).ToString();
                        break;
                    }
                }
                // The composed id is resolved through the usual lookup chain, so the result may be
                // null.
                return GetGameObject(item);
                
            }
        }
        /// <summary>
        /// Builds prototypes in list order and records every contract, with or without colour. Each
        /// call appends and nothing is cleared, so prototypes from earlier calls stay reachable and
        /// keep priority in id lookups.
        /// </summary>
        public void CreateObjects(List<GOContract> gameObjectsContract)
        {
            for (int i = 0; i < gameObjectsContract.Count; i++)
            {
                // A colour range yields several prototypes; otherwise exactly one is built from
                // the contract's own id.
                if (gameObjectsContract[i].AddProperties.color != null)
                {
                    CreateColorItem(gameObjectsContract[i]);
                }
                else
                {
                    CreateDefaultItem(gameObjectsContract[i]);
                }
                _contracts.Add(gameObjectsContract[i]);
            }
        }

        /// <summary>
        /// Makes one prototype per number from From to To inclusive, each id being the contract
        /// name plus the number. For example, name "gem" with From "1" and To "3" gives gem1, gem2
        /// and gem3 carrying GOPColor "1", "2" and "3". The contract's own id is not used, and if
        /// To is below From nothing is built.
        /// </summary>
        private List<GameObject> CreateColorItem(GOContract contract)
        {
            List<GameObject> objects = new List<GameObject>();
            int from = int.Parse(contract.AddProperties.color.From);
            int to = int.Parse(contract.AddProperties.color.To);
            for (int i = from; i <= to; i++)
            {

                GOBaseProperties baseProperties = new GOBaseProperties(contract.BaseProperties.Name + i, contract.BaseProperties.Name, contract.BaseProperties.Type, contract.BaseProperties.Figure, contract.BaseProperties.Layer, contract.BaseProperties.LevelLife, contract.BaseProperties.Reshuffle);
                GameObject gameObject = new GameObject(baseProperties);
                gameObject.AddProperty(new GOPColor(i.ToString()));


                // Reflection walks every public property of AddProperties, and each non-null one
                // except colour becomes a property through CreateProperty. The property's name is
                // the key, so contract member names must match the case labels there.
                foreach (var prop in contract.AddProperties.GetType().GetProperties())
                {
                    if (prop.GetValue(contract.AddProperties, null) == null) { continue; }                    
                    if (prop.Name.Equals("color")) { continue; }
                    gameObject.AddProperty(CreateProperty(contract, prop.Name));
                }
                
                // Each non-null behaviour member becomes a behaviour bound to this prototype.
                foreach (var prop in contract.Behavior.GetType().GetProperties())
                {
                    if (prop.GetValue(contract.Behavior, null) == null) { continue; }
                    gameObject.AddBehavior(CreataBehavior(contract, prop.Name, gameObject));
                }
                objects.Add(gameObject);
                // Stored as a prototype at once, so later lookups can find it.
                _gameObject.Add(gameObject);
            }

            return objects;
        }

        //create game object default behavior and properties
        private GameObject CreateDefaultItem(GOContract contract)
        {
            GOBaseProperties baseProperties = new GOBaseProperties(contract.BaseProperties.Id, contract.BaseProperties.Name, contract.BaseProperties.Type, contract.BaseProperties.Figure, contract.BaseProperties.Layer, contract.BaseProperties.LevelLife, contract.BaseProperties.Reshuffle);
            GameObject gameObject = new GameObject(baseProperties);

            // Colour is not skipped here, but this path runs only when colour is null, so the null
            // check already excludes it.
            foreach (var prop in contract.AddProperties.GetType().GetProperties())
            {
                if (prop.GetValue(contract.AddProperties, null) == null) { continue; }
                gameObject.AddProperty(CreateProperty(contract, prop.Name));
            }
            
            // A contract without a Behavior object gets no behaviours.
            if (contract.Behavior != null)
            {
                foreach (var prop in contract.Behavior.GetType().GetProperties())
                {
                    if (prop.GetValue(contract.Behavior, null) == null) { continue; }
                    gameObject.AddBehavior(CreataBehavior(contract, prop.Name, gameObject));
                }
            }
            
            _gameObject.Add(gameObject);

            return gameObject;
        }

        /// <summary>
        /// Maps a behaviour member name to a new behaviour; any name without a case returns null.
        /// </summary>
        private GOBehavior CreataBehavior(GOContract contract, string name, GameObject go)
        {
            GOBehavior gob = null;
            switch (name)
            {
                case "destroy":
                    gob = CreateDestroy.GetDestroy(contract.Behavior.destroy, go);
                    break;
                case "takingDamage":
                    gob = new GOBTakingDamage(contract.Behavior.takingDamage.Type);
                    break;
            }

            return gob;
        }

        /// <summary>
        /// Maps an AddProperties member name to a new property, reading that member's settings
        /// where the property needs them; any name without a case returns null.
        /// </summary>
        private GOProperty CreateProperty(GOContract goc, string name) 
        {
            GOProperty gop = null;
            switch (name)
            {
                case "freeGravitation":
                    gop = new GOPFreeGravitation();
                    break;
                case "inCombination":
                    gop = new GOPInCombination(goc.AddProperties.inCombination.With);
                    break;
                case "swap":
                    gop = new GOPSwap();
                    break;
                case "invisible":
                    gop = new GOPInvisible();
                    break;
                case "staticItem":
                    gop = new GOPStatic();
                    break;
                case "lockWay":
                    gop = new GOPLockWay();
                    break;
                case "single":
                    gop = new GOPSingle();
                    break;
                case "level":
                    gop = new GOPLevel(goc.AddProperties.level.levels);
                    break;
                case "composite":
                    // A composite property starts at shape 0; GetCompByNum sets the real number on
                    // clones.
                    gop = new GOPComposite(0);
                    break;
                case "covered":
                    gop = new GOPCovered(goc.AddProperties.covered.target);
                    break;
                case "moveTact":
                    gop = new GOPMoveTact(goc.AddProperties.moveTact.tactStep);
                    break;
            }
            return gop;
        }
    }
}
