using System;
using System.Runtime.InteropServices;

namespace Nokia.Device.Utilities.Core {
    /*
     * The Platform Utilities library is public and so you must use the ComImport attribute 
     * to mark your COM interface in the managed world. Let's define the  Platform Utilities 
     * interface that includes functions for getting IMEI data, getting IMSI data and getting 
     * the Slot ID data that is used for checking whether SIM is active or not.
     */
    [ComImport]
    [Guid("82B48922-0C62-4D2C-A1C9-9CAB1031A723")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IPlatformUtilities {
        /// <summary>
        /// This function returns the availability of the Platform Utilities.
        /// </summary>
        /// <param name="iAvailability">1 = not available</param>
        void GetAvailability(out int iAvailability);

        /// <summary>
        /// This functions gets the device imei value in form of byte array.
        /// </summary>
        /// <param name="pPUBuffer">Pointer to data buffer</param>
        /// <param name="iLength">The buffer size</param>
        void GetDeviceIdBytes([In] IntPtr pPUBuffer, out int iLength);

        /// <summary>
        /// This functions gets the device imsi value.
        /// </summary>
        /// <param name="pPUBuffer">Pointer to data buffer</param>
        /// <param name="iLength">The buffer size</param>
        void GetSimIdBytes([In] IntPtr pPUBuffer, out int iLength);

        /// <summary>
        /// Gets the sim details like MCC,MNC,LAC and cell id.
        /// </summary>
        /// <param name="iMCC">Mobile country code.</param>
        /// <param name="iMNC">Mobile network code.</param>
        /// <param name="iLAC">Location Area Code.</param>
        /// <param name="iCellid">CellId.</param>
        /// <param name="iSlotid">SlotId.</param>
        void GetSimInfo(out int iMCC, out int iMNC, out int iLAC, out int iCellid, out int iSlotid);
        /// <summary>
        /// This function releases the Platform Utilities.
        /// </summary>
        void Release();
    };
}
