/*
 * Downloads the diet plans a user can pick during onboarding. It makes one authenticated GET and
 * deserializes the JSON into an AvailableDietPlans object.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Newtonsoft.Json;

namespace Zalvidex.Mobile.Services
{
    public class OnBoardingDietPlanData : IOnBoardingDietPlanData
    {
        private readonly IAuthenticationService _authenticationService;

        public OnBoardingDietPlanData(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        public async Task<AvailableDietPlans> GetAvailableDietPlansAsync(bool forceRefresh = false)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                var response = await client.GetAsync("client-onboard/available-diet-plans-new");
                // The status is checked before the body is read, so an error response is never
                // parsed as plan data.
                if (!response.IsSuccessStatusCode)
                    throw new Exception(response.ReasonPhrase);
                return JsonConvert.DeserializeObject<AvailableDietPlans>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
