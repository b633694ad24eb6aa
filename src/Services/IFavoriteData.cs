/*
 * Favorites change only by toggling a recipe code. The list can be fetched again with
 * forceRefresh.
 */
using Zalvidex.Mobile.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IFavoriteData
    {
        Task<bool> ToggleItemAsync(string code);
        Task<IEnumerable<FavoriteRecipe>> GetItemsAsync(bool forceRefresh = false);
    }
}
