/*
 * Common base for the view models. It keeps the Prism navigation service handed in by each
 * subclass and provides the bindable IsBusy and Title. Subclasses override the empty navigation
 * hooks and call back into them.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, INavigatedAware
    {
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        protected readonly INavigationService NavigationService;

        private bool _isBusy;

        /// <summary>
        /// Starts as an empty string, so bindings never get a null title.
        /// </summary>
        private string _title = string.Empty;

        /// <summary>
        /// Protected, so only subclasses can create it and each must supply the navigation service.
        /// </summary>
        protected ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}
