/*
 * Opens a full-screen view of a place image together with the other images in its category.
 * Execute builds that category's images, finds the tapped image's position in them, puts the
 * gallery into NavigationContext.Current and then navigates with the position as the index query
 * value.
 */
using Nokia.Maps.Services.Entities;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.UIComponents;
using Nokia.Maps.UIProcess.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace Nokia.Maps.UIProcess.Commands
{
	public class ShowFullScreenImageCommand : CommandBase
	{
		private PlaceViewModel _parameter;

		public ShowFullScreenImageCommand(PlaceViewModel item)
		{
			this._parameter = item;
		}

		public override void Execute(object parameter)
		{
            PlaceImage image = parameter as PlaceImage;
            if (_parameter != null && _parameter.Images != null)
            {
            	PlaceImage[] images = this.getCategoryArray(image);
                // An empty array means the image or its category was null, the place had no
                // gallery, or no gallery matched, so nothing opens.
                if (images.Length == 0)
                    return;
                int index = Array.IndexOf<PlaceImage>(images, image);
			    if (index != -1)
    			{
    				NavigationContext.Current = new NavigationContext(PageKind.PlaceDetailsImages, new ImageGallery
    				{
    					Images = images
    				});
    				// Only the index travels in the URI; the images themselves go through the
    				// navigation context set just above.
    				Application.Current.Navigate(new Uri(string.Format(CultureInfo.InvariantCulture, "/Nokia.Maps;component/UIProcess/FullScreenImagePage.xaml?index={0}", index), UriKind.Relative));
			    }
			}
		}

        private PlaceImage[] getCategoryArray(PlaceImage actImage)
        {
        	List<PlaceImage> imagesList = new List<PlaceImage>();
            if (actImage != null && actImage.Category != null && _parameter.Place.Gallery != null)
            {
            	for (int i =0; i < _parameter.Place.Gallery.Galleries.Length; i++)
            	{
                    PlaceImageReference category = _parameter.Place.Gallery.Galleries[i].Category;
					// Only the first gallery whose category matches is used, because of the break
					// below. Items are then taken from the place's full image list in their
					// original order.
					if (category != null && category.Category == actImage.Category.Category)
                    {
						foreach (PlaceImage item in _parameter.Place.Images.Items)
						{
                            // Images without a category belong to no gallery.
                            if (item.Category != null && category.Category == item.Category.Category)
							{
								imagesList.Add(item);
							}
						}
						break;
					}
				}
			}
            return imagesList.ToArray();
		}
	}
}
