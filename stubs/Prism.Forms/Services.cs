// Stand-in for Prism.Forms (not served): active-aware tabs and page dialogs.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}

namespace Prism.Services
{
    /// <summary>
    /// This interface has only the two alert overloads; Prism.Forms also offers action sheets and
    /// prompts.
    /// </summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <summary>
    /// Shows alerts through the shown page's DisplayAlert, so the platform shows them.
    /// </summary>
    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return ShownPage().DisplayAlert(title, message, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return ShownPage().DisplayAlert(title, message, acceptButton, cancelButton);
        }

        private static Page ShownPage()
        {
            var mainPage = Application.Current.MainPage;
            return PageNavigationService.ShownPages(mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage).Last();
        }
    }
}
