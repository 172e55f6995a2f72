// Stand-in for the Windows Phone SDK, not the SDK: the XAML loader behind Application.LoadComponent and
// PhoneApplicationFrame.Navigate.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    internal static class Xaml
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>"/Assembly;component/Path.xaml" names a page of that assembly, "/Path.xaml" one of the app's; null when there is none.</summary>
        internal static (XElement Root, Assembly Assembly)? Read(Uri uri)
        {
            string path = uri.OriginalString;
            Assembly assembly = Application.Current?.GetType().Assembly;
            int component = path.IndexOf(";component/", StringComparison.Ordinal);
            if (component >= 0)
            {
                string name = path.Substring(1, component - 1);
                assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
                path = path.Substring(component + ";component/".Length);
            }
            using (var stream = assembly?.GetManifestResourceStream(path.TrimStart('/')))
                return stream == null ? ((XElement, Assembly)?)null : (XElement.Load(stream), assembly);
        }

        internal static void Build(object component, XElement root) => Fill(component, root, component);

        static object Create(XElement element, object component)
        {
            object created = Activator.CreateInstance(TypeOf(element.Name));
            Fill(created, element, component);
            return created;
        }

        static void Fill(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (var attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    (component as FrameworkElement)?.RegisterName(attribute.Value, target);
                }
                // Attributes in any namespace and dotted attached properties such as Grid.Row are
                // dropped here, while the real XAML parser applies attached properties to the
                // element.
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || name.Contains('.'))
                    continue;
                var handler = type.GetEvent(name);
                if (handler != null)
                {
                    var method = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new InvalidOperationException(component.GetType() + " has no method " + attribute.Value + " for the event " + name);
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, method));
                    continue;
                }
                var property = type.GetProperty(name);
                // Only string, object, double, bool, enum and image source values are converted;
                // for any other property type the attribute is silently left unset instead of
                // going through a type converter.
                object value = property != null && property.CanWrite ? Convert(attribute.Value, property.PropertyType) : null;
                if (value != null)
                    property.SetValue(target, value);
            }
            foreach (var child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    // A property element: a template keeps its bindings, a list gets its items; others are skipped.
                    var property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                    if (property?.PropertyType == typeof(DataTemplate))
                    {
                        var template = new DataTemplate();
                        template.Bindings.AddRange(child.Descendants().Attributes().Select(a => a.Value)
                            .Where(v => v.StartsWith("{Binding ")).Select(v => v.Substring(9).TrimEnd('}').Trim()));
                        property.SetValue(target, template);
                    }
                    else if (property?.GetValue(target) is IList list)
                    {
                        foreach (var item in child.Elements())
                            list.Add(Create(item, component));
                    }
                    continue;
                }
                object content = Create(child, component);
                if (target is Panel panel)
                    panel.Children.Add((UIElement)content);
                else if (target is Pivot pivot)
                    pivot.Items.Add(content);
                else
                    ((ContentControl)target).Content = content;
            }
        }

        static object Convert(string text, Type type)
        {
            if (text.StartsWith("{StaticResource "))
                return WindowsPhone.Phone.ThemeResource(text.Substring(16).TrimEnd('}').Trim());
            if (type == typeof(string) || type == typeof(object))
                return text;
            // A value such as "Auto" throws a FormatException here, while phone XAML reads it as
            // NaN.
            if (type == typeof(double))
                return double.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Media.ImageSource))
                return new BitmapImage(new Uri(text, UriKind.Relative));
            return null;
        }

        /// <summary>The default namespace maps to System.Windows.Controls (and System.Windows); clr-namespace:NS;assembly=A to NS.</summary>
        static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            var candidates = ns == Presentation
                ? new[] { "System.Windows.Controls." + name.LocalName, "System.Windows." + name.LocalName }
                : new[] { ns.Substring(ns.IndexOf(':') + 1).Split(';')[0] + "." + name.LocalName };
            return candidates.SelectMany(c => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(c))).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("XAML names an unknown element " + name);
        }
    }
}
