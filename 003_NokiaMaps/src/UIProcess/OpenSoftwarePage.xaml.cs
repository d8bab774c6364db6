/*
 * A phone page with no logic of its own beyond loading its XAML markup.
 */
using System;
using Microsoft.Phone.Controls;

namespace Nokia.Maps.UIProcess
{
    public partial class OpenSoftwarePage : PhoneApplicationPage
    {
        /// <summary>
        /// Component URI of this page's XAML within its own assembly, usable to locate the page.
        /// </summary>
        public const String PageUrl = "/Nokia.Maps;component/UIProcess/OpenSoftwarePage.xaml";
        public OpenSoftwarePage()
        {
            InitializeComponent();

        }
    }
}
