/*
 * Maps a bool to a float for binding, true to 0.50 and false to 0.75; converting back returns true
 * only when the float lies within 0.1 of 100.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class BoolToProgressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? 0.50f : 0.75f;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Math.Abs((float)value - 100) < 0.1;
        }
    }
}
