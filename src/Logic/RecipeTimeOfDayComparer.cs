/*
 * Orders time-of-day labels by meal order, breakfast first and dinner last, with unrecognised
 * labels after all known ones. Labels are compared by rank, not by their text.
 */
using System.Collections.Generic;

using Zalvidex.Mobile.Resources;

namespace Zalvidex.Mobile.Logic
{
    public class RecipeTimeOfDayComparer : IComparer<string>
    {
        public int Compare(string a, string b)
        {
            // Equal strings, including two nulls, return 0 before GetRanking lowercases them.
            if (a == b)
            {
                return 0;
            }

            // Distinct labels of equal rank, such as two unknown ones, compare as equal.
            if (GetRanking(a) == GetRanking(b))
            {
                return 0;
            }

            // Example: Compare(Lunch, Breakfast) ranks 4 against 1 and returns 1, so lunch sorts
            // after breakfast.
            if (GetRanking(a) > GetRanking(b))
            {
                return 1;
            }

            return -1;
        }

        private int GetRanking(string value)
        {
            // Both sides are lowercased, so matching ignores case.
            value = value.ToLower();

            if (value == Localization.Breakfast.ToLower())
            {
                return 1;
            }

            if (value == Localization.Snack.ToLower())
            {
                return 2;
            }

            if (value == Localization.MorningSnack.ToLower())
            {
                return 3;
            }

            if (value == Localization.Lunch.ToLower())
            {
                return 4;
            }

            if (value == Localization.EveningSnack.ToLower())
            {
                return 5;
            }

            if (value == Localization.Dinner.ToLower())
            {
                return 6;
            }

            // Any other label ranks 100, after all six known ones.
            return 100;
        }
    }
}
