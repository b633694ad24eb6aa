// Stand-in for the app's backend API (not the real one): what it keeps in memory for one user,
// and how it builds the weekly plan and the shopping list from the catalogue.
namespace Zalvidex.Server
{
    /// <summary>
    /// Onboarding answers as the app sends them; a PUT replaces the whole object.
    /// </summary>
    public sealed record OnBoardingAnswers(string? Name, string? DiversificationType, short? HeadStartDays, bool? AllowEggs, bool? AllowMilk, bool? IsBoy, string? DietPlanCode);

    /// <summary>
    /// The body of PUT client-details; only LanguageCode is read.
    /// </summary>
    public sealed record UserInfoBody(string? Email, string? LanguageCode);

    /// <summary>
    /// A recipe chosen for one meal of one day of the plan.
    /// </summary>
    public sealed record PlanEntry(DateTime Date, MealSlot Slot, Recipe Recipe);

    /// <summary>
    /// One ingredient to buy for one day of the plan, summed over that day's recipes.
    /// </summary>
    public sealed class ShoppingItem
    {
        public required DateTime Day { get; init; }

        public required Portion Portion { get; init; }

        public bool Checked { get; set; }
    }

    /// <summary>
    /// One user's data. Callers lock the instance around every use.
    /// </summary>
    public sealed class UserState
    {
        public UserState(string email)
        {
            Email = email;
        }

        public string Email { get; }

        public string? LanguageCode { get; set; }

        public OnBoardingAnswers? Answers { get; set; }

        public List<PlanEntry>? Plan { get; set; }

        public List<ShoppingItem> ShoppingList { get; set; } = new();

        public HashSet<string> Favorites { get; } = new();

        /// <summary>
        /// Seven days from start, one recipe per meal whose ingredients the plan and the milk and
        /// egg answers allow. The pick rotates with the day and meal and avoids a recipe already
        /// served that day while another fits; a meal that nothing fits is left out.
        /// </summary>
        public void GeneratePlan(Catalog catalog, Plan plan, DateTime start)
        {
            var allowed = plan.Ingredients.ToHashSet();
            if (Answers?.AllowMilk == false)
            {
                allowed.Remove(catalog.MilkCode);
            }
            if (Answers?.AllowEggs == false)
            {
                allowed.Remove(catalog.EggCode);
            }
            Plan = new List<PlanEntry>();
            for (var day = 0; day < 7; day++)
            {
                var served = new HashSet<string>();
                foreach (var slot in Enum.GetValues<MealSlot>())
                {
                    var fitting = catalog.Recipes.Where(r => r.Slots.Contains(slot) && r.Ingredients.All(i => allowed.Contains(i.Code))).ToList();
                    var rotated = fitting.Skip((day + (int)slot) % Math.Max(fitting.Count, 1)).Concat(fitting).ToList();
                    var pick = rotated.FirstOrDefault(r => !served.Contains(r.Code)) ?? rotated.FirstOrDefault();
                    if (pick != null)
                    {
                        served.Add(pick.Code);
                        Plan.Add(new PlanEntry(start.AddDays(day), slot, pick));
                    }
                }
            }
            ShoppingList.Clear();
        }

        /// <summary>
        /// Replaces the list with one unchecked item per day and ingredient (and unit) of the plan.
        /// </summary>
        public void GenerateShoppingList()
        {
            ShoppingList = (Plan ?? new List<PlanEntry>()).GroupBy(e => e.Date)
                .SelectMany(day => day.SelectMany(e => e.Recipe.Ingredients).GroupBy(p => (p.Code, p.Unit))
                    .Select(g => new ShoppingItem { Day = day.Key, Portion = new Portion(g.Key.Code, g.Key.Unit, g.Sum(p => p.Quantity)) }))
                .ToList();
        }

        /// <summary>
        /// The items of the given weekdays grouped per ingredient (and unit).
        /// </summary>
        public IEnumerable<IGrouping<(string Code, string Unit), ShoppingItem>> ShoppingFor(ICollection<DayOfWeek> days) =>
            ShoppingList.Where(i => days.Contains(i.Day.DayOfWeek)).GroupBy(i => (i.Portion.Code, i.Portion.Unit));

        /// <summary>
        /// Unchecks the ingredient on those days when all its items there are checked, otherwise
        /// checks them all. False when it has no item on those days.
        /// </summary>
        public bool FlipShoppingItem(string code, ICollection<DayOfWeek> days)
        {
            var items = ShoppingFor(days).Where(g => g.Key.Code == code).SelectMany(g => g).ToList();
            var value = !items.All(i => i.Checked);
            items.ForEach(i => i.Checked = value);
            return items.Count > 0;
        }
    }
}
