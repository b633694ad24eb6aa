// Stand-in for the phone platform: the services a platform project hands the shared code.
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Zalvidex.Mobile;
using Zalvidex.Mobile.Logic.Helpers;
using Zalvidex.Mobile.Services;

namespace Zalvidex.Host
{
    /// <summary>
    /// Registers the platform's own services in the app's container and in DependencyService.
    /// </summary>
    public sealed class HostPlatformInitializer : IPlatformInitializer
    {
        public static void RegisterDependencies()
        {
            DependencyService.RegisterSingleton<IBrowser>(new HostBrowser());
            DependencyService.RegisterSingleton<INativeHelper>(new HostNativeHelper());
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IDeviceSystemSound, HostSystemSound>();
        }
    }

    /// <summary>
    /// The sign-in browser: opens the start page and hands the app the redirect it answers with,
    /// as a browser going back to the app would.
    /// </summary>
    public sealed class HostBrowser : IBrowser
    {
        private static readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            try
            {
                // Unlike a sign-in browser on a phone, no page is shown and no user signs in. A
                // single request goes out with redirects off, and the first Location header of its
                // answer is handed back as the result.
                using (var response = await _http.GetAsync(options.StartUrl, cancellationToken))
                {
                    if (response.Headers.TryGetValues("Location", out var locations))
                    {
                        return new BrowserResult { ResultType = BrowserResultType.Success, Response = locations.First() };
                    }

                    var error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                    return new BrowserResult
                    {
                        ResultType = response.IsSuccessStatusCode ? BrowserResultType.UnknownError : BrowserResultType.HttpError,
                        Error = response.IsSuccessStatusCode ? $"no redirect ({error})" : error
                    };
                }
            }
            catch (HttpRequestException exception)
            {
                return new BrowserResult { ResultType = BrowserResultType.HttpError, Error = exception.Message };
            }
        }
    }

    public sealed class HostNativeHelper : INativeHelper
    {
        public string GetAppVersion()
        {
            return typeof(App).Assembly.GetName().Version?.ToString();
        }

        public string GetOsVersion()
        {
            return RuntimeInformation.OSDescription;
        }
    }

    public sealed class HostSystemSound : IDeviceSystemSound
    {
        public void EnableSound()
        {
            Console.WriteLine("[sound] system sounds on");
        }

        public void DisableSound()
        {
            Console.WriteLine("[sound] system sounds off");
        }
    }
}
