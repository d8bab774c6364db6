// Does the phone's part for the application: creates App, starts its services, navigates its root frame and
// raises its lifetime events, all on the UI thread of the stand-in platform. In place of the pages the first
// commit lacks, it calls the application's own members as those pages would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Shell;
using Nokia.Maps;
using Nokia.Maps.i18n;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Entities;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.Services.Events;
using Nokia.Maps.UIProcess;
using Nokia.Maps.UIProcess.Commands;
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
