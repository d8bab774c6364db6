// Stand-in of the phone's XAML reader: builds the elements of a component's XAML (an embedded resource named by
// its path, e.g. UIProcess/Page.xaml) into the component, setting names and plain text properties.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>Splits "/Assembly;component/Path/Page.xaml?query" into the assembly and the resource path.</summary>
        internal static (Assembly Assembly, string Path) Resolve(Uri uri)
        {
            string text = uri.OriginalString.Split('?')[0].TrimStart('/');
            int component = text.IndexOf(";component/", StringComparison.Ordinal);
            if (component < 0)
                throw new ArgumentException("Not a component URI: " + uri);
            string name = text.Substring(0, component);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? Assembly.Load(name);
            return (assembly, text.Substring(component + ";component/".Length));
        }

        /// <summary>The XAML the URI names, with the assembly that holds it.</summary>
        internal static (Assembly Assembly, XElement Xaml) Read(Uri uri)
        {
            var (assembly, path) = Resolve(uri);
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                    throw new IOException("No XAML resource " + path + " in " + assembly.GetName().Name);
                return (assembly, XElement.Load(stream));
            }
        }

        internal static void Load(FrameworkElement component, Uri uri)
        {
            Fill(component, Read(uri).Xaml);
        }

        private static void Fill(FrameworkElement element, XElement xaml)
        {
            foreach (var attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == XName.Get("Name", Xaml) || attribute.Name.LocalName == "Name")
                    element.Name = attribute.Value;
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    var property = element.GetType().GetProperty(attribute.Name.LocalName);
                    // Only writable string properties take their attribute. Any other attribute,
                    // such as a number, a binding or an event handler, is dropped silently, where
                    // the phone's parser converts it or fails.
                    if (property != null && property.PropertyType == typeof(string) && property.CanWrite)
                        property.SetValue(element, attribute.Value);
                }
            }
            foreach (var child in xaml.Elements())
            {
                var created = (FrameworkElement)Activator.CreateInstance(TypeOf(child.Name));
                Fill(created, child);
                // A child of an element that is neither a panel nor a user control is built and
                // then dropped.
                if (element is Panel panel)
                    panel.Children.Add(created);
                else if (element is UserControl control)
                    control.Content = created;
            }
        }

        private static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName == Presentation ? "System.Windows.Controls"
                : name.NamespaceName.StartsWith("clr-namespace:") ? name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] : null;
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ns + "." + name.LocalName)).FirstOrDefault(t => t != null);
            return type ?? throw new InvalidOperationException("Unknown XAML element " + name);
        }
    }
}
