/*
 * Saves onboarding info and navigates to a page that the implementation chooses.
 */
using System.Threading.Tasks;
using Zalvidex.Mobile.Models.OnBoarding;

namespace Zalvidex.Mobile.Services.Infrastructure
{
    public interface IPrerequisiteService
    {
        Task<bool> SetOnBoardingInfoAsync(OnBoardingInfoDetails details);

        Task NavigateToAppropriatePageAsync();
    }
}
