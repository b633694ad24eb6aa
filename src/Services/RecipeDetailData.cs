/*
 * Fetches the full details of one recipe from the API by its code. It uses an HttpClient that
 * carries the current bearer token.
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
    public class RecipeDetailData : IRecipeDetailData
    {
        private readonly IAuthenticationService _authenticationService;

        public RecipeDetailData(IAuthenticationService authentication)
        {
            _authenticationService = authentication;
        }

        public async Task<RecipeDetail> GetDetail(string code)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // The code is placed directly into the path, giving recipes/{code}/details. A
                // failed status throws before deserialization starts.
                var response = await client.GetAsync($"recipes/{code}/details");
                if (!response.IsSuccessStatusCode)
                    throw new Exception(response.ReasonPhrase);
                return JsonConvert.DeserializeObject<RecipeDetail>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
