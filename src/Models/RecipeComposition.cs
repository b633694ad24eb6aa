/*
 * One ingredient line of a recipe, with codes and display names for the ingredient and its unit
 * and a decimal quantity.
 */
namespace Zalvidex.Mobile.Models
{
    public class RecipeComposition
    {
        public string IngredientCode { get; set; }
        public string IngredientName { get; set; }
        public string MeasurementUnitCode { get; set; }
        public string MeasurementUnitName { get; set; }
        public decimal Quantity { get; set; }
    }
}
