// Stand-in for the app's OpenID Connect sign-in service (not the real one): signs in the one
// configured user at once, with PKCE, and keeps every token in memory.
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;

namespace Zalvidex.Server
{
    /// <summary>
    /// What a token was issued for; refresh tokens never expire on their own.
    /// </summary>
    public sealed record Grant(string Subject, string Email, string Scope, DateTimeOffset Expires);

    /// <summary>
    /// An authorization code waiting for its token call (the client's one redirect is fixed).
    /// </summary>
    public sealed record PendingCode(string ClientId, string Challenge, string? Nonce, string Scope, DateTimeOffset Expires);

    /// <summary>
    /// Discovery, keys, authorize, token, userinfo and end-session endpoints, and the bearer check
    /// the API uses. Tokens are random handles; only the ID token is a JWT (RS256, with a key
    /// made at start, so nothing survives a restart).
    /// </summary>
    public sealed class SignInService
    {
        private const string ClientId = "YOUR_OIDC_CLIENT_ID";
        private const string RedirectUri = "zalvidexmobileapp:loginCallback";
        private const string PostLogoutRedirectUri = "zalvidexmobileapp:logoutCallback";

        private readonly object _lock = new();
        private readonly RSA _rsa = RSA.Create(2048);
        private readonly string _keyId;
        private readonly TimeSpan _tokenLifetime;
        private readonly Dictionary<string, PendingCode> _codes = new();
        private readonly Dictionary<string, Grant> _accessTokens = new();
        private readonly Dictionary<string, Grant> _refreshTokens = new();

        public SignInService(string email, TimeSpan tokenLifetime)
        {
            Email = email;
            Subject = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(email)))[..16];
            _tokenLifetime = tokenLifetime;
            _keyId = Convert.ToHexStringLower(SHA256.HashData(_rsa.ExportParameters(false).Modulus!))[..12];
        }

        public string Email { get; }

        /// <summary>
        /// The configured user's subject id, derived from the email so it is stable across runs.
        /// </summary>
        public string Subject { get; }

        public void Map(IEndpointRouteBuilder connect)
        {
            connect.MapGet("/.well-known/openid-configuration", Discovery);
            connect.MapGet("/.well-known/jwks", Keys);
            connect.MapGet("/authorize", Authorize);
            connect.MapPost("/token", TokenAsync);
            connect.MapGet("/userinfo", UserInfo);
            connect.MapGet("/endsession", EndSession);
        }

        /// <summary>
        /// The grant of the request's bearer access token; null when missing, unknown, ended or
        /// expired.
        /// </summary>
        public Grant? Authenticate(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            lock (_lock)
            {
                return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                    && _accessTokens.TryGetValue(header[7..].Trim(), out var grant) && grant.Expires > DateTimeOffset.UtcNow ? grant : null;
            }
        }

        private static bool HasScope(string scope, string wanted) => scope.Split(' ').Contains(wanted);

        /// <summary>
        /// Follows the request's scheme and host, so it equals the authority the client used
        /// (OidcClient checks that).
        /// </summary>
        private static string Issuer(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}/connect";

        private static IResult Discovery(HttpRequest request)
        {
            var issuer = Issuer(request);
            return Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["authorization_endpoint"] = issuer + "/authorize",
                ["token_endpoint"] = issuer + "/token",
                ["userinfo_endpoint"] = issuer + "/userinfo",
                ["end_session_endpoint"] = issuer + "/endsession",
                ["jwks_uri"] = issuer + "/.well-known/jwks",
                ["scopes_supported"] = new[] { "openid", "profile", "email", "customAPI", "offline_access" },
                ["response_types_supported"] = new[] { "code" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                ["code_challenge_methods_supported"] = new[] { "S256" }
            });
        }

        private IResult Keys()
        {
            var key = _rsa.ExportParameters(false);
            return Results.Json(new
            {
                keys = new[] { new { kid = _keyId, kty = "RSA", use = "sig", alg = "RS256", n = Base64Url.EncodeToString(key.Modulus), e = Base64Url.EncodeToString(key.Exponent) } }
            });
        }

        /// <summary>
        /// No sign-in page: the configured user is signed in at once and sent back with a code.
        /// Errors are redirected only once the client and its redirect are known.
        /// </summary>
        private IResult Authorize(HttpRequest request)
        {
            var query = request.Query;
            if (query["client_id"] != ClientId || query["redirect_uri"] != RedirectUri)
            {
                return Results.BadRequest(new { error = "invalid_client" });
            }
            var scope = query["scope"].ToString();
            var error = query["response_type"] != "code" ? "unsupported_response_type"
                : !HasScope(scope, "openid") ? "invalid_scope"
                : string.IsNullOrEmpty(query["code_challenge"]) || query["code_challenge_method"] != "S256" ? "invalid_request"
                : null;
            var parameters = new Dictionary<string, string?>();
            if (error == null)
            {
                var code = NewHandle();
                var nonce = query["nonce"].ToString();
                lock (_lock)
                {
                    _codes[code] = new PendingCode(ClientId, query["code_challenge"]!, nonce.Length > 0 ? nonce : null, scope, DateTimeOffset.UtcNow.AddMinutes(5));
                }
                parameters["code"] = code;
            }
            else
            {
                parameters["error"] = error;
            }
            if (!string.IsNullOrEmpty(query["state"]))
            {
                parameters["state"] = query["state"];
            }
            return Results.Redirect(QueryHelpers.AddQueryString(RedirectUri, parameters));
        }

        /// <summary>
        /// The code grant checks the client, redirect and PKCE S256 verifier (a code works once);
        /// the refresh grant rotates the refresh token.
        /// </summary>
        private async Task<IResult> TokenAsync(HttpRequest request)
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
            var clientId = form["client_id"].ToString();
            if (clientId != ClientId)
            {
                return TokenError("invalid_client");
            }
            request.HttpContext.Response.Headers.CacheControl = "no-store";
            var grantType = form["grant_type"].ToString();
            if (grantType == "authorization_code")
            {
                PendingCode? pending;
                lock (_lock)
                {
                    _codes.Remove(form["code"].ToString(), out pending);
                }
                var verifier = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString())));
                return pending == null || pending.Expires < DateTimeOffset.UtcNow || pending.ClientId != clientId
                    || form["redirect_uri"] != RedirectUri || verifier != pending.Challenge
                    ? TokenError("invalid_grant")
                    : Issue(Issuer(request), clientId, pending.Scope, pending.Nonce);
            }
            if (grantType == "refresh_token")
            {
                Grant? grant;
                lock (_lock)
                {
                    _refreshTokens.Remove(form["refresh_token"].ToString(), out grant);
                }
                return grant == null ? TokenError("invalid_grant") : Issue(null, clientId, grant.Scope, null);
            }
            return TokenError("unsupported_grant_type");
        }

        /// <summary>
        /// An access token, a refresh token when offline_access was granted and, when an issuer
        /// is given (sign-in), an ID token bound to the access token by at_hash.
        /// </summary>
        private IResult Issue(string? issuer, string clientId, string scope, string? nonce)
        {
            var accessToken = NewHandle();
            var response = new Dictionary<string, object>
            {
                ["access_token"] = accessToken,
                ["token_type"] = "Bearer",
                ["expires_in"] = (long)_tokenLifetime.TotalSeconds,
                ["scope"] = scope
            };
            lock (_lock)
            {
                _accessTokens[accessToken] = new Grant(Subject, Email, scope, DateTimeOffset.UtcNow + _tokenLifetime);
                if (HasScope(scope, "offline_access"))
                {
                    var refreshToken = NewHandle();
                    _refreshTokens[refreshToken] = new Grant(Subject, Email, scope, DateTimeOffset.MaxValue);
                    response["refresh_token"] = refreshToken;
                }
            }
            if (issuer != null)
            {
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var claims = new Dictionary<string, object>
                {
                    ["iss"] = issuer,
                    ["aud"] = clientId,
                    ["sub"] = Subject,
                    ["email"] = Email,
                    ["iat"] = now,
                    ["nbf"] = now,
                    ["exp"] = now + (long)_tokenLifetime.TotalSeconds,
                    ["at_hash"] = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(accessToken)).AsSpan(0, 16))
                };
                if (nonce != null)
                {
                    claims["nonce"] = nonce;
                }
                var header = new Dictionary<string, string> { ["alg"] = "RS256", ["typ"] = "JWT", ["kid"] = _keyId };
                var signed = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(header)) + "." + Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(claims));
                var signature = _rsa.SignData(Encoding.ASCII.GetBytes(signed), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                response["id_token"] = signed + "." + Base64Url.EncodeToString(signature);
            }
            return Results.Json(response);
        }

        private IResult UserInfo(HttpRequest request)
        {
            var grant = Authenticate(request);
            if (grant == null)
            {
                request.HttpContext.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                return Results.Unauthorized();
            }
            return Results.Json(new { sub = grant.Subject, email = grant.Email, name = grant.Email.Split('@')[0] });
        }

        /// <summary>
        /// Ends every access and refresh token of the user of the ID token hint; without a valid
        /// hint, of the configured user, the only one this stand-in's browser session can hold.
        /// </summary>
        private IResult EndSession(HttpRequest request)
        {
            var query = request.Query;
            var subject = SubjectOf(query["id_token_hint"].ToString()) ?? Subject;
            lock (_lock)
            {
                foreach (var store in new[] { _accessTokens, _refreshTokens })
                {
                    foreach (var token in store.Where(pair => pair.Value.Subject == subject).Select(pair => pair.Key).ToList())
                    {
                        store.Remove(token);
                    }
                }
            }
            var target = query["post_logout_redirect_uri"].ToString();
            var state = query["state"].ToString();
            return target.Length == 0 ? Results.Text("Sesiunea a fost închisă.")
                : target != PostLogoutRedirectUri ? Results.BadRequest(new { error = "invalid_request" })
                : Results.Redirect(state.Length > 0 ? QueryHelpers.AddQueryString(target, "state", state) : target);
        }

        /// <summary>
        /// The sub of an ID token this service signed (expired ones too), or null.
        /// </summary>
        private string? SubjectOf(string idToken)
        {
            var parts = idToken.Split('.');
            try
            {
                if (parts.Length != 3 || !_rsa.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), Base64Url.DecodeFromChars(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                {
                    return null;
                }
                using var payload = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1]));
                return payload.RootElement.GetProperty("sub").GetString();
            }
            catch (Exception e) when (e is FormatException or JsonException or KeyNotFoundException or InvalidOperationException)
            {
                return null;
            }
        }

        private static string NewHandle() => Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));

        private static IResult TokenError(string error) => Results.Json(new { error }, statusCode: StatusCodes.Status400BadRequest);
    }
}
