// Stand-in of the phone platform (Microsoft.Devices): the kind of machine the code runs on, set by whoever plays the device.
namespace Microsoft.Devices
{
    public enum DeviceType
    {
        Emulator,
        Device
    }

    public static class Environment
    {
        public static DeviceType DeviceType { get; set; } = DeviceType.Emulator;
    }
}
