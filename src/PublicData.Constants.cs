namespace Jalrerel.ReportDomain
{
    public partial class PublicData
    {
        public const string CURRENT_BASELINE_STATE = "CurrentBaseline";
        // Also the library folder, relative to the working folder.
        public const string BASELINE_LIBRARY_STATE = "Baselines";
        public const string BENCHMARK_GRADE_PATH = "grades.txt";
        public const string DEFAULT_BASELINE_PATH = "/CurrentBaseline.xml";
    }
}
