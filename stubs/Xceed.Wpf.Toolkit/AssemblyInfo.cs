/*
 * Stand-in for the Extended WPF Toolkit (not served by NuGet): maps the toolkit's XAML namespace
 * to this assembly's CLR namespaces.
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]
