/*
 * Boots the app on Prism. The container gets the app's services and its pages, each page tied to a
 * view model under a navigation name, and then the first navigation goes to the loading page.
 * Prism calls RegisterTypes before OnInitialized, so every name the app navigates to is already
 * registered when the loading page is asked for. The authentication service is the one singleton
 * here. The other services use Register, so each resolve builds a new instance. OnStart starts App
 * Center analytics and crash reporting with the per-platform keys from Settings.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalvidex.Mobile.Configuration;
using Zalvidex.Mobile.Services;
using Zalvidex.Mobile.Services.Infrastructure;
using Zalvidex.Mobile.ViewModels;
using Zalvidex.Mobile.ViewModels.OnBoarding;
using Zalvidex.Mobile.Views;
using Zalvidex.Mobile.Views.OnBoarding;

namespace Zalvidex.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The platform hands in its initializer, which registers the platform's own services.
        /// </summary>
        public App(IPlatformInitializer initializer)
            : base(initializer)
        {
        }

        /// <summary>
        /// This is async void because it overrides a void method, so no caller awaits the first
        /// navigation, and an exception from it is raised on the synchronization context.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the App.xaml markup, so anything declared there exists before the first page
            // is built.
            InitializeComponent();

            await NavigationService.NavigateAsync(Pages.LoadingPage);
        }

        /// <summary>
        /// Pages are registered under the names the code navigates to; AuthenticationService is one
        /// for the whole app because it keeps the token.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAuthenticationService, AuthenticationService>();
            // Register gives a new instance on each resolve, so view models never share an
            // instance of these services.
            containerRegistry.Register<IPrerequisiteService, PrerequisiteService>();
            containerRegistry.Register<IDietPlanRecipeProvider, DietPlanRecipeProvider>();
            containerRegistry.Register<IFavoriteData, FavoriteData>();
            containerRegistry.Register<IOnBoardingData, OnBoardingData>();
            containerRegistry.Register<IOnBoardingDietPlanData, OnBoardingDietPlanData>();
            containerRegistry.Register<IRecipeDetailData, RecipeDetailData>();
            containerRegistry.Register<IShoppingListData, ShoppingListData>();
            containerRegistry.Register<IUserDetails, UserDetails>();
            containerRegistry.Register<IWeeklyDietPlanData, WeeklyDietPlanData>();

            // Registered under its type name, so navigation paths can wrap a page in a
            // NavigationPage segment.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<CustomMasterDetailPage, CustomMasterDetailViewModel>(Pages.MasterDetailPage);
            // Some pages use their class name through nameof rather than a Pages constant. A
            // navigation must use the same string, or Prism cannot resolve the page.
            containerRegistry.RegisterForNavigation<CustomTabbedPage, CustomTabbedViewModel>(nameof(CustomTabbedPage));
            containerRegistry.RegisterForNavigation<LoadingPage, LoadingViewModel>(Pages.LoadingPage);
            containerRegistry.RegisterForNavigation<LoginPage, LoginViewModel>(Pages.LoginPage);
            containerRegistry.RegisterForNavigation<LogoutPage, LogoutViewModel>(Pages.LogoutPage);
            containerRegistry.RegisterForNavigation<PendingLogoutPage, PendingLogoutViewModel>(Pages.PendingLogoutPage);
            containerRegistry.RegisterForNavigation<BasicInfoPage, BasicInfoViewModel>(nameof(BasicInfoPage));
            containerRegistry.RegisterForNavigation<DiversificationPage, DiversificationViewModel>(Pages.DiversificationPage);
            containerRegistry.RegisterForNavigation<DiversificationTooLatePage, DiversificationTooLateViewModel>(Pages.DiversificationTooLatePage);
            containerRegistry.RegisterForNavigation<SelectPlanPage, SelectPlanViewModel>(nameof(SelectPlanPage));
            containerRegistry.RegisterForNavigation<WeeklyDietPlanPage, WeeklyDietPlanViewModel>(Pages.WeeklyDietPlanPage);
            containerRegistry.RegisterForNavigation<FavoriteItemsPage, FavoriteItemsViewModel>(Pages.FavoriteItemsPage);
            containerRegistry.RegisterForNavigation<ShoppingListPage, ShoppingListViewModel>(Pages.ShoppingListPage);
            containerRegistry.RegisterForNavigation<ItemDetailPage, ItemDetailViewModel>(Pages.ItemDetailPage);
            containerRegistry.RegisterForNavigation<StartDietPage, StartDietViewModel>(Pages.StartDietPage);
            containerRegistry.RegisterForNavigation<StartDietLoadingPage, StartDietLoadingViewModel>(Pages.StartDietLoadingPage);
            containerRegistry.RegisterForNavigation<BasicSettingsPage, BasicSettingsViewModel>(Pages.BasicSettingsPage);
            containerRegistry.RegisterForNavigation<AboutPage, AboutViewModel>(Pages.AboutPage);
        }

        protected override void OnStart()
        {
            // The one string carries the keys for both platforms, and App Center picks the one for
            // the running platform. Analytics and Crashes are the services started.
            AppCenter.Start($"android={Settings.AppCenter.APIKeys.Android};ios={Settings.AppCenter.APIKeys.IOS}", typeof(Analytics), typeof(Crashes));
        }
    }
}
