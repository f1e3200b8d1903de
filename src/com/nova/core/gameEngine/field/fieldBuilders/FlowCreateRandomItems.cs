/*
 * Gives a concrete color to every cell whose main element is random, aiming for a field with no
 * ready match but at least one possible move. Start scans the field and builds a pool of color
 * strings, either from the percentages in the instruction, from the colors given for the field, or
 * from random picks. It then draws from a fresh copy of that pool to color each random cell.
 * CheckField judges the result; when it fails, up to 50 more draws from the same pool recolor the
 * recorded points. If no attempt passes, the last arrangement stays on the field.
 */
using com.nova.core.gameEngine.match.flows;
using com.nova.core.gameEngine.search;
using com.nova.core.utils;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects.properties;

namespace com.nova.core.gameEngine.field.fieldBuilders
{
    class FlowCreateRandomItems
    {
        private Field _field;
        /// <summary>
        /// Maps a color string to the percentage of random cells that should get it; when this is
        /// null or empty, SetCountItems uses the fallback paths instead.
        /// </summary>
        private Dictionary<string, int> _spiInstruction;
        private int _countRandomObjects;

        private List<string> _colors;
        /// <summary>
        /// Positions of the random cells, in the scan order of CountingRandomItems; ChangeColor
        /// recolors exactly these points.
        /// </summary>
        private List<Point> _randomItems;
        /// <summary>
        /// Working copy of _colors that GetColor empties as it draws. It is null until
        /// CreateTempColor runs, so that call must come before any draw.
        /// </summary>
        private List<string> tmpColor;
        private List<string> _colorInField;

        public FlowCreateRandomItems(Field field, Dictionary<string, int> spi, List<string> colorInField)
        {
            _field = field;
            _spiInstruction = spi;
            _countRandomObjects = 0;
            _colorInField = colorInField;

            _colors = new List<string>();
            _randomItems = new List<Point>();
        }

        public void Start()
        {
            CountingRandomItems();  //считаем кол во случайных элементов
            if (_countRandomObjects == 0) return; //проверка. если случайных объектов нет - уходим

            SetCountItems();    //выставляем сколько какого будет цвета
            CreateTempColor();  //включаем их в общий набор, из которо будем теперь "вытаскивать"
            SetItemsColor();    //запишем в объекты цвет
            if (CheckField()) return;   //проверяем пойдет ли поле так в игре. если да -уходим

            // Each retry needs a full pool again, because the previous draw removed every color it
            // handed out.
            for(int i=0,n=50;i<n;i++)
            {
                CreateTempColor();  //включаем их в общий набор, из которо будем теперь "вытаскивать"
                ChangeColor();
                if (CheckField()) return;
            }

        }

        //----------------------------------------------------------
        //спарсивание поля на предмет случайных объектов
        //----------------------------------------------------------
        private void CountingRandomItems()
        {
            
            for (int i = 0; i < _field.Width; i++)
            {
                for (int j = 0; j < _field.Height; j++)
                {
                    if (GOPProxy.IsRandom(_field.GetCell(i, j).GetMainElement()))
                    {
                        _countRandomObjects++;
                        _randomItems.Add(new Point(i, j));
                    }
                }
            }
            
        }

        //----------------------------------------------------------
        //записываем кол во этих объектов
        //----------------------------------------------------------
        private void SetCountItems()
        {
            if (_spiInstruction == null || _spiInstruction.Count == 0)
            {
                if (_colorInField == null)SetDefaultColors();
                else
                {
                    string col=null;
                    // One pick per random cell, so the pool size equals _countRandomObjects.
                    for (int i = 0; i < _countRandomObjects;i++ )
                    {
                       col=NovaRandom.Instance.GetNumFromList(_colorInField).ToString();
                       AddColor(1, col);
                    }
                }
                return;
            }

            // Each percentage is rounded up, so the pool can hold more entries than there are
            // random cells; the surplus is never drawn.
            foreach(KeyValuePair<string,int> kv in _spiInstruction)
            {
                AddColor(ConvertPercentToCount(kv.Value), kv.Key);
            }
        }

        //если нет информации о том, какие цвета, мы берем полный набор, и даем всех цветов по равномерно
        private void SetDefaultColors()
        {
            string col = null;
            for(int i=0;i<_countRandomObjects;i++)
            {
                // Each cell gets its own independent pick from NovaRandom.Num(1,6), so the counts
                // per color are random rather than fixed.
                col=NovaRandom.Instance.Num(1,6).ToString();
                AddColor(1, col);
            }
       
        }

        //--------------
        //вычисляем количество элементов, которые имеют определенный цвет
        private int ConvertPercentToCount(int percent)
        {
            // Example: 7 random cells at 30% gives 2.1, which truncates to 2 and is bumped to 3
            // because a fraction remained; 50% of 8 gives exactly 4 and is left as is.
            double c = (_countRandomObjects * percent) / 100d;
            int v = (int)c;
            if (c > v) v++;
            return v;
        }
        //--------------

        private void AddColor(int count,string color)
        {
            for(int i=0;i<count;i++)
            {
                _colors.Add(color);
            }
        }

        //-------------------------------------
        //раздаем цвета
        private void SetItemsColor()
        {
            string col = null;
            // Scans in the same column-then-row order as CountingRandomItems. Both the color
            // property and the element id are set, so the two agree.
            for (int i = 0; i < _field.Width; i++)
            {
                for (int j = 0; j < _field.Height; j++)
                {
                    if (GOPProxy.IsRandom(_field.GetCell(i, j).GetMainElement()))
                    {
                        col = GetColor();
                        GOPProxy.GetGOPColor(_field.GetCell(i, j).GetMainElement()).SetColor(col);
                        _field.GetCell(i, j).GetMainElement().BaseProperties.ChangeIdForColor(col);
                    }
                }
            }
        }

        private void ChangeColor()
        {
            string col = null;
            // Uses the stored points rather than testing IsRandom again.
            for (int i = 0; i < _randomItems.Count; i++)
            {
                col = GetColor();
                GOPProxy.GetGOPColor(_field.GetCell(_randomItems[i]).GetMainElement()).SetColor(col);
                _field.GetCell(_randomItems[i]).GetMainElement().BaseProperties.ChangeIdForColor(col);
            }
        }

        //создаем новый список цветов, для последующих действий с ними. так как их использовать будем много раз, а терять набор назначенных цветов не хочется
        private void CreateTempColor()
        {
            tmpColor = new List<string>();
            for (int i = 0; i < _colors.Count; i++)
            {
                tmpColor.Add(_colors[i]);
            }
        }

        //вытаскиваем случайный цвет из временного списка
        private string GetColor()
        {
            // Picks a random index over the remaining pool. Removing the entry makes draws without
            // replacement, so a color is used no more often than it appears in _colors.
            int num = NovaRandom.Instance.Num(0, tmpColor.Count - 1);
            string color = tmpColor[num];
            tmpColor.RemoveRange(num, 1);

            return color;
        }

        //-----------------------
        //проверка поля
        private bool CheckField()
        {
            // The field passes only if the combination search finds no ready match and the
            // pre-combination search finds at least one; either failing case returns false.
            FlowGetCombinations fgc = new FlowGetCombinations();
            fgc.Init(_field, false);
            fgc.Start();

            if (fgc.Combinations.Count > 0)
            {
                return false;
            }

            FlowSearchPreCombinations fspc = new FlowSearchPreCombinations();
            fspc.Init(_field, false);
            fspc.Start();
            if (fspc.CountPreCombinations == 0)
            {
                return false;
            }

            return true;
        }

    }
}
