// Stand-in of the phone platform (System.Windows, System.Windows.Controls): elements keep their name, children
// and content, so that FindName finds the elements a page's XAML names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        public event RoutedEventHandler Loaded;

        /// <summary>Raised by whoever shows the element.</summary>
        public void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren => Enumerable.Empty<FrameworkElement>();

        public object FindName(string name)
        {
            if (Name == name)
                return this;
            // Searches depth first through children, including a user control's content, and the
            // first match wins. The platform looks names up in the XAML's name scope, where a
            // duplicate name is a load error rather than settled by order.
            return LogicalChildren.Select(c => c.FindName(name)).FirstOrDefault(found => found != null);
        }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<FrameworkElement> LogicalChildren => Children.OfType<FrameworkElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public string Source { get; set; }
    }

    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren => Content is FrameworkElement e ? new[] { e } : Enumerable.Empty<FrameworkElement>();
    }

    public class Page : UserControl
    {
        protected virtual void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }
}
