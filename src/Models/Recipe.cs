/*
 * The base recipe summary extended by the detail, favorite, time-of-day and weekly plan types.
 */
using System.Collections.Generic;

namespace Zalvidex.Mobile.Models
{
    public class Recipe
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string ThumbnailPath { get; set; }

        public short MinMonths { get; set; }

        public List<string> Vitamins { get; set; }

        /// <summary>
        /// False for a null or empty list, so bindings can hide vitamins without a null check.
        /// </summary>
        public bool DisplayVitamins => Vitamins != null && Vitamins.Count > 0;

        public bool IsFavorite { get; set; }
    }
}
