/*
 * Joins a list of strings into one comma-separated line for one-way string bindings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class StringListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string target throws before the value is looked at.
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a String");
            }

            // A null value gives an empty string.
            var items = (List<string>)value;
            // For example ["salt", "pepper"] gives "salt, pepper", and an empty list gives an
            // empty string.
            return items == null ? string.Empty : string.Join(", ", items.ToArray());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
