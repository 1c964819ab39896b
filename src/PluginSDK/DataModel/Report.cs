/*
 * Holds the report model: a version string, the baselines it includes, and the grade calculations
 * for those baselines. Both lists start empty, and their setters replace them wholesale.
 */
using System.Collections.Generic;

namespace Jalrerel.PluginSDK.DataModel
{
    public class Report
    {
        private string _currentVersion;
        private List<Baseline> _baselines = new List<Baseline>();
        private List<SystemGradeCalculation> _systemGrades = new List<SystemGradeCalculation>();

        public string CurrentVersion
        {
            get { return _currentVersion; }
            set { _currentVersion = value; }
        }

        public List<Baseline> Baselines
        {
            get { return _baselines; }
            set { _baselines = value; }
        }

        public List<SystemGradeCalculation> SystemGrades
        {
            get { return _systemGrades; }
            set { _systemGrades = value; }
        }
    }
}
