// Stand-in for the app's backend API and its OpenID Connect sign-in service (not the real ones):
// both run in this one ASP.NET Core process, the sign-in service under /connect.
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Zalvidex.Server;

var builder = WebApplication.CreateBuilder(args);

// The shell's USER variable would be read as the User option, so environment variables count
// only with the ZALVIDEX_SERVER_ prefix (ZALVIDEX_SERVER_User, ZALVIDEX_SERVER_TokenLifetime).
var sources = builder.Configuration.Sources;
for (var i = 0; i < sources.Count; i++)
{
    if (sources[i] is EnvironmentVariablesConfigurationSource { Prefix: null or "" })
    {
        sources[i] = new EnvironmentVariablesConfigurationSource { Prefix = "ZALVIDEX_SERVER_" };
    }
}

var tokenLifetime = TimeSpan.FromSeconds(builder.Configuration.GetValue("TokenLifetime", 3600));
var user = builder.Configuration.GetValue("User", "parinte@exemplu.ro")!;
var catalog = Catalog.Load(Path.Combine(AppContext.BaseDirectory, "catalog.json"));

var app = builder.Build();
var signIn = new SignInService(user, tokenLifetime);
signIn.Map(app.MapGroup("/connect"));
new ApiEndpoints(catalog, signIn).Map(app);
app.Logger.LogInformation("Signs in {User}; access tokens last {Seconds} s", user, tokenLifetime.TotalSeconds);
app.Run();
