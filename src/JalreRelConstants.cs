namespace Jalrerel.ReportDomain
{
    public static class JalreRelConstants
    {
        // Relative to the working folder; the stylesheets and img/button.png lie in it.
        public const string REPORT_PATH = "/Reports";
        public const string TRANSFORM_DETAIL = "/Detail.xslt";
        public const string TRANSFORM_SUMMARY = "/Summary.xslt";
        public const string TRANSFORM_SUMMARY_CSV = "/SummaryCsv.xslt";
        public const string REPORT_DETAIL_FILE = "Detailed Report.html";
        public const string REPORT_SUMMARY_FILE = "Summary Report.html";
        public const string REPORT_SUMMARY_CSV = "Summary.csv";
    }
}
