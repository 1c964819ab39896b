/*
 * Runs the program as a console process and serves as the plugin host. Main roots the application
 * at the working folder, attaches a PublicData that receives the application itself, builds the
 * full report, and, when given an argument, exports the current baseline to that path. The host
 * keeps a per-instance key/value state, logs to the console, and reports the assembly's version.
 * RequestDefaultResults reads the previous run's baseline file from under LocalPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jalrerel.PluginSDK;
using Jalrerel.PluginSDK.DataModel;
using Jalrerel.ReportDomain;

namespace Jalrerel
{
    public class JalrerelApplication : IJalrerelApplication
    {
        /// <summary>
        /// Keys use the default string comparer, so they are case-sensitive.
        /// </summary>
        private Dictionary<string, object> _state = new Dictionary<string, object>();
        private string _localPath;
        private IPublicData _data;

        public JalrerelApplication(string localPath)
        {
            _localPath = localPath;
        }

        public static void Main(string[] args)
        {
            JalrerelApplication app = new JalrerelApplication(Environment.CurrentDirectory);
            // Data is assigned after construction because the PublicData constructor needs the
            // already-built application.
            app.Data = new PublicData(app);
            ReportBuilder.GenerateEntireReport(app);
            // Only the first argument is used, as the export path.
            if (args.Length > 0)
                BaselineLoader.SaveCurrentBaseline(app, args[0]);
        }

        public IPublicData Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public Version CurrentVersion
        {
            get { return typeof(JalrerelApplication).Assembly.GetName().Version; }
        }

        public string LocalPath
        {
            get { return _localPath; }
        }

        public void WriteLog(string message)
        {
            Console.WriteLine(message);
        }

        public object GetState(string key, object defaultValue)
        {
            object value;
            // A missing key returns defaultValue without storing it.
            if (_state.TryGetValue(key, out value))
                return value;
            return defaultValue;
        }

        public void SetState(string key, object value)
        {
            // Overwrites any existing value for the key instead of throwing.
            _state[key] = value;
        }

        /// <summary>
        /// Puts the results that the last run saved into the baseline, when that file exists.
        /// </summary>
        public void RequestDefaultResults(Baseline baseline)
        {
            // Plain concatenation works because LocalPath has no trailing separator and the
            // constant starts with '/'.
            string path = _localPath + PublicData.DEFAULT_BASELINE_PATH;
            if (!File.Exists(path))
                return;
            // Only Results is replaced, so the given baseline keeps its own GUID, name and other
            // fields.
            using (FileStream input = File.OpenRead(path))
                baseline.Results = BaselineLoader.LoadBaseline(input).Results;
        }
    }
}
