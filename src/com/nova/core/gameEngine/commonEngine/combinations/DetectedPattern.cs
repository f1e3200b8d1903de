/*
 * Holds one match found on the field: the pattern name, the matched points, the source combination
 * and the points as placed on the field. It also holds an activation point that is set later
 * through ActivateDetected. The original combination and field sequence can be replaced after
 * creation. Equal compares two detections by their field sequences only. DettectPrePattern adds a
 * base point.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.commonEngine.combinations
{
    public class DetectedPattern : IPrint
    {
        private string _name;
        private List<Point> _originalCombination;
        private List<Point> _sequenceInField;
        private List<Point> _sequence;
        private Point _activateConversion;

        public DetectedPattern(string name, List<Point> sequence, List<Point> originalCombination, List<Point> sequenceInField)
        {
            _name = name;
            _sequence = sequence;
            _originalCombination = originalCombination;
            _sequenceInField = sequenceInField;
        }

        /// <summary>
        /// Stores the activation point; until this is called, ActivateConversion returns the
        /// field's default.
        /// </summary>
        public void ActivateDetected(Point activatePoint)
        {
            _activateConversion = activatePoint;
        }

        public void UpdateOriginalCombination(List<Point> originalCombination)
        {
            _originalCombination = originalCombination;
        }

        public void UpdateSequenceInField(List<Point> sequenceInField)
        {
            _sequenceInField = sequenceInField;
        }

        /// <summary>
        /// Counts every pair of equal points across both lists and requires the count to equal dp's
        /// size. For example, {(1,1),(1,2)} and {(1,2),(1,1)} give two matches and are equal. If
        /// either field sequence is null, this throws.
        /// </summary>
        public bool Equal(DetectedPattern dp)
        {
            if (_sequenceInField.Count != dp.SequenceInField.Count)
            {
                return false;
            }
            int countEqual = 0;
            for (int i = 0; i < _sequenceInField.Count; i++)
            {
                for (int j = 0; j < dp.SequenceInField.Count; j++)
                {
                    if (Point.Equals(_sequenceInField[i], dp.SequenceInField[j]))
                    {
                        countEqual++;
                    }
                }
            }
            if (countEqual == dp.SequenceInField.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists the field-sequence points separated by spaces, with a trailing space.
        /// </summary>
        public string Print()
        {
            string s = string.Empty;
            for (int i = 0; i < _sequenceInField.Count; i++)
            {
                s += _sequenceInField[i].Print() + " ";
            }
            return s;
        }

        public string Name
        {
            get { return _name; }
        }
        public List<Point> OriginCombination
        {
            get { return _originalCombination; }
        }
        public List<Point> Sequence
        {
            get { return _sequence; }
        }
        public List<Point> SequenceInField
        {
            get { return _sequenceInField; }
        }
        public Point ActivateConversion
        {
            get 
            {
                return _activateConversion;
            }
        }
    }

    public class DettectPrePattern : DetectedPattern
    {
        /// <summary>
        /// Extra point supplied at construction; Equal does not use it.
        /// </summary>
        private Point _basePoint;
        public DettectPrePattern(string name, List<Point> sequence, List<Point> originalCombination, List<Point> sequenceInField, Point basePoint) : base(name, sequence, originalCombination, sequenceInField)
        {
            _basePoint = basePoint;
        }

        public Point BasePoint
        {
            get { return _basePoint; }
        }
    }
}
