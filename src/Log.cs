/*
 * Static wrapper that forwards messages at each BepInEx log level to one shared ManualLogSource.
 */
using UnityEngine;

namespace BelnoTra
{
    internal static class Log
    {
        internal static BepInEx.Logging.ManualLogSource _logSource;

        /// <summary>
        /// Must run before any other method here, since each one forwards to _logSource without
        /// checking it; the plugin calls it in Awake before any module starts.
        /// </summary>
        internal static void Init(BepInEx.Logging.ManualLogSource logSource)
        {
            _logSource = logSource;
        }

        internal static void Debug(object data) => _logSource.LogDebug(data);
        internal static void Error(object data) => _logSource.LogError(data);
        internal static void Fatal(object data) => _logSource.LogFatal(data);
        internal static void Info(object data) => _logSource.LogInfo(data);
        internal static void Message(object data) => _logSource.LogMessage(data);
        internal static void Warning(object data) => _logSource.LogWarning(data);
    }
}
