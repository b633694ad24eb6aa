// Stand-in for the app's backend API (not the real one): the recipe catalogue read from
// catalog.json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Zalvidex.Server
{
    /// <summary>
    /// The five meals of a day, in the order they are served.
    /// </summary>
    public enum MealSlot
    {
        Breakfast,
        MorningSnack,
        Lunch,
        EveningSnack,
        Dinner
    }

    /// <summary>
    /// A code with its display name (ingredients and measurement units).
    /// </summary>
    public sealed record Named(string Code, string Name);

    /// <summary>
    /// A diet plan and the ingredient codes its recipes may use.
    /// </summary>
    public sealed record Plan(string Code, string OnBoardingDetails, List<string> Ingredients);

    /// <summary>
    /// A recipe: Slots are the meals it may be served at, Ingredients its portions.
    /// </summary>
    public sealed record Recipe(string Code, string Name, short MinMonths, List<string> Vitamins, List<MealSlot> Slots,
        string Description, string Summary, List<Portion> Ingredients, List<Step> Steps);

    /// <summary>
    /// One ingredient line of a recipe, by ingredient and unit code.
    /// </summary>
    public sealed record Portion(string Code, string Unit, decimal Quantity);

    public sealed record Step(short Order, string Title, string Description);

    /// <summary>
    /// Recipes, ingredients, units and diet plans; the milk and egg codes name the ingredients the
    /// onboarding answers may exclude.
    /// </summary>
    public sealed record Catalog(string MilkCode, string EggCode, List<Named> Ingredients, List<Named> Units, List<Plan> Plans, List<Recipe> Recipes)
    {
        public static Catalog Load(string path)
        {
            var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };
            return JsonSerializer.Deserialize<Catalog>(File.ReadAllText(path), options) ?? throw new InvalidDataException(path);
        }

        public Recipe? FindRecipe(string code) => Recipes.FirstOrDefault(r => r.Code == code);

        public Plan? FindPlan(string? code) => Plans.FirstOrDefault(p => p.Code == code);

        public string IngredientName(string code) => Ingredients.FirstOrDefault(i => i.Code == code)?.Name ?? code;

        public string UnitName(string code) => Units.FirstOrDefault(u => u.Code == code)?.Name ?? code;
    }
}
