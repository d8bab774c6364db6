// Does the phone's part for the application: creates App, starts its services, navigates its root frame and
// raises its lifetime events, all on the UI thread of the stand-in platform. In place of the pages the first
// commit lacks, it calls the application's own members as those pages would.
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Windows;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Shell;
using Nokia.Maps;
using Nokia.Maps.i18n;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Entities;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.Services.Events;
using Nokia.Maps.UIProcess;
using Nokia.Maps.UIComponents;
using Nokia.Maps.UIProcess.Commands;
using Nokia.Maps.UIProcess.ViewModels;
using static Nokia.Maps.Services.AnalyticsService;

static class Program
{
    static App app;

    static void Main()
    {
        Phone(Launch);
        Phone(OpenSoftwareNotices);
        // The phone idles while the page shows: the analytics service finds the root frame.
        System.Threading.Thread.Sleep(200);
        Phone(() => app.RootFrame.Navigate(new Uri(OpenSoftwarePage.PageUrl, UriKind.Relative)));
        Phone(Texts);
        Phone(SearchAndPlace);
        Compass();
        Phone(Gallery);
        Phone(() =>
        {
            PhoneApplicationService.Current.Deactivate();
            PhoneApplicationService.Current.Activate(true);
        });
        Phone(Back);
        Phone(Back);
        Phone(PrintAnalytics);
    }

    /// <summary>What the phone does on its UI thread.</summary>
    static void Phone(Action step)
    {
        Deployment.Current.Dispatcher.Invoke(step);
    }

    static void Launch()
    {
        app = new App();
        // The user has allowed usage feedback.
        Property.GetCurrent().SetSendFeedbackEnabled(true);
        foreach (IApplicationService service in app.ApplicationLifetimeObjects.OfType<IApplicationService>())
        {
            service.StartService(new ApplicationServiceContext());
            Console.WriteLine("started " + service.GetType().Name);
        }
    }

    static void OpenSoftwareNotices()
    {
        app.RootFrame.Navigate(new Uri(OpenSoftwarePage.PageUrl, UriKind.Relative));
        var page = (FrameworkElement)app.RootFrame.Content;
        Console.WriteLine($"opened {page.GetType().Name} at {app.RootFrame.CurrentSource}, {app.RootFrame.BackStack.Count()} page(s) behind");
        foreach (string name in new[] { "LayoutRoot", "TitlePanel", "ApplicationTitle", "PageTitle" })
            Console.WriteLine($"  {name}: {page.FindName(name)?.GetType().Name ?? "(missing)"}");
    }

    static void Texts()
    {
        Console.WriteLine("AppResources.ABOUT_TITLE: " + AppResources.ABOUT_TITLE);
        Console.WriteLine("LocalizedResourceStrings.FEEDBACK_TITLE: " + LocalizedResourceStrings.FEEDBACK_TITLE);
        Console.WriteLine("LocalizedResourceStrings.MENU_ITEM_SHARE: " + LocalizedResourceStrings.MENU_ITEM_SHARE);
        Console.WriteLine("a key with no text: " + LocalizedResourceStrings.GetString("NO_TEXT_FOR_THIS_KEY"));
    }

    /// <summary>What the search page and a place page would do.</summary>
    static void SearchAndPlace()
    {
        var places = PlacesRequest.GetCurrent();
        // Suggestions while typing, then one picked.
        Guid suggest = places.RequestStarted(RequestKind.suggest, "pi", AnalyticsService.Current.BuildRequest(RequestKind.suggest));
        places.RequestCompleted(suggest, RequestKind.suggest, "pi", new[] { "pizza", "pier", "pie shop" });
        Geocode.Current.OnRequestStarted(null, new AnalyticsEventArgs(new Dictionary<object, object> { { NACObjectKeys.Activity, NACActivity.Suggestion }, { NACObjectKeys.Context, "pier" } }));

        // The search, its results, and the results shown.
        var results = new[] { new SharedPlace { PlaceId = "p-1", Name = "Pier 1", RelativeRank = 0 }, new SharedPlace { PlaceId = "p-2", Name = "Pier 2", RelativeRank = 1 } };
        SessionRequest request = AnalyticsService.Current.BuildRequest(RequestKind.search);
        Console.WriteLine("search request id: " + request.GetRequestId());
        Guid search = places.RequestStarted(RequestKind.search, "pier", request);
        places.RequestCompleted(search, RequestKind.search, "pier", results);
        Geocode.Current.OnRequestCompleted(places);

        // The second result opened from the list, a call, and the place kept as a favorite.
        Geocode.Current.OnRequestStarted(null, new AnalyticsEventArgs(new Dictionary<object, object> { { NACObjectKeys.Context, ActionContext.list } }));
        Guid place = places.RequestStarted(RequestKind.Place, "p-2", null);
        places.RequestCompleted(place, RequestKind.Place, "p-2", results[1]);
        new Call().Execute(new Dictionary<object, object> { { NACObjectKeys.Context, ActionContext.list } });
        Favorites.GetCurrent().Add(results[1]);
    }

    /// <summary>What the map page and the device do: the compass arrow on the position indicator.</summary>
    static void Compass()
    {
        PositionIndicator indicator = null;
        CompassIndicatorBehavior behavior = null;
        Phone(() =>
        {
            CompassDevice.IsSupported = true;
            PositionDevice.SetStatus(GeoPositionStatus.Ready);
            PositionDevice.Report(new GeoCoordinate(60.17, 24.94));
            MapService.Current.Map = new Map { IsTracking = true };
            indicator = new PositionIndicator();
            behavior = new CompassIndicatorBehavior();
            behavior.Attach(indicator);
            // The map page is shown, left and shown again.
            indicator.RaiseLoaded();
            indicator.RaiseLoaded();
        });
        Action<string> print = title => Phone(() => Console.WriteLine(
            $"compass {title}: rotate from {indicator.RotateCompassAnimation.From:0.#} to {indicator.RotateCompassAnimation.To:0.#}, " +
            $"indicator {(indicator.ShowCompassIndicator ? "shown" : "hidden")}{(behavior.IsCalibrating ? ", calibrating" : "")}"));

        CompassDevice.Report(100, 5);
        print("first reading 100");
        foreach (double heading in new[] { 102.0, 104, 103, 105 })
            CompassDevice.Report(heading, 5);
        print("small changes up to 105");
        CompassDevice.Report(118, 5);
        print("change over 10 degrees to 118");
        CompassDevice.Report(210, 5);
        print("spike to 210");
        CompassDevice.RequestCalibration();
        print("calibration requested");
        CompassDevice.Report(120, 25);
        print("reading 120, accuracy 25");
        CompassDevice.Report(121, 5);
        print("reading 121, accuracy 5");
        Phone(() => behavior.Detach());
    }

    /// <summary>What a place page does when an image is tapped.</summary>
    static void Gallery()
    {
        var food = new PlaceImageReference { Category = "food" };
        var interior = new PlaceImageReference { Category = "interior" };
        var images = new[]
        {
            new PlaceImage { Src = "soup.jpg", Category = food },
            new PlaceImage { Src = "hall.jpg", Category = interior },
            new PlaceImage { Src = "cake.jpg", Category = food },
            new PlaceImage { Src = "bar.jpg", Category = interior },
        };
        var place = new PlaceDetails
        {
            PlaceId = "p-2", Name = "Pier 2",
            Images = new PlaceImages { Items = images },
            Gallery = new ImageGallery { Galleries = new[] { new ImageGallery { Category = food }, new ImageGallery { Category = interior } } }
        };
        var command = new ShowFullScreenImageCommand(new PlaceViewModel(place));
        command.Execute(images[3]);
        var page = (FullScreenImagePage)app.RootFrame.Content;
        Console.WriteLine($"tapped bar.jpg: opened {page.GetType().Name} at index {page.Index} showing {((System.Windows.Controls.Image)page.FindName("ImageView")).Source}, " +
                          $"gallery {string.Join(", ", page.Gallery.Images.Select(i => i.Src))}");
        command.Execute(new PlaceImage { Src = "logo.png" });
        Console.WriteLine("tapped an image with no category: still on " + app.RootFrame.CurrentSource);
        app.RootFrame.GoBack();
    }

    /// <summary>The Back key: the previous page, or, on the first page, the phone closes the application.</summary>
    static void Back()
    {
        if (app.RootFrame.CanGoBack)
        {
            app.RootFrame.GoBack();
            Console.WriteLine("back to " + app.RootFrame.CurrentSource);
            return;
        }
        Console.WriteLine("back on the first page: closing");
        PhoneApplicationService.Current.Close();
    }

    static void PrintAnalytics()
    {
        Console.WriteLine("analytics session:");
        foreach (string step in AnalyticsSession.Lifecycle)
            Console.WriteLine("  " + step);
        foreach (var logged in AnalyticsSession.Events)
            Console.WriteLine("  " + logged);
    }
}
