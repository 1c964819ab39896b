/*
 * Records one grade evaluated against one baseline as plain values: the baseline's GUID and name,
 * the grade's name and description, the weighted total, and the ResultID and unweighted score of
 * the component that scored lowest. Every field is a copy, so the record holds no reference back
 * to the Baseline or SystemGrade it came from.
 */
namespace Jalrerel.PluginSDK.DataModel
{
    public class SystemGradeCalculation
    {
        private string _baselineGUID;
        private string _baselineName;
        private string _gradeName;
        private string _gradeDescription;
        private double _systemGrade;
        private int _componentWithLowestGrade;
        private double _lowestComponentGrade;

        public string BaselineGUID
        {
            get { return _baselineGUID; }
            set { _baselineGUID = value; }
        }

        public string BaselineName
        {
            get { return _baselineName; }
            set { _baselineName = value; }
        }

        public string GradeName
        {
            get { return _gradeName; }
            set { _gradeName = value; }
        }

        public string GradeDescription
        {
            get { return _gradeDescription; }
            set { _gradeDescription = value; }
        }

        public double SystemGrade
        {
            get { return _systemGrade; }
            set { _systemGrade = value; }
        }

        /// <summary>
        /// This is a ResultID, not a position in the component list.
        /// </summary>
        public int ComponentWithLowestGrade
        {
            get { return _componentWithLowestGrade; }
            set { _componentWithLowestGrade = value; }
        }

        public double LowestComponentGrade
        {
            get { return _lowestComponentGrade; }
            set { _lowestComponentGrade = value; }
        }
    }
}
