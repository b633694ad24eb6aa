/*
 * Formats one recipe step as a single line of text for a one-way string binding.
 */
using System;
using System.Globalization;
using System.Text;

using Zalvidex.Mobile.Models;

using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class StepConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The target type is checked first, so a non-string target throws even for a null
            // step.
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a String");
            }

            var step = (RecipeStep)value;
            if (step == null)
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();
            // Title Mix and Description Stir well give "Mix. Stir well" followed by a line break.
            stringBuilder.AppendLine(step.Title + ". " + step.Description);
            return stringBuilder.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
