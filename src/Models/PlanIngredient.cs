/*
 * An ingredient the user can pick. Selection and enabled state raise change notifications, so the
 * view follows each filter update.
 */
using Prism.Mvvm;

namespace Zalvidex.Mobile.Models
{
    public class PlanIngredient : BindableBase
    {
        /// <summary>
        /// Starts enabled, so every ingredient can be picked before any filtering runs.
        /// </summary>
        private bool _isEnabled = true;
        private bool _isSelected;

        public string Code { get; set; }

        public string Name { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }
    }
}
