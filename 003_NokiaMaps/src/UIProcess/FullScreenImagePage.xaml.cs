/*
 * Shows one image full screen. On navigation it reads the index from the URI's query and the
 * gallery from the shared NavigationContext, and it sets the image only when both fit together.
 */
using System;
using System.Globalization;
using System.Web;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Nokia.Maps.Services.Entities.Place;

namespace Nokia.Maps.UIProcess
{
    /// <summary>
    /// Shows one image of the gallery in NavigationContext.Current, at the index the URI's query gives.
    /// </summary>
    public partial class FullScreenImagePage : PhoneApplicationPage
    {
        public FullScreenImagePage()
        {
            InitializeComponent();
        }

        public ImageGallery Gallery { get; private set; }

        public int Index { get; private set; }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Only the part from the question mark on is parsed; a URI without one gives an empty
            // query, so the index defaults to 0.
            string query = e.Uri.OriginalString.Contains("?") ? e.Uri.OriginalString.Substring(e.Uri.OriginalString.IndexOf('?')) : string.Empty;
            Index = int.Parse(HttpUtility.ParseQueryString(query)["index"] ?? "0", CultureInfo.InvariantCulture);
            Gallery = NavigationContext.Current != null ? NavigationContext.Current.Data as ImageGallery : null;
            // An index outside 0 to Images.Length - 1 leaves the image unset; with 3 images, index
            // 3 shows nothing.
            if (Gallery != null && Index >= 0 && Index < Gallery.Images.Length)
            {
                ImageView.Source = Gallery.Images[Index].Src;
            }
        }
    }
}
