/*
 * A shopping list covering a date range, its items, and a flag telling whether a new list may be
 * generated.
 */
using System;
using System.Collections.Generic;

namespace Zalvidex.Mobile.Models
{
    public class ShoppingList
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool AllowShoppingListGenerate { get; set; }

        public ICollection<ShoppingListItem> CurrentShoppingList { get; set; }
    }
}
