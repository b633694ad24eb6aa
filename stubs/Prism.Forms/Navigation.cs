// Stand-in for Prism.Forms (not served): navigation by page names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>
    /// Named values handed to the pages of a navigation; a segment's query (?key=value&amp;…) adds
    /// its own.
    /// </summary>
    public class NavigationParameters : INavigationParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        public NavigationParameters(string query)
        {
            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=');
                Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty);
            }
        }

        public void Add(string key, object value)
        {
            _values.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var pair in _values.Where(p => p.Key == key))
            {
                if (pair.Value is T typed)
                {
                    value = typed;
                    return true;
                }

                if (pair.Value is string text && TypeDescriptor.GetConverter(typeof(T)).CanConvertFrom(typeof(string)))
                {
                    value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
                    return true;
                }
            }

            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name);

        Task NavigateAsync(string name, INavigationParameters parameters);

        Task GoBackAsync();
    }

    /// <summary>
    /// Navigates from the page whose view model holds it (none for the application's own): a
    /// leading "/" replaces the main page and drops every modal page; otherwise a master-detail page
    /// sets its detail, a page inside a navigation page is pushed there, and any other page pushes
    /// the new one modally.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        private static bool _replacing;

        private readonly Page _page;

        public PageNavigationService(Page page)
        {
            _page = page;
        }

        public Task NavigateAsync(string name)
        {
            return NavigateAsync(name, new NavigationParameters());
        }

        public async Task NavigateAsync(string name, INavigationParameters parameters)
        {
            var application = Application.Current;
            var created = new List<(Page Page, NavigationParameters Parameters)>();
            var segments = new Queue<string>(name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            var target = await CreatePageAsync(segments, parameters, created);
            List<Page> left;

            if (name.StartsWith("/") || _page == null || application.MainPage == null)
            {
                left = application.MainPage == null ? new List<Page>() : ShownPages(application.MainPage).ToList();
                var modals = application.MainPage?.Navigation.ModalStack;
                _replacing = true;
                while (modals?.Count > 0)
                {
                    left.AddRange(ShownPages(modals.Last()));
                    await application.MainPage.Navigation.PopModalAsync(false);
                }

                _replacing = false;
                application.MainPage = target;
            }
            else if (_page is MasterDetailPage masterDetail)
            {
                left = masterDetail.Detail == null ? new List<Page>() : ShownPages(masterDetail.Detail).ToList();
                masterDetail.Detail = target;
                masterDetail.IsPresented = false;
            }
            else if (FindNavigationPage(_page) is NavigationPage navigationPage)
            {
                left = ShownPages(navigationPage.CurrentPage).ToList();
                await navigationPage.PushAsync(target, false);
            }
            else
            {
                left = ShownPages(_page).ToList();
                await application.MainPage.Navigation.PushModalAsync(target, false);
            }

            foreach (var page in left)
            {
                // The pages left get empty parameters here, while Prism hands them the parameters
                // of the navigation.
                GetViewModel<INavigatedAware>(page)?.OnNavigatedFrom(new NavigationParameters());
            }

            foreach (var (page, pageParameters) in created)
            {
                GetViewModel<INavigatedAware>(page)?.OnNavigatedTo(pageParameters);
                if (page is TabbedPage tabbedPage)
                {
                    GetViewModel<INavigatedAware>(tabbedPage.CurrentPage)?.OnNavigatedTo(pageParameters);
                }
            }
        }

        /// <summary>
        /// Pops the calling page, modal or pushed; OnPopped tells the pages.
        /// </summary>
        public async Task GoBackAsync()
        {
            var navigationPage = FindNavigationPage(_page);
            if (navigationPage != null && navigationPage.CurrentPage == _page && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                await navigationPage.PopAsync(false);
            }
            else
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
            }
        }

        /// <summary>
        /// After any pop, by GoBackAsync or the platform's back button, the page left and the page
        /// shown again are told, except while a main page replaces the modal ones.
        /// </summary>
        internal static void OnPopped(Page popped, Page shown)
        {
            if (_replacing)
            {
                return;
            }

            foreach (var page in ShownPages(popped))
            {
                GetViewModel<INavigatedAware>(page)?.OnNavigatedFrom(new NavigationParameters());
            }

            foreach (var page in ShownPages(shown))
            {
                GetViewModel<INavigatedAware>(page)?.OnNavigatedTo(new NavigationParameters());
            }
        }

        /// <summary>
        /// The page and, inside it, the detail, current page or selected tab that shows.
        /// </summary>
        public static IEnumerable<Page> ShownPages(Page page)
        {
            while (page != null)
            {
                yield return page;
                page = page is MasterDetailPage masterDetail ? masterDetail.Detail
                    : page is NavigationPage navigationPage ? navigationPage.CurrentPage
                    : page is TabbedPage tabbedPage ? tabbedPage.CurrentPage
                    : null;
            }
        }

        /// <summary>
        /// Only the view model that ViewModelLocator made for the page is asked, while Prism calls
        /// these interfaces on both the page itself and its binding context.
        /// </summary>
        private static T GetViewModel<T>(Page page) where T : class
        {
            return Mvvm.ViewModelLocator.GetViewModel(page) as T;
        }

        private static NavigationPage FindNavigationPage(Element page)
        {
            for (var parent = page?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is NavigationPage navigationPage)
                {
                    return navigationPage;
                }
            }

            return null;
        }

        private static async Task<Page> CreatePageAsync(Queue<string> segments, INavigationParameters parameters, List<(Page, NavigationParameters)> created)
        {
            var segment = segments.Dequeue();
            var queryStart = segment.IndexOf('?');
            var pageParameters = new NavigationParameters(queryStart < 0 ? string.Empty : segment.Substring(queryStart + 1));
            foreach (var pair in (IEnumerable<KeyValuePair<string, object>>)parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
            {
                pageParameters.Add(pair.Key, pair.Value);
            }

            var page = ((PrismApplication)Application.Current).CreatePage(queryStart < 0 ? segment : segment.Substring(0, queryStart));
            created.Add((page, pageParameters));
            if (page is NavigationPage pushing)
            {
                pushing.Popped += (sender, args) => OnPopped(args.Page, pushing.CurrentPage);
            }

            if (segments.Count > 0)
            {
                var child = await CreatePageAsync(segments, parameters, created);
                if (page is MasterDetailPage masterDetail)
                {
                    masterDetail.Detail = child;
                }
                else
                {
                    // A further segment after a page that is neither a master-detail page nor a
                    // navigation page fails on this cast, while Prism pushes it modally from that
                    // page.
                    await ((NavigationPage)page).PushAsync(child, false);
                }
            }

            if (page is TabbedPage tabbedPage)
            {
                if (pageParameters.TryGetValue("selectedTab", out string selectedTab))
                {
                    // The tab is matched by its type's name, and First throws
                    // InvalidOperationException when no tab matches, while Prism looks up the type
                    // registered under that name and leaves the selection unchanged when no child
                    // has it.
                    tabbedPage.CurrentPage = tabbedPage.Children.First(tab => tab.GetType().Name == selectedTab);
                }

                TrackActiveTab(tabbedPage);
            }

            return page;
        }

        /// <summary>
        /// The view model of the tab left becomes inactive and the one shown active, starting with
        /// the tab first selected.
        /// </summary>
        private static void TrackActiveTab(TabbedPage tabbedPage)
        {
            var current = tabbedPage.CurrentPage;
            if (GetViewModel<IActiveAware>(current) is IActiveAware first)
            {
                first.IsActive = true;
            }

            tabbedPage.CurrentPageChanged += (sender, args) =>
            {
                if (GetViewModel<IActiveAware>(current) is IActiveAware previous)
                {
                    previous.IsActive = false;
                }

                current = tabbedPage.CurrentPage;
                if (GetViewModel<IActiveAware>(current) is IActiveAware shown)
                {
                    shown.IsActive = true;
                }
            };
        }
    }
}
