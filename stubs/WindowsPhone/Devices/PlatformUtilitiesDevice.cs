// Stand-in of the phone's radio and SIM as its native platform utilities see them: whoever plays the device hands in the values.
namespace Microsoft.Devices
{
    public static class PlatformUtilitiesDevice
    {
        /// <summary>1 = not available.</summary>
        public static int Availability { get; set; }
        public static string Imei { get; set; }
        public static string Imsi { get; set; }
        public static int Mcc { get; set; }
        public static int Mnc { get; set; }
        public static int Lac { get; set; }
        public static int CellId { get; set; }
        /// <summary>-1 = inactive SIM.</summary>
        public static int SlotId { get; set; }
        public static bool Released { get; set; }
    }
}
