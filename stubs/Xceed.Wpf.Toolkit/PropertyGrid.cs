/*
 * Stand-in for the Extended WPF Toolkit (not served by NuGet): a plain property grid.
 * It lists the browsable properties of SelectedObject (display name, then a text box holding the value in its
 * type converter's text); read-only ones can't be edited. Enter or leaving a box writes the converted text back
 * to the object, sets SelectedProperty to that property's name and raises PropertyValueChanged. Text that
 * doesn't convert reverts to the value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

    public partial class PropertyValueChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// In this stub the event arguments carry no old or new value. The toolkit's
        /// PropertyValueChangedEventArgs has OldValue and NewValue.
        /// </summary>
        public PropertyValueChangedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public partial class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            nameof(SelectedObject), typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).ShowProperties()));

        public static readonly DependencyProperty SelectedPropertyProperty = DependencyProperty.Register(
            nameof(SelectedProperty), typeof(object), typeof(PropertyGrid));

        public static readonly RoutedEvent PropertyValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(PropertyValueChanged), RoutingStrategy.Bubble, typeof(PropertyValueChangedEventHandler), typeof(PropertyGrid));

        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }

        public object SelectedProperty { get => GetValue(SelectedPropertyProperty); set => SetValue(SelectedPropertyProperty, value); }

        public event PropertyValueChangedEventHandler PropertyValueChanged
        {
            add => AddHandler(PropertyValueChangedEvent, value);
            remove => RemoveHandler(PropertyValueChangedEvent, value);
        }

        private void ShowProperties()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var target = SelectedObject;
            if (target != null)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(target))
                {
                    if (!property.IsBrowsable)
                        continue;
                    var p = property;
                    int row = grid.RowDefinitions.Count;
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var label = new TextBlock { Text = p.DisplayName, Margin = new Thickness(2) };
                    // Every property gets a plain text box. The toolkit picks an editor by
                    // property type, such as a check box for bool or a combo box for enum values.
                    var box = new TextBox
                    {
                        Text = p.Converter.ConvertToInvariantString(p.GetValue(target)),
                        IsReadOnly = p.IsReadOnly || !p.Converter.CanConvertFrom(typeof(string)),
                        Margin = new Thickness(2)
                    };
                    box.GotKeyboardFocus += (s, e) => SelectedProperty = p.Name;
                    box.LostKeyboardFocus += (s, e) => Commit(target, p, box);
                    box.KeyDown += (s, e) => { if (e.Key == Key.Enter) Commit(target, p, box); };
                    Grid.SetRow(label, row);
                    Grid.SetRow(box, row);
                    Grid.SetColumn(box, 1);
                    grid.Children.Add(label);
                    grid.Children.Add(box);
                }
            }
            Content = grid;
        }

        private void Commit(object target, PropertyDescriptor p, TextBox box)
        {
            if (box.IsReadOnly || target != SelectedObject)
                return;
            var oldValue = p.GetValue(target);
            object newValue;
            try
            {
                newValue = p.Converter.ConvertFromInvariantString(box.Text);
            }
            catch (Exception)
            {
                box.Text = p.Converter.ConvertToInvariantString(oldValue);
                return;
            }
            if (Equals(oldValue, newValue))
                return;
            p.SetValue(target, newValue);
            SelectedProperty = p.Name;
            RaiseEvent(new PropertyValueChangedEventArgs(PropertyValueChangedEvent, this));
        }
    }
}
