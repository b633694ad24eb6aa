/*
 * Reads and updates the user's profile through the client-details API, using a fresh authenticated
 * HttpClient for each call. PrerequisiteService uses both methods at startup to fill in a missing
 * language code.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Newtonsoft.Json;

namespace Zalvidex.Mobile.Services
{
    public class UserDetails : IUserDetails
    {
        private readonly IAuthenticationService _authenticationService;

        public UserDetails(IAuthenticationService authentication)
        {
            _authenticationService = authentication;
        }

        public async Task<UserInfoDetails> GetUserInfoDetailsAsync()
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                var response = await client.GetAsync("client-details");
                // A non-success status throws a generic Exception with the reason phrase, so the
                // caller never gets a null result from a failed request.
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<UserInfoDetails>(await response.Content.ReadAsStringAsync());
                throw new Exception(response.ReasonPhrase);
            }
        }

        public async Task<bool> SetLanguageCodeAsync(string code)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // Only LanguageCode is set, so every other field goes out with its default value
                // in the PUT body. Success is reported as a boolean from the status code.
                var userInfo = new UserInfoDetails { LanguageCode = code };
                var response = await client.PutAsync("client-details", new StringContent(JsonConvert.SerializeObject(userInfo), Encoding.UTF8, "application/json"));
                return response.IsSuccessStatusCode;
            }
        }
    }
}
