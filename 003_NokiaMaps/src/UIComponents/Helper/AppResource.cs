using Nokia.Maps.Services;

namespace Nokia.Maps.UIComponents.Helper
{
    /// <summary>
    /// Application-wide flags, kept in the application settings.
    /// </summary>
    public class AppResource
    {
        private const string EUMonetized = "AppResource.EUMonetized";
        private const string NeedCompassCheck = "AppResource.NeedCompassCheck";
        private static readonly AppResource _instance = new AppResource();

        public static AppResource GetInstance() { return _instance; }

        public bool isEUMonetized() { return AppSettings.Get<bool>(EUMonetized, false); }

        /// <summary>Whether the compass still needs its calibration checked.</summary>
        public void setNeedCompassCheck(bool needCheck) { AppSettings.Save(NeedCompassCheck, needCheck); }
    }
}
