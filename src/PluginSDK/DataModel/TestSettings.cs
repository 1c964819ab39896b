/*
 * Takes the application as a constructor argument but stores no state.
 */
namespace Jalrerel.PluginSDK.DataModel
{
    public class TestSettings
    {
        public TestSettings(IJalrerelApplication app)
        {
        }
    }
}
