/*
 * Calls the favorite-recipes API. Each method builds its own HttpClient on the configured API base
 * address and attaches a bearer token from the authentication service. Getting that token can
 * trigger a token refresh. One method toggles a single recipe's favorite state and the other
 * downloads the full favorites list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Newtonsoft.Json;

namespace Zalvidex.Mobile.Services
{
    public class FavoriteData : IFavoriteData
    {
        private readonly IAuthenticationService _authenticationService;

        public FavoriteData(IAuthenticationService authentication)
        {
            _authenticationService = authentication;
        }

        public async Task<bool> ToggleItemAsync(string code)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // The POST sends an empty body, because the recipe code in the path is all the
                // server gets. The caller only sees true or false from the status code, so a
                // failed toggle never throws here.
                var response = await client.PostAsync($"recipes/favorite/{code}", new StringContent(string.Empty));
                return response.IsSuccessStatusCode;
            }
        }

        public async Task<IEnumerable<FavoriteRecipe>> GetItemsAsync(bool forceRefresh = false)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                var response = await client.GetAsync("recipes/favorite");
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<IEnumerable<FavoriteRecipe>>(await response.Content.ReadAsStringAsync());
                // Any non-success status becomes a plain Exception whose message is the HTTP
                // reason phrase.
                throw new Exception(response.ReasonPhrase);
            }
        }
    }
}
