/*
 * Checks which gallery a tapped place image opens in the full-screen page. Command wraps the
 * shared Images and one sub-gallery per given category in a PlaceViewModel. Tap executes that
 * command on the UI thread and returns the page the frame then shows.
 */
using System.Linq;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.UIProcess;
using Nokia.Maps.UIProcess.Commands;
using Nokia.Maps.UIProcess.ViewModels;
using Xunit;

namespace Tests.Maps
{
    public class GalleryTests
    {
        private static readonly PlaceImageReference Food = new PlaceImageReference { Category = "food" };
        private static readonly PlaceImageReference Interior = new PlaceImageReference { Category = "interior" };
        private static readonly PlaceImage[] Images =
        {
            new PlaceImage { Src = "soup.jpg", Category = Food },
            new PlaceImage { Src = "hall.jpg", Category = Interior },
            new PlaceImage { Src = "cake.jpg", Category = Food },
            new PlaceImage { Src = "logo.png" },
        };

        private static ShowFullScreenImageCommand Command(params PlaceImageReference[] galleries)
        {
            return new ShowFullScreenImageCommand(new PlaceViewModel(new PlaceDetails
            {
                Images = new PlaceImages { Items = Images },
                Gallery = new ImageGallery { Galleries = galleries.Select(c => new ImageGallery { Category = c }).ToArray() }
            }));
        }

        /// <summary>
        /// The as cast yields null when the frame does not end up showing a FullScreenImagePage.
        /// </summary>
        private static FullScreenImagePage Tap(ShowFullScreenImageCommand command, PlaceImage image)
        {
            var app = Analytics.Launch();
            return Phone.Run(() =>
            {
                command.Execute(image);
                return app.RootFrame.Content as FullScreenImagePage;
            });
        }

        [Fact]
        public void TappedImageOpensItsCategoryAtItsIndex()
        {
            // Interior comes first, yet cake opens at index 1. That is its place among the food
            // images in Images order, not its index 2 in Images.
            var page = Tap(Command(Interior, Food), Images[2]);
            Assert.Equal(1, page.Index);
            Assert.Equal(new[] { "soup.jpg", "cake.jpg" }, page.Gallery.Images.Select(i => i.Src));
            Assert.Equal("cake.jpg", page.ImageView.Source);
        }

        [Fact]
        public void OnlyTheFirstGalleryOfTheCategoryCounts()
        {
            // A repeated Food gallery does not double the images.
            var page = Tap(Command(Food, Food), Images[0]);
            Assert.Equal(new[] { "soup.jpg", "cake.jpg" }, page.Gallery.Images.Select(i => i.Src));
        }

        [Fact]
        public void ImageWithoutCategoryOpensNothing()
        {
            // The logo has no category, so no full-screen page is shown.
            Assert.Null(Tap(Command(Food), Images[3]));
        }
    }
}
