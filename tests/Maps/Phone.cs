using System;
using System.Linq;
using System.Windows;
using Nokia.Maps;

namespace Tests.Maps
{
    /// <summary>Plays the phone as the host program does: everything on the stand-in's UI thread.</summary>
    public static class Phone
    {
        public static void Run(Action step)
        {
            Deployment.Current.Dispatcher.Invoke(step);
        }

        public static T Run<T>(Func<T> step)
        {
            T result = default(T);
            Run(() => { result = step(); });
            return result;
        }

        /// <summary>Creates App, lets the phone set it up, and starts the services of its lifetime objects, as a launch does.</summary>
        public static App Launch(Action<App> beforeStart = null)
        {
            return Run(() =>
            {
                var app = new App();
                beforeStart?.Invoke(app);
                foreach (var service in app.ApplicationLifetimeObjects.OfType<IApplicationService>())
                    service.StartService(new ApplicationServiceContext());
                return app;
            });
        }
    }
}
