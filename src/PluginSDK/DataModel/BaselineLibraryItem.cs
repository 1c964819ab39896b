/*
 * Pairs a baseline with a flag that controls whether it appears in reports. New items are shown by
 * default.
 */
namespace Jalrerel.PluginSDK.DataModel
{
    public class BaselineLibraryItem
    {
        private Baseline _system;
        private bool _showInReport = true;

        public Baseline System
        {
            get { return _system; }
            set { _system = value; }
        }

        public bool ShowInReport
        {
            get { return _showInReport; }
            set { _showInReport = value; }
        }
    }
}
