// Stand-in for the ColorPicker of the Extended WPF Toolkit (WPFToolkit.Extended), which no package registry here serves.
// A ComboBox of the named colours of System.Windows.Media.Colors; SelectedColor follows the chosen entry, and setting it selects that entry.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Windows.Controls
{
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public ColorPicker()
        {
            foreach (PropertyInfo p in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Items.Add(new ComboBoxItem { Content = p.Name, Tag = p.GetValue(null, null) });
            }
            SelectItemOf(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ComboBoxItem item = SelectedItem as ComboBoxItem;
            if (item != null)
                SelectedColor = (Color)item.Tag;
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColorPicker)d).SelectItemOf((Color)e.NewValue);
        }

        private void SelectItemOf(Color color)
        {
            ComboBoxItem current = SelectedItem as ComboBoxItem;
            if (current != null && (Color)current.Tag == color)
                return;
            // In this stub a colour that is not one of the named Colors leaves no entry selected
            // while SelectedColor keeps it, unlike the toolkit's ColorPicker, a popup control that
            // also shows such colours.
            SelectedIndex = -1;
            foreach (ComboBoxItem item in Items)
            {
                if ((Color)item.Tag == color)
                {
                    SelectedItem = item;
                    break;
                }
            }
        }
    }
}
