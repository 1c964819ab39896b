/*
 * Defines one term of a grade: the score is the baseline's value for ResultID divided by Normal,
 * and SystemGrade multiplies that score by Weight.
 */
namespace Jalrerel.PluginSDK.DataModel
{
    public class SystemGradeComponent
    {
        private int _resultID;
        private double _weight;
        private double _normal;

        public int ResultID
        {
            get { return _resultID; }
            set { _resultID = value; }
        }

        public double Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        public double Normal
        {
            get { return _normal; }
            set { _normal = value; }
        }

        /// <summary>
        /// The baseline's value for ResultID divided by Normal; 0 when the baseline has no such result.
        /// </summary>
        public double ComputeGrade(Baseline baseline)
        {
            // This is a linear scan, and the first result with a matching ID wins.
            foreach (BaselineResult result in baseline.Results)
            {
                if (result.ResultID == _resultID)
                    return result.Value / _normal;
            }
            return 0;
        }
    }
}
