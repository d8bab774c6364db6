/*
 * Lets a caller cancel a pending web request; Abort does nothing before one is set.
 */
using System.Net;

namespace EvvoLor
{
    public class MelsanorRequestHandle
    {
        internal HttpWebRequest WebRequest { get; set; }
        public void Abort()
        {
            if (WebRequest != null)
                WebRequest.Abort();
        }

    }
}
