/*
 * Drives the shopping list tab. It loads items for the selected weekdays, lists unchecked items
 * first, and persists tick changes. It can also regenerate the week's list after confirmation and
 * share the list as text. Loads start on navigation, when the tab becomes active, when a day is
 * toggled and after generation. Every one of them goes through LoadItemsAsync, which uses IsBusy
 * and _reloadRequested so that only one load runs at a time. Each load also refreshes CanRefresh,
 * which enables the generate command, and sets a title built from the list's date range.
 */
using Zalvidex.Mobile.Logic.Helpers;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.Services;
using Zalvidex.Mobile.Views;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class ShoppingListViewModel : ViewModelBase, IActiveAware
    {
        private readonly IShoppingListData _repository;
        private readonly IPageDialogService _pageDialogService;
        private bool _isActive;
        private bool _canRefresh;
        /// <summary>
        /// Set by a load call that arrives while another load runs. The running loop checks it and
        /// makes one more pass.
        /// </summary>
        private bool _reloadRequested;
        private ObservableCollection<DayOfWeek> _selectedDays;

        public event EventHandler IsActiveChanged;

        public ObservableCollection<ShoppingListItemBindingModel> ShoppingListItems { get; set; }

        public ObservableCollection<DayOfWeek> SelectedDays
        {
            get => _selectedDays;
            set => SetProperty(ref _selectedDays, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value, RaiseIsActiveChanged);
        }

        public bool CanRefresh
        {
            get => _canRefresh;
            set => SetProperty(ref _canRefresh, value);
        }

        public ICommand GenerateShoppingListCommand { get; private set; }
        public ICommand LoadItemsCommand { get; private set; }
        public ICommand ShareListCommand { get; private set; }

        public ICommand ItemTappedCommand { get; private set; }
        public ICommand OnDayTappedCommand { get; private set; }

        public ShoppingListViewModel(INavigationService navigation, IPageDialogService pageDialogService, IShoppingListData repository)
            : base(navigation)
        {
            _pageDialogService = pageDialogService;
            _repository = repository;
            Title = Localization.ShoppingList;

            ShoppingListItems = new ObservableCollection<ShoppingListItemBindingModel>();
            // All seven days start selected, so the first load covers the whole week.
            SelectedDays = new ObservableCollection<DayOfWeek>
            {
                DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday
            };
            // The handler is attached to this instance only. A collection assigned later through
            // the setter has no handler.
            SelectedDays.CollectionChanged += SelectedDaysOnCollectionChanged;

            SetUpCommands();
        }

        private void SelectedDaysOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are forwarded. Reset, Replace and Move raise nothing.
            if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            // The collection reference does not change on Add or Remove, so this explicit
            // notification makes bindings on SelectedDays read it again.
            RaisePropertyChanged(nameof(SelectedDays));
        }

        private void SetUpCommands()
        {
            // Can-execute follows CanRefresh. ObservesProperty raises CanExecuteChanged whenever
            // CanRefresh changes, and each load sets CanRefresh.
            GenerateShoppingListCommand = new DelegateCommand(async () => await GenerateShoppingListAsync(), () => CanRefresh)
                .ObservesProperty(() => CanRefresh);
            LoadItemsCommand = new DelegateCommand(async () => await LoadItemsAsync());
            ShareListCommand = new DelegateCommand(async () => await ShareItemsAsync());

            ItemTappedCommand = new DelegateCommand<ShoppingListItemBindingModel>(async item => await ItemTappedAsync(item));
            OnDayTappedCommand = new Command<DayOfWeek>(async day => await OnDayTapped(day));
        }

        private async Task OnDayTapped(DayOfWeek day)
        {
            // Tapping a day toggles its membership. Removing every day leaves an empty list, which
            // is still passed to the repository.
            if (SelectedDays.Contains(day))
            {
                SelectedDays.Remove(day);
            }
            else
            {
                SelectedDays.Add(day);
            }

            await LoadItemsAsync();
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            await LoadItemsAsync();
        }

        /// <summary>
        /// IsBusy guards against overlapping loads. A call while one runs returns at once and has
        /// the running load go once more, so the list ends up built for the latest day selection.
        /// Errors are reported to App Center and swallowed, so the list may be left empty.
        /// </summary>
        private async Task LoadItemsAsync()
        {
            if (IsBusy)
            {
                _reloadRequested = true;
                return;
            }

            IsBusy = true;
            try
            {
                do
                {
                    // The flag is reset before each pass, so any number of requests made during a
                    // pass cause exactly one more pass. For example, tapping Monday and then
                    // Tuesday during a load gives one extra pass that sees both changes.
                    _reloadRequested = false;
                    await LoadItemsCore();
                }
                while (_reloadRequested);
            }
            catch (Exception exception)
            {
                // An exception ends the loop even if another pass was requested. The list keeps
                // whatever was added before the failure.
                Crashes.TrackError(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ShareItemsAsync()
        {
            var shareText  = ShoppingListItems.ToStringRepresentation();
            // The share sheet title is a fixed literal rather than a Localization entry.
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = shareText,
                Title = "Lista de cumpărături"
            });
        }

        private async Task GenerateShoppingListAsync()
        {
            // When every item is checked, generation goes ahead without asking. An empty list also
            // counts as all checked. Otherwise the user must press the accept button, which makes
            // DisplayAlertAsync return true.
            var isConfirmed = ShoppingListItems.All(sli => sli.Checked);

            if (!isConfirmed)
            {
                isConfirmed = await _pageDialogService.DisplayAlertAsync("Generare",
                    "Atenție generarea listei duce la pierderea listei pentru această săptămână. Folosiți funcția share pentru a o salva. Doriți să continuați?",
                    "Da", "Nu");
            }

            if (isConfirmed)
            {
                await _repository.GenerateAsync();
                // If a load is already in progress, it loads once more after this.
                await LoadItemsAsync();
            }
        }

        private async Task ItemTappedAsync(ShoppingListItemBindingModel item)
        {
            // The tick is flipped locally first, then stored with the item code and the current
            // days. The list is not reordered until the next load.
            item.Checked = !item.Checked;
            await _repository.SetCheckedAsync(item.Code, SelectedDays.ToList());
        }

        private async void RaiseIsActiveChanged()
        {
            // The event is raised on every change in both directions. Items are loaded only when
            // the tab becomes active.
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive)
            {
                await LoadItemsAsync();
            }
        }

        private async Task LoadItemsCore()
        {
            // The list is cleared before the await, so it is empty while the repository is
            // queried. It stays empty if the query throws.
            ShoppingListItems.Clear();
            var shoppingListComposed = await _repository.GetShoppingListAsync(SelectedDays.ToList(), true);
            // Ordering by the bool puts false before true, so unchecked items come first. OrderBy
            // is stable, so repository order is kept within each group.
            var shoppingListItems = shoppingListComposed.CurrentShoppingList
                .OrderBy(i => i.Checked);

            foreach (var item in shoppingListItems)
            {
                ShoppingListItems.Add(new ShoppingListItemBindingModel
                {
                    Code = item.IngredientCode,
                    Name = item.IngredientName,
                    MU = item.MU,
                    Quantity = item.Quantity,
                    Checked = item.Checked
                });
            }

            CanRefresh = shoppingListComposed.AllowShoppingListGenerate;
            // The day numbers come from StartDate and EndDate, but the month comes from EndDate
            // only. A range from day 28 of one month to day 3 of the next shows as "28-3" followed
            // by the later month's abbreviation.
            Title =
                $"{Localization.ShoppingList} {shoppingListComposed.StartDate.Day}-{shoppingListComposed.EndDate.Day} {GetMonthAbbreviatedName(shoppingListComposed.EndDate)}";
        }

        private string GetMonthAbbreviatedName(DateTime date)
        {
            // The abbreviation follows the current culture, so in an English culture March gives
            // "Mar".
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(date.Month);
        }
    }
}
