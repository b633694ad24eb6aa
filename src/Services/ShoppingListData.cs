/*
 * Works with the server-side shopping list. GenerateAsync asks the server to build the list.
 * SetCheckedAsync and GetShoppingListAsync send a set of weekdays as a JSON array to mark one item
 * or to fetch the list for those days. Each call opens its own authenticated HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Newtonsoft.Json;

namespace Zalvidex.Mobile.Services
{
    public class ShoppingListData : IShoppingListData
    {
        private readonly IAuthenticationService _authenticationService;

        public ShoppingListData(IAuthenticationService authentication)
        {
            _authenticationService = authentication;
        }

        public async Task GenerateAsync()
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // The request body is empty and the response isn't inspected, so this method
                // completes whatever status the server returns.
                await client.PostAsync("recipes/shopping-list/generate", new StringContent(string.Empty));
            }
        }

        public async Task SetCheckedAsync(string code, List<DayOfWeek> daysOfWeek)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                // Json.NET writes DayOfWeek values as numbers by default, so Monday and Friday go
                // out as [1,5].
                var content = new StringContent(JsonConvert.SerializeObject(daysOfWeek), Encoding.UTF8, "application/json");
                await client.PutAsync($"recipes/shopping-list/{code}", content);
            }
        }

        public async Task<ShoppingList> GetShoppingListAsync(List<DayOfWeek> daysOfWeek, bool forceRefresh = false)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                var content = new StringContent(JsonConvert.SerializeObject(daysOfWeek), Encoding.UTF8, "application/json");
                // POST is used here because the weekday filter travels in the request body. Only a
                // success response is deserialized into a ShoppingList.
                var response = await client.PostAsync("recipes/shopping-list", content);
                if (!response.IsSuccessStatusCode)
                    throw new Exception(response.ReasonPhrase);
                return JsonConvert.DeserializeObject<ShoppingList>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
