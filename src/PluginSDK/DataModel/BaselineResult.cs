/*
 * Holds one measured value of a baseline; SystemGradeComponent finds it by matching ResultID.
 */
namespace Jalrerel.PluginSDK.DataModel
{
    public class BaselineResult
    {
        private int _resultID;
        private double _value;

        public int ResultID
        {
            get { return _resultID; }
            set { _resultID = value; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
