/*
 * View model for the tabbed page; it adds nothing to ViewModelBase's navigation service, title and
 * busy flag.
 */
using Prism.Navigation;

namespace Zalvidex.Mobile.ViewModels
{
    public class CustomTabbedViewModel : ViewModelBase
    {
        public CustomTabbedViewModel(INavigationService navigation)
            : base(navigation)
        {
        }
    }
}
