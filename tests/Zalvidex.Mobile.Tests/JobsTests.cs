/*
 * Each test opens a Session in a using block, so the session is disposed even when an assertion
 * fails. Screens are read as text: Wait, Tap and Do return the screen, and the tests look for
 * labels, markers such as "(disabled)" or "~~", and lines printed by the stubs. Server state is
 * read and changed directly through session.Api, and the device's stored values through
 * session.Stored. Because the screen can move on before a server call ends, server checks after a
 * tap go through Session.Until. The tests share one xUnit collection, so they do not run at the
 * same time, which matters because some of them change environment variables and shared settings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using Xunit;
using Zalvidex.Mobile.Resources;

namespace Zalvidex.Mobile.Tests
{
    /// <summary>
    /// One test for each job of the app: the app on the host stand-in against the stand-in server,
    /// driven through the host's input as a person would.
    /// </summary>
    [Collection("App")]
    public class JobsTests
    {
        /// <summary>
        /// Only the first onboarding step's answers, so a session signed in with them starts at the
        /// diversification step.
        /// </summary>
        private static readonly object Child = new { Name = "Ana", DiversificationType = "Clasic", IsBoy = false };
        /// <summary>
        /// Adds the days and the egg and milk answers, so a session signed in with them starts at
        /// the diet plan step.
        /// </summary>
        private static readonly object ChildAndDays = new { Name = "Ana", DiversificationType = "Clasic", IsBoy = false, HeadStartDays = 2, AllowEggs = true, AllowMilk = true };

        [Fact]
        public void StartAndSignIn_OpensTheFirstOnboardingStep()
        {
            using (var session = new Session())
            {
                // Either page may be showing right after start, so the pattern accepts both.
                Assert.Matches("=== (LoadingPage|LoginPage)", session.Phone.Screen);
                session.Wait(Localization.OnBoardingBasicInfoTitle);

                Assert.NotNull(session.Stored("IdentityToken"));
                Assert.Equal("parinte@exemplu.ro", (string)session.Api(HttpMethod.Get, "client-details")["email"]);
            }
        }

        [Fact]
        public void Language_DeviceCultureIsSavedOnTheServerAndLocally()
        {
            using (var session = new Session())
            {
                session.Wait(Localization.OnBoardingBasicInfoTitle);

                Assert.Equal("ro-RO", (string)session.Api(HttpMethod.Get, "client-details")["languageCode"]);
                Assert.Equal("ro-RO", session.Stored("CurrentCultureCode"));
            }
        }

        [Fact]
        public void OnboardingChild_AsksForTheTypeThenSavesAndMovesOn()
        {
            using (var session = new Session())
            {
                session.Wait(Localization.OnBoardingBasicInfoTitle);
                // Next with nothing filled in is refused with the validation alert, which "ok"
                // closes before the form is filled.
                Assert.Contains(Localization.OnBoardValidationAlert, session.Tap(Localization.OnBoardingNext));
                session.Do("ok");

                session.Act("type", "entry:", "Ana");
                // The button labelled "lui" is what makes isBoy true in the saved details below.
                session.Tap("button: lui");
                // The classic type is stored on the server as "Clasic".
                session.Act("pick", "picker", Localization.ProfileDiversificationTypeClassic);
                session.Tap(Localization.OnBoardingNext);
                session.Wait(Localization.OnBoardingDiversificationTitle.ToUpper());

                var details = session.Api(HttpMethod.Get, "client-onboard/details");
                Assert.Equal("Ana", (string)details["name"]);
                Assert.True((bool)details["isBoy"]);
                Assert.Equal("Clasic", (string)details["diversificationType"]);
            }
        }

        [Fact]
        public void OnboardingDiversification_MoreThanTenDaysIsTooLateAndLeadsBack()
        {
            using (var session = Session.SignedIn(Child))
            {
                session.Wait(Localization.OnBoardingDiversificationTitle.ToUpper());
                // Eleven taps on plus from the zero days the step starts with give 11, one more
                // than the ten days this test is about.
                for (var i = 0; i < 11; i++)
                {
                    session.Tap("button: +");
                }

                Assert.Contains(Localization.OnBoardingDiversificationStarted10PlusDays.ToUpper(), session.Phone.Screen);
                // Confirming the over-ten answer with Yes makes Next lead to the too-late page
                // instead of the next step.
                session.Tap($"button: {Localization.Yes.ToUpper()}");
                session.Tap(Localization.OnBoardingNext);
                session.Wait(Localization.OnBoardingDiversificationTooLate);

                // Even on the too-late path the answers are saved; the three checks pin what that
                // save holds.
                var details = session.Api(HttpMethod.Get, "client-onboard/details");
                Assert.Equal(JTokenType.Null, details["headStartDays"].Type);
                Assert.False((bool)details["allowMilk"]);
                Assert.True((bool)details["allowEggs"]);

                // Back returns to the step with its count reset to zero days.
                session.Tap(Localization.OnBoardingBack);
                session.Wait(Localization.OnBoardingDiversificationStarted0Days.ToUpper());
            }
        }

        [Fact]
        public void OnboardingPlan_IngredientsNarrowThePlansAndTheFirstHoldingThemIsSaved()
        {
            using (var session = Session.SignedIn(ChildAndDays))
            {
                session.Wait("piept de pui");
                // Selecting an ingredient disables every ingredient that no remaining plan holds
                // together with it, here oat flakes.
                var screen = session.Tap("piept de pui");
                Assert.Contains("fulgi de ovăz · [not selected] (disabled)", screen);

                // A second tap deselects chicken breast, so apple can be chosen alone.
                session.Tap("piept de pui");
                session.Tap("măr");
                session.Tap(Localization.OnBoardingNext);
                session.Wait(Localization.StartDietMenuTitle);

                // Apple alone still fits more than one plan; the first of them is the one saved.
                Assert.Equal("FRUCTE-CEREALE", (string)session.Api(HttpMethod.Get, "client-onboard/details")["dietPlanCode"]);
            }
        }

        [Fact]
        public void StartDiet_BuildsTheMenuFromTheHeadStartDateOrAlerts()
        {
            using (var session = Session.SignedIn(Session.Answers(headStartDays: 3)))
            {
                // With three head start days the start date is three days back, e.g. on the 10th
                // the field shows the 7th.
                var start = DateTime.Today.AddDays(-3);
                session.Wait($"date: {start:yyyy-MM-dd} (disabled)");

                // Pointing the menu address at Session.FreeUrl() makes the menu request fail, as
                // the awaited error alert shows; after "ok" the page is unchanged and the address
                // is restored.
                Environment.SetEnvironmentVariable("ZALVIDEX_MENU_URL", Session.FreeUrl());
                session.Tap(Localization.StartDietMenuButton);
                session.Wait(Localization.StartDietMenuPreparationError);
                session.Do("ok");
                session.Wait($"date: {start:yyyy-MM-dd} (disabled)");
                Environment.SetEnvironmentVariable("ZALVIDEX_MENU_URL", session.Url);

                // With the answers removed on the server the menu cannot be built either, and
                // after the alert the date falls back to today.
                session.Api(HttpMethod.Delete, "client-onboard");
                session.Tap(Localization.StartDietMenuButton);
                session.Wait(Localization.StartDietMenuPreparationError);
                session.Do("ok");

                session.Wait($"date: {DateTime.Today:yyyy-MM-dd}");
                // The answers are put back, so this tap first shows the wait message and then the
                // plan.
                session.Api(HttpMethod.Put, "client-onboard", Session.Answers(headStartDays: 3));
                Assert.Contains(Localization.WaitForABit, session.Tap(Localization.StartDietMenuButton));
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");

                // The plan's first recipe is dated today, not the earlier date the start page
                // showed.
                Assert.Equal(DateTime.Today, (DateTime)session.Api(HttpMethod.Get, "recipes").First["dateRecommended"]);
            }
        }

        [Fact]
        public void WeeklyPlan_ShowsDaysAndMealsInOrderRefreshesAndOpensTheSources()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                // Waiting for the seventh day makes sure all seven days are on screen before
                // positions are taken.
                var screen = session.Wait($"({DateTime.Today.AddDays(6):dd.MM.yyyy})");
                var days = Enumerable.Range(0, 7).Select(d => screen.IndexOf($"({DateTime.Today.AddDays(d):dd.MM.yyyy})")).ToList();
                Assert.Equal(days.OrderBy(i => i), days);
                // Meal headers are shown lower-cased between "-- " markers; IndexOf finds each
                // header's first appearance, which is in the first day.
                var meals = new[] { Localization.Breakfast, Localization.MorningSnack, Localization.Lunch, Localization.EveningSnack, Localization.Dinner }
                    .Select(meal => screen.IndexOf($"-- {meal.ToLower()} --")).ToList();
                Assert.Equal(meals.OrderBy(i => i), meals);
                // All five first headers lie after the start of the screen and before the second
                // day's date, so they belong to the first day.
                Assert.True(meals[0] > 0 && meals[4] < days[1]);
                Assert.Contains(CultureInfo.GetCultureInfo("ro-RO").DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek).ToUpper(), screen);
                Assert.Contains("6+", screen);
                // No recipe is a favourite yet, and a favourite shows a red heart.
                Assert.DoesNotContain("♥ red", screen);

                // The favourite is set on the server behind the page's back, so it appears only
                // after the plan tab is refreshed.
                session.Api(HttpMethod.Post, $"recipes/favorite/{session.Api(HttpMethod.Get, "recipes").First["code"]}");
                session.Do("refresh 1");
                session.Wait("♥ red");

                session.Tap(Localization.RecommendationSources);
                // The browser stub prints the address instead of opening it.
                Assert.Contains("[browser] https://dietplan.example/ro/sursele-recomandarilor/", session.Printed);
            }
        }

        [Fact]
        public void FavouriteFromThePlan_TogglesOnTheServerAndPlaysWhenAdding()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                Assert.Contains("[sound] system sounds off", session.Printed);

                // The tap turns the heart red and plays a sound, while the server is updated
                // afterwards, hence the polling.
                Assert.Contains("♥ red", session.Tap("♡ gray"));
                Assert.Contains("[sound] plays", session.Printed);
                Session.Until(() => session.Api(HttpMethod.Get, "recipes/favorite").Count() == 1, "the recipe is a favourite");

                Assert.DoesNotContain("♥ red", session.Tap("♥ red"));
                Session.Until(() => !session.Api(HttpMethod.Get, "recipes/favorite").Any(), "the recipe is no favourite");
                // Splitting on the sound line and skipping the first piece leaves one piece per
                // sound played, so exactly one sound came, from adding and not from removing.
                Assert.Single(session.Printed.Split("[sound] plays").Skip(1));
            }
        }

        [Fact]
        public void RecipePage_ShowsTheRecipeAndItsHeartTogglesTheFavourite()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                var first = session.Api(HttpMethod.Get, "recipes").First;
                // The recipe's details are fetched from the server so the page can be compared
                // with them.
                var detail = session.Api(HttpMethod.Get, $"recipes/{first["code"]}/details");

                // Recipe names appear lower-cased in the plan, so the tap uses the lower-cased
                // name.
                session.Tap(((string)first["name"]).ToLower());
                session.Wait(Localization.PreparationMode);
                var screen = session.Wait((string)detail["summary"]);
                Assert.Contains((string)detail["name"], screen);
                Assert.Contains(string.Join(", ", detail["vitamins"].Values<string>()), screen);
                var composition = detail["composition"].First;
                // The quantity is written with at most two decimals and Romanian separators, e.g.
                // 1.5 becomes "1,5" and 100 stays "100".
                Assert.Contains($"{((decimal)composition["quantity"]).ToString("0.##", CultureInfo.GetCultureInfo("ro-RO"))} {composition["measurementUnitName"]} {composition["ingredientName"]}", screen);
                // Positions of the steps taken in their order field must ascend and all follow the
                // preparation heading.
                var steps = detail["steps"].OrderBy(step => (int)step["order"]).Select(step => screen.IndexOf($"{step["title"]}. {step["description"]}")).ToList();
                Assert.Equal(steps.OrderBy(i => i), steps);
                Assert.True(steps[0] > screen.IndexOf(Localization.PreparationMode));

                // The heart on the recipe page is an image button; the server must end up with
                // exactly this recipe as favourite.
                session.Tap("image button");
                Session.Until(() => (string)session.Api(HttpMethod.Get, "recipes/favorite").SingleOrDefault()?["code"] == (string)first["code"], "the recipe is a favourite");
                session.Do("back");
                session.Wait("♥ red");

                // With the API address pointed at Session.FreeUrl() the details fetch fails; the
                // page must still open and report the error without crashing.
                Environment.SetEnvironmentVariable("ZALVIDEX_API_URL", Session.FreeUrl());
                session.Tap(((string)first["name"]).ToLower());
                session.Wait(Localization.PreparationMode);
                Session.Until(() => session.Errors.Contains("HttpRequestException"), "the failed fetch is reported");
                Assert.DoesNotContain("[crash]", session.Errors);
            }
        }

        [Fact]
        public void FavouritesTab_ReloadsWhenShownAndOpensTheRecipe()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                // Distinct names of the plan's recipes; recipes[0] is the first recipe's name, the
                // one made a favourite next.
                var recipes = session.Api(HttpMethod.Get, "recipes").Select(r => (string)r["name"]).Distinct().ToList();
                session.Api(HttpMethod.Post, $"recipes/favorite/{session.Api(HttpMethod.Get, "recipes").First["code"]}");
                session.Do("tab 2");
                session.Wait(recipes[0]);

                session.Do("tab 1");
                // The second favourite is added while another tab is showing, so it appears only
                // if the favourites tab reloads when shown again.
                session.Api(HttpMethod.Post, $"recipes/favorite/{session.Api(HttpMethod.Get, "recipes").First(r => (string)r["name"] == recipes[1])["code"]}");
                session.Do("tab 2");
                session.Wait(recipes[1]);

                session.Tap(recipes[1]);
                session.Wait(Localization.PreparationMode);
                session.Wait(recipes[1]);
            }
        }

        [Fact]
        public void ShoppingList_GeneratesChecksFiltersByDayAndShares()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                session.Do("tab 3");
                var end = DateTime.Today.AddDays(6);
                // The title spans the plan week and names the end date's month, e.g. a week from
                // the 28th to the 3rd gives "28-3" and the next month's abbreviation; the list
                // starts empty.
                Assert.Contains("(no items)", session.Wait($"{Localization.ShoppingList} {DateTime.Today.Day}-{end.Day} {CultureInfo.GetCultureInfo("ro-RO").DateTimeFormat.GetAbbreviatedMonthName(end.Month)}"));

                session.Tap("baseline_refresh");
                // Item lines carry " · ", so waiting for it waits for the generated list.
                session.Wait(" · ");
                // The server is asked for all seven weekdays, and the first ingredient it returns
                // is the one checked below.
                var item = (string)session.Api(HttpMethod.Post, "recipes/shopping-list", Enumerable.Range(0, 7)).SelectToken("currentShoppingList[0].ingredientName");
                // A checked item is shown struck through between "~~" marks.
                Assert.Contains($"~~{item}~~", session.Tap(item));
                Session.Until(() => (bool)session.Api(HttpMethod.Post, "recipes/shopping-list", Enumerable.Range(0, 7))["currentShoppingList"].Single(i => (string)i["ingredientName"] == item)["checked"], "the item is checked");
                session.Do("refresh 3");
                // After a reload the checked item is on the last item line.
                Session.Until(() => session.Phone.Screen.Split(Environment.NewLine).Last(line => line.Contains(" · ")).Contains($"~~{item}~~"), "checked items come last");

                var monday = $"button: {Localization.ShoppingListMonday.ToUpper()}";
                // Tapping a day turns its button inactive, and the list reloads without that day.
                Assert.Contains($"{monday} [inactive]", session.Tap(monday));
                session.Wait(" · ");

                // With a list already there, the refresh button asks before generating again; "no"
                // keeps the list.
                Assert.Contains("Generare", session.Tap("baseline_refresh"));
                session.Do("no");
                session.Tap("Share");
                var shared = session.Printed.Substring(session.Printed.IndexOf("[share]"));
                // The shared text does not carry the item checked above, and quantities are
                // written in grams.
                Assert.DoesNotContain(item, shared);
                Assert.Contains(" grame", shared);
            }
        }

        [Fact]
        public void Profile_ShowsTheChildAndSavesTheEdits()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                var screen = OpenProfile(session);
                Assert.Contains($"[{Localization.ProfileDiversificationTypeClassic}]", screen);
                Assert.Contains($"[{Localization.Yes}]", screen);
                // The weight entry shows 5000 from the device's settings.
                Assert.Contains("entry: \"5000\"", screen);

                // "type" finds an entry by its current text and replaces it.
                session.Act("type", "entry: \"Ana\"", "Maria");
                session.Act("type", "entry: \"5000\"", "7200");
                session.Tap(Localization.Save);

                Session.Until(() => (string)session.Api(HttpMethod.Get, "client-onboard/details")["name"] == "Maria", "the name is saved");
                // The name goes to the server, while the weight is kept only in the device's
                // settings.
                Assert.Equal(7200, CrossSettings.Current.GetValueOrDefault("weight_key", 0));
            }
        }

        [Fact]
        public void Reset_ClearsTheAnswersAndRestartsOnboardingOrAlertsWhenRefused()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                OpenProfile(session);

                // With the answers gone on the server the reset is refused with an alert, which
                // "ok" closes.
                session.Api(HttpMethod.Delete, "client-onboard");
                session.Tap(Localization.ProfileResetDetails);
                session.Wait("Nu se mai poate reseta");
                session.Do("ok");

                // Once the answers are back, the reset succeeds, onboarding restarts and the
                // server's name is cleared.
                session.Api(HttpMethod.Put, "client-onboard", Session.Answers());
                session.Tap(Localization.ProfileResetDetails);
                session.Wait(Localization.OnBoardingBasicInfoTitle);
                Assert.Equal(JTokenType.Null, session.Api(HttpMethod.Get, "client-onboard/details")["name"].Type);
            }
        }

        [Fact]
        public void Account_OpensTheAccountPagesAndDeletionSignsOut()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                var identityToken = session.Stored("IdentityToken");
                OpenProfile(session);

                session.Tap(Localization.BasicSettingsChangePassword);
                // The launcher stub prints the account page address, which carries the mobile flag
                // and the culture code.
                Assert.Contains("[launcher] https://accounts.weaning-planner.example/AccountPassword/ForgotPassword?isMobile=true&cultureCode=ro-RO", session.Printed);
                Assert.Contains(Localization.PendingLogoutTagline, session.Tap(Localization.BasicSettingsDeleteProfile));
                Assert.Contains("[launcher] https://accounts.weaning-planner.example/AccountDelete/DeleteAccount?isMobile=true&cultureCode=ro-RO", session.Printed);
                // Asking to delete the profile already removes the stored access token.
                Assert.Null(session.Stored("AccessToken"));

                // The pending logout button signs in again, giving a new identity token and the
                // plan once more.
                session.Tap($"button: {Localization.PendingLogoutButton.ToUpper()}");
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                Assert.NotEqual(identityToken, session.Stored("IdentityToken"));
            }
        }

        [Fact]
        public void LogOut_EndsTheSessionAndSignsInAgain()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                var refreshToken = session.Stored("RefreshToken");
                OpenProfile(session);

                session.Tap(Localization.BasicSettingsLogout);
                // After logging out, a new sign-in leads straight back to the plan.
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");

                Assert.NotEqual(refreshToken, session.Stored("RefreshToken"));
                // The old refresh token is refused by the server, so logging out ended that
                // session there too.
                Assert.False(session.Refresh(refreshToken));
            }
        }

        [Fact]
        public void MenuAndAbout_OpenTheTabsAndTheAboutPage()
        {
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                session.Do("menu");
                // The tab the menu opened is shown in brackets.
                Assert.Contains($"[{Localization.FavoriteRecipes}]", session.Tap(Localization.FavoriteRecipes));
                session.Do("menu");
                Assert.Contains($"[{Localization.ShoppingList}]", session.Tap(Localization.ShoppingList));
                session.Do("menu");
                Assert.Contains($"[{Localization.DailyPlan}]", session.Tap(Localization.DailyPlan));

                session.Do("menu");
                var screen = session.Tap(Localization.About);
                // The About page shows the app assembly's version and the host's OS description.
                Assert.Contains(typeof(App).Assembly.GetName().Version.ToString(), screen);
                Assert.Contains(System.Runtime.InteropServices.RuntimeInformation.OSDescription, screen);
                session.Tap(Localization.AboutPageInfoFromSourcesText);
                Assert.Contains($"[browser] {Localization.AboutPageInfoFromSourcesUrl}", session.Printed);
            }
        }

        [Fact]
        public void Session_SurvivesARestartRefreshesNearExpiryAndSignsInWhenRefused()
        {
            // A short token lifetime makes the stored access token count as near expiry within the
            // test.
            using (var session = Session.SignedIn(Session.Answers(), withPlan: true, tokenLifetime: 20))
            {
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                var identityToken = session.Stored("IdentityToken");
                // After a restart the stored identity token is reused, so no new sign-in happens.
                session.Restart();
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
                Assert.Equal(identityToken, session.Stored("IdentityToken"));

                var accessToken = session.Stored("AccessToken");
                // A refresh makes an API call, which first renews the access token near expiry.
                session.Do("refresh 1");
                Session.Until(() => session.Stored("AccessToken") != accessToken, "the token near expiry is refreshed");

                // With the session ended on the server, the next refresh is refused and the app
                // signs in again, getting a new identity token.
                session.EndSession();
                session.Do("refresh 1");
                Session.Until(() => session.Stored("IdentityToken") != identityToken, "a refused refresh signs in again");
                session.Wait($"({DateTime.Today:dd.MM.yyyy})");
            }
        }

        /// <summary>
        /// Opens the profile from the side menu and waits for the child's name.
        /// </summary>
        private static string OpenProfile(Session session)
        {
            // Callers rely on the child being named "Ana", because the wait looks for that entry
            // text.
            session.Do("menu");
            session.Tap(Localization.ProfileInfo);
            return session.Wait("entry: \"Ana\"");
        }
    }
}
