// Stand-in for Xamarin.Essentials' Browser, Launcher and Share (the platform part is not served):
// each prints what the device would open or share.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        /// <summary>
        /// Only SystemPreferred exists here, whereas the Xamarin.Essentials enum also has External.
        /// </summary>
        SystemPreferred
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            return OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            // launchMode is ignored.
            Console.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[launcher] {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }

        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[share] {request.Title}{Environment.NewLine}{request.Text}");
            return Task.CompletedTask;
        }
    }
}
