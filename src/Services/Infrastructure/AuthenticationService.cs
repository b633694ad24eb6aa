/*
 * Keeps the OpenID Connect session for the app. It holds the access token and its expiry in memory
 * and mirrors them, plus the refresh and identity tokens, in platform secure storage.
 * InitializeAsync loads the stored values at startup. GetAccessTokenAsync hands out the cached
 * token while it is still fresh and otherwise refreshes it. Login and refresh both go through
 * SaveAuthenticationDetailsAsync, so memory and storage change together. Logout and a failed
 * refresh clear the stored entries.
 */
using System;
using System.Globalization;
using System.Security.Authentication;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Services.Infrastructure
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// An empty or missing token means IsAuthenticated is false. The token's expiry time is not
        /// checked there.
        /// </summary>
        private string _accessToken;
        private DateTime? _expiration;

        public bool IsAuthenticated => !string.IsNullOrWhiteSpace(_accessToken);

        /// <summary>
        /// Must run before IsAuthenticated is read, because both fields start out null until they
        /// are loaded from storage.
        /// </summary>
        public async Task InitializeAsync()
        {
            _accessToken = await SecureStorage.GetAsync("AccessToken");
            _expiration = await GetStoredExpirationDateTimeAsync();
        }

        public async Task<string> GetAccessTokenAsync()
        {
            // Uses a 30-second safety margin. If the token expires at 10:00:00 and the time is now
            // 09:59:40, then now plus 30 seconds is 10:00:10, which is past the expiry, so the
            // token is refreshed. A missing expiry also forces a refresh.
            if (_expiration.HasValue && _expiration.Value > DateTime.Now.AddSeconds(30))
            {
                return _accessToken;
            }
            // If the refresh fails, RefreshTokenAsync throws AuthenticationException, so this
            // method never returns a stale token on that path.
            await RefreshTokenAsync();
            return _accessToken;
        }

        public async Task PerformLogoutAsync()
        {
            var browser = DependencyService.Get<IBrowser>();
            var options = new OidcClientOptions
            {
                Authority = Configuration.Constants.Auth.Authority,
                ClientId = "YOUR_OIDC_CLIENT_ID",
                Scope = "openid profile email customAPI offline_access",
                RedirectUri = "zalvidexmobileapp:loginCallback",
                PostLogoutRedirectUri = "zalvidexmobileapp:logoutCallback",
                Browser = browser,
                ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect
            };
            var client = new OidcClient(options);
            // The identity token is read into the request before the storage entries below are
            // removed, because the hidden-browser logout needs it as a hint.
            var logoutRequest = new LogoutRequest
            {
                IdTokenHint = await SecureStorage.GetAsync("IdentityToken"),
                BrowserDisplayMode = DisplayMode.Hidden
            };

            SecureStorage.Remove("IdentityToken");
            SecureStorage.Remove("ExpirationTimestamp");
            SecureStorage.Remove("AccessToken");
            SecureStorage.Remove("RefreshToken");
            // Storage is cleared before the server logout runs, so the local session is already
            // gone even if LogoutAsync fails. The in-memory fields are not cleared here.
            await client.LogoutAsync(logoutRequest);
        }

        public async Task PerformLoginAsync()
        {
            var browser = DependencyService.Get<IBrowser>();
            var options = new OidcClientOptions
            {
                Authority = Configuration.Constants.Auth.Authority,
                ClientId = "YOUR_OIDC_CLIENT_ID",
                Scope = "openid profile email customAPI offline_access",
                RedirectUri = "zalvidexmobileapp:loginCallback",
                PostLogoutRedirectUri = "zalvidexmobileapp:logoutCallback",
                Browser = browser,
                ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect,
            };

            var client = new OidcClient(options);
            // Passes the current UI culture name, for example "en-US", as ui_locales so the login
            // page can be shown in the device language.
            var result = await client.LoginAsync(new LoginRequest { FrontChannelExtraParameters = new System.Collections.Generic.Dictionary<string, string> { { "ui_locales", CultureInfo.CurrentUICulture.Name } } });
            if (result.IsError)
            {
                // A failed or cancelled login returns quietly and leaves the earlier state
                // untouched, so callers have to check IsAuthenticated afterwards.
                return;
            }
            await SecureStorage.SetAsync("IdentityToken", result.IdentityToken);
            await SaveAuthenticationDetailsAsync(result.AccessToken, result.RefreshToken, result.AccessTokenExpiration);
        }

        private async Task RefreshTokenAsync()
        {
            // No browser is set here, because a refresh-token exchange is a back-channel call and
            // needs no interactive page.
            var options = new OidcClientOptions
            {
                Authority = Configuration.Constants.Auth.Authority,
                ClientId = "YOUR_OIDC_CLIENT_ID",
                Scope = "openid profile email customAPI offline_access",
                RedirectUri = "zalvidexmobileapp:loginCallback",
                PostLogoutRedirectUri = "zalvidexmobileapp:logoutCallback",
                ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect,
            };
            var client = new OidcClient(options);
            var refreshToken = await SecureStorage.GetAsync("RefreshToken");
            var result = await client.RefreshTokenAsync(refreshToken);
            // On failure the stored access and refresh tokens and the expiry are deleted, and an
            // exception is thrown. The identity token stays, so a later logout can still use it as
            // a hint.
            if (result.IsError)
            {
                SecureStorage.Remove("ExpirationTimestamp");
                SecureStorage.Remove("AccessToken");
                SecureStorage.Remove("RefreshToken");
                throw new AuthenticationException();
            }
            await SaveAuthenticationDetailsAsync(result.AccessToken, result.RefreshToken, result.AccessTokenExpiration);
        }

        private async Task SaveAuthenticationDetailsAsync(string accessToken, string refreshToken, DateTime expiration)
        {
            _accessToken = accessToken;
            _expiration = expiration;
            // The invariant culture writes the expiry as "MM/dd/yyyy HH:mm:ss", which is exactly
            // the pattern GetStoredExpirationDateTimeAsync parses back.
            await SecureStorage.SetAsync("ExpirationTimestamp", expiration.ToString(CultureInfo.InvariantCulture));
            await SecureStorage.SetAsync("AccessToken", accessToken);
            await SecureStorage.SetAsync("RefreshToken", refreshToken);
        }

        private async Task<DateTime?> GetStoredExpirationDateTimeAsync()
        {
            var expirationString = await SecureStorage.GetAsync("ExpirationTimestamp");
            // Returns null if the entry is missing, blank or doesn't match the pattern. The value
            // is read as local time, and a null result makes the next GetAccessTokenAsync refresh
            // the token.
            return string.IsNullOrWhiteSpace(expirationString) ?
                (DateTime?)null : DateTime.TryParseExact(expirationString, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var expiration) ? expiration : (DateTime?)null;
        }
    }
}
