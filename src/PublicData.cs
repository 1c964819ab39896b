/*
 * Holds the plugin's shared data: the current baseline, a library of saved baselines keyed by
 * GUID, the system grades read from a text file, and the report derived from them. The constructor
 * restores the baseline and the library from application state, falling back to a default baseline
 * and to baseline files on disk, then saves both back. Each save rebuilds the report from scratch,
 * using every library entry marked ShowInReport and every grade. Listeners learn of the new report
 * through CurrentReportChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Jalrerel.PluginSDK;
using Jalrerel.PluginSDK.DataModel;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Diagnostics;

namespace Jalrerel.ReportDomain
{
    public partial class PublicData : Jalrerel.PluginSDK.DataModel.IPublicData
    {
        private IJalrerelApplication _app;
        private TestSettings _settings;
        private Report _currentReport;
        private Baseline _defaultBaseline;
        /// <summary>
        /// Maps each baseline GUID to its library entry. It is null until LoadBaselineLibrary runs,
        /// and GenerateReport needs it set.
        /// </summary>
        Dictionary<string, BaselineLibraryItem> _baselineLibrary;


        public PublicData(IJalrerelApplication app)
        {
            _app = app;
            _settings = new TestSettings(app);
            // 清空性能分
            SystemGrades = new ObservableCollection<SystemGrade>();

            // 默认配置为空
            _baselineLibrary = null;
            // Starts from an empty default baseline stamped with the application version. A
            // baseline kept in application state replaces it.
            _defaultBaseline = new Baseline();
            _defaultBaseline.CurrentVersion = app.CurrentVersion.ToString();
            _defaultBaseline.Name = "UserBaseline";
            _defaultBaseline.Description = "UserBaseline";
            Stopwatch sw = new Stopwatch();
            sw.Start();

            Baseline baseline = (Baseline)app.GetState(CURRENT_BASELINE_STATE, null);
            if (baseline != null)
            {
                _defaultBaseline = baseline;
            }

            _app.WriteLog("Phase 1 Done," + sw.ElapsedMilliseconds);

            // Grades must be loaded and the library built before the saves below, because both
            // saves call GenerateReport, which walks the library and the grade list.
            LoadSystemGrades();

            _app.WriteLog("Phase 2 Done," + sw.ElapsedMilliseconds);
            LoadBaselineLibrary();

            _app.WriteLog("Phase 3 Done," + sw.ElapsedMilliseconds);

            app.RequestDefaultResults(_defaultBaseline);

            _app.WriteLog("Phase 4 Done," + sw.ElapsedMilliseconds);

            SaveCurrentBaseline();

            _app.WriteLog("Phase 5 Done," + sw.ElapsedMilliseconds);

            SaveLibrary();

            _app.WriteLog("Phase 6 Done," + sw.ElapsedMilliseconds);

            sw.Stop();
        }

        public void SaveLibrary()
        {
            // Persists the library to application state, then rebuilds the report so that changes
            // to the entries are reflected.
            _app.SetState(BASELINE_LIBRARY_STATE, _baselineLibrary);
            GenerateReport();
        }

        private void LoadBaselineLibrary()
        {
            // A library stored in state from an earlier run wins. Only when none is stored is the
            // library rebuilt from the default baseline plus every file found in the directory
            // named by BASELINE_LIBRARY_STATE.
            _baselineLibrary = (Dictionary<string, BaselineLibraryItem>)_app.GetState(BASELINE_LIBRARY_STATE, null);
            if (_baselineLibrary == null)
            {
                _baselineLibrary = new Dictionary<string, BaselineLibraryItem>();
                _baselineLibrary.Add(_defaultBaseline.GUID, new BaselineLibraryItem() { System = _defaultBaseline });
                foreach (string file in Directory.GetFiles(BASELINE_LIBRARY_STATE))
                {
                    Baseline b;
                    using (FileStream input = File.OpenRead(file))
                        b = BaselineLoader.LoadBaseline(input);
                    // Baselines loaded from files start hidden from the report. Dictionary.Add
                    // throws if two files, or a file and the default baseline, share a GUID.
                    _baselineLibrary.Add(b.GUID, new BaselineLibraryItem() { System = b, ShowInReport = false });
                }
            }
        }

        private void LoadSystemGrades()
        {
            /*
       Name|description|resultID=weight=normal,resultID=weight=normal,...
        */
            string[] lines = File.ReadAllLines(BENCHMARK_GRADE_PATH);
            SystemGrades.Clear();
            foreach (var line in lines)
            {
                // Each line needs at least three fields, or an IndexOutOfRangeException is thrown.
                // For example, "Game|Game score|1=0.5=100,2=0.5=200" yields grade Game with
                // components (ResultID 1, weight 0.5, normal 100) and (2, 0.5, 200).
                string[] fields = line.Split('|');
                SystemGrade newSG = new SystemGrade();
                newSG.Name = fields[0];
                newSG.Description = fields[1];

                string[] components = fields[2].Split(',');
                foreach (var comp in components)
                {
                    string[] componentParts = comp.Split('=');
                    int resultId = int.Parse(componentParts[0]);
                    // Weights and normals are parsed with the invariant culture, so a dot is the
                    // decimal separator whatever the machine locale.
                    double weight = double.Parse(componentParts[1], CultureInfo.InvariantCulture);
                    double normal = double.Parse(componentParts[2], CultureInfo.InvariantCulture);
                    newSG.Components.Add(new SystemGradeComponent() { ResultID = resultId, Weight = weight, Normal = normal });
                }
                SystemGrades.Add(newSG);
            }
        }

        private void GenerateReport()
        {

            // A new Report replaces the previous one rather than updating it, so anyone holding
            // the old instance keeps the old data.
            _currentReport = new Report();
            _currentReport.CurrentVersion = _app.CurrentVersion.ToString();
            foreach (var baseline in _baselineLibrary.Values)
            {
                if (baseline.ShowInReport)
                {
                    _currentReport.Baselines.Add(baseline.System);
                    foreach (var SysGrade in SystemGrades)
                    {
                        // There is one row per shown baseline per grade; two shown baselines and
                        // three grades give six SystemGradeCalculation rows.
                        SystemGradeCalculation sgc = new SystemGradeCalculation
                        {
                            BaselineGUID = baseline.System.GUID,
                            BaselineName = baseline.System.Name,
                            GradeName = SysGrade.Name,
                            GradeDescription = SysGrade.Description,
                            SystemGrade = SysGrade.ComputeGrade(baseline.System)
                        };
                        double grade;
                        // The lowest-scoring component and its grade come back together, the grade
                        // through the out parameter.
                        sgc.ComponentWithLowestGrade = SysGrade.ComponentWithLowestGrade(baseline.System, out grade);
                        sgc.LowestComponentGrade = grade;
                        _currentReport.SystemGrades.Add(sgc);
                    }
                }
            }
            if (CurrentReportChanged != null)
                CurrentReportChanged(this,EventArgs.Empty);
        }

        public void RequestExtendedSysInfo()
        {
            if (ExtendedSysInfoRequested != null)
                ExtendedSysInfoRequested(this,EventArgs.Empty);
        }

        public event EventHandler ExtendedSysInfoRequested;
        public event EventHandler CurrentReportChanged;

        public TestSettings Settings
        {
            get
            {
                return _settings;
            }
        }

        private bool _isExtendedSysInfoReady;
        public bool IsExtendedSysInfoReady
        {
            get
            {
                return _isExtendedSysInfoReady;
            }
            set
            {
                _isExtendedSysInfoReady = value;
            }
        }


        public Baseline CurrentBaseline
        {
            get { return _defaultBaseline; }
        }

        public void SaveCurrentBaseline()
        {
            // The baseline is timestamped, stored in application state and written to
            // DEFAULT_BASELINE_PATH under LocalPath, then the report is rebuilt.
            _defaultBaseline.DateStamp = DateTime.Now;
            _app.SetState(CURRENT_BASELINE_STATE, _defaultBaseline);
            FileStream output = new FileStream(_app.LocalPath + DEFAULT_BASELINE_PATH, FileMode.Create);
            BaselineLoader.SaveBaseline(output, _defaultBaseline);
            output.Close();
            GenerateReport();
        }



        public Report CurrentReport
        {
            get { return _currentReport; }
        }

        public Dictionary<string, BaselineLibraryItem> BaselineLibrary
        {
            get { return _baselineLibrary; }
        }

        private ObservableCollection<SystemGrade> _systemGrades;


        public ObservableCollection<SystemGrade> SystemGrades
        {
            get { return _systemGrades; }
            set { _systemGrades = value; }
        }
    }
}
