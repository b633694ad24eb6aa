/*
 * Full recipe data, which adds description texts, a large image, ordered steps and the ingredient
 * composition to the time-of-day recipe fields.
 */
using System.Collections.Generic;

namespace Zalvidex.Mobile.Models
{
    public class RecipeDetail : RecipeTimeOfDay
    {
        public string Description { get; set; }
        
        public string Summary { get; set; }

        public string ImagePath { get; set; }

        public List<RecipeStep> Steps { get; set; }

        public List<RecipeComposition> Composition { get; set; }
    }
}
