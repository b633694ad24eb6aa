// Stand-in for the app's backend API (not the real one): the routes the app calls, each for the
// user of the request's bearer access token.
using System.Collections.Concurrent;
using System.Globalization;

namespace Zalvidex.Server
{
    /// <summary>
    /// Maps the API routes at the server root. A user's state is made on its first call and kept
    /// in memory by subject.
    /// </summary>
    public sealed class ApiEndpoints
    {
        /// <summary>
        /// The recipe flag of each meal slot, in MealSlot order.
        /// </summary>
        private static readonly string[] SlotFlags =
        {
            "canBeServedAtBreakfast", "canBeServedAsMorningSnack", "canBeServedAtLunch", "canBeServedAsEveningSnack", "canBeServedAtDinner"
        };

        private readonly Catalog _catalog;
        private readonly SignInService _signIn;
        private readonly ConcurrentDictionary<string, UserState> _users = new();

        public ApiEndpoints(Catalog catalog, SignInService signIn)
        {
            _catalog = catalog;
            _signIn = signIn;
        }

        public void Map(IEndpointRouteBuilder app)
        {
            var api = app.MapGroup("/").AddEndpointFilter(async (context, next) =>
            {
                var grant = _signIn.Authenticate(context.HttpContext.Request);
                if (grant == null)
                {
                    context.HttpContext.Response.Headers.WWWAuthenticate = "Bearer";
                    return Results.Unauthorized();
                }
                context.HttpContext.Items[typeof(UserState)] = _users.GetOrAdd(grant.Subject, _ => new UserState(grant.Email));
                return await next(context);
            });

            api.MapGet("client-details", (HttpContext c) => With(c, u => Results.Json(new { email = u.Email, languageCode = u.LanguageCode })));
            api.MapPut("client-details", (HttpContext c, UserInfoBody body) => With(c, u =>
            {
                u.LanguageCode = body.LanguageCode;
                return Results.NoContent();
            }));
            api.MapGet("client-onboard/details", (HttpContext c) => With(c, u => Results.Json(u.Answers ?? new OnBoardingAnswers(null, null, null, null, null, null, null))));
            api.MapPut("client-onboard", (HttpContext c, OnBoardingAnswers body) => With(c, u =>
            {
                if (body.DietPlanCode != null && _catalog.FindPlan(body.DietPlanCode) == null)
                {
                    return Results.BadRequest();
                }
                u.Answers = body;
                return Results.NoContent();
            }));
            api.MapDelete("client-onboard", (HttpContext c) => With(c, u =>
            {
                if (u.Answers == null && u.Plan == null)
                {
                    return Results.Conflict();
                }
                u.Answers = null;
                u.Plan = null;
                u.ShoppingList.Clear();
                return Results.NoContent();
            }));
            api.MapGet("client-onboard/available-diet-plans-new", () => Results.Json(new
            {
                plans = _catalog.Plans.Select(p => new
                {
                    code = p.Code,
                    onBoardingDetails = p.OnBoardingDetails,
                    ingredients = p.Ingredients.Select(i => new Named(i, _catalog.IngredientName(i)))
                }),
                ingredients = _catalog.Ingredients
            }));

            api.MapPost("recipes/generate/{date}", (HttpContext c, string date) => With(c, u =>
            {
                if (!DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var start))
                {
                    return Results.BadRequest();
                }
                var plan = _catalog.FindPlan(u.Answers?.DietPlanCode);
                if (plan == null)
                {
                    return Results.Conflict();
                }
                u.GeneratePlan(_catalog, plan, start);
                return Results.NoContent();
            }));
            api.MapGet("recipes", (HttpContext c) => With(c, u => u.Plan == null ? Results.NotFound() : Results.Json(u.Plan.Select(e =>
            {
                var fields = Fields(e.Recipe, u, slot => slot == e.Slot);
                fields["dateRecommended"] = e.Date;
                return fields;
            }))));
            api.MapGet("recipes/{code}/details", (HttpContext c, string code) => With(c, u =>
            {
                var recipe = _catalog.FindRecipe(code);
                if (recipe == null)
                {
                    return Results.NotFound();
                }
                var fields = Fields(recipe, u, recipe.Slots.Contains);
                fields["description"] = recipe.Description;
                fields["summary"] = recipe.Summary;
                fields["imagePath"] = null;
                fields["steps"] = recipe.Steps.OrderBy(s => s.Order);
                fields["composition"] = recipe.Ingredients.Select(p => new
                {
                    ingredientCode = p.Code,
                    ingredientName = _catalog.IngredientName(p.Code),
                    measurementUnitCode = p.Unit,
                    measurementUnitName = _catalog.UnitName(p.Unit),
                    quantity = p.Quantity
                });
                return Results.Json(fields);
            }));

            api.MapGet("recipes/favorite", (HttpContext c) => With(c, u =>
                Results.Json(_catalog.Recipes.Where(r => u.Favorites.Contains(r.Code)).Select(r => Fields(r, u, null)))));
            api.MapPost("recipes/favorite/{code}", (HttpContext c, string code) => With(c, u =>
            {
                if (_catalog.FindRecipe(code) == null)
                {
                    return Results.NotFound();
                }
                // A favourite is removed; any other recipe is added.
                var isFavorite = !u.Favorites.Remove(code) && u.Favorites.Add(code);
                return Results.Json(new { code, isFavorite });
            }));

            api.MapPost("recipes/shopping-list/generate", (HttpContext c) => With(c, u =>
            {
                if (u.Plan == null)
                {
                    return Results.NotFound();
                }
                u.GenerateShoppingList();
                return Results.NoContent();
            }));
            api.MapPost("recipes/shopping-list", (HttpContext c, List<DayOfWeek> days) => With(c, u => Results.Json(new
            {
                startDate = u.Plan?.Min(e => e.Date) ?? default,
                endDate = u.Plan?.Max(e => e.Date) ?? default,
                allowShoppingListGenerate = u.Plan != null,
                currentShoppingList = u.ShoppingFor(days).OrderBy(g => _catalog.IngredientName(g.Key.Code)).Select(g => new
                {
                    ingredientCode = g.Key.Code,
                    ingredientName = _catalog.IngredientName(g.Key.Code),
                    quantity = g.Sum(i => i.Portion.Quantity).ToString("0.##", CultureInfo.InvariantCulture),
                    mu = _catalog.UnitName(g.Key.Unit),
                    @checked = g.All(i => i.Checked)
                })
            })));
            api.MapPut("recipes/shopping-list/{code}", (HttpContext c, string code, List<DayOfWeek> days) => With(c, u =>
                u.FlipShoppingItem(code, days) ? Results.NoContent() : Results.NotFound()));
        }

        /// <summary>
        /// Runs an action on the calling user's state while holding its lock.
        /// </summary>
        private static IResult With(HttpContext context, Func<UserState, IResult> action)
        {
            var user = (UserState)context.Items[typeof(UserState)]!;
            lock (user)
            {
                return action(user);
            }
        }

        /// <summary>
        /// The Recipe fields, plus the five meal flags when slots is given (true where it says).
        /// </summary>
        private static Dictionary<string, object?> Fields(Recipe recipe, UserState user, Func<MealSlot, bool>? slots)
        {
            var fields = new Dictionary<string, object?>
            {
                ["code"] = recipe.Code,
                ["name"] = recipe.Name,
                ["thumbnailPath"] = null,
                ["minMonths"] = recipe.MinMonths,
                ["vitamins"] = recipe.Vitamins,
                ["isFavorite"] = user.Favorites.Contains(recipe.Code)
            };
            for (var slot = 0; slots != null && slot < SlotFlags.Length; slot++)
            {
                fields[SlotFlags[slot]] = slots((MealSlot)slot);
            }
            return fields;
        }
    }
}
