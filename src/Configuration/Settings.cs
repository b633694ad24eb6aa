using System;

namespace Zalvidex.Mobile.Configuration
{
    public static class Settings
    {
        /// <summary>
        /// The backend's address, from ZALVIDEX_API_URL when it is set.
        /// </summary>
        public static string ApiUrl => Environment.GetEnvironmentVariable("ZALVIDEX_API_URL") ?? "https://api.zalvidex.example/";

        /// <summary>
        /// The menu service's address, from ZALVIDEX_MENU_URL when it is set.
        /// </summary>
        public static string MenuUrl => Environment.GetEnvironmentVariable("ZALVIDEX_MENU_URL") ?? "https://api.menu-service.example/";

        /// <summary>
        /// One App Center key for each platform.
        /// </summary>
        public static class AppCenter
        {
            public static class APIKeys
            {
                public const string Android = "<APPCENTER_ANDROID_APP_SECRET>";
                public const string IOS = "no-key-yet";
            }
        }
    }
}
