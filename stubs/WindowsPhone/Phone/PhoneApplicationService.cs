// Stand-in of the phone platform (Microsoft.Phone.Shell): the application's lifetime. Whoever plays the phone sets
// StartupMode and raises activation, deactivation and closing.
using System;
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public enum StartupMode
    {
        Launch,
        Activate
    }

    public class ActivatedEventArgs : EventArgs
    {
        public ActivatedEventArgs(bool isApplicationInstancePreserved)
        {
            IsApplicationInstancePreserved = isApplicationInstancePreserved;
        }

        public bool IsApplicationInstancePreserved { get; private set; }
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService : IApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public StartupMode StartupMode { get; set; }

        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// Empty here: lifetime events come only when Activate, Deactivate or Close is called, not
        /// from the platform.
        /// </summary>
        public void StartService(ApplicationServiceContext context)
        {
        }

        public void StopService()
        {
        }

        public void Activate(bool isApplicationInstancePreserved)
        {
            StartupMode = StartupMode.Activate;
            Activated?.Invoke(this, new ActivatedEventArgs(isApplicationInstancePreserved));
        }

        public void Deactivate()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        public void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}
