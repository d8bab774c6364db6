namespace EvvoLor.Backends
{
    /// <summary>
    /// Service configuration in-memory
    /// </summary>
    public class ServiceConfiguration
    {
        /// <summary>
        /// Service url
        /// </summary>
        public string ServiceUrl { get; set; }

        /// <summary>
        /// Authentication header to be used for connecting to a cloud store
        /// </summary>
        public string AuthenticationHeader { get; set; }

    }
}
