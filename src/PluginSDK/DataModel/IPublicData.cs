/*
 * Exposes the current baseline and report to plugins, plus two requests.
 */
namespace Jalrerel.PluginSDK.DataModel
{
    public interface IPublicData
    {
        Baseline CurrentBaseline { get; }
        Report CurrentReport { get; }
        void SaveCurrentBaseline();
        void RequestExtendedSysInfo();
    }
}
