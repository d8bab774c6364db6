// Stand-in of the phone platform (Microsoft.Phone.Info): the application's memory, read from this process.
using System.Diagnostics;

namespace Microsoft.Phone.Info
{
    public static class DeviceStatus
    {
        public static long ApplicationPeakMemoryUsage
        {
            get { return Process.GetCurrentProcess().PeakWorkingSet64; }
        }
    }
}
