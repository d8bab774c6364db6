using System;
using System.Runtime.InteropServices;
using System.Text;
using Nokia.Device.Utilities.Interface;
using Nokia.Device.Utilities.Data;
using Microsoft.Phone.InteropServices;
using Microsoft.Devices;
using Nokia.Device.Utilities.Utils;

namespace Nokia.Device.Utilities.Core
{
    /// <summary>
    /// This class provides methods to access device manager related information of phone.
    /// </summary>
    /// <example>
    /// You can use device class like this
    /// <code>
    /// deviceManager.SimStateChanged += deviceManager_SimInsertEvent;
    /// deviceManager.GetActiveSimDetails();
    /// </code>
    /// </example>
    public class DeviceManager : IDeviceManager
    {
        /// <summary>
        /// Stays null on the emulator. Every use below is guarded by a device-type or _available
        /// check.
        /// </summary>
        private IPlatformUtilities _platform = null;
        /// <summary>
        /// Set only on a real device, and only when the platform reports something other than 1,
        /// which means "not available".
        /// </summary>
        private bool _available = false;
        private event SimStateChangedHandler SimStateChanged;

        /// <summary>
        /// Explicit implementation, so the event can be reached only through IDeviceManager.
        /// </summary>
        event SimStateChangedHandler IDeviceManager.SimStateChanged
        {
            add { SimStateChanged += value; }
            remove { SimStateChanged -= value; }
        }

        /// <summary>
        /// Default constructor to initiase the deviceManager instance.
        /// </summary>
        public DeviceManager()
        {
            if (Microsoft.Devices.Environment.DeviceType == DeviceType.Device)
            {
                int available = 0;
                // The COM DLL must be registered before the coclass below is created. Without this
                // step the cast to IPlatformUtilities cannot bind.
                ComBridge.RegisterComDll("platformutilities_MAP.dll", new Guid("616D9CC1-ACB6-418C-830D-A7E024B80A97"));
                _platform = (IPlatformUtilities)new CPribeVioPlatformUtilities();
                _platform.GetAvailability(out available);
                // Any value other than 1 counts as available, including 0 or values not listed.
                _available = (available != 1);
            }
        }

        /// <summary>
        /// This function releases the platform utilities on a device.
        /// </summary>
        public void Dispose()
        {
            if (Microsoft.Devices.Environment.DeviceType == DeviceType.Device)
            {
                // The emulator never created _platform, so Release is called only on a device.
                _platform.Release();
            }
        }

        /// <summary>
        /// This functions gets the device imei.
        /// </summary>
        /// <returns><see cref="DeviceData"/> object with device details</returns>
        /// <example> <code>
        /// <see cref="DeviceManager"/> dmInstance = new <see cref="DeviceManager"/>();
        /// dmInstance.GetDeviceDetails();
        /// </code></example>
        DeviceData IDeviceManager.GetDeviceDetails()
        {
            if (Microsoft.Devices.Environment.DeviceType == DeviceType.Emulator)
            {
                // The emulator always gets this fixed sample identity and never touches _platform.
                return new DeviceData("350000000000000");
            }
            DeviceData deviceData = null;
            // When the platform is unavailable, this method returns null rather than an empty
            // DeviceData.
            if (_available)
            {
                // The buffer is pinned so that native code can write into it at a fixed address,
                // and freed once read.
                // The returned length is trusted to be at most 32.
                byte[] imeiData = new byte[32];
                Microsoft.Phone.InteropServices.GCHandle bufferHandle = Microsoft.Phone.InteropServices.GCHandle.Alloc(imeiData, GCHandleType.Pinned);
                IntPtr imei = bufferHandle.AddrOfPinnedObject();
                int imeiLength = 0;
                _platform.GetDeviceIdBytes(imei, out imeiLength);

                // A length of zero or less means nothing was read, and the result is null.
                if (imeiLength > 0)
                {
                    byte[] imeiDevice = new byte[32];
                    Microsoft.Phone.InteropServices.Marshal.Copy(imei, imeiDevice, 0, imeiLength);
                    // All imeiLength bytes are decoded. Compare the SIM path, which drops the last
                    // byte.
                    string imeiString = Encoding.UTF8.GetString(imeiDevice, 0, imeiLength);
                    deviceData = new DeviceData(imeiString);
                }
                bufferHandle.Free();
            }
            return deviceData;
        }

        /// <summary>
        /// This functions gets sim details like IMSI, MCC, MNC,LAC and CellId.
        /// </summary>
        /// <returns><see cref="SimData"/> object with SIM details.</returns>
        /// <example> <code>
        /// <see cref="DeviceManager"/> dmInstance = new <see cref="DeviceManager"/>();
        /// dmInstance.GetActiveSimDetails();
        /// </code></example>
        SimData IDeviceManager.GetActiveSimDetails()
        {
            if (Microsoft.Devices.Environment.DeviceType == DeviceType.Emulator)
            {
                // This is a self-consistent emulator sample. The 15-digit IMSI starts with MCC
                // "404" and MNC "45", so the base MSIN is "0000000001".
                return new SimData("404450000000001", "404", "45", "0000000001", "1", "1");
            }
            SimData simData = null;
            // When the platform is unavailable or no IMSI is read, the method returns null.
            if (_available)
            {
                byte[] imsiBuffer = new byte[32];
                Microsoft.Phone.InteropServices.GCHandle bufferHandle = Microsoft.Phone.InteropServices.GCHandle.Alloc(imsiBuffer, GCHandleType.Pinned);
                IntPtr imsi = bufferHandle.AddrOfPinnedObject();
                int imsiLength = 0;
                _platform.GetSimIdBytes(imsi, out imsiLength);
                if (imsiLength > 0)
                {
                    byte[] imsiData = new byte[32];
                    // The last reported byte is left out of both the copy and the decoded string.
                    // The length must therefore be at least 1, which the check above ensures.
                    Microsoft.Phone.InteropServices.Marshal.Copy(imsi, imsiData, 0, imsiLength - 1);
                    string subscriberId = Encoding.UTF8.GetString(imsiData, 0, imsiLength - 1);
                    int mcc = 0;
                    int mnc = 0;
                    int lac = 0;
                    int cellId = 0;
                    // Pre-set to -2 so that a value not written by the call is not mistaken for
                    // the -1 inactive marker.
                    int slotID = -2;
                    string mncString = string.Empty;
                    //Get Slot ID to check if SIM is active or not
                    _platform.GetSimInfo(out mcc, out mnc, out lac, out cellId, out slotID);

                    // The MNC is padded to two digits: 5 becomes "05", and 45 stays "45". A
                    // three-digit MNC such as 123 stays "123". A negative value also gets a "0"
                    // prefix.
                    if (mnc < 10)
                    {
                        mncString = "0";
                    }
                    // The padding matters because the MSIN split below uses the string length of
                    // MCC+MNC.
                    mncString += Convert.ToString(mnc);

                    // A slot ID of -1 marks an inactive SIM. In that case no SimData is returned
                    // even though an IMSI was read.
                    if (slotID != -1)
                    {
                        simData = new SimData(subscriberId, Convert.ToString(mcc), mncString, CalculateBaseMSIN(subscriberId, mcc, mncString), Convert.ToString(lac), Convert.ToString(cellId));
                    }
                }
                bufferHandle.Free();
            }
            return simData;
        }

        /// <summary>
        /// Strips the leading MCC+MNC digits by length only, without checking that the IMSI
        /// actually starts with them. Example: "404450000000001" with 404 and "45" gives a prefix
        /// length of 5, so the result is "0000000001". An IMSI shorter than the prefix makes
        /// Substring throw.
        /// </summary>
        private string CalculateBaseMSIN(string imsi, int mcc, string mnc)
        {
            string mccAndMnc = Convert.ToString(mcc) + mnc;
            return imsi.Substring(mccAndMnc.Length);
        }

    }
}
