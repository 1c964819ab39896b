/*
 * Provides shared setup plus the start-up, export, library and grade tests. NewFolder gives each
 * test its own temp folder. Start seeds that folder with a previous run's baseline file, then
 * builds the application the same way Main does, so every test begins from known results. The
 * tests then check the library contents, computed grades, export behaviour, report changes driven
 * by the library, grade arithmetic, a malformed grades file, and the refusal of DTDs.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Jalrerel.PluginSDK.DataModel;
using Jalrerel.ReportDomain;
using Xunit;

// One test changes the working folder, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalrerel.Tests
{
    /// <summary>
    /// ReportTests also uses NewFolder and Start from this class.
    /// </summary>
    public class StartTests
    {
        // The GUID of the reference system shipped in the library folder.
        public const string ReferenceGuid = "6f1c2a4e-9b3d-4c8e-a1f7-2d5e8b0c3a91";

        public static string NewFolder()
        {
            // The random GUID name keeps each test's files apart.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Leaves a previous run's results in the folder, then starts as Main does.
        /// </summary>
        public static JalrerelApplication Start(string folder)
        {
            // The values 150 and 40 feed the Processor arithmetic checked in the start-up test.
            Baseline lastRun = new Baseline();
            lastRun.Results.Add(new BaselineResult() { ResultID = 1, Value = 150 });
            lastRun.Results.Add(new BaselineResult() { ResultID = 2, Value = 40 });
            // This is the same LocalPath + DEFAULT_BASELINE_PATH location that
            // RequestDefaultResults reads.
            FileStream output = File.Create(folder + PublicData.DEFAULT_BASELINE_PATH);
            BaselineLoader.SaveBaseline(output, lastRun);
            // File.Create opens the file with FileShare.None, so it must be closed before
            // PublicData can read it.
            output.Close();
            JalrerelApplication app = new JalrerelApplication(folder);
            app.Data = new PublicData(app);
            return app;
        }

        private static Baseline Load(string path)
        {
            FileStream input = File.OpenRead(path);
            Baseline baseline = BaselineLoader.LoadBaseline(input);
            input.Close();
            return baseline;
        }

        [Fact]
        public void StartUpGradesTheLastRunsResultsAndSavesThem()
        {
            string folder = NewFolder();
            PublicData data = (PublicData)Start(folder).Data;

            // The library is expected to hold the current baseline and the shipped reference
            // system.
            Assert.Equal(2, data.BaselineLibrary.Count);
            Assert.True(data.BaselineLibrary[data.CurrentBaseline.GUID].ShowInReport);
            Assert.False(data.BaselineLibrary[ReferenceGuid].ShowInReport);
            Assert.Single(data.CurrentReport.Baselines);
            Assert.Equal(3, data.CurrentReport.SystemGrades.Count);
            // Processor: 0.5 * 150 / 100 + 0.5 * 40 / 80; its second component is the lower.
            SystemGradeCalculation processor = data.CurrentReport.SystemGrades[0];
            Assert.Equal("Processor", processor.GradeName);
            // 0.75 + 0.25 = 1.0, compared to six decimal places.
            Assert.Equal(1.0, processor.SystemGrade, 6);
            // Component 1 scores 1.5 and component 2 scores 0.5, so ResultID 2 is lowest.
            Assert.Equal(2, processor.ComponentWithLowestGrade);
            Assert.Equal(0.5, processor.LowestComponentGrade, 6);

            // Start-up is expected to rewrite the default file with the current baseline's GUID.
            Baseline saved = Load(folder + PublicData.DEFAULT_BASELINE_PATH);
            Assert.Equal(data.CurrentBaseline.GUID, saved.GUID);
            Assert.Equal(2, saved.Results.Count);
        }

        [Fact]
        public void ExportWritesAFreshGuidAndTheFileNameAndRequestsExtendedSysInfo()
        {
            string folder = NewFolder();
            JalrerelApplication app = Start(folder);
            PublicData data = (PublicData)app.Data;
            string guid = data.CurrentBaseline.GUID;
            bool requested = false;
            // The anonymous delegate ignores the event arguments and only records that the event
            // fired.
            data.ExtendedSysInfoRequested += delegate { requested = true; };

            // This is the same call Main makes when given a path argument.
            BaselineLoader.SaveCurrentBaseline(app, folder + "/mine.xml");

            Baseline exported = Load(folder + "/mine.xml");
            Assert.True(requested);
            // The export gets a new GUID, and its name and description come from the file name
            // without its extension. The in-memory baseline and the default file keep the old
            // GUID.
            Assert.NotEqual(guid, exported.GUID);
            Assert.Equal("mine", exported.Name);
            Assert.Equal("mine", exported.Description);
            Assert.Equal(2, exported.Results.Count);
            Assert.Equal(guid, data.CurrentBaseline.GUID);
            Assert.Equal("UserBaseline", data.CurrentBaseline.Name);
            Assert.Equal(guid, Load(folder + PublicData.DEFAULT_BASELINE_PATH).GUID);
        }

        [Fact]
        public void LibraryBaselineSetToShowEntersTheReportWithItsGrades()
        {
            PublicData data = (PublicData)Start(NewFolder()).Data;
            bool changed = false;
            data.CurrentReportChanged += delegate { changed = true; };

            // Reference items start hidden. Showing one and saving the library should raise
            // CurrentReportChanged and add its grades.
            data.BaselineLibrary[ReferenceGuid].ShowInReport = true;
            data.SaveLibrary();

            Assert.True(changed);
            Assert.Equal(2, data.CurrentReport.Baselines.Count);
            int referenceGrades = 0;
            foreach (SystemGradeCalculation sgc in data.CurrentReport.SystemGrades)
            {
                if (sgc.BaselineGUID == ReferenceGuid)
                {
                    // The reference system's results equal every normal, and each grade's weights add up to 1.
                    Assert.Equal(1.0, sgc.SystemGrade, 6);
                    referenceGrades++;
                }
            }
            // Three grades are expected for the one reference baseline.
            Assert.Equal(3, referenceGrades);
        }

        [Fact]
        public void GradeIsTheWeightedSumOfResultOverNormalWithZeroForAMissingResult()
        {
            // 0.5*300/100 + 1*0 + 2*5/10 = 1.5 + 0 + 1 = 2.5, where ResultID 9 has no result and
            // scores 0.
            SystemGrade grade = new SystemGrade();
            grade.Components.Add(new SystemGradeComponent() { ResultID = 1, Weight = 0.5, Normal = 100 });
            grade.Components.Add(new SystemGradeComponent() { ResultID = 9, Weight = 1, Normal = 10 });
            grade.Components.Add(new SystemGradeComponent() { ResultID = 2, Weight = 2, Normal = 10 });
            Baseline baseline = new Baseline();
            baseline.Results.Add(new BaselineResult() { ResultID = 1, Value = 300 });
            baseline.Results.Add(new BaselineResult() { ResultID = 2, Value = 5 });

            double lowest;
            Assert.Equal(2.5, grade.ComputeGrade(baseline), 6);
            // The scores are 3, 0 and 0.5, so ResultID 9 is the lowest, at 0.
            Assert.Equal(9, grade.ComponentWithLowestGrade(baseline, out lowest));
            Assert.Equal(0, lowest);
        }

        [Fact]
        public void GradesLineWithFewerThanThreeFieldsThrows()
        {
            string folder = NewFolder();
            // The line has only two '|'-separated fields, so the parser is expected to index past
            // the end.
            File.WriteAllText(folder + "/" + PublicData.BENCHMARK_GRADE_PATH, "Processor|Integer speed\n");
            string workingFolder = Environment.CurrentDirectory;
            // grades.txt is read relative to the working folder, so the test switches folders and
            // restores the old one in finally.
            Environment.CurrentDirectory = folder;
            try
            {
                Assert.Throws<IndexOutOfRangeException>(delegate { new PublicData(new JalrerelApplication(folder)); });
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
            }
        }

        [Fact]
        public void BaselinesAndReportsWithADtdAreRefused()
        {
            // This is an internal DTD with an entity declaration, which both loaders are expected
            // to reject.
            string xml = "<?xml version=\"1.0\"?><!DOCTYPE Baseline [<!ENTITY name \"x\">]><Baseline><Name>&name;</Name></Baseline>";
            // The XmlException arrives as the InnerException of an InvalidOperationException.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(delegate { BaselineLoader.LoadBaseline(new MemoryStream(Encoding.UTF8.GetBytes(xml))); });
            Assert.IsType<XmlException>(e.InnerException);
            // Replace renames the DOCTYPE and both root tags to Report.
            e = Assert.Throws<InvalidOperationException>(delegate { ReportBuilder.LoadReport(new MemoryStream(Encoding.UTF8.GetBytes(xml.Replace("Baseline", "Report")))); });
            Assert.IsType<XmlException>(e.InnerException);
        }
    }
}
