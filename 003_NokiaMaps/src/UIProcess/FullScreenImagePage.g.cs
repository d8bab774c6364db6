using System;
using System.Windows;
using System.Windows.Controls;

namespace Nokia.Maps.UIProcess
{
    // The part the XAML compiler generates for FullScreenImagePage.xaml.
    public partial class FullScreenImagePage
    {
        internal Grid LayoutRoot;
        internal Image ImageView;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/Nokia.Maps;component/UIProcess/FullScreenImagePage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            ImageView = (Image)FindName("ImageView");
        }
    }
}
