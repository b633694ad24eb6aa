/*
 * Lists the user's favorite recipes on a tab that implements Prism's IActiveAware. Items reload on
 * navigation to the page and each time the tab becomes active. A load clears Recipes and refills
 * it from IFavoriteData, and IsBusy makes a call that overlaps a running load return at once. A
 * RecipesNotFoundException pushes StartDietPage modally, and other errors are logged. Tapping a
 * recipe navigates to ItemDetailPage with that recipe's code.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Logic;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services;
using Zalvidex.Mobile.Views;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class FavoriteItemsViewModel : ViewModelBase, IActiveAware
    {
        private readonly IFavoriteData _repository;

        private bool _isActive;

        public event EventHandler IsActiveChanged;

        public FavoriteItemsViewModel(INavigationService navigationService, IFavoriteData repository)
            : base(navigationService)
        {
            _repository = repository;
            Title = "Rețete favorite";

            Recipes = new ObservableCollection<FavoriteRecipe>();

            SetUpCommands();
        }

        public ObservableCollection<FavoriteRecipe> Recipes { get; set; }
        public ICommand LoadItemsCommand { get; set; }
        public ICommand ItemTappedCommand { get; private set; }

        public bool IsActive
        {
            get => _isActive;
            // SetProperty runs RaiseIsActiveChanged only when the value actually changes.
            set => SetProperty(ref _isActive, value, RaiseIsActiveChanged);
        }

        private void SetUpCommands()
        {
            LoadItemsCommand = new DelegateCommand(async () => await LoadItemsAsync());
            ItemTappedCommand = new DelegateCommand<FavoriteRecipe>(async (o) => await ShowDetailAsync(o));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await LoadItemsAsync();
        }

        /// <summary>
        /// The event is raised first; only activation reloads, while deactivation raises the event
        /// and does nothing more.
        /// </summary>
        private async void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive)
            {
                await LoadItemsAsync();
            }
        }

        public async Task ShowDetailAsync(FavoriteRecipe o)
        {
            // The "RecipeCode" key must match the one ItemDetailViewModel reads.
            var parameters = new NavigationParameters
            {
                { "RecipeCode", o.Code }
            };

            await NavigationService.NavigateAsync($"ItemDetailPage", parameters);
        }

        private async Task LoadItemsAsync()
        {
            // If navigation and activation both start a load, the second returns here, so only one
            // fetch fills the list.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                await LoadItemsCore();
            }
            catch (RecipesNotFoundException)
            {
                // Redirect to Start Diet page
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new StartDietPage());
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

        private async Task LoadItemsCore()
        {
            // The list is cleared before the fetch, so it stays empty if the fetch throws.
            Recipes.Clear();
            var items = await _repository.GetItemsAsync(true);
            foreach (var item in items)
            {
                Recipes.Add(item);
            }
        }
    }
}
