using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xunit;
using Zalvidex.Host;

namespace Zalvidex.Mobile.Tests
{
    /// <summary>
    /// The stand-in server on a free loopback port and the app on the host stand-in pointed at it,
    /// with a storage folder of their own; driven through the host's input as a person would.
    /// </summary>
    public sealed class Session : IDisposable
    {
        private static readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        private readonly Process _server;
        private readonly StringWriter _console = new StringWriter();
        private readonly StringWriter _errors = new StringWriter();
        private readonly TextWriter _standardOutput = Console.Out;
        private readonly TextWriter _standardError = Console.Error;

        public Session(int tokenLifetime = 3600, bool withApp = true)
        {
            Url = FreeUrl();
            var serverFolder = AppContext.BaseDirectory.Replace(Path.Combine("tests", "Zalvidex.Mobile.Tests"), Path.Combine("stubs", "Server"));
            _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(serverFolder, "Zalvidex.Server.dll")}\" --urls {Url} --TokenLifetime {tokenLifetime}")
            {
                RedirectStandardOutput = true
            });
            for (var tries = 0; !Get(Url + "connect/.well-known/openid-configuration"); tries++)
            {
                Assert.True(tries < 100, "the stand-in server did not start");
                Thread.Sleep(100);
            }

            Environment.SetEnvironmentVariable("ZALVIDEX_API_URL", Url);
            Environment.SetEnvironmentVariable("ZALVIDEX_MENU_URL", Url);
            Environment.SetEnvironmentVariable("ZALVIDEX_AUTHORITY", Url + "connect");
            Environment.SetEnvironmentVariable("ZALVIDEX_STORAGE", Directory.CreateTempSubdirectory().FullName);
            Console.SetOut(_console);
            Console.SetError(_errors);
            if (withApp)
            {
                Start();
            }
        }

        public string Url { get; }

        public Phone Phone { get; private set; }

        /// <summary>
        /// What the app and the platform printed: what the browser opened, what was shared, the
        /// sounds.
        /// </summary>
        public string Printed => _console.ToString();

        /// <summary>
        /// What went to standard error: the errors the app tracked, and "[crash]" for an
        /// exception that escaped it.
        /// </summary>
        public string Errors => _errors.ToString();

        /// <summary>
        /// An address on this machine that nothing listens on yet: the stand-in server's, or one
        /// out of reach.
        /// </summary>
        public static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            return url;
        }

        public string Do(string input) => Phone.Do(input);

        /// <summary>
        /// Taps the first numbered item whose text holds text.
        /// </summary>
        public string Tap(string text) => Act("tap", text);

        /// <summary>
        /// Gives the input command to the first numbered item whose text holds text.
        /// </summary>
        public string Act(string command, string text, string argument = null)
        {
            var number = Phone.NumberOf(text);
            Assert.True(number > 0, $"nothing holds \"{text}\" on{Environment.NewLine}{Phone.Screen}");
            return Phone.Do($"{command} {number} {argument}");
        }

        public string Wait(string text) => Phone.Do($"wait {text}");

        /// <summary>
        /// Waits up to ten seconds for what the app does in the background, such as a call to the
        /// server, to come true.
        /// </summary>
        public static void Until(Func<bool> condition, string what)
        {
            for (var tries = 0; !condition(); tries++)
            {
                Assert.True(tries < 100, what);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Stops the app and starts it again, as after the phone closed it.
        /// </summary>
        public void Restart()
        {
            Phone.Stop();
            Start();
        }

        public string Stored(string key) => SecureStorage.GetAsync(key).Result;

        /// <summary>
        /// Whether the sign-in service still takes the refresh token.
        /// </summary>
        public bool Refresh(string refreshToken)
        {
            var form = new Dictionary<string, string> { { "grant_type", "refresh_token" }, { "refresh_token", refreshToken }, { "client_id", "YOUR_OIDC_CLIENT_ID" } };
            return _http.PostAsync(Url + "connect/token", new FormUrlEncodedContent(form)).Result.IsSuccessStatusCode;
        }

        /// <summary>
        /// Ends the user's tokens at the sign-in service, as signing out elsewhere would.
        /// </summary>
        public void EndSession()
        {
            Assert.True(_http.GetAsync(Url + "connect/endsession").Result.IsSuccessStatusCode);
        }

        /// <summary>
        /// Calls the API as the signed-in user, with the access token the app keeps.
        /// </summary>
        public JToken Api(HttpMethod method, string path, object body = null)
        {
            var request = new HttpRequestMessage(method, Url + path);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Stored("AccessToken"));
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            var response = _http.SendAsync(request).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            return response.IsSuccessStatusCode ? (text.Length > 0 ? JToken.Parse(text) : null) : new JValue((int)response.StatusCode);
        }

        /// <summary>
        /// Signs in through the app, then stores the onboarding answers (and builds the plan when
        /// asked) on the server and restarts the app, which opens on the step they lead to.
        /// </summary>
        public static Session SignedIn(object answers, bool withPlan = false, int tokenLifetime = 3600)
        {
            var session = new Session(tokenLifetime);
            session.Wait("Bine ai venit!");
            session.Api(HttpMethod.Put, "client-onboard", answers);
            if (withPlan)
            {
                session.Api(HttpMethod.Post, $"recipes/generate/{DateTime.Today:yyyyMMdd}");
            }

            session.Restart();
            return session;
        }

        /// <summary>
        /// Every onboarding answer given, with the plan holding the given ingredient.
        /// </summary>
        public static object Answers(short headStartDays = 0, string dietPlanCode = "LEGUME-CEREALE") => new
        {
            Name = "Ana",
            DiversificationType = "Clasic",
            HeadStartDays = headStartDays,
            AllowEggs = true,
            AllowMilk = true,
            IsBoy = false,
            DietPlanCode = dietPlanCode
        };

        public void Dispose()
        {
            Phone?.Stop();
            Console.SetOut(_standardOutput);
            Console.SetError(_standardError);
            _server.Kill();
            _server.WaitForExit();
        }

        private void Start()
        {
            Phone = new Phone { Culture = new System.Globalization.CultureInfo("ro-RO") };
            Phone.Start();
        }

        private static bool Get(string url)
        {
            try
            {
                return _http.GetAsync(url).Result.IsSuccessStatusCode;
            }
            catch (AggregateException)
            {
                return false;
            }
        }
    }
}
