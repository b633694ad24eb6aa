/*
 * Lists the diversification kinds. None is the value 0, so it is also the default value of the
 * enum.
 */
namespace Zalvidex.Mobile.Models
{
    public enum DiversificationTypes
    {
        None,
        Classic,
        BLW
    }
}
