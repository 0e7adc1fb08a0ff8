// Stand-in for the DoubleUpDown of the Extended WPF Toolkit (WPFToolkit.Extended), which no package registry here serves.
// A TextBox whose Value is the number its text holds, or null when the text is empty or no number; a Value that is set shows in the text.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// This stub has no spin buttons, Increment or Minimum/Maximum clamping, unlike the toolkit's
    /// DoubleUpDown; any number typed becomes Value.
    /// </summary>
    public class DoubleUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(DoubleUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Value = ParseText();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleUpDown box = (DoubleUpDown)d;
            double? value = (double?)e.NewValue;
            // 文本已表示该值时保留用户的写法
            if (box.ParseText() != value)
                box.Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }

        private double? ParseText()
        {
            double number;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                return number;
            return null;
        }
    }
}
