/*
 * Defines a named grade made of weighted components, each of which scores one result of a
 * baseline. ComputeGrade sums each component's weight times its score. ComponentWithLowestGrade
 * scans the same unweighted scores for the minimum. With no components the grade is 0, and the
 * search returns ResultID 0 with grade double.MaxValue.
 */
using System.Collections.Generic;

namespace Jalrerel.PluginSDK.DataModel
{
    public class SystemGrade
    {
        private string _name;
        private string _description;
        private List<SystemGradeComponent> _components = new List<SystemGradeComponent>();

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public List<SystemGradeComponent> Components
        {
            get { return _components; }
            set { _components = value; }
        }

        public double ComputeGrade(Baseline baseline)
        {
            double grade = 0;
            foreach (SystemGradeComponent component in _components)
            {
                // For example, weights 0.5 and 0.5 with scores 1.5 and 0.5 give 0.75 + 0.25 = 1.0.
                grade += component.Weight * component.ComputeGrade(baseline);
            }
            return grade;
        }

        /// <summary>
        /// Returns the ResultID of the component with the lowest grade and gives that grade out.
        /// </summary>
        public int ComponentWithLowestGrade(Baseline baseline, out double grade)
        {
            int resultId = 0;
            grade = double.MaxValue;
            foreach (SystemGradeComponent component in _components)
            {
                double componentGrade = component.ComputeGrade(baseline);
                // The strict less-than keeps the first component when scores tie.
                if (componentGrade < grade)
                {
                    grade = componentGrade;
                    resultId = component.ResultID;
                }
            }
            return resultId;
        }
    }
}
