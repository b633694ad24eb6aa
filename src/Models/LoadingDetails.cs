/*
 * Title and body text handed to the loading page as a navigation parameter.
 */
namespace Zalvidex.Mobile.Models
{
    public class LoadingDetails
    {
        public string Title { get; set; }

        public string Contents { get; set; }
    }
}
