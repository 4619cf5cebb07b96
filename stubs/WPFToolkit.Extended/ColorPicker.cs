// Replacement for the Extended WPF Toolkit's ColorPicker (not served by any registry here): a
// drop-down of the named colours, each shown in its colour, from which the user picks one.
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Windows.Controls
{
    public class ColorItem
    {
        public Color Color { get; private set; }
        public string Name { get; private set; }

        public ColorItem(Color color, string name)
        {
            Color = color;
            Name = name;
        }
    }

    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
                new FrameworkPropertyMetadata(Colors.Black, SelectedColorChanged));

        public Color SelectedColor
        {
            get { return (Color) GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// The named colours of System.Windows.Media.Colors, held from the start; Transparent is
        /// left out, since nothing drawn in it could be seen.
        /// </summary>
        public ObservableCollection<ColorItem> AvailableColors { get; private set; }

        public ColorPicker()
        {
            AvailableColors = new ObservableCollection<ColorItem>(
                from property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
                let color = (Color) property.GetValue(null, null)
                where color.A != 0
                select new ColorItem(color, property.Name));
            ItemsSource = AvailableColors;
            DisplayMemberPath = "Name";
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((Control) element).Background = new SolidColorBrush(((ColorItem) item).Color);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var item = SelectedItem as ColorItem;
            if (item != null)
            {
                SelectedColor = item.Color;
            }
        }

        private static void SelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker) d;
            var color = (Color) e.NewValue;
            picker.SelectedItem = picker.AvailableColors.FirstOrDefault(n => n.Color == color);
            picker.Background = new SolidColorBrush(color);
        }
    }
}
