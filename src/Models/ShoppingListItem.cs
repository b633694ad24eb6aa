/*
 * One shopping entry, with the quantity held as text beside its unit and Checked holding the
 * entry's tick state.
 */
namespace Zalvidex.Mobile.Models
{
    public class ShoppingListItem
    {
        public string IngredientCode { get; set; }
        public string IngredientName { get; set; }
        public string Quantity { get; set; }
        //Measurement Unit
        public string MU { get; set; }
        public bool Checked { get; set; }
    }
}
