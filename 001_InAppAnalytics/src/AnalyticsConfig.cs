/*
 * Exposes a logging switch and a bundle cache limit as read-only data contract members.
 */
using System.Runtime.Serialization;

namespace InAppAnalytics
{
    [DataContract]
    internal class AnalyticsConfig
    {
        [DataMember]
        public bool LoggingEnabled { get { return loggingEnabled; } }
        bool loggingEnabled = false;

        [DataMember]
        public int MaxBundlesInCache { get { return maxBundlesInCache; } }
        /// <summary>
        /// Has no initializer, so it defaults to zero.
        /// </summary>
        int maxBundlesInCache;
    }
}
