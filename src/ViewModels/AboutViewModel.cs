/*
 * Backs an About page: the app and OS version strings are read from a platform helper on each get,
 * and a command opens a given URL in the browser.
 */
using Zalvidex.Mobile.Logic.Helpers;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class AboutViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService when the object is built, not injected
        /// by Prism like the navigation service.
        /// </summary>
        private readonly INativeHelper _nativeHelper = DependencyService.Get<INativeHelper>();

        public AboutViewModel(INavigationService navigation)
            : base(navigation)
        {
            OpenWebCommand = new DelegateCommand<string>((url) =>
            {
                Browser.OpenAsync(url);
            });
        }

        public ICommand OpenWebCommand { get; }
        public string Version => _nativeHelper.GetAppVersion();
        public string OSVersion => _nativeHelper.GetOsVersion();
    }
}
