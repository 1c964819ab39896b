/*
 * Holds one system's benchmark run: an identity, descriptive text, a version string, a timestamp
 * and results keyed by ResultID. The constructor gives every new instance a fresh GUID, and
 * NewGuid can be called later to give the same object a new identity. Results starts as an empty
 * list, but its setter replaces the list outright and accepts any value.
 */
using System;
using System.Collections.Generic;

namespace Jalrerel.PluginSDK.DataModel
{
    public class Baseline
    {
        private string _guid;
        private string _name;
        private string _description;
        private string _currentVersion;
        private DateTime _dateStamp;
        private List<BaselineResult> _results = new List<BaselineResult>();

        public Baseline()
        {
            NewGuid();
        }

        public void NewGuid()
        {
            // The default Guid.ToString format gives the hyphenated 36-character form.
            _guid = Guid.NewGuid().ToString();
        }

        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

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

        public string CurrentVersion
        {
            get { return _currentVersion; }
            set { _currentVersion = value; }
        }

        public DateTime DateStamp
        {
            get { return _dateStamp; }
            set { _dateStamp = value; }
        }

        public List<BaselineResult> Results
        {
            get { return _results; }
            set { _results = value; }
        }
    }
}
