// Stand-in of the phone platform (Microsoft.Phone.Controls, System.Windows.Navigation): the root frame creates the
// page a URI names (the x:Class of its XAML), keeps the back stack and raises Navigating and Navigated.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<JournalEntry> backStack = new Stack<JournalEntry>();

        public event NavigatedEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;

        public Uri CurrentSource { get; private set; }

        public object Content { get; private set; }

        public IEnumerable<JournalEntry> BackStack => backStack;

        public bool CanGoBack => backStack.Count > 0;

        public bool Navigate(Uri source)
        {
            return Show(source, NavigationMode.New);
        }

        public void GoBack()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("There is no page to go back to.");
            Show(backStack.Peek().Source, NavigationMode.Back);
        }

        /// <summary>
        /// Here the whole navigation, with both events and OnNavigatedTo, completes before Navigate
        /// returns. On the phone Navigate only starts it, and the events come later.
        /// </summary>
        private bool Show(Uri source, NavigationMode mode)
        {
            var navigating = new NavigatingCancelEventArgs(source, mode);
            Navigating?.Invoke(this, navigating);
            if (navigating.Cancel)
                return false;
            var page = CreatePage(source);
            if (mode == NavigationMode.Back)
                backStack.Pop();
            else if (CurrentSource != null)
                backStack.Push(new JournalEntry(CurrentSource));
            CurrentSource = source;
            Content = page;
            var navigated = new NavigationEventArgs(page, source, mode);
            Navigated?.Invoke(this, navigated);
            (page as Page)?.NavigatedTo(navigated);
            return true;
        }

        private static object CreatePage(Uri source)
        {
            var (assembly, xaml) = XamlLoader.Read(source);
            string className = (string)xaml.Attribute(System.Xml.Linq.XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
            return Activator.CreateInstance(assembly.GetType(className, true));
        }
    }
}

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
        Refresh,
        Reset
    }

    public class JournalEntry
    {
        public JournalEntry(Uri source)
        {
            Source = source;
        }

        public Uri Source { get; private set; }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri, NavigationMode mode)
        {
            Content = content;
            Uri = uri;
            NavigationMode = mode;
        }

        public object Content { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
}
