/*
 * Drives the weekly diet plan page. It fetches the week's recipes, maps each one through the
 * recipe provider, and groups them by recommended date. Within each day it groups them again by a
 * lower-cased time-of-day label in comparer order. Tapping a recipe opens its detail page, and the
 * favorite toggle flips the star, plays a sound when adding, and stores the change. The device's
 * system sound is disabled while the page is shown and enabled again when leaving it. An
 * authentication failure while loading leads to the login page, and a missing plan leads to the
 * start-diet page.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Logic;
using Zalvidex.Mobile.Logic.Helpers;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services;
using Zalvidex.Mobile.Views;
using Plugin.SimpleAudioPlayer;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class WeeklyDietPlanViewModel : ViewModelBase
    {
        private readonly IWeeklyDietPlanData _repository;
        private readonly IDietPlanRecipeProvider _recipeProvider;
        private readonly IFavoriteData _favoriteRepository;
        private readonly ISimpleAudioPlayer _audioPlayer;
        private readonly IDeviceSystemSound _deviceSystemSound;
        public ObservableCollection<WeeklyPlanItemBindingModel> WeeklyRecipes { get; set; }

        public ICommand LoadItemsCommand { get; private set; }
        public ICommand ItemTappedCommand { get; private set; }
        public ICommand ItemFavoriteTappedCommand { get; private set; }
        public ICommand OpenWebCommand { get; private set; }

        public WeeklyDietPlanViewModel(
            INavigationService navigation,
            IWeeklyDietPlanData repository,
            IDietPlanRecipeProvider recipeProvider,
            IFavoriteData favoriteRepository,
            IDeviceSystemSound deviceSystemSound) : base(navigation)
        {
            _repository = repository;
            _favoriteRepository = favoriteRepository;
            _recipeProvider = recipeProvider;
            _deviceSystemSound = deviceSystemSound;
            // The audio player comes from the plugin's shared Current instance, not from the
            // constructor.
            _audioPlayer = CrossSimpleAudioPlayer.Current;
            WeeklyRecipes = new ObservableCollection<WeeklyPlanItemBindingModel>();

            SetUpCommands();
        }

        private void SetUpCommands()
        {
            LoadItemsCommand = new DelegateCommand(async () => await LoadItemsAsync());
            ItemTappedCommand = new DelegateCommand<WeeklyDietPlanRecipeBindingModel>(async o => await ShowDetailAsync(o));
            ItemFavoriteTappedCommand = new Command<WeeklyDietPlanRecipeBindingModel>(async item => await ToggleFavoriteAsync(item));
            OpenWebCommand = new DelegateCommand<string>(url => Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // This is paired with EnableSound in OnNavigatedFrom.
            _deviceSystemSound.DisableSound();
            // The resource is found by its full manifest name, so it must match the embedded
            // file's namespace path.
            var audioStream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("Zalvidex.Mobile.Resources.Sounds.notification_decorative.wav");
            // The sound is reloaded on every arrival, before the recipes load.
            _audioPlayer.Load(audioStream);

            await LoadItemsAsync();
        }

        private async Task LoadItemsAsync()
        {
            // A call made while a load runs is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                await LoadItemsCoreAsync();
            }
            catch (AuthenticationException)
            {
                // Returning inside the catch still runs the finally block, so IsBusy is cleared
                // before or while the login page shows.
                await NavigationService.NavigateAsync("LoginPage");
                return;
            }
            catch (RecipesNotFoundException)
            {
                await NavigationService.NavigateAsync("StartDietPage");
                return;
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task ToggleFavoriteAsync(WeeklyDietPlanRecipeBindingModel item)
        {
            // IsFavorite is false before the flip, so the sound plays only when a recipe becomes a
            // favorite.
            if (!item.IsFavorite)
            {
                _audioPlayer.Play();
            }

            // FavoriteStatus is set on the main thread to the opposite of the current IsFavorite,
            // before anything is stored.
            await Device.InvokeOnMainThreadAsync(() => { item.FavoriteStatus = !item.IsFavorite; });
            // The recipe's code is sent to the repository. If this call throws, the star on screen
            // is already flipped.
            await _favoriteRepository.ToggleItemAsync(item.Code);
        }

        public async Task ShowDetailAsync(WeeklyDietPlanRecipeBindingModel o)
        {
            var navigationParams = new NavigationParameters
            {
                { "RecipeCode", o.Code }
            };

            await NavigationService.NavigateAsync(nameof(ItemDetailPage), navigationParams);
        }

        private async Task LoadItemsCoreAsync()
        {
            // The list is cleared before the fetch, so a failure leaves it empty or holding only
            // the days added so far.
            WeeklyRecipes.Clear();
            var converter = new RecipeTimeOfDayConverter();
            // Days are grouped by DateRecommended and listed in ascending date order.
            var items = (await _repository.GetItemsAsync(true))
                .Select(_recipeProvider.GetRecipeBindingModel)
                .GroupBy(i => i.DateRecommended)
                .OrderBy(g => g.Key);

            foreach (var item in items)
            {
                try
                {
                    WeeklyRecipes.Add(
                    new WeeklyPlanItemBindingModel
                    {
                        Date = item.Key,
                        DayOfWeek = item.Key.DayOfWeek,
                        Name = GetWeekDayAbbreviatedName(item),
                        Recipes = new ObservableCollection<ObservableGroupCollection<string, WeeklyDietPlanRecipeBindingModel>>((
                            item
                                .GroupBy(r => converter.Convert(r, typeof(string), null, CultureInfo.CurrentCulture).ToString().ToLower())
                                .OrderBy(g => g.Key, new RecipeTimeOfDayComparer())
                                .Select(g => new ObservableGroupCollection<string, WeeklyDietPlanRecipeBindingModel>(g))
                                .ToList()))
                });
                }
                catch (Exception e)
                {
                    // The exception is written to the console and rethrown. LoadItemsAsync still
                    // receives it and decides between navigation and reporting.
                    Console.WriteLine(e);
                    throw;
                }
            }
        }

        private string GetWeekDayAbbreviatedName(IGrouping<DateTime, WeeklyDietPlanRecipeBindingModel> item)
        {
            // This uses the full day name, not an abbreviation, in upper case. The date follows in
            // parentheses as two-digit day, two-digit month and four-digit year, separated by
            // dots.
            return $"{CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(item.Key.DayOfWeek).ToUpper()} ({item.Key:dd.MM.yyyy})";
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Re-enabling on leaving undoes the DisableSound done in OnNavigatedTo.
            _deviceSystemSound.EnableSound();
        }
    }
}
