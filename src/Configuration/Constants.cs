/*
 * Holds string constants grouped by area: a culture-code key, token names and the sign-in
 * authority for authentication, and keys for navigation parameters.
 */
using System;

namespace Zalvidex.Mobile.Configuration
{
    public static class Constants
    {
        /// <summary>
        /// nameof makes the value the text "CurrentCultureCode", so renaming the constant also
        /// changes the string.
        /// </summary>
        public const string CurrentCultureCode = nameof(CurrentCultureCode);

        public class Auth
        {
            public const string AccessToken = "AccessToken";
            public const string RefreshToken = "RefreshToken";
            public const string IdentityToken = "IdentityToken";
            public const string AppPrefix = "dietplanmobileapp";

            /// <summary>
            /// The property reads the variable on every access rather than once. Only an unset
            /// (null) ZALVIDEX_AUTHORITY falls back to the built-in default.
            /// </summary>
            public static string Authority => Environment.GetEnvironmentVariable("ZALVIDEX_AUTHORITY") ?? "https://connect.zalvidex.example";
            public const string ExpirationTimestamp = "ExpirationTimestamp";
        }

        public static class Parameters
        {
            public const string RecipeCode = nameof(RecipeCode);
            public const string LoadingDetails = nameof(LoadingDetails);
            public const string OnBoardingDetails = nameof(OnBoardingDetails);
            public const string PlanStartDate = nameof(PlanStartDate);
        }
    }
}
