/*
 * Exception type carrying no message or data of its own.
 */
using System;

namespace Zalvidex.Mobile.Logic
{
    public class RecipesNotFoundException : Exception
    {
        public RecipesNotFoundException()
        {
        }
    }
}
