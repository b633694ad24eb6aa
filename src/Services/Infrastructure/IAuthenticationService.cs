/*
 * Covers the sign-in lifecycle: initialization, login, logout, an authentication flag and fetching
 * the current access token.
 */
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services.Infrastructure
{
    public interface IAuthenticationService
    {
        bool IsAuthenticated { get; } 

        Task InitializeAsync();

        Task PerformLoginAsync();

        Task PerformLogoutAsync();

        Task<string> GetAccessTokenAsync();
    }
}
