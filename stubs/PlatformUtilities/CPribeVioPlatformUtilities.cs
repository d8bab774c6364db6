// Stand-in of the device's native platform utilities (platformutilities_MAP.dll): answers from the values
// handed to Microsoft.Devices.PlatformUtilitiesDevice, writing the bytes into the caller's pinned buffer.
using System;
using System.Text;
using Microsoft.Devices;

namespace Nokia.Device.Utilities.Core
{
    class CPribeVioPlatformUtilities : IPlatformUtilities
    {
        public void GetAvailability(out int iAvailability)
        {
            iAvailability = PlatformUtilitiesDevice.Availability;
        }

        public void GetDeviceIdBytes(IntPtr pPUBuffer, out int iLength)
        {
            iLength = Write(pPUBuffer, PlatformUtilitiesDevice.Imei, false);
        }

        public void GetSimIdBytes(IntPtr pPUBuffer, out int iLength)
        {
            // The IMSI comes as a zero-terminated string; the reported length counts the terminator.
            iLength = Write(pPUBuffer, PlatformUtilitiesDevice.Imsi, true);
        }

        public void GetSimInfo(out int iMCC, out int iMNC, out int iLAC, out int iCellid, out int iSlotid)
        {
            iMCC = PlatformUtilitiesDevice.Mcc;
            iMNC = PlatformUtilitiesDevice.Mnc;
            iLAC = PlatformUtilitiesDevice.Lac;
            iCellid = PlatformUtilitiesDevice.CellId;
            iSlotid = PlatformUtilitiesDevice.SlotId;
        }

        public void Release()
        {
            PlatformUtilitiesDevice.Released = true;
        }

        private static int Write(IntPtr buffer, string value, bool terminated)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(terminated ? value + "\0" : value);
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, buffer, bytes.Length);
            return bytes.Length;
        }
    }
}
