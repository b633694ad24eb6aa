/*
 * Drives a loading screen. Given a LoadingDetails parameter, it shows the title and contents,
 * waits one second, then asks IPrerequisiteService to navigate on. Without that parameter it
 * navigates on at once.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class LoadingViewModel : ViewModelBase
    {
        private readonly IPrerequisiteService _prerequisiteService;

        private string _detail;
        public string Detail
        {
            get => _detail;
            set => SetProperty(ref _detail, value);
        }

        public LoadingViewModel(INavigationService navigation, IPrerequisiteService prerequisite)
            : base(navigation)
        {
            _prerequisiteService = prerequisite;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!parameters.TryGetValue("LoadingDetails", out LoadingDetails loadingDetails))
            {
                await _prerequisiteService.NavigateToAppropriatePageAsync();
            }
            else
            {
                // Title and Detail are set on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Title = loadingDetails.Title;
                    Detail = loadingDetails.Contents;
                });

                // A one-second pause (1000 ms) lets the message be read before the next page
                // replaces it.
                await Task.Delay(1000);
                await _prerequisiteService.NavigateToAppropriatePageAsync();
            }
        }
    }
}
