/*
 * Supplies weekly diet-plan recipes. Reading the list goes to the recipes API, while add, update,
 * delete and single-item lookup work only on an in-memory list that starts empty. GetItemsAsync
 * does not fill that list, so GetItemAsync only finds recipes that were added earlier through
 * AddItemAsync or UpdateItemAsync. All the in-memory methods report true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zalvidex.Mobile.Logic;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Newtonsoft.Json;

namespace Zalvidex.Mobile.Services
{
    public class WeeklyDietPlanData : IWeeklyDietPlanData, IData<WeeklyDietPlanRecipe>
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly List<WeeklyDietPlanRecipe> _recipes;

        public WeeklyDietPlanData(IAuthenticationService authentication)
        {
            _recipes = new List<WeeklyDietPlanRecipe>();
            _authenticationService = authentication;
        }

        public async Task<bool> AddItemAsync(WeeklyDietPlanRecipe item)
        {
            _recipes.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(WeeklyDietPlanRecipe item)
        {
            // Matches on Code. If nothing matches, removing null does nothing and the new item is
            // still appended, so an update of an unknown code behaves like an insert.
            var oldItem = _recipes.FirstOrDefault(arg => arg.Code == item.Code);
            _recipes.Remove(oldItem);
            _recipes.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string code)
        {
            // If no recipe has this code, nothing is removed, yet the result is still true.
            var oldItem = _recipes.FirstOrDefault(arg => arg.Code == code);
            _recipes.Remove(oldItem);
            return await Task.FromResult(true);
        }

        public async Task<WeeklyDietPlanRecipe> GetItemAsync(string code)
        {
            return await Task.FromResult(_recipes.FirstOrDefault(s => s.Code == code));
        }

        public async Task<IEnumerable<WeeklyDietPlanRecipe>> GetItemsAsync(bool forceRefresh = false)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.ApiUrl);
                client.SetBearerToken(await _authenticationService.GetAccessTokenAsync());
                var response = await client.GetAsync("recipes");
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<IEnumerable<WeeklyDietPlanRecipe>>(await response.Content.ReadAsStringAsync());
                // A 404 is turned into RecipesNotFoundException so callers can tell "no recipes"
                // apart from other failures, which throw a generic Exception.
                if (response.StatusCode == HttpStatusCode.NotFound)
                    throw new RecipesNotFoundException();
                throw new Exception(response.ReasonPhrase);
            }
        }
    }
}
