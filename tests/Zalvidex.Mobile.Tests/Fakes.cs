/*
 * One object stands in for navigation, dialogs, onboarding, diet plans, user details, sign-in and
 * the shopping list at once, so a test can pass the same instance for every dependency and
 * afterwards read what was asked of it. Calls append to the public lists (Navigations, Alerts,
 * Saved, DaysAsked), and answers come from settable properties the test fills in beforehand.
 * GetShoppingListAsync hands back a task that stays pending until the test completes
 * ShoppingListLoad, which lets a test look at the loading state first and then release the result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Services;
using Zalvidex.Mobile.Services.Infrastructure;

namespace Zalvidex.Mobile.Tests
{
    /// <summary>
    /// Records what the view models and services under test hand to their collaborators.
    /// </summary>
    public class Fakes : INavigationService, IPageDialogService, IPrerequisiteService, IOnBoardingDietPlanData, IOnBoardingData, IUserDetails, IAuthenticationService, IShoppingListData
    {
        /// <summary>
        /// Each NavigateAsync name in call order, including "back" for GoBackAsync.
        /// </summary>
        public List<string> Navigations { get; } = new List<string>();
        /// <summary>
        /// Only the message of each alert is kept; the title and button texts are dropped.
        /// </summary>
        public List<string> Alerts { get; } = new List<string>();
        public List<OnBoardingInfoDetails> Saved { get; } = new List<OnBoardingInfoDetails>();
        /// <summary>
        /// Null until a test sets it, and GetAvailableDietPlansAsync returns it as it is.
        /// </summary>
        public AvailableDietPlans Plans { get; set; }
        public OnBoardingInfoDetails Details { get; set; } = new OnBoardingInfoDetails();
        public UserInfoDetails User { get; set; } = new UserInfoDetails { LanguageCode = "ro-RO" };
        public bool IsAuthenticated { get; set; } = true;
        /// <summary>
        /// The answer of SetOnBoardingDataAsync and so also of SetOnBoardingInfoAsync; false lets a
        /// test act out a refused save.
        /// </summary>
        public bool SaveSucceeds { get; set; } = true;
        /// <summary>
        /// One source shared by every GetShoppingListAsync call: before it is completed all callers
        /// wait, and once it is completed every later call gets the same list at once.
        /// </summary>
        public TaskCompletionSource<ShoppingList> ShoppingListLoad { get; } = new TaskCompletionSource<ShoppingList>();
        /// <summary>
        /// The day list of each GetShoppingListAsync call, kept as the same list object the caller
        /// passed.
        /// </summary>
        public List<List<DayOfWeek>> DaysAsked { get; } = new List<List<DayOfWeek>>();

        public Task NavigateAsync(string name) => NavigateAsync(name, null);

        public Task NavigateAsync(string name, INavigationParameters parameters)
        {
            Navigations.Add(name);
            return Task.CompletedTask;
        }

        public Task GoBackAsync() => NavigateAsync("back");

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            Alerts.Add(message);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            Alerts.Add(message);
            // The four-argument alert always answers as if the accept button were pressed.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Goes through SetOnBoardingDataAsync, so both calls land in Saved and both follow
        /// SaveSucceeds.
        /// </summary>
        public Task<bool> SetOnBoardingInfoAsync(OnBoardingInfoDetails details) => SetOnBoardingDataAsync(details);

        public Task NavigateToAppropriatePageAsync() => Task.CompletedTask;

        public Task<AvailableDietPlans> GetAvailableDietPlansAsync(bool forceRefresh = false) => Task.FromResult(Plans);

        public Task<bool> SetOnBoardingDataAsync(OnBoardingInfoDetails item)
        {
            // Copies the seven fields into a new object, so edits the caller makes to item after
            // the call do not change what was recorded.
            Saved.Add(new OnBoardingInfoDetails { Name = item.Name, DiversificationType = item.DiversificationType, HeadStartDays = item.HeadStartDays, AllowEggs = item.AllowEggs, AllowMilk = item.AllowMilk, IsBoy = item.IsBoy, DietPlanCode = item.DietPlanCode });
            return Task.FromResult(SaveSucceeds);
        }

        public Task ResetOnBoardingDetailsAsync() => Task.CompletedTask;

        /// <summary>
        /// Hands out the same Details instance every time, so changes a caller makes to it show on
        /// the next call.
        /// </summary>
        public Task<OnBoardingInfoDetails> GetOnBoardingDataAsync() => Task.FromResult(Details);

        public Task<UserInfoDetails> GetUserInfoDetailsAsync() => Task.FromResult(User);

        public Task<bool> SetLanguageCodeAsync(string code)
        {
            // Changes User in place, so a later GetUserInfoDetailsAsync reports the new code.
            User.LanguageCode = code;
            return Task.FromResult(true);
        }

        public Task InitializeAsync() => Task.CompletedTask;

        public Task PerformLoginAsync() => Task.CompletedTask;

        public Task PerformLogoutAsync() => Task.CompletedTask;

        public Task<string> GetAccessTokenAsync() => Task.FromResult("token");

        public Task GenerateAsync() => Task.CompletedTask;

        /// <summary>
        /// Checking an item records nothing and changes no list.
        /// </summary>
        public Task SetCheckedAsync(string code, List<DayOfWeek> daysOfWeek) => Task.CompletedTask;

        public Task<ShoppingList> GetShoppingListAsync(List<DayOfWeek> daysOfWeek, bool forceRefresh = false)
        {
            // The days are recorded before the pending task is returned, so a test can check them
            // while the load is still waiting.
            DaysAsked.Add(daysOfWeek);
            return ShoppingListLoad.Task;
        }
    }
}
