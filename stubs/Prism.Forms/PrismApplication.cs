// Stand-in for Prism.Forms (not served): the application, its container and registrations.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterForNavigation<TView>() where TView : Page;

        /// <summary>
        /// The name is required here; in Prism.Forms it is optional and defaults to the view's type
        /// name.
        /// </summary>
        void RegisterForNavigation<TView, TViewModel>(string name) where TView : Page;
    }
}

namespace Prism
{
    /// <summary>
    /// Lets the platform register its own services before the application's.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    /// <summary>
    /// Registers the platform's types, then the application's, then runs OnInitialized. View
    /// models are made by the container, with an INavigationService for their own page.
    /// </summary>
    public abstract class PrismApplication : Application, IContainerRegistry
    {
        private readonly IUnityContainer _container = new UnityContainer();
        private readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();

        protected PrismApplication(IPlatformInitializer platformInitializer)
        {
            // Only IPageDialogService is registered here as a required service; Prism.Forms also
            // registers others, such as IEventAggregator and IDeviceService, which this container
            // cannot resolve.
            _container.RegisterSingleton<IPageDialogService, PageDialogService>();
            platformInitializer?.RegisterTypes(this);
            RegisterTypes(this);
            NavigationService = new PageNavigationService(null);
            ModalPopped += (sender, args) => PageNavigationService.OnPopped(args.Modal, MainPage.Navigation.ModalStack.LastOrDefault() ?? MainPage);
            OnInitialized();
        }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        void IContainerRegistry.Register<TFrom, TTo>()
        {
            _container.RegisterType<TFrom, TTo>();
        }

        void IContainerRegistry.RegisterSingleton<TFrom, TTo>()
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        void IContainerRegistry.RegisterForNavigation<TView>()
        {
            _pages[typeof(TView).Name] = typeof(TView);
        }

        void IContainerRegistry.RegisterForNavigation<TView, TViewModel>(string name)
        {
            _pages[name] = typeof(TView);
            ViewModelLocator.ViewModels[typeof(TView)] = typeof(TViewModel);
        }

        internal Page CreatePage(string name)
        {
            var page = (Page)Activator.CreateInstance(_pages[name]);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
            {
                ViewModelLocator.SetAutowireViewModel(page, true);
            }

            return page;
        }

        internal object CreateViewModel(Type viewModelType, Page page)
        {
            var pageContainer = _container.CreateChildContainer();
            pageContainer.RegisterInstance<INavigationService>(new PageNavigationService(page));
            return pageContainer.Resolve(viewModelType);
        }
    }
}
