using System;
namespace Nokia.Device.Utilities.Data
{
    /// <summary>
    /// This class provides all devices properties.
    /// </summary>
    public class DeviceData
    {
        /// <summary>
        /// Null or empty means no device identity was read; see HasValidData.
        /// </summary>
        private string _imei;
        /// <summary>
        /// An internal constructor. To be invoked when object is getting created.
        /// </summary>
        /// <param name="imei"><see cref="String"/> Device IMEI.</param>        
        internal DeviceData(string imei)
        {
            // Goes through the private setter so that all writes to the identity pass through one
            // place.
            IMEI = imei;
        }
        /// <summary>
        /// Represents device imei
        /// </summary>
        public string IMEI
        {
            get { return _imei; }
            private set { _imei = value; }
        }
        /// <summary>
        /// Check whether object is valid.
        /// </summary>
        /// <returns></returns>
        public bool HasValidData()
        {
            // Only checks for presence. Any non-empty string counts as valid, whatever its length
            // or digits.
            return !string.IsNullOrEmpty(IMEI);
        }
    }
}
