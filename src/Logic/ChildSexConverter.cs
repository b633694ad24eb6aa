/*
 * Turns a bool into one of two string literals for display, true to "lui" and false to "ei".
 * Converting back is true only for an exact, case-sensitive "lui".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class ChildSexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool) value ? "lui" : "ei";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string)value == "lui";
        }
    }
}
