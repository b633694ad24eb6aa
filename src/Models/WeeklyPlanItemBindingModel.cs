/*
 * One day of the weekly plan, with its weekday, name and date and its recipes grouped under string
 * keys for a grouped list.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;

namespace Zalvidex.Mobile.Models
{
    public class WeeklyPlanItemBindingModel : BindableBase
    {
        public DayOfWeek DayOfWeek { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public ObservableCollection<ObservableGroupCollection<string, WeeklyDietPlanRecipeBindingModel>> Recipes { get; set; }
    }
}
