/*
 * Generates a shopping list, then reads it or marks an item as checked. Both of these calls are
 * scoped to a given list of DayOfWeek values.
 */
using Zalvidex.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IShoppingListData
    {
        Task GenerateAsync();
        Task SetCheckedAsync(string code, List<DayOfWeek> daysOfWeek);
        Task<ShoppingList> GetShoppingListAsync(List<DayOfWeek> daysOfWeek, bool forceRefresh = false);
    }
}
