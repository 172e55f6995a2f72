// Stand-in for the Windows Phone SDK (System.Windows.Controls, .Input, .Media, .Media.Imaging), not the SDK:
// called members only. The controls hold their state and raise their events as the app expects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Windows.Controls
{
    public class TextChangedEventArgs : RoutedEventArgs { }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class UIElementCollection : List<UIElement> { }

    public class ItemCollection : List<object>
    {
        public ItemCollection() { }
        internal ItemCollection(IEnumerable items) : base(items.Cast<object>()) { }
    }

    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        /// <summary>A button raises Click only when it is enabled.</summary>
        internal void RaiseClick()
        {
            if (IsEnabled)
                Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ScrollViewer : ContentControl { }

    public class ProgressBar : Control { }

    public class Panel : FrameworkElement
    {
        public Media.Brush Background { get; set; }
        /// <summary>
        /// Children is a plain list here, so one element can be added under more than one panel,
        /// where Silverlight throws for an element that already has a parent.
        /// </summary>
        public UIElementCollection Children { get; } = new UIElementCollection();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }
    }

    public class TextBox : Control
    {
        string text = "";
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Raises TextChanged when the text changes.</summary>
        public string Text
        {
            get => text;
            set
            {
                if (text == value)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
    }

    /// <summary>The base of ListBox and Pivot: items, and a selected index that raises SelectionChanged when it changes.</summary>
    public class Selector : Control
    {
        readonly ItemCollection items = new ItemCollection();
        internal int selectedIndex = -1;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public IEnumerable ItemsSource { get; set; }
        /// <summary>
        /// While ItemsSource is set, each read gives a fresh copy, so changes made through Items
        /// are silently lost; Silverlight's Items throws on such changes instead.
        /// </summary>
        public ItemCollection Items => ItemsSource == null ? items : new ItemCollection(ItemsSource);

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class ListBox : Selector
    {
        public DataTemplate ItemTemplate { get; set; }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : MouseEventArgs { }

    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Media
{
    using System.Windows.Controls;

    public struct Color
    {
        public byte A, R, G, B;
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class ImageSource : DependencyObject { }

    public static class VisualTreeHelper
    {
        /// <summary>A panel's children, a content control's content, a pivot's items.</summary>
        internal static List<DependencyObject> Children(DependencyObject element)
        {
            if (element is Panel panel)
                return panel.Children.Cast<DependencyObject>().ToList();
            if (element is Microsoft.Phone.Controls.Pivot pivot)
                return pivot.Items.OfType<DependencyObject>().ToList();
            // A content control's only child here is its Content, where Silverlight's visual
            // children come from the control's template.
            if (element is ContentControl control && control.Content is DependencyObject content)
                return new List<DependencyObject> { content };
            return new List<DependencyObject>();
        }

        public static int GetChildrenCount(DependencyObject reference) => Children(reference).Count;

        public static DependencyObject GetChild(DependencyObject reference, int childIndex) => Children(reference)[childIndex];
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        /// <summary>The bytes of a picture set from a stream.</summary>
        internal byte[] Data { get; private set; }

        /// <summary>
        /// Copies the bytes without decoding them as a picture, unlike Silverlight.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            var copy = new MemoryStream();
            streamSource.CopyTo(copy);
            Data = copy.ToArray();
        }

        public override string ToString() => UriSource?.OriginalString ?? $"picture of {Data?.Length ?? 0} bytes";
    }
}
