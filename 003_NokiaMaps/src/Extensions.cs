using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Nokia.Maps
{
    public static class Extensions
    {
        /// <summary>
        /// Sets the value under the key, unless the key is null or the value null or an empty string.
        /// </summary>
        public static void AddIfValidKey(this Dictionary<object, object> dictionary, object key, object value)
        {
            if (key == null || value == null || (value is string && ((string)value).Length == 0))
                return;
            dictionary[key] = value;
        }

        /// <summary>
        /// The frame the application shows, or null before it shows one.
        /// </summary>
        public static PhoneApplicationFrame GetRootFrame(this Application application)
        {
            return application.RootVisual as PhoneApplicationFrame;
        }

        /// <summary>
        /// Navigates the application's frame to the page.
        /// </summary>
        public static bool Navigate(this Application application, Uri source)
        {
            return application.GetRootFrame().Navigate(source);
        }

        /// <summary>
        /// Whether the coordinate is a known position.
        /// </summary>
        public static bool IsValid(this GeoCoordinate coordinate)
        {
            return coordinate != null && !coordinate.IsUnknown;
        }
    }
}
