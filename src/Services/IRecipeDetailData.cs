/*
 * Looks up a recipe's full detail asynchronously by its string code.
 */
using Zalvidex.Mobile.Models;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IRecipeDetailData
    {
        Task<RecipeDetail> GetDetail(string code);
    }
}
