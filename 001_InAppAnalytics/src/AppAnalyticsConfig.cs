/*
 * Exposes an app language, a logging switch and a bundle cache limit as read-only data contract
 * members.
 */
using System.Runtime.Serialization;

namespace InAppAnalytics
{
    [DataContract]
    internal class AppAnalyticsConfig
    {
        [DataMember]
        public string AppLang { get { return appLang; } }
        /// <summary>
        /// Has no initializer, so it defaults to null.
        /// </summary>
        string appLang;
        
        [DataMember]
        public bool LoggingEnabled { get { return loggingEnabled; } }
        bool loggingEnabled;

        [DataMember]
        public int MaxBundlesInCache { get { return maxBundlesInCache; } }
        int maxBundlesInCache;
    }
}
