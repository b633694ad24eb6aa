/*
 * Saves, reads back and resets onboarding details. Saving reports success as a bool, while a reset
 * returns no result.
 */
using Zalvidex.Mobile.Models.OnBoarding;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IOnBoardingData
    {
        Task<bool> SetOnBoardingDataAsync(OnBoardingInfoDetails item);
        Task ResetOnBoardingDetailsAsync();
        Task<OnBoardingInfoDetails> GetOnBoardingDataAsync();
    }
}
