/*
 * A bindable copy of a weekly plan recipe's fields. The favorite state raises change
 * notifications, so the view can update it in place.
 */
using Prism.Mvvm;
using System;

namespace Zalvidex.Mobile.Models
{
    public class WeeklyDietPlanRecipeBindingModel : BindableBase
    {
        private bool _isFavorite;

        public string Code { get; set; }

        public string Name { get; set; }

        public string ThumbnailPath { get; set; }

        public short MinMonths { get; set; }

        public System.Collections.Generic.List<string> Vitamins { get; set; }

        public DateTime DateRecommended { get; set; }

        /// <summary>
        /// IsFavorite and FavoriteStatus both read and write this one field.
        /// </summary>
        public bool IsFavorite { get => _isFavorite; set => SetProperty(ref _isFavorite, value); }

        /// <summary>
        /// Writing either property changes both values, but Prism's SetProperty raises the change
        /// event only for the name of the property being set.
        /// </summary>
        public bool FavoriteStatus { get => _isFavorite; set => SetProperty(ref _isFavorite, value); }

        public bool CanBeServedAsMorningSnack { get; set; }

        public bool CanBeServedAsEveningSnack { get; set; }

        public bool CanBeServedAtBreakfast { get; set; }

        public bool CanBeServedAtLunch { get; set; }

        public bool CanBeServedAtDinner { get; set; }
    }
}
