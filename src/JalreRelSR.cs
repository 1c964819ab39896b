/*
 * Holds the single user-facing message shown while a report is being built.
 */
namespace Jalrerel.ReportDomain
{
    public static class JalreRelSR
    {
        public const string DownloadStarted = "The report is being built. Please wait and reload this page.";
    }
}
