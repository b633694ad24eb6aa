/*
 * Pairs a user's email with a language code.
 */
namespace Zalvidex.Mobile.Models
{
    public class UserInfoDetails
    {
        public string Email { get; set; }

        public string LanguageCode { get; set; }
    }
}
