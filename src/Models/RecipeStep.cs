/*
 * One preparation step, where Order gives its position within the recipe.
 */
namespace Zalvidex.Mobile.Models
{
    public class RecipeStep
    {
        public short Order { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
