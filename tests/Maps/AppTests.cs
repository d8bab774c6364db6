/*
 * Checks the app's launch state, navigation to the open software page and the text lookup of its
 * resources. Tests that need the app launch it through Phone.Launch and do frame work inside
 * Phone.Run on the UI thread. The resource tests read static properties directly.
 */
using System;
using System.Linq;
using Microsoft.Phone.Shell;
using Nokia.Maps.i18n;
using Nokia.Maps.UIProcess;
using Xunit;

namespace Tests.Maps
{
    public class AppTests
    {
        [Fact]
        public void ApplicationStartsWithFrameResourcesAndServices()
        {
            var app = Phone.Launch();
            Assert.NotNull(app.RootFrame);
            // Both settings are read as ints and compared as one tuple, so either one differing
            // from 1 fails the check.
            Assert.Equal((1, 1), ((int)app.Resources["IAALogLevel"], (int)app.Resources["EnableCompass"]));
            Assert.Contains(PhoneApplicationService.Current, app.ApplicationLifetimeObjects.Cast<object>());
            // RootVisual stays null until the first navigation, after which the frame itself is
            // the root visual.
            Assert.Null(app.RootVisual);
            Phone.Run(() => app.RootFrame.Navigate(new Uri(OpenSoftwarePage.PageUrl, UriKind.Relative)));
            Assert.Same(app.RootFrame, app.RootVisual);
        }

        [Fact]
        public void OpenSoftwarePageOpensByNavigation()
        {
            var app = Phone.Launch();
            var page = Phone.Run(() =>
            {
                app.RootFrame.Navigate(new Uri(OpenSoftwarePage.PageUrl, UriKind.Relative));
                return (OpenSoftwarePage)app.RootFrame.Content;
            });
            Assert.Equal(OpenSoftwarePage.PageUrl, app.RootFrame.CurrentSource.OriginalString);
            Assert.NotNull(page.LayoutRoot);
            Assert.Same(page.TitlePanel, page.LayoutRoot.Children[0]);
            // ApplicationTitle must come before PageTitle, and the panel must hold nothing else.
            Assert.Equal(new object[] { page.ApplicationTitle, page.PageTitle }, page.TitlePanel.Children);
        }

        [Fact]
        public void TextsComeFromTheResources()
        {
            Assert.Equal("About title", AppResources.ABOUT_TITLE);
            Assert.Equal("Menu item share", LocalizedResourceStrings.MENU_ITEM_SHARE);
        }

        [Fact]
        public void KeyWithoutTextGivesTheKeyAndEmptyKeyGivesEmpty()
        {
            // A key with no text comes back unchanged, while an empty or null key gives an empty
            // string.
            Assert.Equal("NO_TEXT_FOR_THIS_KEY", LocalizedResourceStrings.GetString("NO_TEXT_FOR_THIS_KEY"));
            Assert.Equal(string.Empty, LocalizedResourceStrings.GetString(""));
            Assert.Equal(string.Empty, LocalizedResourceStrings.GetString(null));
        }
    }
}
