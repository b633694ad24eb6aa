/*
 * Fetches the available diet plans used in onboarding, with an option to force a refresh.
 */
using Zalvidex.Mobile.Models;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IOnBoardingDietPlanData
    {
        Task<AvailableDietPlans> GetAvailableDietPlansAsync(bool forceRefresh = false);
    }
}
