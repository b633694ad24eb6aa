using Zalvidex.Mobile.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    /// <summary>
    /// Reads the recipes of the current weekly plan.
    /// </summary>
    public interface IWeeklyDietPlanData
    {
        Task<IEnumerable<WeeklyDietPlanRecipe>> GetItemsAsync(bool forceRefresh = false);
    }
}
