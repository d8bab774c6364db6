using System.Collections.Generic;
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
    }
}
