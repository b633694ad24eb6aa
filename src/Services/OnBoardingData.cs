/*
 * Reads, saves and resets the user's onboarding details through the client-onboard API, with a
 * fresh authenticated HttpClient for each call. The details travel as JSON in both directions. The
 * methods report failure in different ways: a boolean for saving, InvalidOperationException for
 * resetting and a generic Exception for reading.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Services.Infrastructure;
using Newtonsoft.Json;

namespace Zalvidex.Mobile.Services
{
    public class OnBoardingData : IOnBoardingData
    {
        private readonly IAuthenticationService _authenticationService;

        public OnBoardingData(IAuthenticationService authentication)
        {
            _authenticationService = authentication;
        }

        public async Task<bool> SetOnBoardingDataAsync(OnBoardingInfoDetails item)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // The whole details object is serialized to JSON and sent with PUT, so the server
                // receives every field, including nulls. PrerequisiteService relies on this when
                // it clears HeadStartDays.
                var response = await client.PutAsync("client-onboard", new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json"));
                return response.IsSuccessStatusCode;
            }
        }

        public async Task ResetOnBoardingDetailsAsync()
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // The DELETE removes the server-side onboarding record. Any non-success status is
                // turned into InvalidOperationException carrying the reason phrase.
                var response = await client.DeleteAsync("client-onboard");
                if (!response.IsSuccessStatusCode)
                    throw new InvalidOperationException(response.ReasonPhrase);
            }
        }

        public async Task<OnBoardingInfoDetails> GetOnBoardingDataAsync()
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                var response = await client.GetAsync("client-onboard/details");
                // Only a success status is deserialized. Any other status throws, so callers such
                // as PrerequisiteService never get a null result from a failed request.
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<OnBoardingInfoDetails>(await response.Content.ReadAsStringAsync());
                throw new Exception(response.ReasonPhrase);
            }
        }
    }
}
