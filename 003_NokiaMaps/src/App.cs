using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Events;

namespace Nokia.Maps
{
    /// <summary>
    /// The application the phone creates: its root frame, its resources and its lifetime objects,
    /// which the phone starts as application services.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            // Usage analytics level: 0 none, 1 usage events, 2 key performance indicators, 3 all.
            Resources["IAALogLevel"] = 1;
            // 1 shows the compass where the device has one, 0 never.
            Resources["EnableCompass"] = 1;
            ApplicationLifetimeObjects.Add(new PhoneApplicationService());
            ApplicationLifetimeObjects.Add(new AnalyticsService());

            // The application's services; each is the current one from here on.
            new Property();
            new Favorites();
            new Geocode();
            new PlacesRequest();
            new DirectionsSourceHost();
            new AddressLookup();
            new MapService();
            new MapEvents();
            new Geocoding();

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
        }

        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// The frame becomes the root visual once it shows its first page.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
