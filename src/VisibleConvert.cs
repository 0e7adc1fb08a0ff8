/*
 * Maps a bound value to Visibility. Null hides the target and anything else shows it, except when
 * a size parameter is given and the value is a BitmapImage, whose dimensions are then compared
 * with that size. ConvertBack returns null, so the converter suits only one-way bindings.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Data;


namespace MyWater
{
    public class VisibleConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Hidden; //这里可以为 Visibility.Collapsed;
            }
            else
            {
                if (parameter != null && parameter.ToString() != "")
                {
                    if (value.GetType() == typeof(BitmapImage))
                    {
                        var bm = value as BitmapImage;
                        // The parameter must parse as an integer or Convert.ToInt32 throws; e.g.
                        // with parameter "100", an image 80 pixels high yields Hidden whatever its
                        // width.
                        var size = System.Convert.ToInt32(parameter);
                        if ((bm.PixelHeight >= size && bm.PixelHeight >= size) || (bm.Width >= size && bm.PixelHeight >= size))
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Hidden;
                        }
                    }
                }
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
