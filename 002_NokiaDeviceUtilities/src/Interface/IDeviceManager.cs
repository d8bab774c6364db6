using System;
using Nokia.Device.Utilities.Data;

namespace Nokia.Device.Utilities.Interface
{
    /// <summary>
    /// To receive subscribe notification that SIM Insert event is called.
    /// </summary>
    /// <param name="state"></param>
    public delegate void SimStateChangedHandler(SimState state);
    /// <summary>
    /// SIM states.
    /// </summary>
    public enum SimState { 
        /// <summary>
        /// These numeric values are part of the public contract seen by handlers. Renumbering them
        /// changes what subscribers receive.
        /// </summary>
        SIMREMOVED = 0,
        SIMINSERTED = 1,
        ACTIVESIMCHANGED = 2
    }
    /// <summary>
    /// This class defines methods to get device manager properties.
    /// </summary>
    public interface IDeviceManager : IDisposable
    {
        /// <summary>
        /// SIM insert event to subscribe to.
        /// </summary>
        event SimStateChangedHandler SimStateChanged;

        /// <summary>
        /// This functions gets the device imei.
        /// </summary>
        /// <returns><see cref="DeviceData"/> object with device details</returns>
        /// <example> <code>
        /// <see cref="DeviceManager"/> dmInstance = new <see cref="DeviceManager"/>();
        /// dmInstance.GetDeviceDetails();
        /// </code></example>
        DeviceData GetDeviceDetails();

        /// <summary>
        /// This functions gets sim details like IMSI, MCC, MNC,LAC and CellId.
        /// </summary>
        /// <returns><see cref="SimData"/> object with SIM details.</returns>
        /// <example> <code>
        /// <see cref="DeviceManager"/> dmInstance = new <see cref="DeviceManager"/>();
        /// dmInstance.GetActiveSimDetails();
        /// </code></example>
        SimData GetActiveSimDetails();            
    }    
}
