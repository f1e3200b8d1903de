/*
 * Resolves a swap of two combo pieces on the field into a set of cells to destroy. InitCombos must
 * succeed before Start, because it stores the field, swap point and both positioned pieces that
 * every later step reads. Start picks a handler from the first piece's name and then from the
 * second piece's name. Each handler gathers points and ends in one of two dispatch helpers, which
 * build a swap-combo destruction result through DestructionNew and hand it to
 * FlowDestructionConversion. The colour-based handlers first turn hit cells into new boosters and
 * dispatch a conversion event before the destruction.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.@field.conversion;
using com.nova.core.gameEngine.events.@field.destruction;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.match.match3Events.combo;
using com.nova.core.gameEngine.match.types;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.swap.swapCombo
{
    public class SwapCombo
    {
        private Field _field;
        /// <summary>
        /// Holds the pointLast argument, used as the centre of the line and area effects and as the
        /// effect point of every destruction result.
        /// </summary>
        private Point _point;
        private GameObjectPosition _combo1;
        private GameObjectPosition _combo2;

        public SwapCombo()
        {
        }

        /// <summary>
        /// Returns false and leaves the stored state untouched when either piece is not a combo;
        /// otherwise stores all four values for Start.
        /// </summary>
        public bool InitCombos(GameObjectPosition c1, GameObjectPosition c2, Point pointLast, Field field)
        {
            if (!IsSwap(c1.GameObject, c2.GameObject)) return false;

            _field = field;
            _point = pointLast;
            _combo1 = c1;
            _combo2 = c2;

            return true;
        }

        public bool IsSwap(GameObject go1, GameObject go2)
        {
            if (!ComboType.IsCombo(go1.BaseProperties.Name)) return false;
            if (!ComboType.IsCombo(go2.BaseProperties.Name)) return false;
            return true;
        }

        /// <summary>
        /// Relies on state from a successful InitCombos; if the first piece's name matches no case,
        /// no handler runs and nothing is dispatched.
        /// </summary>
        public void Start()
        {
            CheckTypeSwap();
        }

        private void CheckTypeSwap()
        {
            switch (_combo1.GameObject.BaseProperties.Name)
            {
                case "h":
                case "v":
                    SwapLine4();
                    break;
                case "w":
                    SwapLCombo();
                    break;
                case "mt":
                    SwapTCombo();
                    break;
                case "m5":
                    SwapMulti();
                    break;
            }
        }

        /// <summary>
        /// Each test is a separate if, not an else-if.
        /// </summary>
        private void SwapLine4()
        {
            if (ComboType.IsLine4(_combo2.GameObject.BaseProperties.Name))
            {
                Swap4on4();
            }
            if ("w" == _combo2.GameObject.BaseProperties.Name)
            {
                Swap4onL();
            }
            if ("mt" == _combo2.GameObject.BaseProperties.Name)
            {
                Swap4onT();
            }
            // Exchanging the fields puts the m5 piece in _combo1, which the multi handlers cast to
            // DestroyMulti while taking the colour from _combo2. This branch is last, so no later
            // test reads the exchanged fields.
            if ("m5" == _combo2.GameObject.BaseProperties.Name)
            {
                var p = _combo1;
                _combo1 = _combo2;
                _combo2 = p;


                SwapMultiWith4Line();
            }
        }

        private void SwapLCombo()
        {
            if (ComboType.IsLine4(_combo2.GameObject.BaseProperties.Name))
            {
                Swap4onL();
            }
            if ("mt" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapTonL();
            }
            if ("w" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapLonL();
            }
            // Same exchange as in SwapLine4, so that _combo1 holds the m5 piece.
            if ("m5" == _combo2.GameObject.BaseProperties.Name)
            {
                var p = _combo1;
                _combo1 = _combo2;
                _combo2 = p;

                SwapMultiWithLComb();
            }
        }

        private void SwapTCombo()
        {
            if (ComboType.IsLine4(_combo2.GameObject.BaseProperties.Name))
            {
                Swap4onT();
            }
            if ("mt" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapTonT();
            }
            if ("w" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapTonL();
            }
            // Same exchange, so that _combo1 holds the m5 piece.
            if ("m5" == _combo2.GameObject.BaseProperties.Name)
            {
                var p = _combo1;
                _combo1 = _combo2;
                _combo2 = p;

                SwapMultiWithTComb();
            }
        }

        /// <summary>
        /// Here _combo1 is already the m5 piece, so no exchange is needed.
        /// </summary>
        private void SwapMulti()
        {
            if (ComboType.IsLine4(_combo2.GameObject.BaseProperties.Name))
            {
                SwapMultiWith4Line();
            }
            if ("w" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapMultiWithLComb();
            }
            if ("mt" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapMultiWithTComb();
            }
            if ("m5" == _combo2.GameObject.BaseProperties.Name)
            {
                SwapMultiWithMulti();
            }
        }

        #region FieldModeCombo

        /// <summary>
        /// Collects the whole column through _point.X and the whole row through _point.Y, leaving
        /// out cells that CanDestroy rejects.
        /// </summary>
        private void Swap4on4()
        {
            List<Point> points = new List<Point>();

            Point point;

            for (int i = 0; i < _field.Height; i++)
            {
                point = new Point(_point.X, i);
                if (!CanDestroy(_field, point)) continue;

                points.Add(point);
            }

            for (int i = 0; i < _field.Width; i++)
            {
                point = new Point(i, _point.Y);
                if (!CanDestroy(_field, point)) continue;

                points.Add(point);
            }

            PrepeaToDestroy(points);
        }

        /// <summary>
        /// Clears a band three columns wide and a band three rows wide, both centred on the swap
        /// point and clamped to the field; for example, X=0 gives only columns 0 and 1.
        /// </summary>
        private void Swap4onL()
        {
            List<Point> points = new List<Point>();

            Point point;

            int iStart = _point.X - 1 < 0 ? 0 : _point.X - 1;
            int iEnd = _point.X + 1 >= _field.Width ? _field.Width - 1 : _point.X + 1;

            for (int i = iStart; i <= iEnd; i++)
            {
                for (int j = 0; j < _field.Height; j++)
                {
                    point = new Point(i, j);
                    if (!CanDestroy(_field, point)) continue;

                    points.Add(point);
                }
            }

            iStart = _point.Y - 1 < 0 ? 0 : _point.Y - 1;
            iEnd = _point.Y + 1 >= _field.Height ? _field.Height - 1 : _point.Y + 1;

            for (int i = iStart; i <= iEnd; i++)
            {
                for (int j = 0; j < _field.Width; j++)
                {
                    point = new Point(j, i);
                    // The row pass skips cells already taken by the column pass, so crossing cells
                    // appear once.
                    if (Point.Contains(points, point)) continue;
                    if (!CanDestroy(_field, point)) continue;

                    points.Add(point);
                }
            }

            PrepeaToDestroy(points);
        }

        /// <summary>
        /// Runs both pieces' own destroy behaviours from the swap point and merges their items.
        /// Each point of the second list, including both piece positions, is added only if it is
        /// not already present.
        /// </summary>
        private void Swap4onT()
        {
            _combo1.GameObject.Destroy().Start(_field, _point);
            List<Point> points1 = _combo1.GameObject.Destroy().DestroyItems;

            _combo2.GameObject.Destroy().Start(_field, _point);
            List<Point> points2 = _combo2.GameObject.Destroy().DestroyItems;

            points2.Add(_combo1.Point);
            points2.Add(_combo2.Point);

            for (int i = 0; i < points2.Count; i++)
            {
                if (!Point.Contains(points1, points2[i]))
                {
                    points1.Add(points2[i]);
                }
            }

            PrepeaToDestroy(points1);
        }

        /// <summary>
        /// Unlike Swap4onT, each behaviour starts from its own piece's position, and the merged
        /// points, including both piece positions, must also pass CanDestroy.
        /// </summary>
        private void SwapTonT()
        {
            GOBDestroy d0 = _combo1.GameObject.Destroy();
            d0.Start(_field, _combo1.Point);
            List<Point> list1 = d0.DestroyItems;

            GOBDestroy d20 = _combo2.GameObject.Destroy();
            d20.Start(_field, _combo2.Point);
            List<Point> list2 = d20.DestroyItems;

            list2.Add(_combo1.Point);
            list2.Add(_combo2.Point);

            for (int i = 0; i < list2.Count; i++)
            {
                if (Point.Contains(list1, list2[i])) continue;
                if (!CanDestroy(_field, list2[i])) continue;

                list1.Add(list2[i]);
            }

            PrepeaToDestroy(list1);
        }

        /// <summary>
        /// Covers the 5 by 5 square around the swap point, clamped to the field; for point (1,1) on
        /// an 8 by 8 field that is columns 0..3 and rows 0..3, 16 cells.
        /// </summary>
        private void SwapLonL()
        {
            List<Point> points = new List<Point>();

            Point point;

            int iStart = _point.X - 2 < 0 ? 0 : _point.X - 2;
            int iEnd = _point.X + 2 >= _field.Width ? _field.Width - 1 : _point.X + 2;

            int jStart = _point.Y - 2 < 0 ? 0 : _point.Y - 2;
            int jEnd = _point.Y + 2 >= _field.Height ? _field.Height - 1 : _point.Y + 2;

            for (int i = iStart; i <= iEnd; i++)
            {
                for (int j = jStart; j <= jEnd; j++)
                {
                    point = new Point(i, j);
                    if (!CanDestroy(_field, point)) continue;

                    points.Add(point);
                }
            }

            // The swap point is appended without a CanDestroy check.
            points.Add(_point);
            PrepeaToDestroy(points);
        }

        /// <summary>
        /// Both behaviours start from the swap point. Their items are copied with Clone and joined
        /// without removing repeats, and then both piece positions are appended.
        /// </summary>
        private void SwapTonL()
        {
            GOBDestroy d = _combo1.GameObject.Destroy();
            d.Start(_field, _point);
            List<Point> points = new List<Point>();

            for (int i = 0; i < d.DestroyItems.Count; i++)
            {
                points.Add((Point) d.DestroyItems[i].Clone());
            }

            d = _combo2.GameObject.Destroy();
            d.Start(_field, _point);

            for (int i = 0; i < d.DestroyItems.Count; i++)
            {
                points.Add((Point) d.DestroyItems[i].Clone());
            }

            points.Add(_combo1.Point);
            points.Add(_combo2.Point);
            PrepeaToDestroy(points);
        }

        /// <summary>
        /// Runs the m5 piece's DestroyMulti from the other piece's position, using that piece's
        /// colour. Each hit cell becomes a line booster of that colour, the conversions are
        /// reported, and then the hit cells are destroyed.
        /// </summary>
        private void SwapMultiWith4Line()
        {
            GOPColor color = (GOPColor) _combo2.GameObject.GetProperty("color");

            DestroyMulti destroyMulti = (DestroyMulti) _combo1.GameObject.Destroy();
            destroyMulti.InitColorObject(color);
            destroyMulti.Start(_field, _combo2.Point);
            List<ResultConversionComboMulti> conversions = new List<ResultConversionComboMulti>();


            List<Point> points = destroyMulti.DestroyItems;
            GameObject goHori = null;
            GameObject goVert = null;
            string boosterName;
            Cell cell = null;
            // Counts hit cells that are neither h nor v, starting at 1: the first such cell gets
            // an h booster, the second a v, and so on in turn.
            int logic = 1;
            for (int i = 0; i < points.Count; i++)
            {
                cell = _field.GetCell(points[i]);
                goHori = (GameObject) cell.GetMainElement().Clone();
                // A skipped cell is not converted, but it stays in points and is still destroyed.
                if (goHori.BaseProperties.Type == "сannonBooster") continue;

                // An existing h or v piece gets the opposite direction.
                if (goHori.BaseProperties.Name == "h")
                {
                    boosterName = "v" + color.Color;
                }
                else if (goHori.BaseProperties.Name == "v")
                {
                    boosterName = "h" + color.Color;
                }
                else
                {
                    if (logic % 2 == 0)
                    {
                        boosterName = "v" + color.Color;
                    }
                    else
                    {
                        boosterName = "h" + color.Color;
                    }

                    logic++;
                }

                goVert = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(boosterName);


                ResultConversionComboMulti conversion = new ResultConversionComboMulti(null, null);
                conversion.initCombos(_combo1, _combo2);
                // The cell is changed first, and the conversion then records clones of the old and
                // new objects.
                cell.ChangeMainElement(goVert);
                conversion.AddGameObject(new GameObjectConversion((GameObject) goHori.Clone(), (GameObject) goVert.Clone(), points[i]));
                conversions.Add(conversion);
            }

            Result result = new Result(null, null);
            ConversionEventData ced = new ConversionEventData(result);
            for (int i = 0; i < conversions.Count; i++)
            {
                ced.AddResult(conversions[i]);
            }

            FieldEvent fe = new FieldEvent(ced, null);
            DispatchEventConversion(fe);

            // _combo1.Point goes first because PrepeaToDestroyAfterConversion starts its matching
            // loop at index 1.
            points.Insert(0, _combo1.Point);
            PrepeaToDestroyAfterConversion(points);
        }

        /// <summary>
        /// First clears the destroyable cells of the other piece's colour. Then it adds every cell
        /// that DestroyMulti reports for a second colour, the first entry in ColorInField that
        /// differs; if none differs, color2 stays null.
        /// </summary>
        private void SwapMultiWithLComb()
        {
            GOPColor color = (GOPColor) _combo2.GameObject.GetProperty("color");


            DestroyMulti destroyMulti = (DestroyMulti) _combo1.GameObject.Destroy();
            destroyMulti.InitColorObject(color);
            destroyMulti.Start(_field, _combo2.Point);


            List<Point> points = new List<Point>();

            for (int i = 0; i < destroyMulti.DestroyItems.Count; i++)
            {
                if (!CanDestroy(_field, destroyMulti.DestroyItems[i])) continue;
                points.Add((Point) destroyMulti.DestroyItems[i].Clone());
            }

            GOPColor color2 = null;
            List<string> colorsInField = Game.Instance.Match3.FieldLevel.ColorInField;
            for (int i = 0; i < colorsInField.Count; i++)
            {
                if (colorsInField[i].Equals(color.Color)) continue;
                color2 = new GOPColor(colorsInField[i]);
                break;
            }

            // The same behaviour is started again, so the first pass was already copied point by
            // point. Points from the second pass are added without CanDestroy or repeat checks.
            destroyMulti.InitColorObject(color2);
            destroyMulti.Start(_field, _combo2.Point);

            for (int i = 0; i < destroyMulti.DestroyItems.Count; i++)
            {
                points.Add((Point) destroyMulti.DestroyItems[i].Clone());
            }


            // Unlike the other multi handlers, no conversion is made, and both pieces go to the
            // destruction as initiators.
            points.Insert(0, _combo1.Point);
            PrepeaToDestroy(points);
        }


        /// <summary>
        /// Follows the same flow as SwapMultiWith4Line, but every hit cell that is not skipped
        /// becomes an mt booster of the other piece's colour.
        /// </summary>
        private void SwapMultiWithTComb()
        {
            GOPColor color = (GOPColor) _combo2.GameObject.GetProperty("color");

            DestroyMulti destroyMulti = (DestroyMulti) _combo1.GameObject.Destroy();
            destroyMulti.InitColorObject(color);
            destroyMulti.Start(_field, _combo2.Point);
            List<ResultConversionComboMulti> conversions = new List<ResultConversionComboMulti>();


            List<Point> points = destroyMulti.DestroyItems;
            GameObject go1 = null;
            GameObject go2 = null;
            string boosterName;
            Cell cell = null;
            for (int i = 0; i < points.Count; i++)
            {
                cell = _field.GetCell(points[i]);
                go1 = (GameObject) cell.GetMainElement().Clone();
                if (go1.BaseProperties.Type == "сannonBooster") continue;

                boosterName = "mt" + color.Color;


                go2 = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(boosterName);

                ResultConversionComboMulti conversion = new ResultConversionComboMulti(null, null);
                conversion.initCombos(_combo1, _combo2);
                cell.ChangeMainElement(go2);
                conversion.AddGameObject(new GameObjectConversion((GameObject) go1.Clone(), (GameObject) go2.Clone(), points[i]));
                conversions.Add(conversion);
            }

            Result result = new Result(null, null);
            ConversionEventData ced = new ConversionEventData(result);
            for (int i = 0; i < conversions.Count; i++)
            {
                ced.AddResult(conversions[i]);
            }

            FieldEvent fe = new FieldEvent(ced, null);
            DispatchEventConversion(fe);

            points.Insert(0, _combo1.Point);
            PrepeaToDestroyAfterConversion(points);
        }

        /// <summary>
        /// Takes every destroyable cell on the field, leaving out objects whose Id is m5 unless
        /// they are one of the two swapped pieces.
        /// </summary>
        private void SwapMultiWithMulti()
        {
            List<Point> points = new List<Point>();


            for (int i = 0; i < _field.Width; i++)
            {
                for (int j = 0; j < _field.Height; j++)
                {
                    Point p = new Point(i, j);
                    if (!CanDestroy(_field, p)) continue;

                    GameObject go = _field.GetCell(p).GetMainElement();
                    // This check reads Id, while the dispatch in CheckTypeSwap reads Name.
                    if (go.BaseProperties.Id == "m5" && !Point.Equals(_combo1.Point, p) && !Point.Equals(_combo2.Point, p)) continue;


                    points.Add(p);
                }
            }

            PrepeaToDestroy(points);
        }

        #endregion

        #region Dispatchers

        /// <summary>
        /// Lists both pieces and sets them as initiators, uses the swap point as the effect point,
        /// and passes true as the last argument of DestructionListSwapCombo.
        /// </summary>
        private void PrepeaToDestroy(List<Point> lPoints)
        {
            List<GameObjectPosition> list = new List<GameObjectPosition> {_combo1, _combo2};
            ResultDestructionComboSwap rd = new ResultDestructionComboSwap(null, null);
            rd.AddInitiator(_combo1);
            rd.AddInitiator2(_combo2);
            rd.PointEffect = _point;

            DestructionNew destructionNew = new DestructionNew();
            List<ResultDestruction> rdl = destructionNew.DestructionListSwapCombo(list, rd, _field, lPoints, true);

            DispatchEventDestruction(rdl);
        }

        /// <summary>
        /// Used after a conversion: only _combo1 is passed in the list and added to the result, and
        /// the last argument is false.
        /// </summary>
        private void PrepeaToDestroyAfterConversion(List<Point> lPoints)
        {
            List<GameObjectPosition> list = new List<GameObjectPosition> {_combo1};
            ResultDestructionComboSwap rd = new ResultDestructionComboSwap(null, null);
            rd.AddInitiator(_combo1);
            rd.AddInitiator2(_combo2);
            rd.PointEffect = _point;
            rd.AddGameObject(_combo1);


            DestructionNew destructionNew = new DestructionNew();
            List<ResultDestruction> rdl = destructionNew.DestructionListSwapCombo(list, rd, _field, lPoints, false);

            // Index 0 holds _combo1.Point, so the loop covers only the converted cells. For each
            // one, every result whose initiator sits on that point gets the initiator's cloned
            // position added.
            for (int i = 1; i < lPoints.Count; i++)
            {
                for (int j = 0; j < rdl.Count; j++)
                {
                    // The cast expects every entry to be a ResultDestructionEffect; null entries
                    // and entries without an initiator are skipped.
                    ResultDestructionEffect e = (ResultDestructionEffect) rdl[j];
                    if (e == null || e.Initiator == null) continue;
                    if (!Point.Equals(e.Initiator.Point, lPoints[i])) continue;
                    rdl[j].AddGameObject(e.Initiator.CloneGameObjectPosition);
                }
            }


            DispatchEventDestruction(rdl);
        }

        private void DispatchEventDestruction(List<ResultDestruction> rdl)
        {
            // Passes an empty point list as the second argument.
            FlowDestructionConversion.DispatchEventDestruction(rdl, new List<Point>());
        }

        private void DispatchEventConversion(FieldEvent fe)
        {
            ConversionEventData ced = (ConversionEventData) fe.EventData;

            // Target elements are checked against the conversion results before the event is
            // dispatched.
            new FlowSetTargetsElements().CheckConversion(ced.Results);
            EventEngine.Instance.Dispatch(fe);
        }

        /// <summary>
        /// Returns false when the cell's main element has Id I, H or S, and true for any other Id.
        /// </summary>
        private bool CanDestroy(Field field, Point point)
        {
            Cell cell = field.GetCell(point);

            GameObject go = cell.GetMainElement();


            switch (go.BaseProperties.Id)
            {
                case "I":
                case "H":
                case "S":
                    return false;
            }

            return true;
        }

        #endregion
    }
}
