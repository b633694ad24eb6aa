/*
 * Formats a list of recipe steps as text, one "Title. Description" line per step in Order
 * sequence, for one-way string bindings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Zalvidex.Mobile.Models;

using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class StepsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a String");
            }

            // The value must be a List<RecipeStep> or null; any other type fails this cast.
            var steps = (List<RecipeStep>)value;
            var stringBuilder = new StringBuilder();

            // A null or empty list yields an empty string.
            if (steps?.Count > 0)
            {
                // OrderBy is stable, so steps sharing an Order value keep their list order.
                var orderedSteps = steps.OrderBy(s => s.Order);
                foreach (var step in orderedSteps)
                {
                    stringBuilder.AppendLine(step.Title + ". " + step.Description);
                }

                return stringBuilder.ToString();
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
