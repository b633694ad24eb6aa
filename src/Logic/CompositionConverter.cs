/*
 * Formats a recipe's ingredient list as one block of text, one line per ingredient giving
 * quantity, unit name and ingredient name. Only string targets are accepted, and conversion back
 * is not supported.
 */
using Zalvidex.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class CompositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
                throw new InvalidOperationException("The target must be a String");

            // A null value passes this cast and falls through to the empty-string result.
            var list = (List<RecipeComposition>) value;
            var contents = new StringBuilder();

            // A null or empty list gives an empty string, never null.
            if (list?.Count > 0)
            {
                foreach (var ingredient in list)
                {
                    // The 0.## format drops trailing zeros, so 1.50 prints as 1.5 and 2.00 as 2;
                    // AppendLine ends each line with the platform newline.
                    contents.AppendLine($"{ingredient.Quantity:0.##} {ingredient.MeasurementUnitName} {ingredient.IngredientName}");
                }
                return contents.ToString();
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
