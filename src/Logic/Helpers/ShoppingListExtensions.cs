/*
 * Renders the unchecked items of a shopping list as text, one line each.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Zalvidex.Mobile.ViewModels;

namespace Zalvidex.Mobile.Logic.Helpers
{
    public static class ShoppingListExtensions
    {
        public static string ToStringRepresentation(this ObservableCollection<ShoppingListItemBindingModel> list)
        {
            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            // Checked items are left out, so an all-checked list yields an empty string; Name
            // Milk, Quantity 2, MU l gives the line "Milk 2 l".
            var itemsToShareList = list.Where(s => !s.Checked);

            foreach (var item in itemsToShareList)
            {
                builder.AppendLine(item.Name + " " + item.Quantity + " " + item.MU);
            }

            return builder.ToString();
        }
    }
}
