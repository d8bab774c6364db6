using System;
using System.Windows;
using System.Windows.Controls;

namespace Nokia.Maps.UIProcess
{
    // The part the XAML compiler generates for OpenSoftwarePage.xaml.
    public partial class OpenSoftwarePage
    {
        internal Grid LayoutRoot;
        internal StackPanel TitlePanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/Nokia.Maps;component/UIProcess/OpenSoftwarePage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            TitlePanel = (StackPanel)FindName("TitlePanel");
            ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
            PageTitle = (TextBlock)FindName("PageTitle");
        }
    }
}
