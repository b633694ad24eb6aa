/*
 * Reads the user's details and sets their language code, reporting success as a bool.
 */
using Zalvidex.Mobile.Models;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IUserDetails
    {
        Task<UserInfoDetails> GetUserInfoDetailsAsync();

        Task<bool> SetLanguageCodeAsync(string code);
    }
}
