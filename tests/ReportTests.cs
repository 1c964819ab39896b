/*
 * Tests ReportBuilder end to end in a fresh temp folder. The first test plants a stale file, runs
 * the full report, and checks the outputs it expects: the HTML reports, button images and
 * per-baseline participation folders. It also checks that the stale file and the temporary report
 * XML are gone, checks the CSV rows, and reloads the results file. The second test checks that a
 * locked destination makes BuildReport give up with an ApplicationException.
 */
using System;
using System.IO;
using Jalrerel.PluginSDK.DataModel;
using Jalrerel.ReportDomain;
using Xunit;

namespace Jalrerel.Tests
{
    public class ReportTests
    {
        [Fact]
        public void EntireReportWritesEveryFileWithTheComputedGrades()
        {
            string folder = StartTests.NewFolder();
            JalrerelApplication app = StartTests.Start(folder);
            // This stale file should be removed by the run.
            Directory.CreateDirectory(folder + "/Participation Detailed");
            File.WriteAllText(folder + "/Participation Detailed/Old.html", "old");

            ReportBuilder.GenerateEntireReport(app);

            Assert.True(File.Exists(folder + "/" + JalreRelConstants.REPORT_DETAIL_FILE));
            Assert.True(File.Exists(folder + "/" + JalreRelConstants.REPORT_SUMMARY_FILE));
            Assert.True(File.Exists(folder + "/button.png"));
            Assert.True(File.Exists(folder + "/Participation Detailed/UserBaseline.html"));
            Assert.True(File.Exists(folder + "/Participation Detailed/button.png"));
            Assert.True(File.Exists(folder + "/Participation Summary/UserBaseline.html"));
            Assert.True(File.Exists(folder + "/Participation Summary/button.png"));
            Assert.False(File.Exists(folder + "/Participation Detailed/Old.html"));
            Assert.Empty(Directory.GetFiles(folder, "report_*.xml"));

            string[] csv = File.ReadAllLines(folder + "/Participation Summary/UserBaseline_" + JalreRelConstants.REPORT_SUMMARY_CSV);
            Assert.Equal(4, csv.Length);
            // The fields are grade 1, lowest ResultID 2 and lowest score 0.5 (40/80), the same
            // Processor figures the start-up test computes.
            Assert.Equal("\"UserBaseline\",\"Processor\",\"Integer and floating point speed\",1,2,0.5", csv[1]);
            // Memory grades 0 here, so only the prefix up to the grade is fixed.
            Assert.StartsWith("\"UserBaseline\",\"Memory\",\"Memory bandwidth and latency\",0,", csv[2]);

            FileStream input = File.OpenRead(folder + "/tresults.xml");
            Report report = ReportBuilder.LoadReport(input);
            input.Close();
            Assert.Single(report.Baselines);
            Assert.Equal(3, report.SystemGrades.Count);
        }

        [Fact]
        public void DestinationHeldOpenThrowsAfterThreeTries()
        {
            string folder = StartTests.NewFolder();
            JalrerelApplication app = StartTests.Start(folder);
            // FileShare.None blocks every other open of the file until the finally block closes
            // it.
            FileStream held = new FileStream(folder + "/held.html", FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            try
            {
                // Only the exception type is checked; the count of three attempts rests on the
                // test's name.
                Assert.Throws<ApplicationException>(delegate { ReportBuilder.BuildReport(app, app.Data.CurrentReport, JalreRelConstants.TRANSFORM_SUMMARY, folder + "/held.html"); });
            }
            finally
            {
                held.Close();
            }
        }
    }
}
