namespace Zalvidex.Mobile.Configuration
{
    public static class Settings
    {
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
