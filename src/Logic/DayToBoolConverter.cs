/*
 * Converts a bound collection of days to whether the day passed as parameter is in it, keeping
 * that collection for ConvertBack.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class DayToBoolConverter : IValueConverter
    {
        private ObservableCollection<DayOfWeek> _list;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _list = value as ObservableCollection<DayOfWeek>;

            // No collection or no day parameter yields true.
            if (_list == null || parameter == null)
            {
                return true;
            }

            var day = (DayOfWeek)parameter;
            return _list.Contains(day);
        }

        /// <summary>
        /// Ignores value and returns the collection stored by the last Convert call.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _list;
        }
    }
}
