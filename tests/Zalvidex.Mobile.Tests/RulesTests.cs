/*
 * Exercises the app's rules through its own converters, view models, controls and services. Each
 * test builds one Fakes object, passes it for every constructor dependency, and reads back what
 * was saved, alerted, navigated to or requested. The converter tests call Convert and ConvertBack
 * with the invariant culture and compare the results. The onboarding tests hand over details
 * through OnNavigatedTo and then run the view-model commands. The control and token tests run
 * inside a Session, which starts the server process and, unless told otherwise, the app. The App
 * collection keeps xUnit from running these tests in parallel with others in that collection,
 * since a Session swaps process-wide console writers and environment variables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security.Authentication;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Zalvidex.Mobile.Controls;
using Zalvidex.Mobile.Logic;
using Zalvidex.Mobile.Logic.Helpers;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.Services.Infrastructure;
using Zalvidex.Mobile.ViewModels;
using Zalvidex.Mobile.ViewModels.OnBoarding;

namespace Zalvidex.Mobile.Tests
{
    /// <summary>
    /// The rules the jobs rest on, each through the app's own classes with recording fakes around.
    /// </summary>
    [Collection("App")]
    public class RulesTests
    {
        [Fact]
        public void Converters_RenderRecipeParts()
        {
            // Quantities differ in scale on purpose: 2.000m must render as "2" and 1.5m as "1.5",
            // so trailing zeros are dropped.
            var composition = new List<RecipeComposition>
            {
                new RecipeComposition { Quantity = 1.5m, MeasurementUnitName = "g", IngredientName = "orez" },
                new RecipeComposition { Quantity = 2.000m, MeasurementUnitName = "buc", IngredientName = "ou" }
            };
            // The steps are listed out of order (Order 2 before Order 1) so the expected text
            // shows that StepsConverter sorts by Order.
            var steps = new List<RecipeStep>
            {
                new RecipeStep { Order = 2, Title = "Fierbe", Description = "10 minute" },
                new RecipeStep { Order = 1, Title = "Spală", Description = "orezul" }
            };

            // Each item renders as quantity, unit and name separated by spaces, and each line ends
            // with Environment.NewLine, including the last.
            Assert.Equal($"1.5 g orez{Environment.NewLine}2 buc ou{Environment.NewLine}", new CompositionConverter().Convert(composition, typeof(string), null, CultureInfo.InvariantCulture));
            // A null source gives an empty string rather than throwing.
            Assert.Equal(string.Empty, new CompositionConverter().Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            // Asking for any target type other than string throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new CompositionConverter().Convert(composition, typeof(object), null, CultureInfo.InvariantCulture));
            Assert.Equal($"Spală. orezul{Environment.NewLine}Fierbe. 10 minute{Environment.NewLine}", new StepsConverter().Convert(steps, typeof(string), null, CultureInfo.InvariantCulture));
            // A single step renders as "Title. Description" plus a newline, regardless of its
            // Order.
            Assert.Equal($"Fierbe. 10 minute{Environment.NewLine}", new StepConverter().Convert(steps[0], typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(string.Empty, new StepConverter().Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            // The strings are joined with a comma and a space, with nothing trailing.
            Assert.Equal("fier, zinc", new StringListConverter().Convert(new List<string> { "fier", "zinc" }, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void MealLabels_AreChosenByFlagAndOrderedThroughTheDay()
        {
            var converter = new RecipeTimeOfDayConverter();
            // The local function casts the result, so each assertion below compares plain strings.
            string Label(WeeklyDietPlanRecipeBindingModel recipe) => (string)converter.Convert(recipe, typeof(string), null, CultureInfo.InvariantCulture);

            // When several flags are set, the earlier meal wins: breakfast beats lunch.
            Assert.Equal(Localization.Breakfast, Label(new WeeklyDietPlanRecipeBindingModel { CanBeServedAtBreakfast = true, CanBeServedAtLunch = true }));
            // Morning and evening snack together collapse to the generic Snack label.
            Assert.Equal(Localization.Snack, Label(new WeeklyDietPlanRecipeBindingModel { CanBeServedAsMorningSnack = true, CanBeServedAsEveningSnack = true }));
            // Morning snack with dinner keeps the specific MorningSnack label, so the collapse
            // happens only when both snack flags are set.
            Assert.Equal(Localization.MorningSnack, Label(new WeeklyDietPlanRecipeBindingModel { CanBeServedAsMorningSnack = true, CanBeServedAtDinner = true }));
            Assert.Equal(Localization.Lunch, Label(new WeeklyDietPlanRecipeBindingModel { CanBeServedAtLunch = true, CanBeServedAtDinner = true }));
            // With no flag set, the label falls back to Snack.
            Assert.Equal(Localization.Snack, Label(new WeeklyDietPlanRecipeBindingModel()));

            // The comparer is fed lower-cased labels. The unknown label "altceva" must sort after
            // every meal.
            var expected = new[] { Localization.Breakfast, Localization.Snack, Localization.MorningSnack, Localization.Lunch, Localization.EveningSnack, Localization.Dinner, "altceva" }
                .Select(label => label.ToLower()).ToList();
            // The indices form a permutation of all seven positions, so sorting must restore the
            // expected order exactly.
            var shuffled = new[] { 6, 3, 0, 5, 1, 4, 2 }.Select(i => expected[i]);
            Assert.Equal(expected, shuffled.OrderBy(label => label, new RecipeTimeOfDayComparer()));
        }

        [Fact]
        public void StateConverters_MapBothWays()
        {
            var days = new ObservableCollection<DayOfWeek> { DayOfWeek.Monday };
            var dayToBool = new DayToBoolConverter();

            // The parameter is the day to test. The result is true only when the collection holds
            // that day.
            Assert.Equal(true, dayToBool.Convert(days, typeof(bool), DayOfWeek.Monday, CultureInfo.InvariantCulture));
            Assert.Equal(false, dayToBool.Convert(days, typeof(bool), DayOfWeek.Sunday, CultureInfo.InvariantCulture));
            // ConvertBack returns the same collection instance, not a copy, so the binding keeps
            // its source.
            Assert.Same(days, dayToBool.ConvertBack(false, typeof(object), DayOfWeek.Sunday, CultureInfo.InvariantCulture));
            // A null collection counts as true.
            Assert.Equal(true, dayToBool.Convert(null, typeof(bool), DayOfWeek.Sunday, CultureInfo.InvariantCulture));
            // The onboarding progress is 0.5 for true and 0.75 for false.
            Assert.Equal(0.50f, new BoolToProgressConverter().Convert(true, typeof(float), null, CultureInfo.InvariantCulture));
            Assert.Equal(0.75f, new BoolToProgressConverter().Convert(false, typeof(float), null, CultureInfo.InvariantCulture));
            Assert.Equal("lui", new ChildSexConverter().Convert(true, typeof(string), null, CultureInfo.InvariantCulture));
            // Only "lui" maps back to true. Any other text, such as "ei", gives false.
            Assert.Equal(true, new ChildSexConverter().ConvertBack("lui", typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, new ChildSexConverter().ConvertBack("ei", typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ShareText_ListsOnlyUncheckedItems()
        {
            var list = new ObservableCollection<ShoppingListItemBindingModel>
            {
                new ShoppingListItemBindingModel { Name = "Morcov", Quantity = "150", MU = "g" },
                new ShoppingListItemBindingModel { Name = "Orez", Quantity = "40", MU = "g", Checked = true },
                new ShoppingListItemBindingModel { Name = "Lapte", Quantity = "200", MU = "ml" }
            };

            // The checked "Orez" item is left out. Each remaining item renders as name, quantity
            // and unit, followed by a newline.
            Assert.Equal($"Morcov 150 g{Environment.NewLine}Lapte 200 ml{Environment.NewLine}", list.ToStringRepresentation());
            // An empty list gives an empty string.
            Assert.Equal(string.Empty, new ObservableCollection<ShoppingListItemBindingModel>().ToStringRepresentation());
            // Checked items are drawn struck through.
            Assert.Equal(TextDecorations.Strikethrough, list[1].TextStyle);
        }

        [Fact]
        public void SelectPlan_NarrowsIngredientsAndSavesTheFirstPlanHoldingEverySelectedOne()
        {
            var fakes = new Fakes { Plans = Plans() };
            var viewModel = new SelectPlanViewModel(fakes, fakes, fakes, fakes);
            viewModel.OnNavigatedTo(new NavigationParameters { { "OnBoardingDetails", new OnBoardingInfoDetails() } });
            // Ingredients are keyed by Code so the same instances can be passed to the command and
            // inspected afterwards.
            var ingredient = viewModel.Ingredients.ToDictionary(i => i.Code);

            // Choosing "morcov" leaves enabled only ingredients that share a plan with it: "mar"
            // through "fructe" and "dovlecel" through "legume". The enabled ones keep catalogue
            // order.
            viewModel.ItemSelectedCommand.Execute(ingredient["morcov"]);
            Assert.Equal(new[] { "morcov", "mar", "dovlecel" }, viewModel.Ingredients.Where(i => i.IsEnabled).Select(i => i.Code));

            // "para" is disabled at this point, so selecting it has no effect.
            viewModel.ItemSelectedCommand.Execute(ingredient["para"]);
            Assert.False(ingredient["para"].IsSelected);

            // "fructe" is the first plan in Plans holding every selected ingredient, so it is
            // saved before "legume". The view then navigates to LoadingPage.
            viewModel.NextCommand.Execute(null);
            Assert.Equal("fructe", fakes.Saved.Single().DietPlanCode);
            Assert.Equal(nameof(Views.OnBoarding.LoadingPage), fakes.Navigations.Single());

            // With "morcov" and "dovlecel" both selected, only "legume" still fits, so "mar"
            // becomes disabled too.
            viewModel.ItemSelectedCommand.Execute(ingredient["dovlecel"]);
            Assert.Equal(new[] { "morcov", "dovlecel" }, viewModel.Ingredients.Where(i => i.IsEnabled).Select(i => i.Code));
        }

        [Fact]
        public void SelectPlan_WithNoPlanHoldingTheSelectedIngredients_AlertsAndSavesNothing()
        {
            // The ingredient catalogue stays, but no plan exists, so no selection can match.
            var fakes = new Fakes { Plans = new AvailableDietPlans { Ingredients = Plans().Ingredients, Plans = new List<OnBoardingDietPlan>() } };
            var viewModel = new SelectPlanViewModel(fakes, fakes, fakes, fakes);
            viewModel.OnNavigatedTo(new NavigationParameters { { "OnBoardingDetails", new OnBoardingInfoDetails() } });

            // Nothing is selected, yet Next still fails because there is no plan to pick.
            viewModel.NextCommand.Execute(null);

            Assert.Equal(Localization.OnBoardValidationAlert, fakes.Alerts.Single());
            Assert.Empty(fakes.Saved);
            Assert.Empty(fakes.Navigations);
        }

        [Fact]
        public void Diversification_StepsWithinZeroToMoreThanTenDays()
        {
            var fakes = new Fakes();
            var viewModel = new DiversificationViewModel(fakes, fakes, fakes);
            viewModel.OnNavigatedTo(new NavigationParameters { { "OnBoardingDetails", new OnBoardingInfoDetails { Name = "Ana" } } });

            // Subtracting at zero stays at zero instead of going negative.
            viewModel.SubtractCommand.Execute(null);
            Assert.Equal(0, viewModel.CurrentDiversificationValue.NumberOfDays);
            // Fifteen additions are more than enough to pass ten and reach the "more than ten
            // days" state.
            for (var i = 0; i < 15; i++)
            {
                viewModel.AddCommand.Execute(null);
            }

            Assert.Equal(Localization.OnBoardingDiversificationStarted10PlusDays, viewModel.CurrentDiversificationValue.Label);
            // One step back from the "more than ten" state gives 10, which is the value saved
            // below.
            viewModel.SubtractCommand.Execute(null);
            viewModel.ToggleMilkCommand.Execute(false);
            // A failed save raises the communication alert and does not navigate.
            fakes.SaveSucceeds = false;
            viewModel.ContinueCommand.Execute(null);
            Assert.Equal(Localization.OnBoardValidationCommunicationAlert, fakes.Alerts.Single());
            Assert.Empty(fakes.Navigations);

            fakes.SaveSucceeds = true;
            viewModel.ContinueCommand.Execute(null);
            Assert.Equal(nameof(Views.OnBoarding.LoadingPage), fakes.Navigations.Single());
            // Last takes the details recorded by the latest save call.
            var saved = fakes.Saved.Last();
            Assert.Equal((short?)10, saved.HeadStartDays);
            Assert.False(saved.AllowMilk);
            // Eggs were never toggled, so they remain allowed. Name comes from the details passed
            // to OnNavigatedTo.
            Assert.True(saved.AllowEggs);
            Assert.Equal("Ana", saved.Name);
        }

        [Fact]
        public void IngredientButtons_TakeTheirImagesAndANewIngredientList()
        {
            // The phone sets up the platform that the controls need.
            using (new Session())
            {
                // Setting IsSelected to false and then to true makes ImageSrc switch to
                // SelectedImageSrc.
                var button = new CustomImageButton();
                button.SetValue(CustomImageButton.SelectedImageSrcProperty, "white.svg");
                button.IsSelected = false;
                button.IsSelected = true;
                Assert.Equal("white.svg", button.ImageSrc);

                // Replacing a four-item ItemsSource with a two-item one must clear the old
                // children, leaving two buttons in a single row.
                var filter = new IngredientsFilterControl { ItemsSource = Plans().Ingredients.ToList() };
                filter.ItemsSource = Plans().Plans.First().Ingredients.ToList();
                Assert.Equal(2, filter.Children.Count);
                Assert.Single(filter.RowDefinitions);
            }
        }

        [Fact]
        public void ShoppingList_DayTappedWhileLoading_LoadsAgainForTheLatestDays()
        {
            var fakes = new Fakes();
            var viewModel = new ShoppingListViewModel(fakes, fakes, fakes);
            // Both taps arrive while the first load is still pending on ShoppingListLoad.
            viewModel.OnDayTappedCommand.Execute(DayOfWeek.Monday);
            viewModel.OnDayTappedCommand.Execute(DayOfWeek.Tuesday);

            // Completing the first load should make the view model load again for the days as they
            // stand after both taps.
            fakes.ShoppingListLoad.SetResult(new ShoppingList { CurrentShoppingList = new List<ShoppingListItem>() });

            // Session.Until polls every 100 ms, for up to about ten seconds, until the second
            // request has been made and the view model is no longer busy.
            Session.Until(() => fakes.DaysAsked.Count == 2 && !viewModel.IsBusy, "the list loads again");
            Assert.DoesNotContain(DayOfWeek.Tuesday, fakes.DaysAsked.Last());
        }

        [Fact]
        public void Prerequisites_OpenTheFirstStepNotDone()
        {
            string Route(Fakes fakes)
            {
                // The local function blocks on the service and returns its single navigation, so
                // each Fakes must lead to exactly one route.
                new PrerequisiteService(fakes, fakes, fakes, fakes).NavigateToAppropriatePageAsync().Wait();
                return fakes.Navigations.Single();
            }

            // An unauthenticated user goes to LoginPage, which is the only route without a leading
            // slash.
            Assert.Equal("LoginPage", Route(new Fakes { IsAuthenticated = false }));
            // Missing the child's sex sends the user back to basic info.
            Assert.Equal("/BasicInfoPage", Route(new Fakes { Details = new OnBoardingInfoDetails { DiversificationType = "BLW" } }));
            // AllowEggs is unanswered here, so diversification is still open.
            Assert.Equal("/DiversificationPage", Route(new Fakes { Details = new OnBoardingInfoDetails { IsBoy = true, DiversificationType = "BLW", HeadStartDays = 3, AllowMilk = true } }));
            Assert.Equal("/SelectPlanPage", Route(new Fakes { Details = new OnBoardingInfoDetails { IsBoy = true, DiversificationType = "BLW", HeadStartDays = 10, AllowMilk = true, AllowEggs = false } }));
            // A chosen plan code goes straight to the weekly plan tab, even though the other
            // answers are empty.
            Assert.Equal("/CustomMasterDetailPage/NavigationPage/CustomTabbedPage?selectedTab=WeeklyDietPlanPage", Route(new Fakes { Details = new OnBoardingInfoDetails { DietPlanCode = "legume" } }));

            // HeadStartDays 11 is one past 10, the highest value that proceeds to plan selection.
            var tooLate = new Fakes { Details = new OnBoardingInfoDetails { IsBoy = false, DiversificationType = "Clasic", HeadStartDays = 11, AllowMilk = true, AllowEggs = true } };
            Assert.Equal("/DiversificationTooLatePage", Route(tooLate));
            // The too-late route also saves the details with HeadStartDays cleared to null.
            Assert.Null(tooLate.Saved.Single().HeadStartDays);
        }

        [Fact]
        public void AccessToken_IsRefreshedWithinThirtySecondsOfExpiry_AndARefusedRefreshClearsTheSession()
        {
            // Only the server is started. The service is built by hand and reads the storage
            // folder the Session set.
            using (var session = new Session(withApp: false))
            {
                SecureStorage.SetAsync("AccessToken", "stored").Wait();
                SecureStorage.SetAsync("RefreshToken", "unknown").Wait();
                SecureStorage.SetAsync("IdentityToken", "identity").Wait();
                // An expiry 40 seconds ahead is outside the 30-second window, so the stored token
                // is returned unchanged.
                SecureStorage.SetAsync("ExpirationTimestamp", DateTime.Now.AddSeconds(40).ToString(CultureInfo.InvariantCulture)).Wait();
                var authentication = new AuthenticationService();
                authentication.InitializeAsync().Wait();
                Assert.True(authentication.IsAuthenticated);
                Assert.Equal("stored", authentication.GetAccessTokenAsync().Result);

                // InitializeAsync is called again so the service rereads the stored expiry, which
                // is now 20 seconds ahead and inside the window.
                SecureStorage.SetAsync("ExpirationTimestamp", DateTime.Now.AddSeconds(20).ToString(CultureInfo.InvariantCulture)).Wait();
                authentication.InitializeAsync().Wait();
                // The refresh token "unknown" is refused, and the resulting
                // AuthenticationException arrives wrapped in an AggregateException by Wait.
                var error = Assert.Throws<AggregateException>(() => authentication.GetAccessTokenAsync().Wait());

                Assert.IsType<AuthenticationException>(error.InnerException);
                Assert.Null(session.Stored("AccessToken"));
                Assert.Null(session.Stored("RefreshToken"));
                Assert.Null(session.Stored("ExpirationTimestamp"));
                // The refused refresh clears the access token, the refresh token and the expiry,
                // but keeps the identity token.
                Assert.Equal("identity", session.Stored("IdentityToken"));
            }
        }

        /// <summary>
        /// Each ingredient's Code doubles as its Name. The plan order matters because SelectPlan
        /// saves the first plan that fits.
        /// </summary>
        private static AvailableDietPlans Plans()
        {
            PlanIngredient Ingredient(string code) => new PlanIngredient { Code = code, Name = code };
            return new AvailableDietPlans
            {
                Ingredients = new[] { "morcov", "mar", "para", "dovlecel" }.Select(Ingredient).ToList(),
                Plans = new List<OnBoardingDietPlan>
                {
                    new OnBoardingDietPlan { Code = "fructe", Ingredients = new[] { "morcov", "mar" }.Select(Ingredient).ToList() },
                    new OnBoardingDietPlan { Code = "legume", Ingredients = new[] { "morcov", "dovlecel" }.Select(Ingredient).ToList() },
                    new OnBoardingDietPlan { Code = "pere", Ingredients = new[] { "para", "mar" }.Select(Ingredient).ToList() }
                }
            };
        }
    }
}
