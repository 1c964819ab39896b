/*
 * Defines the host contract for plugins: data access, version, working folder, logging, keyed
 * state, and loading the last run's results.
 */
using System;
using Jalrerel.PluginSDK.DataModel;

namespace Jalrerel.PluginSDK
{
    public interface IJalrerelApplication
    {
        IPublicData Data { get; }
        Version CurrentVersion { get; }
        // A folder, with no trailing separator.
        string LocalPath { get; }
        void WriteLog(string message);
        object GetState(string key, object defaultValue);
        void SetState(string key, object value);
        void RequestDefaultResults(Baseline baseline);
    }
}
