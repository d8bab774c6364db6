// Does the phone's part for the application: creates App, starts its services, navigates its root frame and
// raises its lifetime events, all on the UI thread of the stand-in platform.
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Shell;
using Nokia.Maps;
using Nokia.Maps.i18n;
using Nokia.Maps.UIProcess;

static class Program
{
    static App app;

    static void Main()
    {
        Phone(Launch);
        Phone(OpenSoftwareNotices);
        Phone(Texts);
        Phone(Back);
    }

    /// <summary>What the phone does on its UI thread.</summary>
    static void Phone(Action step)
    {
        Deployment.Current.Dispatcher.Invoke(step);
    }

    static void Launch()
    {
        app = new App();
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
        Console.WriteLine($"opened {page.GetType().Name} at {app.RootFrame.CurrentSource}");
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
}
