/*
 * A distinct Recipe subtype that adds no members of its own.
 */
namespace Zalvidex.Mobile.Models
{
    public class FavoriteRecipe : Recipe
    {
    }
}
